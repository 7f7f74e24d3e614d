/*
 * Opens the leaderboard for a stored world and level when tapped and loads its material by world
 * number. It stays active only while NativeBridge reports the leaderboard available, which is
 * checked in Init and on every enable.
 */
using UnityEngine;

public class HighScoreButton : MonoBehaviour {
	private int worldID;
	private int levelID;
	private RollSprite myButton;

	public void Init(int newWorldID, int newLevelID) {
		worldID = newWorldID;
		levelID = newLevelID;
		myButton = GetComponent<RollSprite>();
		myButton.SetTapDelegate(ViewHighScores, true, true);
		renderer.sharedMaterial = Resources.Load("Materials/Menus/Menus-WM_W" + worldID) as Material;
		Reset();
	}

	public void ViewHighScores() {
		NativeBridge.ShowHighScoreList(worldID, levelID);
	}

	public void Reset() {
		if (NativeBridge.CheckLeaderboardAvailability()) {
			gameObject.SetActive(true);
		}
		else {
			gameObject.SetActive(false);
		}
	}

	void OnEnable () {
		Reset();
	}


}
