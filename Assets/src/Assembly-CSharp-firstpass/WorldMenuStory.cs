/*
 * Builds and animates a world's story menu of three levels. Each level gets a button, a star
 * rating, a score text and a view-scores button, and the menu has one background. Every piece
 * takes its position from the shared positions table through the countNum cursor. Row 0 is the
 * background, rows 1–3 the buttons, 4–6 the stars, 7–9 the scores and 10–12 the view-scores
 * buttons, each row holding start x,y then end x,y. LoadParts, Prep and AnimateIn each reset
 * countNum and walk the groups in this same order, so changing group order or sizes means changing
 * the table too.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WorldMenuStory : MenuScreen
{
	//audio
	public AudioClip customUnlockSound;
	
	//world BG and buttons
	private int countNum;
	/// <summary>
	/// Reset to 0 for each CreateParts call and advanced only for level buttons, so those get level
	/// indices 0, 1 and 2.
	/// </summary>
	private int lvlCnt; //for setting lvl and map on buttons
	/// <summary>
	/// CreateParts indexes this array by resourceName. The same index picks special handling: 3 is
	/// score text, and 0 or 1 go to SetTextureMap.
	/// </summary>
	private string[] levelSelectPieces = { "BGsplashes", "LevelSelectBtn", "WorldStarRatings", "LevelScore", "ViewScoresBtn" };
	private GameObject[] levelBG = new GameObject[1];
	private GameObject[] levelButtons = new GameObject[3];
	private GameObject[] starRatings = new GameObject[3];
	private GameObject[] levelScores = new GameObject[3];
	private GameObject[] viewHSbtns = new GameObject[3];
	/// <summary>
	/// 13 rows of {startX, startY, endX, endY}, consumed in order through countNum.
	/// </summary>
	private float[][] positions = new float[13][];
	/// <summary>
	/// Direction used by the previous Prep. A change triggers the flip in Prep.
	/// </summary>
	private int lastDirection = 1;
	private LevelSelectFlare flare;
	
	private float pieceOffBottom = -112.2f;
	private float lvlButtonY = -3.9f;
	/// <summary>
	/// Level buttons start at x 220, times the Prep direction, and end at -84, 0 or 84.
	/// </summary>
	private float btnOffScreen = 220;
	private float btnOnScreen = 84;
	private float starsY = -62.2f;
	private float scoresY = -73f;
	private float hsBtnY = -90f;
	private float tweenTime = 0.4f;
	private UVcord[] uvCords = new UVcord[5];
	
	public override void Init(MenuSystem menuSystem, int worldID, bool skipToMe)
	{
		//init base objects
		base.Init(menuSystem, worldID, skipToMe);
		unlockSound = customUnlockSound;
		
		//add arrow buttons
		AddArrows();
		
		//init data
		InitData();
		
		//load world parts
		LoadParts();
		
		//init button data
		SetStars();
		SetHSbtns();
		
		//trophy check
		AddHomeButton();
		
		//level select flare
		flare = CW.NewGO<LevelSelectFlare>("GUI/LevelSelect_"+worldID+"_Flare", transform);
		// The flare sits at local z -11.
		CW.SetLocal_Z(flare.transform, -11f);
		
		AddRewardButton();
		
		// Control order is the three level buttons followed by the reward button.
		screenControls = new ControlGroup(new List<RollSprite>());
		foreach(GameObject btn in levelButtons)
		{
			screenControls.controls.Add(btn.GetComponent<RollSprite>());
		}
		screenControls.controls.Add(rewardButton.GetComponent<RollSprite>());
	}
	
	private void InitData()
	{
		//===story menu position setup===
		//element 0
		positions[0] = new float[]{0,0,0,0};
		//element 1 - level selects
		positions[1] = new float[]{btnOffScreen,lvlButtonY,-btnOnScreen,lvlButtonY};
		// All three buttons share one start x. Only the end x differs, so they slide in from the
		// same side.
		positions[2] = new float[]{btnOffScreen,lvlButtonY,0,lvlButtonY};
		positions[3] = new float[]{btnOffScreen,lvlButtonY,btnOnScreen,lvlButtonY};
		//star ratings
		positions[4] = new float[]{-btnOnScreen,pieceOffBottom,-btnOnScreen,starsY};
		positions[5] = new float[]{0,pieceOffBottom,0,starsY};
		positions[6] = new float[]{btnOnScreen,pieceOffBottom,btnOnScreen,starsY};
		//scores
		positions[7] = new float[]{-btnOnScreen,pieceOffBottom,-btnOnScreen,scoresY};
		positions[8] = new float[]{0,pieceOffBottom,0,scoresY};
		positions[9] = new float[]{btnOnScreen,pieceOffBottom,btnOnScreen,scoresY};
		//scores btns
		positions[10] = new float[]{-btnOnScreen,pieceOffBottom,-btnOnScreen,hsBtnY};
		positions[11] = new float[]{0,pieceOffBottom,0,hsBtnY};
		positions[12] = new float[]{btnOnScreen,pieceOffBottom,btnOnScreen,hsBtnY};
		
		//startr/scores
		uvCords[0] = new UVcord(1024,new Vector2(0,0),new Vector2(1024,1024));
		//level btns
		uvCords[1] = new UVcord(1024,new Vector2(0,600),new Vector2(340,1024));
		//view scores btn
		uvCords[2] = new UVcord(1024,new Vector2(6,21),new Vector2(110,125));
		uvCords[3] = new UVcord(1024,new Vector2(0,0),new Vector2(0,0));
	}

	private void LoadParts()
	{	
		// Starts at 0 because the background uses row 0. Prep and AnimateIn start at 1.
		countNum = 0;
		//load
		CreateParts(levelBG, 0, true);
		CreateParts(levelButtons,1,true);
		CreateParts(starRatings,2,false);
		CreateParts(levelScores,3,false);
		CreateParts(viewHSbtns,4,false);
		// Each child of the background that has a renderer gets the world's "_BG" material.
		foreach(Transform t in levelBG[0].transform)
		{
			if(t.GetComponent<Renderer>())
			{
				t.GetComponent<Renderer>().material = Resources.Load(LevelManager.menuMaterialPrefix+worldID+"_BG") as Material;
			}
		}
	}
	
	private void CreateParts(GameObject[] inputArray, int resourceName, bool changeMat)
	{
		lvlCnt=0;
		for(int x=0; x<inputArray.Length; x++)
		{
            inputArray[x] = CW.NewGO("Menus/GameStory/"+levelSelectPieces[resourceName], transform);
			// Sets the starting placement from the start columns. Prep later overwrites it with
			// local positions.
			CW.Set_XY(inputArray[x], positions[countNum][0], positions[countNum][1]);
			
			// Score texts get the world's title theme and the player's high score for level x.
			if(resourceName == 3)
			{
				RollDisplay.SetTitleTextTheme(inputArray[x].GetComponent<SpriteText>(), worldID);
				SpriteText score = inputArray[x].GetComponent<SpriteText>();
				score.Text = "SCORE: "+RollData.GetPlayerHighScore(worldID, x);
			}
			else if(changeMat)
			{
				// Only groups built with changeMat (background and level buttons) load the world
				// material and texture mapping.
				string materialPath = LevelManager.menuMaterialPrefix+worldID;

				MeshRenderer mr = inputArray[x].GetComponent<MeshRenderer>();
				if(mr)
				{
					mr.sharedMaterial = Resources.Load(materialPath) as Material;
				}

				SetTextureMap(inputArray[x], resourceName);
			}

			countNum++;
		}
	}
	
	//set texture map
	private void SetTextureMap(GameObject targetObject, int currType)
	{
		if(currType == 1)
		{
			SetLvlBtn(targetObject);
		}
		else
		{
			// Only the background (type 0) reaches here, since type 1 goes to SetLvlBtn.
			uvCords[currType].setObjectUVs(targetObject, 0, 0);
		}
	}
	
	//starting button control levels
	private void SetLvlBtn(GameObject g)
	{
		g.GetComponent<StoryBtn>().Init(worldID, lvlCnt);
		lvlCnt++;
	}
	
	private void SetStars()
	{
		for(int x=0; x<starRatings.Length; x++)
		{
			int rating = RollData.GetPlayerStars(worldID, x);
			string materialPath = LevelManager.menuMaterialPrefix+worldID;
			starRatings[x].GetComponent<WorldStarRating>().Init(rating, worldID, x, Resources.Load(materialPath) as Material);
		}
	}
	
	private void SetHSbtns()
	{
		for(int x=0; x<viewHSbtns.Length; x++)
		{
			viewHSbtns[x].GetComponent<HighScoreButton>().Init(worldID, x);
		}
	}
	
	public void ViewHighScores(ref POINTER_INFO p)
	{
		if(p.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			// Acts only on taps, passing worldID and the tapped object's Data cast to int.
			NativeBridge.ShowHighScoreList(worldID, (int) p.targetObj.Data);
		}
	}

	//Level select elements and states
	public override void Prep(int leftRight)
	{
		// Starts at 1, skipping the background row, which Prep does not move.
		countNum = 1;
		
		//check if transition flip required
		if(leftRight != lastDirection)
		{
			// On a direction change, rows 1 and 3 swap and the button array reverses, so each
			// level still ends at its own x. The array order, and so the stagger order in
			// AnimateGroupIn, runs from the other side.
			CW.SwapItems(positions, 1, 3);
			System.Array.Reverse(levelButtons);
		}
		lastDirection = leftRight;
		
		//Prep levels
		for(int x=0; x<levelButtons.Length; x++)
		{
			levelButtons[x].GetComponent<StoryBtn>().Reset();
		}
		
		// Only level buttons take the direction. The other groups pass 1 and rise straight up.
		PrepGroup(levelButtons,leftRight); //Level Buttons
		PrepGroup(starRatings,1);			//star ratings
		PrepGroup(levelScores,1);			//level scores
		PrepGroup(viewHSbtns,1);			//view HS btns
		
		//check leaderboard availability on scores btn
		foreach(GameObject g in viewHSbtns)
		{
			foreach(Transform t in g.transform)
			{
				UIButton btn = t.GetComponent<UIButton>();
				if(btn)
				{
					// Each view-scores child button is enabled and shown only when the leaderboard
					// is available.
					if(NativeBridge.CheckLeaderboardAvailability())
					{
						btn.controlIsEnabled = true;
						btn.gameObject.SetActive(true);
					}
					else
					{
						btn.controlIsEnabled = false;
						btn.gameObject.SetActive(false);
					}
				}
			}
		}
		
		//flare blast
		if(flare)
			flare.Prep();
	}
	
	protected override void ResetReward()
	{
		if(RollData.CheckIfAllStoriesWon(worldID))
		{
			rewardButton.SetOpen();
		}
		else
		{
			rewardButton.SetClosed();
		}
	}
	
	//prep each part of the story window
	private void PrepGroup(GameObject[] objects, int flipX)
	{
		foreach(GameObject g in objects)
		{
			// When skipping, each piece goes straight to its end position. Otherwise it goes to
			// its start with x times flipX, so row 1 with flipX -1 starts at (-220, -3.9).
			if(skipToMe)
			{
				CW.SetLocal_XY(g, positions[countNum][2], positions[countNum][3]);
			}
			else
			{
				CW.SetLocal_XY(g, positions[countNum][0]*flipX, positions[countNum][1]);
			}
			g.SetActive(true);
			countNum++;
		}
	}

	
	//Animation elements
	public override void AnimateIn()
	{
		if(skipToMe)
		{
			if(flare)
				flare.SkipAnimation();

			// Unlock panels sit at the button's own position, unscaled. If none match this world,
			// idle and music start here.
			if(LevelManager.unlockInfo.Count > 0)
			{
				foreach(UnlockInfo unlock in LevelManager.unlockInfo)
				{
					if(unlock.worldID == worldID)
					{
						Transform t = levelButtons[unlock.levelID].transform;
						unlockPanels.Add(CW.NewGO("Menus/UnlockAnimation", new Vector3(t.position.x, t.position.y, 5)));
						unlockCount++;
					}
				}
				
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
				// With no unlock info, idle starts after 0.1s and music is not started here.
				StartCoroutine(AnimateIdle(0.1f));
			}

			skipToMe = false;
		}
		else
		{
			// Reset to 1 so the end columns are read in the same order Prep used.
			countNum = 1;
			// Start delays come out as buttons 0/0.2/0.4, stars 0.05/0.15/0.25, scores
			// 0.15/0.25/0.35 and view-scores 0.25/0.35/0.45, each tween lasting 0.4s.
			AnimateGroupIn(levelButtons, 0f, 0.2f, iTween.EaseType.easeOutBack);
			AnimateGroupIn(starRatings, 0.05f, 0.1f, iTween.EaseType.easeOutQuint);
			AnimateGroupIn(levelScores, 0.15f, 0.1f, iTween.EaseType.easeOutQuint);
			AnimateGroupIn(viewHSbtns, 0.25f, 0.1f, iTween.EaseType.easeOutQuint);
	
			//flare level select flare	
			if(flare)
				flare.AnimateIn();
		}
		AnimateRightArrow();
	}
	
	private void AnimateGroupIn(GameObject[] objects, float initialDelay, float progressiveDelay, iTween.EaseType ease)
	{
		float delay = 0;
		for(int x=0; x<objects.Length; x++)
		{
			GameObject g = objects[x];
			
			iTween.MoveTo(g, iTween.Hash("x", positions[countNum][2],
						"y", positions[countNum][3], 
						"easetype", ease, 
						"time", tweenTime,
						"delay", initialDelay+delay,
						"isLocal", true));
						
			delay += progressiveDelay;
			countNum++;
		}
		// Runs once per group, so a normal AnimateIn starts four AnimateIdle coroutines, each
		// adding bounce tweens to the level buttons.
		StartCoroutine(AnimateIdle(0.5f));
	}
	
	//Idle world bounce
	public override IEnumerator AnimateIdle(float initialPause)
	{
		yield return new WaitForSeconds(initialPause);
		for(int x=0; x<levelButtons.Length; x++)
		{
			// Each button bobs 3 units up and back over 1.8s, started 0.5s apart.
			iTween.MoveBy(levelButtons[x], iTween.Hash("y",3, 
													"easetype", iTween.EaseType.easeInOutSine, 
													"looptype",iTween.LoopType.pingPong,
													"time", 1.8f, 
													"isLocal", true));
			yield return new WaitForSeconds(0.5f);
		}
	}
	
	//Trophy elements
	public override void LiveUnlock()
	{
		// Same flow as the challenge menu, but the panel sits on the button at scale 1. Cleanup
		// here only hides the panel.
		if(liveUnlockTarget > -1)
		{
			liveUnlockPanel.SetActive(true);
			PackedSprite ani = liveUnlockPanel.GetComponent<PackedSprite>();
			Transform t = levelButtons[liveUnlockTarget].transform;
			ani.SetAnimCompleteDelegate(LiveUnlockCleanup);
			ani.PlayAnim(1);
			liveUnlockPanel.transform.position = new Vector3(t.position.x, t.position.y, 6);
			liveUnlockPanel.transform.localScale = CW.NewV3(1f);
			base.audio.PlayOneShot(unlockSound);
			liveUnlockTarget = -1;
		}
	}
	private void LiveUnlockCleanup(SpriteBase sprite)
	{
 		liveUnlockPanel.SetActive(false);
	}
	
	/// <summary>
	/// Reads scores, stars, button and reward state again from saved data without rebuilding any
	/// objects.
	/// </summary>
	public override void ResetElements()
	{
		for(int x=0; x<levelButtons.Length; x++)
		{
			levelButtons[x].GetComponent<StoryBtn>().Reset();
		}
		for(int x=0; x<levelScores.Length; x++)
		{
			SpriteText score = levelScores[x].GetComponent<SpriteText>();
			score.Text = "SCORE: "+RollData.GetPlayerHighScore(worldID, x);
		}

		for(int x=0; x<starRatings.Length; x++)
		{
			starRatings[x].GetComponent<WorldStarRating>().ResetStars(RollData.GetPlayerStars(worldID, x));
		}
		
		for(int x=0; x<viewHSbtns.Length; x++)
		{
			viewHSbtns[x].GetComponent<HighScoreButton>().Reset();
		}
		ResetReward();
	}
	
	public override void Clean()
	{
		StopAllCoroutines();
		// Stops coroutines on every MonoBehaviour of each piece as well as its tweens.
		CleanupGroup(levelButtons);
		CleanupGroup(starRatings);
		CleanupGroup(levelScores);
		CleanupGroup(viewHSbtns);
		
		//disable offscreen rolls
		foreach(GameObject r in levelButtons)
		{
			// Level buttons left more than 150 units from centre are treated as off-screen and
			// deactivated.
			if(Mathf.Abs(r.transform.localPosition.x) > 150)
			{
				r.SetActive(false);
			}
		}
		foreach(GameObject p in unlockPanels)
		{
			if(p != null)
			{
				DestroyObject(p);
			}
		}
		
		//level select flare
		if(flare)
			flare.AnimateOut();
	}
	
	private void CleanupGroup(GameObject[] objects)
	{
		foreach(GameObject g in objects)
		{
			MonoBehaviour[] mbs = g.GetComponents<MonoBehaviour>();
			foreach(MonoBehaviour m in mbs)
			{
				m.StopAllCoroutines();
			}
			iTween.Stop(g);
		}
	}
	
	
	//check if they're all unlocked and open reward
	protected override void OpenWorldReward()
	{
		// Ignored while a purchase is pending. The isAnimating flag stops a second load.
		if(NativeBridge.purchaseStatus != RollEnums.PurchaseStatus.Waiting)
		{
			if(RollData.CheckIfAllStoriesWon(worldID))
			{
				if(!menuSystem.isAnimating)
				{
					menuSystem.isAnimating = true;
					menuSystem.fadeOutMusic();
					LevelManager.LoadStoryReward(worldID);
				}
			}
			else
			{
				ModalWindow.instance.Display(Localization.GetText("storyWorldRewardRequirement",LevelManager.worlds[worldID].title));
			}
		}
	}
}
