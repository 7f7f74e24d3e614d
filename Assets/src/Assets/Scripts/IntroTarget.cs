using UnityEngine;

//one stop of a level's intro fly-through: the camera starts at startPoint, orbits focusPoint on the two rigs and shows the stop's panel
public class IntroTarget : MonoBehaviour {
	public Transform startPoint;
	public Transform focusPoint;
	public Transform cameraRigConstant;		//turns linearly; cameraRigEasing is below it
	public Transform cameraRigEasing;		//eases in and out; the camera is its child
	public string customPathIn = "";		//an iTweenPath to fly in along
	public float timeMultiplier;			//0 keeps the default fly-in time
	public float orbitAmount = 1;			//share and direction of the half circle
	public GameObject panelPrefab;			//a PregamePanel shown while the camera orbits

	private GameObject panel;

	public Vector3 getStartPosition() {
		return startPoint.position;
	}

	public Vector3 getStartRotation() {
		return startPoint.eulerAngles;
	}

	public float orbitModifier() {
		return orbitAmount;
	}

	/// <summary>
	/// The panel is created hidden at focusPoint, so showPanel and hidePanel only toggle it.
	/// Without panelPrefab all three do nothing.
	/// </summary>
	public void spawnPanel() {
		if (panelPrefab) {
			panel = Instantiate(panelPrefab, focusPoint.position, focusPoint.rotation) as GameObject;
			panel.SetActive(false);
		}
	}

	public void showPanel() {
		if (panel) {
			panel.SetActive(true);
		}
	}

	public void hidePanel() {
		if (panel) {
			panel.SetActive(false);
		}
	}

	/// <summary>
	/// The panel is not a child of this object, so it is destroyed separately.
	/// </summary>
	public void removeParts() {
		if (panel) {
			Destroy(panel);
		}
		Destroy(gameObject);
	}
}
