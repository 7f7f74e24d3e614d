/*
 * A pause panel that keeps only the story or challenge parts for the current mode, fills in the
 * challenge title and description, and closes through the back area or the close button.
 * RemovePanel toggles the level's pause, resets the panel's x to 0 and hides it.
 */
using UnityEngine;

public class PauseMenu : InGamePanel {

	public UIButton3D backButton;
	public RollSprite closeButton;
	public GameObject storyParts;
	public SpriteText tiltInstruction;
	public GameObject challengeParts;
	public SpriteText challengeTitle;
	public SpriteText challengeDescription;
	
	PanelButtons panelButtons;
	
	void Awake() {
		// The shared panel buttons are created as a child, with the next button removed.
		panelButtons = CW.NewGO<PanelButtons>("GUI/PanelButtons",transform);
		panelButtons.SetParent(this);
		panelButtons.RemoveNextButton();
		
		backButton.SetInputDelegate(AnimateOut);
		closeButton.SetTapDelegate(AnimateOut);
	}
	void Start () {
		// Modes other than story and challenge keep both groups of parts.
		switch(LevelManager.currentMode)
		{
		case RollEnums.GameMode.Story:
			//Only show tilt instructions on story mode.
			Object.Destroy(challengeParts);
			break;
		case RollEnums.GameMode.Challenge:
			challengeTitle.Text = LevelManager.GetChallengeTitle().ToUpper();
			challengeDescription.Text = LevelManager.GetChallengeDescription();
			Object.Destroy(storyParts);
			break;
		}
		RollDisplay.setScaleByDevice(transform,1.15f);
	}
	public override void RemovePanel () {
		LevelManager.levelController.togglePause();
		CW.Set_X(0f,transform);
		gameObject.SetActive(false);
	}
	
	public void goToAchievements() {
		Debug.Log("Go to achievements panel.");
	}
}
