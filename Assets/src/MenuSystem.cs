/*
 * Runs the front-end menu: it builds the title, achievements and per-world story and challenge
 * screens, and moves between them with a horizontal slide. Navigation entry points (StartStory,
 * StartChallenge, StartAchievements, ChangeWorld, GoToHome and the Escape and Menu keys) set
 * menuMode, currWorld and leftRight, then call ScreenSlide. ScreenSlide resolves the incoming
 * screen through CurrentScreen, pushes it on menuHistory and tweens the outgoing panel;
 * SlideCleanup runs when the tween completes and clears isAnimating. Every navigation path checks
 * isAnimating first, so only one slide runs at a time. Start either plays the intro movies and
 * then calls FinishLoading, or calls FinishLoading at once; FinishLoading may open straight onto
 * the world that LevelManager reports as current.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MenuSystem : MonoBehaviour
{
	public Transform myPanelManager;
	public MenuScreen titleScreen;
	public PackedSprite loadingScreen;
	public AudioClip sndPickLevel;
    public AudioClip sndLockedLevel;
    public AudioSource menuMusic;

	/// <summary>
	/// Outside a slide, prevScreen names the visible screen, because SlideCleanup sets it to
	/// CurrentScreen after each slide. During a slide it is the screen moving out.
	/// </summary>
	private MenuScreen currScreen,
				      prevScreen;
	private TitleMenu titleMenu;
    /// <summary>
    /// Each ScreenSlide pushes an entry for its destination, so the top entry describes the screen
    /// being shown. Escape pops entries to go back.
    /// </summary>
    private Stack<MenuHistory> menuHistory = new Stack<MenuHistory>();

    /// <summary>
    /// Slide direction sign, -1 or 1. With -1 the incoming panel starts at +356 and the outgoing
    /// panel moves to -356, so content travels left.
    /// </summary>
    private int leftRight = -1;
    private float screenWidth = 356f,
				  screenDepth = 20f;

    public MenuScreen achievementsScreen { get; private set; }
    public MenuScreen[] storyMenus { get; private set; }
    public MenuScreen[] challengeMenus { get; private set; }

    public GameObject liveUnlockPanel { get; private set; }

    /// <summary>
    /// -1 means no world (title or achievements). CurrentScreen clamps it to the range -1 to
    /// storyMenus.Length - 1.
    /// </summary>
    public int currWorld { get; set; }
    public bool isAnimating { get; set; }
    public RollEnums.MenuMode menuMode { get; private set; }

	private void Awake()
    {
		RollModel.menuSystem = this;
		menuMode = RollEnums.MenuMode.Title;

		// Both arrays are sized to the world count here but are filled only in FinishLoading, so
		// their entries are null until then.
		storyMenus = new MenuScreen[LevelManager.worlds.Length];
		challengeMenus = new MenuScreen[LevelManager.worlds.Length];
		
		currWorld = -1;

        // Seeds the history with the title entry; the Count > 1 check in Update keeps this bottom
        // entry from being popped.
        menuHistory.Push(new MenuHistory(currWorld, CurrentScreen(), RollEnums.MenuMode.Title));
        Resources.UnloadUnusedAssets(); // clear garbage loading
    }

    // Use this for initialization
    private void Start()
    {
		// WaitForSeconds in PlayLogo and PlayVideo is scaled by Time.timeScale, so this restores
		// real-speed waits.
		Time.timeScale = 1f;
		if (!RollModel.gameHasInitialized)
        {
			RollModel.initializeGame();
		}

        NativeBridge.InitPurchasing();

		loadingScreen.gameObject.SetActive(true);
		// LevelManager keeps this reference so fadeOutLoadScreen at the end of FinishLoading can
		// fade it.
		LevelManager.loadScreen = loadingScreen;
        RollDisplay.SetOrientationLock(false);
		
		achievementsScreen = CW.NewGO<AchievementsScreen>("GUI/AchievementsScreen");
		achievementsScreen.transform.parent = myPanelManager;
		achievementsScreen.Init(this, -1, false);
		achievementsScreen.Deactivate();
		
		titleMenu = titleScreen.gameObject.GetComponent<TitleMenu>();
		
		// The first visit plays the logo and intro movies and then loads with resetLoadImage
		// false; later visits skip to FinishLoading(true).
		if (!RollModel.videoHasPlayed)
        {
			RollModel.videoHasPlayed = true;
            StartCoroutine(PlayLogo());
        }
		else
        {
			FinishLoading(true);
		}
	}
	
	// Update is called once per frame
	private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Back navigation is ignored during a slide, while a modal is open, or when only the
            // bottom entry remains.
            if (menuHistory.Count > 1 && !isAnimating && !RollModel.CheckForModals())
            {
                // The top entry is the current screen, so popping it exposes the destination.
                // ScreenSlide pushes that destination again, and the second Pop below removes the
                // duplicate so it sits on top only once.
                menuHistory.Pop();
                // Keeps the world being left so the slide direction can be chosen by comparing it
                // with the destination world.
                int tempWorldID = currWorld;

                prevScreen = CurrentScreen();
                currWorld = menuHistory.Peek().worldID;

                // Picks the direction from the mode being left. For example, going from story
                // world 2 back to world 1 gives tempWorldID 2 > 1, so leftRight is 1; returning
                // from a world to title or achievements also gives 1.
                switch (menuMode)
                {
                    case RollEnums.MenuMode.Achievements:
                        leftRight = -1;
                        break;

                    case RollEnums.MenuMode.Title:
                        if (menuHistory.Peek().menuMode == RollEnums.MenuMode.Achievements)
                            leftRight = 1;
                        else
                            leftRight = -1;
                        break;

                    case RollEnums.MenuMode.Story:
                    case RollEnums.MenuMode.Challenge:
                        if (menuHistory.Peek().menuMode == RollEnums.MenuMode.Title || menuHistory.Peek().menuMode == RollEnums.MenuMode.Achievements)
                        {
                            leftRight = 1;
                        }
                        else if (tempWorldID > currWorld)
                        {
                            leftRight = 1;
                        }
                        else
                        {
                            leftRight = -1;
                        }
                        break;
                }

                menuMode = menuHistory.Peek().menuMode;
                // The destination transform comes from the history entry; the outgoing screen is
                // prevScreen.
                ScreenSlide(menuHistory.Peek().transform, prevScreen.transform);
                menuHistory.Pop(); //only keep menus in the stack
            }
        }

		// The Menu key returns home from any non-title screen when no slide is running.
		if (Input.GetKeyDown(KeyCode.Menu) && CurrentScreen() != titleScreen && !isAnimating)
        {
			Debug.Log("menu");
			GoToHome();
		}
	}

    IEnumerator PlayLogo()
    {
        Handheld.PlayFullScreenMovie("LORRADEX_Logo_Animation.m4v", Color.black, FullScreenMovieControlMode.CancelOnInput, FullScreenMovieScalingMode.AspectFill);
        yield return new WaitForSeconds(0.5f);
        // After a 0.5 s wait, the intro movie follows the logo movie.
        StartCoroutine(PlayVideo());
    }

    IEnumerator PlayVideo()
    {
        Handheld.PlayFullScreenMovie("Roll_Intro.m4v", Color.black, FullScreenMovieControlMode.CancelOnInput, FullScreenMovieScalingMode.AspectFill);
        yield return new WaitForSeconds(0.1f);
        titleMenu.punchChicken(1.9f); // stall for punch timing during movie load
        // Passes false so the loading image is not reset.
        FinishLoading(false);
    }
	
	private void FinishLoading(bool resetLoadImage)
    {
        
		titleScreen.Init(this, -1, true);
		
		// unlock panel
		liveUnlockPanel = CW.NewGO("Menus/UnlockAnimation");
		liveUnlockPanel.SetActive(false);
		
		// create all other menu screens
		for (int i = 0; i < storyMenus.Length; i++) {
			storyMenus[i] = CW.NewGO<WorldMenuStory>("GUI/WorldMenuStory");
			InitWorldScreen(i, storyMenus[i], RollEnums.GameMode.Story, RollEnums.MenuMode.Story);
		}
		
		for (int i = 0; i < challengeMenus.Length; i++) {
			challengeMenus[i] = CW.NewGO<WorldMenuChallenge>("GUI/WorldMenuChallenge");
			InitWorldScreen(i, challengeMenus[i], RollEnums.GameMode.Challenge, RollEnums.MenuMode.Challenge);
		}
		titleMenu.ResetElements();

        // Screen sleep is re-enabled 30 seconds after loading, through SetLateSleepable.
        CW.InvokeSafe(this, SetLateSleepable, 30f);

		NativeBridge.AuthenticatePlayer();

        if (RollData.data.needToGiveRatingReward)
        {
            Debug.Log("=> GIVE WAITING RATE REWARD");
            NativeBridge.GiveRatingReward();
        }

        NativeBridge.RateMePopup();

		// At this point CurrentScreen is either the title or the world screen opened by
		// InitWorldScreen, so input focus goes to whichever screen is showing.
		ControlPointManager.EnterGroup(CurrentScreen().screenControls);
		if (RollModel.releaseVersion == RollEnums.RollRelease.Droid_OUYA)
        {
			VirtualPointer.Enable();
        }

		//check to see if we just came from a level
		if (LevelManager.unlockInfo.Count <= 0)
        {
			menuMusic.Play();
        }
        // Fades the loading screen out over 0.25 s.
        LevelManager.fadeOutLoadScreen(0.25f, resetLoadImage);
	}

    void SetLateSleepable()
    {
        RollDisplay.ScreenCanSleep(true);
    }
	
	/// <summary>
	/// Turns tilt steering off, saves, and resets the title elements so they reflect the change.
	/// </summary>
	void SetToJoystick()
    {
		RollData.CurrentPlayer().tiltToSteer = false;
		RollData.Save();
		titleMenu.ResetElements();
	}
	
	/// <summary>
	/// Calls ResetElements on every screen. It must run after FinishLoading, because before that
	/// the world arrays hold null entries.
	/// </summary>
	public void ResetWorldElements()
    {
		foreach (MenuScreen menu in storyMenus)
        {
			menu.ResetElements();
        }

		foreach (MenuScreen menu in challengeMenus)
        {
			menu.ResetElements();
        }

		achievementsScreen.ResetElements();
		titleMenu.ResetElements();
	}
	
	/// <summary>
	/// Parents and names each world screen, for example "Story_2". The parameter menuMode hides the
	/// property, which is why the matching branch writes this.menuMode.
	/// </summary>
	private void InitWorldScreen(int i, MenuScreen s, RollEnums.GameMode gameMode, RollEnums.MenuMode menuMode)
    {
		s.transform.parent = myPanelManager;
		s.name = menuMode + "_" + i;
		
		// The screen for the mode and world just played opens already shown. It is prepped with
		// direction 1 and becomes prevScreen, and the title is hidden.
		if (gameMode == LevelManager.currentMode && i == LevelManager.currentWorld)
        {
			this.menuMode = menuMode;
			currWorld = LevelManager.currentWorld;
			s.Init(this, i, true);
			s.Prep(1);
			s.AnimateIn();
			prevScreen = s;
			titleScreen.Deactivate();
		}
		else
        {
			s.Init(this, i, false);
			s.Deactivate();
		}
	}
	
	public void StartStory()
    {
		// Opens world 0 with direction -1. StartAchievements uses 1, so achievements slides in
		// from the opposite side.
		StartGame(storyMenus[0].transform, RollEnums.MenuMode.Story, -1);
	}
	
	public void StartChallenge()
    {
		StartGame(challengeMenus[0].transform, RollEnums.MenuMode.Challenge, -1);
	}
	
	public void StartAchievements()
    {
		StartGame(achievementsScreen.transform, RollEnums.MenuMode.Achievements, 1);
	}

	/// <summary>
	/// Sets currWorld to 0 so that CurrentScreen, and therefore the history entry, resolves to the
	/// first world screen. Callers pass that same screen's transform as inPanel; in Achievements
	/// mode currWorld is ignored.
	/// </summary>
	private void StartGame(Transform inPanel, RollEnums.MenuMode mode, int direction)
    {
		if (!isAnimating)
        {
			menuMode = mode;
			leftRight = direction;
			currWorld = 0;
			prevScreen = titleScreen;
			ScreenSlide(inPanel, titleScreen.transform);
		}
	}
	
	public void ChangeWorld(IUIObject backFor)
    {
		// The arrow type is carried in the control's Data.
		ChangeWorld((int)backFor.Data);
	}
	
	/// <summary>
	/// From achievements the slide runs with -1 and prevScreen is pointed at the achievements
	/// screen; from a world screen it runs with 1.
	/// </summary>
	public void GoToHome()
    {
		if (!isAnimating && !RollModel.CheckForModals() && menuMode != RollEnums.MenuMode.Title)
        {
			currWorld = -1;

			if (menuMode == RollEnums.MenuMode.Achievements)
            {
				leftRight = -1;
				prevScreen = achievementsScreen;
			}
			else
            {
				leftRight = 1;
            }
			menuMode = RollEnums.MenuMode.Title;
			ScreenSlide(titleScreen.transform, prevScreen.transform);
		}
	}
	
	/// <summary>
	/// arrowType 0 steps back and any other value steps forward. Stepping back from world 0 sets
	/// currWorld to -1, and CurrentScreen then switches menuMode to Title and returns the title
	/// screen. With 3 worlds and currWorld 2, a forward arrow fails the 2 &lt; 2 test and nothing
	/// happens.
	/// </summary>
	public void ChangeWorld(int arrowType)
    {
		if (!isAnimating && !RollModel.CheckForModals())
        {
			switch (menuMode)
            {
				case RollEnums.MenuMode.Achievements:
					if (arrowType == 1)
                    {
						leftRight = -1;
						currWorld = -1;
						menuMode = RollEnums.MenuMode.Title;
						prevScreen = achievementsScreen;
						ScreenSlide(titleScreen.transform, prevScreen.transform);
					}
					break;
				
				case RollEnums.MenuMode.Story:
				case RollEnums.MenuMode.Challenge:
					if (arrowType == 0 && currWorld > -1)
                    {
						currWorld--;
						leftRight = 1;
						ScreenSlide(CurrentScreen().transform, prevScreen.transform);
					}
					else if (currWorld < storyMenus.Length - 1)
                    {
						currWorld++;
						leftRight = -1;
						ScreenSlide(CurrentScreen().transform, prevScreen.transform);
					}
					break;
			}
		}
	}
    
    /// <summary>
    /// bgA is the incoming panel and bgB the outgoing one. menuMode and currWorld must already
    /// describe the destination, because CurrentScreen is read for both the history entry and Prep.
    /// </summary>
    private void ScreenSlide(Transform bgA, Transform bgB)
    {
        if (!isAnimating)
        {
            isAnimating = true;
            menuHistory.Push(new MenuHistory(currWorld, CurrentScreen(), menuMode));
            prevScreen.Clean();

            bgA.gameObject.SetActive(true);
            // Places the incoming panel one screen width on the side opposite to where the
            // outgoing panel will move.
            bgA.position = new Vector3(-leftRight * screenWidth, bgA.position.y, screenDepth);
            bgB.position = CW.NewV3_Z(screenDepth);
            // Parenting the incoming panel to the outgoing one lets a single tween on bgB carry
            // both panels. SlideCleanup restores the parent.
            bgA.parent = bgB;

            CurrentScreen().Prep(leftRight * -1);

            // A 0.4 s easeOutCubic move; when it completes, iTween calls SlideCleanup on this
            // object.
            iTween.MoveTo(bgB.gameObject, iTween.Hash(
                "position", new Vector3(screenWidth * leftRight, bgB.position.y, screenDepth),
                "easetype", iTween.EaseType.easeOutCubic,
                "time", 0.4f,
                "oncomplete", "SlideCleanup",
                "oncompletetarget", this.gameObject
            ));

            // Controls are reset for the duration of the slide and re-entered in SlideCleanup.
            ControlPointManager.Reset();
        }
    }
    
    /// <summary>
    /// Runs after the slide: it shows the new screen, hides the old one, makes the new screen
    /// prevScreen and re-enables input for it.
    /// </summary>
    private void SlideCleanup()
    {
        CurrentScreen().AnimateIn();
        CurrentScreen().transform.parent = myPanelManager;

        prevScreen.Deactivate();
        prevScreen = CurrentScreen();

        isAnimating = false;
        ControlPointManager.EnterGroup(CurrentScreen().screenControls);
		ControlPointManager.Enable();
    }
	
	/// <summary>
	/// Besides returning the screen for menuMode, this clamps currWorld to the valid range. It also
	/// switches Story or Challenge mode with world -1 to Title, so calling it can change state.
	/// </summary>
	private MenuScreen CurrentScreen()
    {
        if (currWorld < -1)
        {
			currWorld = -1;
	    }

		if (currWorld >= storyMenus.Length)
        {
			currWorld = storyMenus.Length - 1;
		}

		switch (menuMode)
        {
			case RollEnums.MenuMode.Title:
				return titleScreen;

			case RollEnums.MenuMode.Achievements:
				return achievementsScreen;
			
			case RollEnums.MenuMode.Story:
				if (currWorld >= 0)
                {
					return storyMenus[currWorld];
                }
				else
                {
					menuMode = RollEnums.MenuMode.Title;
					return titleScreen;
				}
			
			case RollEnums.MenuMode.Challenge:
				if (currWorld >= 0)
                {
					return challengeMenus[currWorld];
				}
				else
                {
					menuMode = RollEnums.MenuMode.Title;
					return titleScreen;
				}

			default:
				return titleScreen;
		}
	}

    public void playMusic()
    {
        menuMusic.Play();
    }

    public void fadeOutMusic()
    {
    }

    public void setMusicMute(bool doMute)
    {
        menuMusic.mute = doMute;
    }

    /// <summary>
    /// Saves player data when the app is paused. On resume it releases the orientation lock and
    /// initializes purchasing again.
    /// </summary>
    public void OnApplicationPause(bool intoPause)
    {
        if (intoPause)
        {
            RollData.Save();
        }
        else
        {
            RollDisplay.SetOrientationLock(false);
            NativeBridge.InitPurchasing();
        }
    }
}
