/*
 * Shows the challenge result panel: it picks the win or loss string from
 * levelController.challengeWon, scales the panel for the device and slides it in.
 */
using UnityEngine;

public class ChallengePostgame : InGamePanel {
	public SpriteText postgameText;

	private void Awake () {
		CW.NewGO("GUI/PanelButtons", transform).GetComponent<PanelButtons>();
	}

	private void Start () {
		if (LevelManager.levelController.challengeWon) {
			postgameText.Text = RollModel.getWinString();
		}
		else {
			postgameText.Text = RollModel.getLossString();
		}
		RollDisplay.setScaleByDevice(transform, 1.15f);
		AnimateIn();
	}
}
