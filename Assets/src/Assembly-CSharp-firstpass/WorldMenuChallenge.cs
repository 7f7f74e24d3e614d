/*
 * Builds and animates a world's challenge-level menu. Init lays out one ChallengeBtn for each
 * entry of LevelManager.challengeLevels[worldID] in a centred grid of at most seven columns. Prep
 * hides the buttons, and AnimateIn either staggers them in or, when skipToMe is set, shows them at
 * once and queues unlock animations from LevelManager.unlockInfo. AnimateIdle then loops bob and
 * pulse tweens on each button, which Clean stops. ResetElements reads unlock and reward state
 * again from RollData.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WorldMenuChallenge : MenuScreen
{
    public AudioClip customUnlockSound;
	
	private GameObject worldBG;
	private Transform buttonHolder;
	private GameObject[] levelButtons;
	private ChallengeBtn[] levelBtnControllers;
	private float perBtnDelay = 0.07f;
	private float buttonSize = 28f;
	private float padding = 8f;

	public override void Init(MenuSystem menuSystem, int worldID, bool skipToMe)
	{
		//init base objects
		base.Init(menuSystem, worldID, skipToMe);
		// Larger UI uses bigger buttons and gaps, and this must come before the column count and
		// layout below, because both read these values.
		if(RollDisplay.useBigUI)
		{
			buttonSize = 32;
			padding = 10f;
		}
		
		//add arrow buttons
		AddArrows();
		unlockSound = customUnlockSound;
		
		//set self name
		gameObject.name = "Challenge Menu "+worldID;
		
		//init background
		worldBG = CW.NewGO("GUI/ChallengeWorldBG", transform, CW.NewV3_Z(20));
		worldBG.GetComponent<Renderer>().sharedMaterial = Resources.Load ("Materials/Menus/Menus-WM_W"+worldID+"_BG") as Material;
		
		//init button holder
		buttonHolder = new GameObject().transform;
		buttonHolder.parent = transform;
		buttonHolder.name = "World Buttons";
		
		// Columns come from the screen width for a cell of buttonSize+padding and are capped at 7.
		int col = RollDisplay.GetColumnCount(buttonSize+padding);
		if(col > 7)
			col = 7;
		
		levelButtons = new GameObject[LevelManager.challengeLevels[worldID].Length];
		levelBtnControllers = new ChallengeBtn[levelButtons.Length];
		
		int count = 0;
		// offsetX is half the width of a full row. With 7 columns, 28 size and 8 padding it is
		// (196+48)/2 = 122, so x runs from -122+14 = -108 to 6*36-122+14 = 108, centred on zero.
		float offsetX = (buttonSize * col + padding * (col-1)) / 2;
		
		// maxRow is the index of the last row and maxCount the buttons on it. With 10 buttons and
		// 7 columns, maxRow = 1 and maxCount = 3, so particleCountX = (84+16)/2 = 50 and the last
		// row sits at -36, 0 and 36. If the count divides evenly, maxCount equals col and the last
		// row matches the others.
		int maxRow = Mathf.CeilToInt((float)levelButtons.Length / (float) col) - 1;
		int maxCount = levelButtons.Length - maxRow * col;
		float particleCountX = (buttonSize * maxCount + padding * (maxCount-1)) / 2;
		int colCount = 0;
		//starting button control levels
		for(int x=0; x<levelButtons.Length; x++)
		{
			//row setup
			if(colCount >= col)
			{
				// After col buttons the row index count advances, and each row sits
				// buttonSize+padding lower.
				colCount = 0;
				count++;
			}
			levelButtons[x] = CW.NewGO("GUI/ChallengeButton");
			levelBtnControllers[x] = levelButtons[x].GetComponent<ChallengeBtn>();
			
			ChallengeBtn btn = levelBtnControllers[x];
			btn.transform.parent = buttonHolder;
			
			float posX =  colCount * (buttonSize+padding);
			float posY;
			// The last, possibly shorter row is centred on its own width instead of a full row's
			// width.
			if(count == maxRow)
			{
				posX = posX - particleCountX + buttonSize/2;
			}
			else
			{
				posX = posX - offsetX + buttonSize/2;
			}
			posY = count * -(buttonSize+padding);
		
			btn.transform.position = new Vector3(posX,posY,0);
			
			//init data
			btn.Init(worldID, x, RollData.CheckIfChallengeUnlocked(worldID, x));
			colCount++;
		}
		
		// Buttons were placed in world coordinates around the holder's origin, so translating the
		// holder moves the whole grid up 25 and back 10 together.
		buttonHolder.Translate(new Vector3(0, 25, 10));
		
		//trophy check
		AddHomeButton();
		// Controls are added in button index order, one levelButton sprite per ChallengeBtn.
		screenControls = new ControlGroup(new List<RollSprite>());
		foreach(ChallengeBtn btn in levelBtnControllers)
		{
			screenControls.controls.Add(btn.levelButton);
		}

		AddRewardButton();
	}

	public override void Prep(int leftRight)
	{
		// Refreshes unlock and reward state first, then hides every button so AnimateIn can reveal
		// them.
		ResetElements();
		
		foreach(ChallengeBtn c in levelBtnControllers)
		{
			c.setVisibility(false);
		}
	}
	
	public override void AnimateIn()
	{
		// Skip path: no stagger, and unlocks recorded in LevelManager.unlockInfo for this world
		// get animation panels.
		if(skipToMe)
		{
			if(LevelManager.unlockInfo.Count > 0)
			{
				foreach(UnlockInfo unlock in LevelManager.unlockInfo)
				{
					if(unlock.worldID == worldID)
					{
						// levelID indexes levelButtons directly. The panel is offset by -1.5 and
						// +1.3 and scaled to 0.6 of the button's scale.
						Transform t = levelButtons[unlock.levelID].transform;
						unlockPanels.Add(CW.NewGO("Menus/UnlockAnimation"));
						CW.Last(unlockPanels).transform.position = new Vector3(t.position.x-1.5f, t.position.y+1.3f, 5);
						CW.Last(unlockPanels).transform.localScale = CW.NewV3(0.6f * t.localScale.x);
						unlockCount++;
					}
				}
				
				// Only when no unlock matched this world does this method start idle and music
				// itself; otherwise the unlock sequence takes over.
				if(unlockPanels.Count > 0)
				{
					StartCoroutine(StartUnlockSequence());
				}
				else
				{
					StartCoroutine(AnimateIdle(0.1f));
					menuSystem.playMusic();
				}
			}
			else
			{
				// With no unlock info at all, idle starts at once and playMusic is not called
				// here.
				StartCoroutine(AnimateIdle(0));
			}

			foreach(ChallengeBtn c in levelBtnControllers)
			{
				c.setVisibility(true);
			}
			// Cleared so later AnimateIn calls take the staggered path.
			skipToMe = false;
		}
		else
		{
			for(int x=0; x<levelButtons.Length; x++)
			{
				// Button x starts x*0.07s after the call, so the tenth button (x=9) waits 0.63s.
				levelBtnControllers[x].animateIn(x*perBtnDelay);
			}
			StartCoroutine(AnimateIdle(0));
		}
		AnimateRightArrow();
	}
	
	//Idle main world bounce
	public override IEnumerator AnimateIdle (float initialPause)
	{
		// Each button gets a looping 1.03 scale pulse and a 2-unit downward bob over 1.5s. The
		// 0.4s wait between buttons keeps them out of step.
		yield return new WaitForSeconds(initialPause);
		for(int x=0; x<levelButtons.Length; x++)
		{
			iTween.ScaleBy(levelButtons[x].gameObject, iTween.Hash(
						"amount", CW.NewV3(1.03f),
						"easetype", iTween.EaseType.easeInOutSine,
						"looptype", iTween.LoopType.pingPong,
						"time", 1.5f,
						"isLocal", true));
				
            iTween.MoveBy(levelButtons[x].gameObject, iTween.Hash(
						"y", -2,
						"easetype", iTween.EaseType.easeInOutSine,
						"looptype", iTween.LoopType.pingPong,
						"time", 1.5f,
						"isLocal", true));

			yield return new WaitForSeconds(0.4f);
		}
	}
	
	//Trophy elements
	public override void LiveUnlock()
	{
		// A value of -1 means no pending unlock. It is set back to -1 after playing so the
		// animation runs once.
		if(liveUnlockTarget > -1)
		{
			liveUnlockPanel.SetActive(true);
			PackedSprite ani = liveUnlockPanel.GetComponent<PackedSprite>();
			Transform t = levelButtons[liveUnlockTarget].transform;
			// When the animation ends, LiveUnlockCleanup hides the panel and calls ResetElements
			// so the button shows its new unlock state.
			ani.SetAnimCompleteDelegate(LiveUnlockCleanup);
			ani.PlayAnim(1);
			liveUnlockPanel.transform.position = new Vector3(t.position.x-1.5f, t.position.y+1.3f, 6);
			liveUnlockPanel.transform.localScale = CW.NewV3(0.6f * t.localScale.x);
			base.audio.PlayOneShot(unlockSound);
			liveUnlockTarget = -1;
		}
	}
	private void LiveUnlockCleanup(SpriteBase sprite)
	{
 		liveUnlockPanel.SetActive(false);
		ResetElements();
	}
	public override void ResetElements()
	{
		//reset all challenge panels
		for(int x=0; x<levelBtnControllers.Length; x++)
		{
			levelBtnControllers[x].Reset(RollData.CheckIfChallengeUnlocked(worldID, x));
		}
		ResetReward();
	}
	
	//called to force animations to stop and reset element states
	public override void Clean()
	{
		// Stops timers and tweens on the menu and on every button, so nothing keeps animating
		// after the screen leaves.
		StopAllCoroutines();
		CancelInvoke();
		for(int x=0; x<levelButtons.Length; x++)
		{
			levelBtnControllers[x].CancelInvoke();
			iTween.Stop(levelButtons[x]);
		}
	}
	
	protected override void ResetReward()
	{
		if(RollData.CheckIfAllChallengesWon(worldID))
		{
			rewardButton.SetOpen();
		}
		else
		{
			rewardButton.SetClosed();
		}
	}
	
	protected override void OpenWorldReward()
	{
		// Does nothing while a purchase is pending. The isAnimating flag stops a second tap from
		// loading the reward twice.
		if(NativeBridge.purchaseStatus != RollEnums.PurchaseStatus.Waiting)
		{
			if(RollData.CheckIfAllChallengesWon(worldID))
			{
				if(!menuSystem.isAnimating)
				{
					menuSystem.isAnimating = true;
					menuSystem.fadeOutMusic();
					LevelManager.LoadChallengeReward(worldID);
				}
			}
			else
			{
				// The message names the world's title as the requirement.
				ModalWindow.instance.Display(Localization.GetText("challengeWorldRewardRequirement", LevelManager.worlds[worldID].title));
			}
		}
	}
	
}
