/*
 * Builds a challenge icon strip. Init lays out an optional goal label followed by a copy of each
 * target object, then an optional avoid label followed by a copy of each avoided object, all
 * driven by one shared running width. Each copy is stripped of physics, sound and game behaviour
 * by RemoveExtraParts, sized by ScaleAdjust and handed to CW.SetLayerRecursively with layer 20.
 * The background is then widened by cloning its center piece, and Back and xOffset each get minus
 * half their width. UpdateInfo later rewrites the goal count.
 */
using UnityEngine;

public class ChallengeIcons : MonoBehaviour {
	private const float defaultWidth = 64f;

	/// <summary>
	/// Running layout cursor shared by Init, AddItem and ScaleAdjust. Nothing resets it, so a
	/// second Init starts from the previous total.
	/// </summary>
	private float width = 0f;
	private float backCenterX = 37.8f;

	private Transform xOffset;
	private SpriteText goalText;
	private SpriteText avoidText;

	void Awake() {
		xOffset = transform.Find("xOffset");
		goalText = xOffset.Find("GoalText").GetComponent<SpriteText>();
		avoidText = xOffset.Find("AvoidText").GetComponent<SpriteText>();
	}

	public void Init(ChallengeInfo challengeInfo, GameObject[] targets, GameObject[] avoids) {
		//challenge is haveToGet
		if (targets.Length > 0) {
			goalText.Text = challengeInfo.requiredIterations + " X";
			CW.SetLocal_X(goalText.transform, width);
			width += 41f;
			foreach (GameObject t in targets) {
				AddItem(t);
			}
		}
		else {
			goalText.Hide(true);
		}
		if (avoids.Length > 0) {
			CW.SetLocal_X(avoidText.transform, width);
			width += 38f;
			foreach (GameObject a in avoids) {
				AddItem(a);
			}
		}
		else {
			avoidText.Hide(true);
		}
		// Worked example with two targets and one avoid: 0 + 41 + 20 + 20 + 38 + 20 = 139, and
		// subtracting 20 here gives 119.
		width -= 20f;

		Transform Back = transform.Find("Back");
		Transform Center = transform.Find("Back/Center");
		Transform Right = transform.Find("Back/Right");

		float newWidth = defaultWidth;
		// With a Back scale of 1 and a width of 119, floor((119 + 64) / 37.8) - 1 = 4 - 1 = 3
		// extra center pieces, so newWidth = 64 + 3 * 37.8 = 177.4.
		int columns = Mathf.FloorToInt((width + defaultWidth * Back.localScale.x) / (backCenterX * Back.localScale.x)) - 1;
		for (int i = 0; i < columns; i++) {
			GameObject newCenter = Instantiate(Center.gameObject) as GameObject;
			newCenter.transform.parent = Back;
			CW.SetLocalScale(newCenter.transform,1f);
			newCenter.transform.localPosition = Center.localPosition;
			CW.SetLocal_X(newCenter.transform, Center.localPosition.x + backCenterX * (i + 1));
			// Right is repositioned after every clone, so it ends up relative to the last one.
			CW.SetLocal_X(Right.transform, newCenter.transform.localPosition.x + 35.7f);
			newWidth += backCenterX;
		}
		CW.SetLocal_X(Back, newWidth * Back.localScale.x * -0.5f);

		CW.SetLocal_X(xOffset, width * -0.5f);
	}

	private void AddItem(GameObject original) {
		GameObject newCopy = Instantiate(original) as GameObject;
		newCopy.transform.localEulerAngles = new Vector3(0f, -195f, 0f);
		newCopy.transform.parent = xOffset;
		// The copy gets the width as it stood before ScaleAdjust adds 20, so consecutive items are
		// 20 apart.
		newCopy.transform.localPosition = CW.NewV3_X(width);
		ScaleAdjust(newCopy);
		RemoveExtraParts(newCopy);
		CW.SetLayerRecursively(newCopy, 20);
	}

	private void ScaleAdjust(GameObject g) {
		BoxCollider col = g.GetComponent<BoxCollider>();
		float scale = 1f;
		float center = 0f;
		float spacing_internal = 20f;
		if (col) {
			// Sets the scale so the collider height becomes 20; for example, a height of 40 gives
			// 0.5. Without a BoxCollider the copy keeps scale 1 and gets no vertical offset.
			scale = 20f / col.size.y;
			center = col.center.y;
		}
		CW.SetLocalScale(g, scale);
		CW.SetLocal_Y(g, (center * scale) * -1);
		width += spacing_internal;
	}

	private void RemoveExtraParts(GameObject g) {
		Rigidbody[] rbs = g.GetComponentsInChildren<Rigidbody>();
		foreach (Rigidbody r in rbs) {
			Destroy(r);
		}
		Collider[] cols = g.GetComponentsInChildren<Collider>();
		foreach (Collider c in cols) {
			c.enabled = false;
		}
		AudioSource[] audios = g.GetComponentsInChildren<AudioSource>();
		foreach (AudioSource a in audios) {
			Destroy(a);
		}

		Character[] chars = g.GetComponentsInChildren<Character>();
		foreach (Character c in chars) {
			// DestroyDead is called on each Character before the component itself is removed.
			c.DestroyDead();
			Destroy(c);
		}
		CharacterDead[] deads = g.GetComponentsInChildren<CharacterDead>();
		foreach (CharacterDead d in deads) {
			Destroy(d);
		}
		Building[] buildings = g.GetComponentsInChildren<Building>();
		foreach (Building b in buildings) {
			Destroy(b);
		}
		AudioSource[] audio = g.GetComponentsInChildren<AudioSource>();
		foreach (AudioSource a in audio) {
			Destroy(a);
		}
		Component AI = g.GetComponent("AI_Controller");
		if (AI) {
			Destroy(AI);
		}
	}

	public void UpdateInfo(int newVal) {
		// The count changes only if Init left the goal label showing.
		if (!goalText.IsHidden()) {
			goalText.Text = newVal + " X";
		}
	}
}
