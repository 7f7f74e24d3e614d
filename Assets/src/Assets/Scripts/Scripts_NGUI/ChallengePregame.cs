/*
 * Shows the challenge title and description before play. Tapping the hit area or the play button
 * slides the panel out, and RemovePanel then starts the game and destroys the panel instead of
 * hiding it.
 */
using UnityEngine;

public class ChallengePregame : InGamePanel {
	public UIButton3D startHitArea;
	public SpriteText title;
	public SpriteText pregameText;
	public RollSprite playButton;

	void Start () {
		startHitArea.SetInputDelegate(AnimateOut);
		title.Text = LevelManager.GetChallengeTitle().ToUpper();
		pregameText.Text = LevelManager.GetChallengeDescription();
		playButton.SetTapDelegate(AnimateOut, true, false);
		RollDisplay.setScaleByDevice(transform, 1.15f);
	}

	public override void RemovePanel () {
		LevelManager.levelController.startGame();
		Destroy(gameObject);
	}
}
