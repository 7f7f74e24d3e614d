/*
 * Animates a group's children in and out. Awake records each child and its resting local position,
 * and Prep calls CW.SetLocal_Y with -200 on each child and hides it. AnimateIn then reveals the
 * children one at a time with an overshooting tween back to rest. SkipAnimation snaps all of them
 * to rest, and AnimateOut sends them back down to -200.
 */
using UnityEngine;
using System.Collections;

public class LevelSelectFlare : MonoBehaviour {

	private GameObject[] animationObjects;
	private Vector3[] startLocations;
	private float delayInterval = 0.06f;
	
	void Awake () {
		animationObjects = new GameObject[transform.childCount];
		startLocations = new Vector3[animationObjects.Length];
		int count = 0;
		foreach (Transform child in transform) {
			if (count >= animationObjects.Length) {
				break;
			}
			animationObjects[count] = child.gameObject;
			startLocations[count] = child.localPosition;
			count++;
		}
	}

	public void Prep () {
		for (int i = 0; i < animationObjects.Length; i++) {
			CW.SetLocal_Y(animationObjects[i], -200f);
			animationObjects[i].SetActive(false);
		}
	}

	public void AnimateIn () {
		StartCoroutine(RunAnimations());
	}

	IEnumerator RunAnimations () {
		for (int i = 0; i < animationObjects.Length; i++) {
			// The waits grow with the index and add up: child 3 starts 0.06 * (1 + 2 + 3) = 0.36s
			// after child 0. WaitForSeconds follows scaled time, while the tweens ignore it.
			yield return new WaitForSeconds(i * delayInterval);
			animationObjects[i].SetActive(true);
			iTween.MoveTo(animationObjects[i], iTween.Hash("position", startLocations[i], "time", 0.4f, "easetype", iTween.EaseType.easeOutBack, "islocal", true, "ignoretimescale", true));
		}
	}

	public void SkipAnimation () {
		for (int i = 0; i < animationObjects.Length; i++) {
			animationObjects[i].transform.localPosition = startLocations[i];
			animationObjects[i].SetActive(true);
		}
	}

	public void Clean () {
		foreach(GameObject child in animationObjects) {
			iTween.Stop(child);
		}
		StopAllCoroutines();
	}

	public void AnimateOut () {
		// The coroutine is stopped first so children not yet revealed don't appear during the
		// exit.
		StopAllCoroutines();
		for (int i = 0; i < animationObjects.Length; i++) {
			iTween.MoveTo(animationObjects[i], iTween.Hash("position", new Vector3(startLocations[i].x, -200f, startLocations[i].z), "time", 0.25f, "easetype", iTween.EaseType.easeOutSine, "islocal", true, "ignoretimescale", true));
		}
	}
}
