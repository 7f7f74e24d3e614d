/*
 * Shows the pre-level instruction text and waits for a tap or a gamepad button to leave the
 * pregame state. The text depends on the easter-egg flag, the challenge mode and whether this is
 * the OUYA release. The first accepted input needs loading to be done and the level not yet in
 * play. It then returns from the easter egg to the main menu, cancels a challenge intro in
 * transition, or starts the story.
 */
using UnityEngine;

public class PreGameController : MonoBehaviour {
	public UIButton3D hitDetector;
	public GameObject pregameText;
	
	bool inputRegistered = false;
	
	void Start() {
		hitDetector.SetInputDelegate(animateOut);
		setText();
	}
	
	void OnEnable () {
		
		setText();
	}
	
	void setText() {
		if(LevelManager.currentMode==RollEnums.GameMode.Challenge && !LevelManager.levelController.easterEgg) {
			//challenge mode intro handled elsewhere.
			pregameText.SetActive(false);
			
		} else if(LevelManager.levelController.easterEgg) {
			if(RollModel.releaseVersion == RollEnums.RollRelease.Droid_OUYA) {
				pregameText.GetComponent<SpriteText>().Text = Localization.GetText("easterEggInstructionGamePad").ToUpper();
			}  else {
				pregameText.GetComponent<SpriteText>().Text = Localization.GetText("easterEggInstruction").ToUpper();
			}
		} else if (RollModel.releaseVersion == RollEnums.RollRelease.Droid_OUYA) {
				pregameText.GetComponent<SpriteText>().Text = Localization.GetText("storyPregameInstructionGamePad").ToUpper();
		} else {
				pregameText.GetComponent<SpriteText>().Text = Localization.GetText("storyPregameInstruction").ToUpper();
		}
	}
	
	void Update() {
		if(RollModel.OuyaCheckAnyButtonDown()) {
				FinishAnimateOut();
		}
	}
	
	public void animateOut(ref POINTER_INFO e) {
		if(e.evt == POINTER_INFO.INPUT_EVENT.TAP) {
			FinishAnimateOut();
		}
	}
	
	void FinishAnimateOut() {
		// inputRegistered is never cleared here, so only one input is acted on while this
		// component lives. Inputs before loading completes, or once the level is in game, are
		// ignored.
		if(!inputRegistered && LevelManager.levelController.loadComplete && LevelManager.levelController.status!=RollEnums.LevelStatus.InGame) {
			inputRegistered = true;
			
			// level intro sequences
			if(LevelManager.levelController.easterEgg) {
				LevelManager.goToMainMenu();
			} else if(LevelManager.levelController.status==RollEnums.LevelStatus.Pregame_Transition) {
				LevelManager.levelController.cancelChallengeIntro();
			} else {
				switch(LevelManager.currentMode) {
				case RollEnums.GameMode.Story:
					
					LevelManager.levelController.startStory();
					// Only the story start hides this object, and the other paths leave it active.
					gameObject.SetActive(false);
					break;
				case RollEnums.GameMode.Challenge:
					LevelManager.levelController.cancelChallengeIntro();
					break;
				}
			}
		}
	}
}
