using UnityEngine;
using System.Collections;

public class Level : MonoBehaviour 
{
	//audio
	public AudioClip levelMusic;
	public AudioClip alternateLevelMusic;

	public float endPullbackPause = 3.0f;
	public IntroTarget[] introTargets;

	//challenge mode stuff
	public bool rewardLevel;
	public bool easterEgg;
	public float initialBallVelocity = 0; //used to trigger the ball at the beginning of story levels.
	public int challengeID;
	public string challengeInstructions = string.Empty;

	//external targets to check on in challenges
	public GameObject[] targets;
	public GameObject[] avoids;

	//required components
	private Camera mainCamera;
	private GameObject theBall;
	private CameraController cameraController;
	private BallAudio ballAudio;
	private AudioSource alternateMusicSource;
	private ChallengeAudio challengeAudio;
	private Transform GUI_Layer;
	
	//gui elements	
	private HUD HUDcontroller;
	private PauseMenu pauseMenu;
	private GameObject endPanel;
	private GameObject preGameHitArea;
	private GameObject challengeExplanation;
	private SpriteText challengeProgressText;
	private ChallengeIcons challengeIcons;
	private PostgamePanel postgameController;

	//logic
	private bool postgameShown;
	private GameTimer gameTimer;
	private LevelScores levelScores;
	private bool introCanceled;
	private bool gameStarted;

	//props
	public float endPanelDelay = 3.0f;
	public GameObject theShadow { get; private set; }
	public NotificationManager notificationController { get; private set; }
	public WrongWayArrow wrongWayArrow { get; private set; }
	public RollEnums.LevelStatus status { get; private set; }
	public bool loadComplete { get; set; }

	//challenge stuff
	public int challengeIterations { get; set; }
	public bool ballThrown { get; set; }
	public bool challengeWon { get; private set; }
	
	void Awake()
	{
		// Status stays Loading until startGame sets InGame.
		status = RollEnums.LevelStatus.Loading;
		if (!RollModel.gameHasInitialized)
		{
			RollModel.initializeGame();
			LevelManager.setBySceneName();
		}

		// Set in Awake so other objects, such as MothershipDestruct, can reach this level during
		// their Start.
		LevelManager.levelController = this;
		LevelManager.loadScreen = CW.NewGO<PackedSprite>("GUI/LoadingScreen");
		LevelManager.setLoadImage();
	}

	void Start () 
	{
		levelScores = new LevelScores(LevelManager.currentWorld, LevelManager.currentLevel, 0);

		NativeBridge.ClearQueuedAchievements();

		mainCamera = GameObject.FindGameObjectWithTag("MainCamera").camera;

		if (RollDisplay.HQcapable)
		{
			mainCamera.farClipPlane = 750.0f;
		}

		cameraController = mainCamera.GetComponent<CameraController>();

		theBall = GameObject.FindWithTag("theBall");
		// The ball stays hidden until startStory or a challenge startGame turns its renderer back
		// on.
		theBall.GetComponent<MeshRenderer>().enabled = false;
		
		// Created inactive; shown by startStory, by startGame in challenges, or hidden again by
		// MothershipDestruct.
		theShadow = CW.NewGO("Core/HeroShadow");//world object, 1 per world.  Activate/deactivate as needed.
		theShadow.GetComponent<HeroShadow>().targetTransform = theBall.transform;
		theShadow.SetActive(false);

		RollFX.mainCamera = mainCamera.transform;
		RollFX.loadPrefabs(); //these should all be handled by a manager
		RollFX.setDirtMaterial(theBall.renderer.sharedMaterial);

		VirtualPointer.Disable();

		ballAudio = theBall.GetComponent<BallAudio>();

		audio.clip = levelMusic;

		if (!RollAudio.isMusicOn())
		{
			audio.mute = true;
		}

		audio.Play();

		if (LevelManager.currentMode == RollEnums.GameMode.Challenge)
		{
			// Starts somewhere in the first 80% of the clip; a 100 second clip starts between 0
			// and 80 seconds.
			audio.time = Random.value * audio.clip.length * 0.8f;
			//give it a random start so it doesn't seem like the same audio every time.
		}

		//audioSwitching
		if (alternateLevelMusic)
		{
			GameObject newGO = new GameObject();
			newGO.name = "Secondary Music Source";
			newGO.transform.parent = transform;
			alternateMusicSource = newGO.AddComponent<AudioSource>();

			alternateMusicSource.clip = alternateLevelMusic;
			// Plays silent and looping from the start so a later cross-fade only has to change
			// volumes.
			alternateMusicSource.volume = 0.0f;
			alternateMusicSource.mute = true;
			alternateMusicSource.loop = true;
			alternateMusicSource.Play();
		}
		
		GUI_Layer = CW.NewGO("GUI/GUI").transform;
		// loadGUI parents every panel to this object, so it must be found before any loadGUI call
		// below.
		GUI_Layer = GameObject.Find("GUI_Layer").transform;

		//mask off levels loaded from 16:9 if we're using 4:3
		if (RollDisplay.screenMasked)
		{
			CW.NewGO("GUI/AspectMaximumMask", CW.NewV3_Z(0.6f));
		}
		
		//spawn the rest of the GUI
		HUDcontroller = loadGUI("GUI/HUD", false).GetComponent<HUD>();
		pauseMenu = loadGUI("GUI/PauseMenu", true).GetComponent<PauseMenu>();
		//end of core stuff (all game modes use these)

		if (rewardLevel)
		{
			preGameHitArea = loadGUI("GUI/RewardControls", false);
			loadGUI("GUI/GoodWorkHeader", false);
		}
		else
		{
			notificationController = loadGUI("GUI/NotificationManager", false).GetComponent<NotificationManager>();
			preGameHitArea = loadGUI("GUI/PreGameHitArea", false);
		}
		
		// Only levels with intro targets hand them to the camera.
		if (introTargets.Length > 0) cameraController.setTargets(introTargets); //used by intro and tutorial levels

		//spawn the right gui based on state
		if (!easterEgg && !rewardLevel)
		{
			switch (LevelManager.currentMode)
			{
				case RollEnums.GameMode.Story:
					AchievementManager.ResetLevelAchievements(LevelManager.currentWorld, LevelManager.currentLevel);
					RollDisplay.SetOrientationLock(true);

					// gameTimer, endPanel and wrongWayArrow exist only in story mode; TimeOut and
					// finishStory use them without null checks.
					gameTimer = gameObject.AddComponent<GameTimer>();
					endPanel = loadGUI("GUI/PostGame", true);
					postgameController = endPanel.GetComponent<PostgamePanel>();
					wrongWayArrow = loadGUI("GUI/WrongWayArrow", false).GetComponent<WrongWayArrow>();
					wrongWayArrow.gameCamera = mainCamera.transform;
					wrongWayArrow.Hide();
					loadGUI("GUI/JoystickControl", false);
					break;
				case RollEnums.GameMode.Challenge:
					// Started by name so cancelChallengeIntro can stop it with StopCoroutine by
					// the same name.
					StartCoroutine("spawnChallengeIntro");
					challengeAudio = CW.NewGO<ChallengeAudio>("Audio/ChallengeAudio");

					RollDisplay.SetAllowedOrientations();

					// Target or avoid lists get icons; otherwise instructions get progress text;
					// with neither, no progress display is made.
					if (targets.Length > 0 || avoids.Length > 0)
					{
						//destroy targets
						challengeIcons = loadGUI("GUI/ChallengeIcons", false).GetComponent<ChallengeIcons>();

						//5.3 changed this to proper layout system
						if (RollDisplay.useBigUI)
						{
							challengeIcons.transform.localPosition = CW.NewV3_Y(81);
							CW.SetLocalScale(challengeIcons.transform, 1.3f);
						}
						else
						{
							challengeIcons.transform.localPosition = CW.NewV3_Y(86);
						}
						
						challengeIcons.transform.parent = HUDcontroller.transform;
						// challengeID must be a valid index into LevelManager.allChallenges.
						challengeIcons.Init(LevelManager.allChallenges[challengeID], targets, avoids);
					}
					else if (challengeInstructions.Length > 0)
					{
						//screen progress challenges
						challengeProgressText = loadGUI("GUI/ChallengeProgressText", true).GetComponent<SpriteText>();
						challengeProgressText.transform.localPosition = new Vector3(8, 91, -94);
						if (RollDisplay.useBigUI) challengeProgressText.SetCharacterSize(18);
						challengeProgressText.transform.parent = HUDcontroller.transform;
						challengeProgressText.Text = challengeInstructions;
						updateChallengeProgress();
					}
					
					challengeExplanation = loadGUI("GUI/ChallengePregame", true);
					RollDisplay.ScreenCanSleep(true);
					break;
			}
		}
		else if (rewardLevel)
		{
			RollDisplay.SetOrientationLock(false);
			
			cameraController.rewardHalfCircle();
			RollModel.gameInPlay = true;
		}
		else
		{
			//5.3, fixing this so if it's an easter egg loaded from the end of the story, everything goes well
			RollDisplay.SetAllowedOrientations();
			Debug.Log("Party Down!"); //7.28 LOG
			cameraController.easterCircle();
			RollModel.gameInPlay = true;
			audio.mute = false; //7.29 fixing for secret cliff
		}
		
		// The HUD stays hidden until startGame or challengePregameCleanup activates it.
		HUDcontroller.gameObject.SetActive(false);
		
		StartCoroutine(postLoadPause());
	}

	/// <summary>
	/// Spawns a prefab under GUI_Layer; with deactivate set it stays hidden until a later step
	/// turns it on.
	/// </summary>
	private GameObject loadGUI(string path, bool deactivate)
	{	
		GameObject newGO = CW.NewGO(path);
		newGO.transform.parent = GUI_Layer;
		
		if (deactivate)
		{
			newGO.SetActive(false);
		}

		return newGO;
	}

	//if we need these, consider adding a return value.
	private void deactivateGUI(MonoBehaviour m)
	{
		m.gameObject.SetActive(false);
	}

	private void activateGUI(MonoBehaviour m)
	{
		m.gameObject.SetActive(true);
	}

	private IEnumerator postLoadPause()
	{
		// Waits for unused assets to be unloaded before the intro starts and the load screen
		// fades.
		yield return Resources.UnloadUnusedAssets();

		// Skipped when the pregame hit area is already hidden, for example after
		// cancelChallengeIntro ran during the unload.
		if (cameraController && !easterEgg && !rewardLevel && preGameHitArea.activeInHierarchy)
		{
			//now wait for user to join the story or quit
			cameraController.beginIntroAnimation(); //whether we're doing the intro or not this handles the title transition
		}
		
		LevelManager.fadeOutLoadScreen(0.5f, true);
	}

	public IEnumerator spawnChallengeIntro() 
	{
		// Gives the player 5 seconds to tap through before the challenge explanation appears.
		yield return new WaitForSeconds(5.0f);
		challengeExplanation.SetActive(true);
		
		challengeExplanation.GetComponent<ChallengePregame>().AnimateIn();
		preGameHitArea.SetActive(false);
	}

	public void cancelChallengeIntro()
	{
		// Runs at most once per level, however many times it is called.
		if (!introCanceled)
		{
			introCanceled = true;
			StopCoroutine("spawnChallengeIntro");

			// Only challenge mode creates the explanation panel.
			if (challengeExplanation)
			{
				challengeExplanation.SetActive(false);
			}

			preGameHitArea.SetActive(false);
			startGame();
			cameraController.cancelChallengeTransition();
		}
	}
	public void updateChallengeProgress()
	{
		if (LevelManager.currentMode == RollEnums.GameMode.Challenge && challengeIcons)
		{
			int required = LevelManager.allChallenges[challengeID].requiredIterations;
			// Not clamped; 5 required with 2 done gives 3, and extra iterations give a negative
			// count.
			int numLeft = required - challengeIterations;
			challengeIcons.UpdateInfo(numLeft);
		}
	}

	//this is the player starting a new story level
	public void startStory()
	{
		RollDisplay.ScreenCanSleep(false);
		
		if (RollDisplay.isDesktop) 
		{
			LevelManager.levelReport();
		}

		theBall.GetComponent<MeshRenderer>().enabled = true;
		theShadow.SetActive(true);

		LevelManager.dimTriggerCount = 0;
		theBall.rigidbody.useGravity = true;
		// Scaled by 10000; 0 leaves the ball at rest, 0.5 pushes 5000 along its forward axis and
		// spins it about its local x.
		theBall.rigidbody.AddForce(initialBallVelocity * 10000 * theBall.transform.forward);
		theBall.rigidbody.AddRelativeTorque(CW.NewV3_X(initialBallVelocity * 10000));
		levelScores.Reset();
		cameraController.goToStoryStart();
	}

	public void startLooking()
	{
		cameraController.startLooking();
	}

	//this is the player beginning gameplay after the cinematic for story or challenge levels
	public void startGame()
	{
		// Later calls do nothing until a new level instance is loaded.
		if(!gameStarted)
		{
			gameStarted = true;
			RollModel.gameInPlay = true;
			status = RollEnums.LevelStatus.InGame;

			switch (LevelManager.currentMode) 
			{
				case RollEnums.GameMode.Story:
					ballThrown = true;
					activateGUI(HUDcontroller);
					HUDcontroller.animateIn();
					// Uses the time goal for the current world and level.
					gameTimer.initialize(LevelManager.worlds[LevelManager.currentWorld].levels[LevelManager.currentLevel].timeGoal, HUDcontroller);			
					gameTimer.startTimer();
					cameraController.startFollowing();

					// Instructions are shown by opening the pause menu straight away.
					if (RollData.ShowStoryInstructions())
					{
						togglePause();
					}

					break;
				case RollEnums.GameMode.Challenge:
					theBall.GetComponent<MeshRenderer>().enabled = true;
					theBall.ScaleFrom(CW.NewV3(0.1f), 1.5f, 0, EaseType.easeOutElastic);
					theShadow.SetActive(true);
					cameraController.transitionToChallenge();
					preGameHitArea.SetActive(true);
					status = RollEnums.LevelStatus.Pregame_Transition;	//this will stacked sprites from scoring.  let's not do that.
					break;
			}
		}
	}

	void Update()
	{
		if (RollModel.releaseVersion == RollEnums.RollRelease.Droid_OUYA)
		{
			//ouya pause mapping from the guide.  Needs testing.
			if (OuyaInputManager.GetButtonDown("SYS", OuyaSDK.OuyaPlayer.player1) || Input.GetKeyDown(KeyCode.Joystick1Button9))
			{
				if (RollModel.gameIsPaused)
				{
					pauseMenu.AnimateOut();
				}
				else
				{
					togglePause();
				}
			}		
		}

		// Menu does nothing in easter egg or reward levels or when no game is in play.
		if (Input.GetKeyDown(KeyCode.Menu) && !easterEgg && !rewardLevel && RollModel.gameInPlay)
		{
			Debug.Log("menu");

			if (RollModel.gameIsPaused)
			{
				pauseMenu.AnimateOut();
			}
			else
			{
				togglePause();
			}
		}

		//ouya now mapping 0 as well, which is O
		if ((Input.GetKeyDown(KeyCode.Menu) || Input.GetKeyDown(KeyCode.Escape)) && easterEgg)
		{
			Debug.Log("menu");
			LevelManager.goToMainMenu();
		}
	}
	
	public void challengePregameCleanup()
	{
		preGameHitArea.SetActive(false);
		activateGUI(HUDcontroller);
		HUDcontroller.animateIn();
	}

	//if target-specific chains aren't working as planned, this is likely cause
	public void scoreAdd(int basePoints, ChainBonus chain)
	{
		if (RollModel.gameInPlay && !easterEgg && !rewardLevel) 
		{
			levelScores.AddDestruction(basePoints);
			
			// AddCombo runs on every call, but pointValue is refreshed only when the chain holds
			// something.
			if (chain.getLength() > 0)//if we've actually destroyed something...
			{
				chain.pointValue = basePoints;
			}
			
			levelScores.AddCombo(chain.pointValue);
			
			if (chain.getLength() > 0 && LevelManager.currentMode == RollEnums.GameMode.Story)
			{
				notificationController.ShowComboNotice(chain);
			}

			if (RollData.CheckBestCombo(chain))
			{
				notificationController.ShowNotice("You Beat Your Previous Best Combo!");
			}

			HUDcontroller.updateScore(levelScores.CurrentTotal());
		}
	}

	/// <summary>
	/// Unlike the chain overload, this one also scores in easter egg and reward levels.
	/// </summary>
	public void scoreAdd(int newPoints)
	{
		if (RollModel.gameInPlay) 
		{
			levelScores.AddDestruction(newPoints);
			HUDcontroller.updateScore(levelScores.CurrentTotal());
		}
	}

	public void switchToAlternateMusic()
	{
		if (alternateLevelMusic)
		{
			if (RollAudio.isMusicOn())
			{
				alternateMusicSource.mute = false;
			}
			
			// Fades the main track from its current volume to 0 over 5 seconds; updateMusicSwitch
			// gives the rest to the alternate track.
			iTween.ValueTo(gameObject, iTween.Hash("onupdate", "updateMusicSwitch", "from", audio.volume, "to", 0, "time", 5.0f, "easeType", iTween.EaseType.easeInOutSine));
		}
		else
		{
			Debug.Log("Unable to switch music sources: No alternate music available"); //7.28 LOG
		}
	}

	public void updateMusicSwitch(float v)
	{
		audio.volume = v;
		// The two volumes always sum to musicVolume; with 1.0 and v at 0.3 the alternate plays at
		// 0.7.
		alternateMusicSource.volume = RollAudio.musicVolume - v;
	}
	
	public void togglePause()
	{
		//set flag so nobody else can also trigger this
		if (RollModel.gameIsPaused == false) 
		{
			// Pausing only happens during play, but unpausing below runs whatever the play state.
			if (RollModel.gameInPlay)
			{ 
				notificationController.DismissAll();
				pauseMenu.AnimateIn();
				HUDcontroller.animateOut();

				RollModel.gameIsPaused = true;
				RollDisplay.SetOrientationLock(false);

				// Saved so unpausing restores the exact previous speed, not just 1.
				RollModel.origTimeScale = Time.timeScale;
				Time.timeScale = 0;
				ballAudio.pause();

				if (gameTimer != null)
				{
					gameTimer.pauseTimer();
				}
				
				RollDisplay.ScreenCanSleep(true);

				//6.9, flushing the achievement queue in case the player quits, or user turns off connection
				NativeBridge.SendQueuedAchievements();	//includes data save, maybe don't need both
				RollData.Save();

				VirtualPointer.Enable();
			}
		}

		//reset from pause state
		else 
		{
			HUDcontroller.animateIn();
			RollModel.gameIsPaused = false;

			if (LevelManager.currentMode == RollEnums.GameMode.Story)
			{
				RollDisplay.SetOrientationLock(true);
			}

			Time.timeScale  = RollModel.origTimeScale;
			ballAudio.unPause();

			if (gameTimer != null)
			{
				gameTimer.unpauseTimer();
			}
			
			if (LevelManager.currentMode == RollEnums.GameMode.Story)
			{
				RollDisplay.ScreenCanSleep(false);
			}
			else if (ballThrown) //don't want to try and gain focus after the loss occurs (which resets ballThrown to false)
			{
				RollDisplay.ScreenCanSleep(false);
			}

			VirtualPointer.Disable();
		}
	}

	public void TimeOut()
	{
		// The gameInPlay check makes time-out, story finish and challenge results run only once,
		// whichever comes first.
		if (RollModel.gameInPlay)
		{	
			Debug.Log("Time Lose"); //7.28 LOG
			RollModel.gameInPlay = false;
			gameTimer.stopTimer();
			
			if (wrongWayArrow.isActive)
			{
				wrongWayArrow.AnimateOut();
			}
			
			cameraController.startLooking();
			HUDcontroller.animateOut();
			
			//6.9, the local save should be included in the queued achievement send
			NativeBridge.SendQueuedAchievements();

			//6.16, if the user drops the idle or mediaplayer options, then the save might not occur.
			CW.InvokeSafe(this, EndSleep, 30.0f);
			
			// Replaces the story post-game panel; since gameInPlay is now false, finishStory can
			// no longer show it.
			endPanel = loadGUI("GUI/TimeLose", false);
		}
	}

	public void finishStory()
	{
		if (RollModel.gameInPlay)
		{	
			JoystickControl.Remove();
			RollModel.gameInPlay = false;
			
			if (wrongWayArrow.isActive)
			{
				wrongWayArrow.AnimateOut();
			}
			
			gameTimer.stopTimer();
			cameraController.LevelComplete();
			levelScores.SetFinishTime(gameTimer.playTime);
			StartCoroutine(showEndPanel());
		}
	}

	public void winChallenge()
	{
		if (RollModel.gameInPlay)
		{
			Debug.Log("You won.  You're special."); //7.28 LOG
			if (RollAudio.isSoundOn())
			{
				challengeAudio.win();
			}

			challengeWon = true;
			finishChallenge();
		}
	}

	public void loseChallenge()
	{
		if (RollModel.gameInPlay)
		{
			Debug.Log("You lost.  Try harder."); //7.28 LOG
			if (RollAudio.isSoundOn())
			{
				challengeAudio.lose();
			}
			finishChallenge();
		}
	}
	
	private void finishChallenge()
	{
		// No timer is stopped here; challenge mode never creates gameTimer.
		RollModel.gameInPlay = false;
		cameraController.LevelComplete();
		StartCoroutine(showEndPanel());
	}

	private IEnumerator showEndPanel()
	{	
		// Story hides the HUD before the delay, challenge mode only after it.
		HUDcontroller.disableMenuButton();		
		notificationController.DismissAll();
		
		switch (LevelManager.currentMode)
		{
			case RollEnums.GameMode.Story:
				HUDcontroller.animateOut();
				
				yield return new WaitForSeconds(endPanelDelay);
				break;
			case RollEnums.GameMode.Challenge:
				yield return new WaitForSeconds(endPanelDelay);
				
				HUDcontroller.animateOut();
				break;
		}
		
		// Ensures the end panel is only built once even if this coroutine starts again.
		if (!postgameShown)
		{
			postgameShown = true;
			
			RollDisplay.SetOrientationLock(false);
			VirtualPointer.Enable();

			switch (LevelManager.currentMode)
			{
				case RollEnums.GameMode.Story:
					// The post-game panel was loaded inactive in Start.
					endPanel.SetActive(true);
					postgameController.SetLevelScores(CountFinalScore());
					postgameController.AnimateIn();
					CW.InvokeSafe(this, EndSleep, 30.0f);//6.16, extending this to 30
					break;
				
				case RollEnums.GameMode.Challenge:
					if (challengeWon)
					{
						endPanel = loadGUI("GUI/ChallengeWin", false);
					}
					else
					{
						endPanel = loadGUI("GUI/ChallengeLose", false);
					}
					
					CW.InvokeSafe(this, EndSleep, 20.0f);
					break;
			}
		}
	}

	private void EndSleep()
	{
		RollDisplay.ScreenCanSleep(true);
	}

	private LevelScores CountFinalScore()
	{		
		// Bonuses must be calculated first; stars and finalScore are read from them below.
		levelScores.CalculateBonuses();	

		//add unlocks to view
		if (levelScores.stars > 1)
		{
			LevelManager.UnlockNextStory();
			RollData.WinStory(LevelManager.currentWorld, LevelManager.currentLevel);
		}
		
		if (levelScores.stars > RollData.GetPlayerStars())
		{
			Debug.Log("You beat your previous star score!"); //7.28 LOG
			RollData.SetPlayerStars(levelScores.stars);
		}
		
		if (RollData.GetPlayerHighScore() < levelScores.finalScore)
		{	
			Debug.Log("You beat your previous best score!"); //7.28 LOG
			RollData.SetPlayerHighScore(LevelManager.currentWorld, LevelManager.currentLevel, levelScores.finalScore);
		}

		//6.8, player could actually have landed in a higher star group that this level is designated to
		AchievementManager.RefreshStoryStarAchievements();
		//end of 6.8 bug fix
		RollData.Save();

		//6.30, changing achievements to use the servers, providing locals in RollGameData.
		NativeBridge.ReportHighScore(LevelManager.currentWorld, LevelManager.currentLevel, levelScores.finalScore);
		
		NativeBridge.SendQueuedAchievements();

		return levelScores;
	}

	//called by credits controller, designer has their own QA jam, so we cannot quit from credits yet.
	public void fadeOutMusic()
	{
	}

	public void OnApplicationPause(bool intoPause)
	{
		// Saves when the app goes to the background; on return, story mode locks orientation again
		// only during play.
		if (intoPause)
		{
			RollData.Save();
		}		
		else if (LevelManager.currentMode == RollEnums.GameMode.Story)
		{
			if (RollModel.gameInPlay)
			{
				RollDisplay.SetOrientationLock(true);
			}
			else { RollDisplay.SetOrientationLock(false); }
		}
	}
}
