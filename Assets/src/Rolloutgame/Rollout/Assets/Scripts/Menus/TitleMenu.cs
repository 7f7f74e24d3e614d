/*
 * Title screen controller. Init wires the buttons to handlers, works out the slide-in and
 * slide-out positions of the settings panel, credits panel and reward button, creates the reward
 * button and builds the screen's control group. ToggleOptionsPanel and ToggleCreditsPanel each
 * slide the other panel out before bringing theirs in, and AnimatePiece does all the sliding. Most
 * menu handlers act only while rolloutMenu reports itself open. The sound and music toggles update
 * RollAudio, then mirror its state onto the mute flags and toggler visibility.
 */
using UnityEngine;
using System.Collections.Generic;

public class TitleMenu : MenuScreen {

	public RollSprite storyBtn;
	public RollSprite challengeBtn;
	public RollSprite settingsBtn;
	public RollSprite achievementBtn;
	public RollSprite gameServiceBtn;
	public RollSprite creditsBtn;
	public RollSprite storeBtn;
	public RollSprite moreGamesBtn;

	public RollSprite soundToggler;
	public RollSprite musicToggler;

	public RollSprite resetPlayerBtn;

	public GameObject settingsPanel;
	public GameObject creditsPanel;
	public GameObject chickenOverlay;
	bool settingsOpen = false;
	bool creditsOpen = false;

	public AudioClip guiRejectSound;

	public Transform mainMenuOptions;
	public Transform modeButtons;

	/// <summary>
	/// Y positions of the settings panel when hidden and when shown; Init takes the X from the
	/// panel's position.
	/// </summary>
	float settingsYoff = -200;
	float settingsYon = -67.7f;
	Vector2 settingsIn;
	Vector2 settingsOut;
	
	/// <summary>
	/// Hidden and shown X of the credits panel; Init shifts each one left by
	/// RollDisplay.aspectOffset.
	/// </summary>
	float creditsXoff = -245;
	float creditsXon = -85;
	Vector2 creditsIn;
	Vector2 creditsOut;
	
	/// <summary>
	/// Reward button Y: 84 when in place, 134 when pushed aside for the credits.
	/// </summary>
	float rewardYoff = 134;
	float rewardYon = 84;
	Vector2 rewardIn;
	Vector2 rewardOut;

	RewardButton gameRewardButton;

	public RolloutMenu rolloutMenu;
	public RollingCredits creditsController;

	void Awake() {
		if (menuSystem == null){
			menuSystem = (RollModel.menuSystem);
		}
	}
	
	public override void Init ( MenuSystem menuSystem, int worldID, bool skipToMe ) {

		base.Init(menuSystem,worldID,skipToMe);

		creditsController.Init(menuSystem);
		rolloutMenu.Init(this);

		// In and out positions are fixed once here, so later moves of these panels do not change
		// where they slide to.
		settingsIn = new Vector2(settingsPanel.transform.position.x - RollDisplay.aspectOffset,settingsYon);
		settingsOut = new Vector2(settingsPanel.transform.position.x - RollDisplay.aspectOffset,settingsYoff);
		
		creditsIn = new Vector2(creditsXon - RollDisplay.aspectOffset,creditsPanel.transform.position.y);
		creditsOut = new Vector2(creditsXoff - RollDisplay.aspectOffset,creditsPanel.transform.position.y);
		
		RollDisplay.aspectOffsetLeft( mainMenuOptions );
		RollDisplay.aspectOffsetRight( modeButtons );

		RollDisplay.setScaleByDevice( modeButtons, 1.2f );
		RollDisplay.setScaleByDevice( rolloutMenu.transform, 1.4f );

		RollDisplay.aspectOffsetRight( chickenOverlay.transform );


		storyBtn.SetTapDelegate(menuSystem.StartStory,true,true );
		challengeBtn.SetTapDelegate ( menuSystem.StartChallenge,true,true );
		settingsBtn.SetTapDelegate(ToggleOptionsPanel,true,true);
		achievementBtn.SetTapDelegate(OpenAchievements, true,true);
		gameServiceBtn.SetTapDelegate(GoToGameService,true,true);
		creditsBtn.SetTapDelegate(ToggleCreditsPanel,true,true);
		storeBtn.SetTapDelegate( OpenStore,true,true );
		moreGamesBtn.SetTapDelegate( MoreGamesLink, true, true );

		soundToggler.SetTapDelegate(ToggleSound,false,true);
		musicToggler.SetTapDelegate(ToggleMusic,false,true);

		resetPlayerBtn.SetModalDelegate( Localization.GetText("resetWarning"), delegate { RollData.ResetCurrentPlayer(); },true);

		// Options Animations

		RollDisplay.setScaleByDevice(settingsPanel.transform,1.4f);
		
		gameRewardButton = CW.NewGO<RewardButton>("GUI/RewardButton", transform);
		gameRewardButton.transform.localPosition = new Vector3(-116.4f,83.5f,-12);
		RollDisplay.aspectOffsetLeft( gameRewardButton.transform );
		RollDisplay.setScaleByDevice( gameRewardButton.transform, 1.4f );

		// Read after the aspect offset and scale, so the button keeps its shifted X and only Y
		// changes between rewardIn and rewardOut.
		rewardIn = new Vector2(gameRewardButton.transform.localPosition.x,rewardYon);
		rewardOut = new Vector2(gameRewardButton.transform.localPosition.x,rewardYoff);

		gameRewardButton.button.SetTapDelegate(OpenGameReward,true,true);

		// ResetElements uses gameRewardButton, so it can run only after the button exists.
		ResetElements();

		gameRewardButton.transform.rotation = Quaternion.Euler(CW.NewV3_Y(180));

		// Not sure y it's pointed the wrong way by 180 degrees...flippity flop here
		gameRewardButton.transform.Find("OpenFX").Translate(CW.NewV3_Y(-1));

		// Screen controls
		 List<RollSprite> controlList = new List<RollSprite>();
		 controlList.Add(storyBtn);
		 controlList.Add(challengeBtn);
		 controlList.Add(settingsBtn);
		 controlList.Add(creditsBtn);
		 controlList.Add(achievementBtn);
		 controlList.Add(gameRewardButton.button);
		 
		 // Only these six controls go into screenControls. The toggles, store, more games, game
		 // service and reset buttons are left out.
		 screenControls =  new ControlGroup (controlList);

		// Prep hides both panels and the chicken, leaving AnimateIn to punch the chicken back in.
		Prep(1);
	}

	public override void ResetElements () {

		setSoundState();
		setMusicState();

		if (  RollData.CheckIfGameWon() ) {
			gameRewardButton.SetOpen();
		} else {
			gameRewardButton.SetClosed();
		}		
	}

	public override void Prep ( int leftRight ) {
		// Zero scale hides the chicken until punchChicken scales it to 1.37.
		chickenOverlay.transform.localScale = Vector3.zero;

		creditsOpen = false;
		settingsOpen = false;

		creditsPanel.SetActive(false);
		settingsPanel.SetActive(false);

		rolloutMenu.ForceClose();
			
	}

	void OpenAchievements () {
		if (!rolloutMenu.menuOpen) {
			return;
		}

		menuSystem.StartAchievements();
	}

	void OpenGameReward () {
		// Does nothing while a purchase is waiting. Otherwise the reward loads only once the game
		// is won, and isAnimating blocks repeat loads.
		if (NativeBridge.purchaseStatus != RollEnums.PurchaseStatus.Waiting) {
			if ( RollData.CheckIfGameWon() ) {
				
				if (!menuSystem.isAnimating) {
					
					menuSystem.isAnimating = true;
					menuSystem.fadeOutMusic();
					
					LevelManager.LoadGameReward();
				}
			} else {
				ModalWindow.instance.Display( Localization.GetText("gameRewardRequirement"));
			}
		}
	}

	void ToggleTiltToSteer () {

		// Flips the current player's tiltToSteer and saves at once.
		if (RollData.CurrentPlayer().tiltToSteer) {

			RollData.CurrentPlayer().tiltToSteer = false;

		} else {
			RollData.CurrentPlayer().tiltToSteer = true;
		}
		RollData.Save();
	}

	public override void AnimateIn () {
		punchChicken(.1f);
	}

	public override void Clean () {
		StopAllCoroutines();
		iTween.Stop(chickenOverlay);
		
		// The credits panel is hidden only when it sits exactly at its out X, that is, when it has
		// finished sliding away. A panel still in view stays active.
		if (creditsPanel.transform.localPosition.x == creditsOut.x) {
			creditsPanel.gameObject.SetActive(false);
		}
		
	}

	public void punchChicken ( float delay ) {
		iTweenExtensions.ScaleTo(chickenOverlay, CW.NewV3(1.37f), 1.2f, delay, EaseType.easeOutElastic);
	}
	
	void ToggleOptionsPanel () {
		if (!rolloutMenu.menuOpen) {
			return;
		}
		rolloutMenu.Close();

		// Closing settings just slides it out. Opening it first slides credits out if they are
		// open, so these toggles never show the two panels together.
		if (settingsOpen) {
			BringSettingsOut();
		} else { // Settings not open
		
			if (creditsOpen) {
				BringCreditsOut();
			}
			BringSettingsIn();
		}
	}

	void GoToGameService () {
		if (!rolloutMenu.menuOpen) {
			return;
		}
		NativeBridge.ShowAchievements();
	}
	
	void ToggleCreditsPanel () {
		if (!rolloutMenu.menuOpen) {
			return;
		}
		
		rolloutMenu.Close();
		
		if (creditsOpen) {
			BringCreditsOut();
		} else { // Credits not open
			
			if (settingsOpen) {
				BringSettingsOut();
			}
			BringCreditsIn();
		}
	}

	void ToggleSound () {
		if (RollAudio.isSoundOn()) {
			RollAudio.setSoundFX( false );
		} else {
			RollAudio.setSoundFX( true );
		}
		setSoundState();
	}
	
	void ToggleMusic () {
		if (RollAudio.isMusicOn()) {
			RollAudio.setMusic( false );
		} else {
			RollAudio.setMusic( true );
		}
		setMusicState();
	}

	/// <summary>
	/// The toggler mesh is shown when music is off and hidden when it is on, so it works as an off
	/// marker.
	/// </summary>
	public void setMusicState () {
		if (RollAudio.isMusicOn()) {
			menuSystem.setMusicMute(false);
			musicToggler.gameObject.GetComponent<MeshRenderer>().enabled = false;
		} else {
			menuSystem.setMusicMute(true);
			musicToggler.gameObject.GetComponent<MeshRenderer>().enabled = true;
		}
	}

	public void setSoundState () {
		if (RollAudio.isSoundOn()) {
			menuSystem.audio.mute = false;
			soundToggler.gameObject.GetComponent<MeshRenderer>().enabled = false;
		} else {
			menuSystem.audio.mute = true;
			soundToggler.gameObject.GetComponent<MeshRenderer>().enabled = true;
		}
	}

	/// <summary>
	/// Slides both panels out even if they are already out; AnimatePiece then just tweens to the
	/// same spot.
	/// </summary>
	public void MenuOpened () {
		BringCreditsOut();
		BringSettingsOut();
	}

	void BringCreditsIn () {
		creditsController.Open(3.5f);

		// A reactivated panel is first snapped to its out position, so it slides in from off
		// screen rather than from where it was left.
		if ( !creditsPanel.activeInHierarchy ) {
			creditsPanel.SetActive(true);
			creditsPanel.transform.position = new Vector3( creditsOut.x,creditsOut.y,creditsPanel.transform.position.z);
		}
		creditsOpen = true;
		AnimatePiece(creditsPanel,creditsIn,false);

		// Pushes the reward button up to Y 134 while the credits show; BringCreditsOut returns it
		// to 84.
		AnimatePiece(gameRewardButton.gameObject,rewardOut,false);
	}
	void BringCreditsOut () {
		creditsController.Clean();
		creditsOpen = false;
		AnimatePiece(creditsPanel,creditsOut,true);

		AnimatePiece(gameRewardButton.gameObject,rewardIn,false);
	}

	void BringSettingsIn () {

		if ( !settingsPanel.activeInHierarchy ) {
			settingsPanel.SetActive(true);
			settingsPanel.transform.localPosition = new Vector3( settingsOut.x,settingsOut.y,-6.25f);
		}

		settingsOpen = true;
		settingsPanel.SetActive(true);
		AnimatePiece(settingsPanel,settingsIn,false);
	}
	void BringSettingsOut () {
		settingsOpen = false;
		
		AnimatePiece(settingsPanel,settingsOut,true);
	}
	
	/// <summary>
	/// Slide-in uses an elastic ease over 1.2 s; slide-out uses easeInCubic over 1.2 × 0.2 = 0.24
	/// s. Positions are local, and Z is left as it is.
	/// </summary>
	void AnimatePiece ( GameObject g, Vector2 destination, bool isOut ) {

		
		iTween.EaseType easeSelect = iTween.EaseType.easeOutElastic;
		float lagTime = 1.2f;
		
		if(isOut){
			easeSelect = iTween.EaseType.easeInCubic;
			lagTime = lagTime*.2f;
		}
		
		iTween.MoveTo(g,iTween.Hash("x",destination.x,"y",destination.y,"time",lagTime,"easetype",easeSelect,  "islocal", true));
	}

	void MoreGamesLink () {
		if (!rolloutMenu.menuOpen) {
			return;
		}
		Application.OpenURL("http://www.evsalix.com");
	}

	public void OpenStore () {

		// Same open-menu guard as the other menu buttons; the menu is then closed before the store
		// opens.
		if (!rolloutMenu.menuOpen) {
			return;
		}

		rolloutMenu.Close();

		RollStore.Open();
	} 
}
