/*
 * Sets up one story level button and decides what tapping it does. Init stores the world and level
 * and calls Reset, which picks the tap handler and texture row. Unlocked levels start the story
 * through Click, and locked ones go to BlockedClick. Worlds from 1 up go to a full-version store
 * prompt when the complete version is missing. BlockedClick may offer an unlock whose confirmation
 * runs PayToUnlock, which records the unlock and tells that world's menu to play it.
 */
using UnityEngine;

public class StoryBtn : MonoBehaviour {

	public AudioClip selectSound;
	public AudioClip rejectSound;
	public RollSprite levelButton;
	public GameObject unlockableOverlay;

	private MenuSystem menuSystem;

	private int worldID;
	private int levelID;
	
	private bool isUnlockable = false;
	private UVcord cords = new UVcord( 1024, new Vector2(0,600),new Vector2(340,1024) );


	// Init

	public void Init (int worldID, int levelID) {

		menuSystem = RollModel.menuSystem;

		this.worldID = worldID;
		this.levelID = levelID;

		Reset();
	}

	// Communication

	public void Reset () {

		levelButton.ResetDelegates();

		// Worlds below 1 are always handled by their unlock state. Any other world needs the
		// complete version, or it falls to the purchase branch at the bottom.
		if ( worldID < 1 || RollData.CheckForCompleteVersion() ) {

			if ( !RollData.CheckIfStoryUnlocked(worldID,levelID) ) { 
			

				cords.setBaseUVs(gameObject,levelID,1);


				// locked button function
				levelButton.SetTapDelegate( BlockedClick,false,false );

				// Give unlockable pitch.
				if ( LevelManager.CheckStoryUnlockable(worldID, levelID) && RollStore.CanOfferUnlocks() ) {

					isUnlockable = true;
					// The overlay is shown only when the button is in an active hierarchy;
					// isUnlockable lets OnEnable show it later.
					if ( gameObject.activeInHierarchy ) { unlockableOverlay.SetActive(true); }
					
				} else {

					isUnlockable = false;
					unlockableOverlay.SetActive(false);
					
				}

			} else { // Level unlocked -- Normal
				
				isUnlockable = false;
				unlockableOverlay.SetActive(false);

				cords.setBaseUVs(gameObject, levelID, 0);
				
				levelButton.SetTapDelegate(Click,true,false);
				
			} 

		} else { // Complete version delegate

			isUnlockable = false;
			unlockableOverlay.SetActive(false);

			cords.setBaseUVs(gameObject, levelID, 0);
			
			levelButton.SetTapDelegate( PurchaseCompleteClick,true,false );
		}
		
	}

	public void Click () {

		// Taps are refused with the reject sound while a purchase is waiting.
		// menuSystem.isAnimating stops a second tap from starting the story twice.
		if ( NativeBridge.purchaseStatus != RollEnums.PurchaseStatus.Waiting ) {

			if (!menuSystem.isAnimating) {
				
				menuSystem.isAnimating = true;
				menuSystem.fadeOutMusic();
				
				
				LevelManager.goToStory(worldID, levelID);

				if( RollAudio.isSoundOn() ) { audio.PlayOneShot(selectSound); }
			}
		} else {
			if( RollAudio.isSoundOn() ) { audio.PlayOneShot(rejectSound); }
		}
		
	}

	public void BlockedClick () {
		if( RollAudio.isSoundOn() ) { audio.PlayOneShot(rejectSound); }

		// Setup block for non-unlock device
		if ( NativeBridge.purchaseStatus != RollEnums.PurchaseStatus.Waiting ) {
			
				// Check if it's special and unlock
			if ( LevelManager.CheckStoryUnlockable(worldID, levelID) ) {

				if ( RollData.CheckForSkeletonKey() ) {
					ModalWindow.instance.DisplayUnlock( LevelManager.GetStoryLockedMessage(worldID, levelID) + Localization.GetText("offerSkeletonUnlock"), delegate { PayToUnlock(); });
				} else if ( RollData.AvailableUnlocks() > 0 ) {

					ModalWindow.instance.DisplayUnlock( LevelManager.GetStoryLockedMessage(worldID, levelID) + Localization.GetText("offerUnlock", RollData.AvailableUnlocks().ToString()), delegate { PayToUnlock(); });

				} else if ( NativeBridge.StoreCheck() && RollStore.CheckIfProductConfirmed( RollStore.DefaultUnlockProduct() ) ) {
					
					ModalWindow.instance.DisplayStoreLink( LevelManager.GetStoryLockedMessage(worldID, levelID) + Localization.GetText("unlockStoreHint"), delegate { StoreUnlockJump(); });
					          
				} else {
					
					ModalWindow.instance.Display(LevelManager.GetStoryLockedMessage(worldID, levelID) );
					
				}

			} else { // Just message
				ModalWindow.instance.Display(LevelManager.GetStoryLockedMessage(worldID, levelID) );
			}
		}

	}

	public void PurchaseCompleteClick () {
		
		ModalWindow.instance.DisplayStoreLink(Localization.GetText("fullVersionHint"),delegate { StoreCompleteJump(); });
	}

	void StoreCompleteJump () {
		RollStore.Open( RollEnums.RSKU.roll_complete );
	}

	void StoreUnlockJump () {
		RollStore.Open();
	}

	void OnEnable () {
		if ( unlockableOverlay ) {
			if (isUnlockable) {
				unlockableOverlay.SetActive(true);
			} else {
				unlockableOverlay.SetActive(false);
			}
		}
	}

	// Unlock path

	void PayToUnlock () {

		// Checks the unlock again in case it happened after the dialog opened; storyMenus is
		// indexed by worldID.
		if ( !RollData.CheckIfStoryUnlocked(worldID,levelID) ) { 

			RollData.UnlockStory(worldID, levelID);
			MenuScreen worldMenu = menuSystem.storyMenus[worldID];

			worldMenu.StartLiveUnlock(levelID);

		} else { // Someone got here first
			ModalWindow.instance.Display(Localization.GetText("unlockError"));
		}
	}
}
