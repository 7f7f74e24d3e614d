/*
 * Wires up the end-of-level reward buttons: menu, next level, screenshot, and a background hit
 * area that returns to the main menu on tap. Awake picks the layout from the current game mode.
 */
using UnityEngine;

public class RewardControls : MonoBehaviour {

	public RollSprite menuButton;
	public RollSprite pictureButton;
	public RollSprite nextLevelButton;
	public UIButton3D hitArea;
	public GameObject hideForPhoto;

	bool isTakingScreenshot;

	void Awake() {
		// Challenge, easter egg and the last story level have no next level, so that button is
		// destroyed and the other two move to x = 19 and x = -19.
		if(LevelManager.currentMode==RollEnums.GameMode.Challenge || LevelManager.currentMode==RollEnums.GameMode.EasterEgg || (LevelManager.currentMode==RollEnums.GameMode.Story && LevelManager.IsLastLevel())) {
			Destroy(nextLevelButton.gameObject);
			CW.SetLocal_X(menuButton.transform,19);
			CW.SetLocal_X(pictureButton.transform,-19);
		} else {
			nextLevelButton.ResetDelegates();
			nextLevelButton.SetTapDelegate(LevelManager.nextLevel);
		}
		hitArea.SetInputDelegate(BackTap);
		menuButton.SetTapDelegate(LevelManager.goToMainMenu);
		pictureButton.SetTapDelegate(SaveScreenshot);
	}
	
	void BackTap(ref POINTER_INFO e) {
		if(e.evt==POINTER_INFO.INPUT_EVENT.TAP){
		   LevelManager.goToMainMenu();
		}
	}
	
	void SaveScreenshot() {
		// The flag ignores repeated taps until FinishScreenshot clears it, after the message has
		// been shown.
		if(!isTakingScreenshot) {
			isTakingScreenshot = true;
			// Moves hideForPhoto down to y -35 before the capture coroutine starts, and
			// FinishScreenshot moves it back to 0. Because the tween ignores time scale, it runs
			// even while the game is paused.
			iTween.MoveTo(hideForPhoto,iTween.Hash("y",-35,"time",0.15f,"easetype",iTween.EaseType.easeInSine,"ignoretimescale",true));
			StartCoroutine(ScreenshotManager.SaveScreenshot(FinishScreenshot));
		}
	}
	
	public void FinishScreenshot() {
		ModalWindow.instance.Display("A screenshot was saved to your photo album!");
		iTween.MoveTo(hideForPhoto,iTween.Hash("y",0,"time",0.15f,"easetype",iTween.EaseType.easeOutSine,"ignoretimescale",true));
		isTakingScreenshot = false;
	}
}
