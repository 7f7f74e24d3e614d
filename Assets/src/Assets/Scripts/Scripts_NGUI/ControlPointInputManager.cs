/*
 * Survives scene loads and maps keys to ControlPointManager: right or down goes to the next point,
 * left or up to the previous one, return or space selects. The else-if chain runs at most one
 * action per frame.
 */
using UnityEngine;

public class ControlPointInputManager : MonoBehaviour {
	private bool waiting = false;

	void Awake () {
		DontDestroyOnLoad(gameObject);
	}

	void Update () {
		if (Input.GetKeyDown(KeyCode.RightArrow) || Input.GetKeyDown(KeyCode.DownArrow)) {
			ControlPointManager.Next();
		}
		else if (Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetKeyDown(KeyCode.UpArrow)) {
			ControlPointManager.Previous();
		}
		else if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.Space)) {
			ControlPointManager.Select();
		}
	}
}
