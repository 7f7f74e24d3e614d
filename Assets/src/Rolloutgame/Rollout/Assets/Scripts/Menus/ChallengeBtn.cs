/*
 * Sets up and drives one challenge button. Init stores the IDs and shows the number, then Reset
 * sets the overlays and picks the tap handler: a full-version store prompt for worlds after the
 * first while RollData.CheckForCompleteVersion() is false, Click when unlocked, and BlockedClick
 * otherwise. BlockedClick tries, in order, a skeleton-key unlock, a spare unlock, a store link, or
 * just the locked message. Accepting either unlock runs PayToUnlock, which unlocks the challenge
 * and starts the world menu's unlock animation. While a purchase is waiting, Click and
 * BlockedClick only play the reject sound.
 */
using UnityEngine;

//a challenge's button on the challenge world select: its number, locked, unlockable or won
public class ChallengeBtn : MonoBehaviour {

	public AudioClip selectSound;
	public AudioClip rejectSound;
	public RollSprite levelButton;
	public SpriteText numberText;
	public GameObject unlockableOverlay;
	public GameObject wonOverlay;
	public GameObject lockedOverlay;

	private MenuSystem menuSystem;

	private int worldID;
	private int levelID;

	// Init

	public void Init (int worldID, int levelID, bool unlocked) {

		menuSystem = RollModel.menuSystem;

		this.worldID = worldID;
		this.levelID = levelID;
		// The shown number starts at 1, so levelID 0 shows "1".
		numberText.Text = (levelID + 1).ToString();

		Reset(unlocked);
	}

	// Communication

	public void Reset (bool unlocked) {

		levelButton.ResetDelegates();
		bool isUnlockable = false;
		wonOverlay.SetActive(RollData.CheckIfChallengeWon(worldID, levelID));
		lockedOverlay.SetActive(!unlocked);

		// This check comes before the unlocked one, so an unlocked challenge in world 1 still gets
		// the store prompt when the complete version is missing.
		if ( worldID >= 1 && !RollData.CheckForCompleteVersion() ) { // Complete version delegate
			levelButton.SetTapDelegate( PurchaseCompleteClick,true,false );
		} else if ( unlocked ) {
			levelButton.SetTapDelegate( Click,true,false );
		} else {
			levelButton.SetTapDelegate( BlockedClick,false,false );
			// The unlockable overlay can only turn on here: for a locked challenge that can be
			// unlocked while the store can offer unlocks. On the other two paths it stays off.
			isUnlockable = LevelManager.CheckChallengeUnlockable(worldID, levelID) && RollStore.CanOfferUnlocks();
		}
		unlockableOverlay.SetActive(isUnlockable);
	}

	public void setVisibility (bool visible) {
		levelButton.gameObject.SetActive(visible);
	}

	public void animateIn (float delay) {
		setVisibility(false);
		Invoke("PopIn", delay);
	}

	void PopIn () {
		setVisibility(true);
		iTween.ScaleFrom(levelButton.gameObject, iTween.Hash("scale", Vector3.zero, "time", 0.4f, "easetype", iTween.EaseType.easeOutBack));
	}

	public void Click () {

		if ( NativeBridge.purchaseStatus != RollEnums.PurchaseStatus.Waiting ) {

			// The flag stops a second tap from starting another load while a transition runs. It
			// is set here and never cleared in this class.
			if (!menuSystem.isAnimating) {
				
				menuSystem.isAnimating = true;
				menuSystem.fadeOutMusic();

				LevelManager.goToChallenge(worldID, levelID);

				if( RollAudio.isSoundOn() ) { audio.PlayOneShot(selectSound); }
			}
		} else {
			if( RollAudio.isSoundOn() ) { audio.PlayOneShot(rejectSound); }
		}
	}

	public void BlockedClick () {
		if( RollAudio.isSoundOn() ) { audio.PlayOneShot(rejectSound); }

		if ( NativeBridge.purchaseStatus != RollEnums.PurchaseStatus.Waiting ) {
			string message = LevelManager.GetChallengeLockedMessage(worldID, levelID);

			if ( !LevelManager.CheckChallengeUnlockable(worldID, levelID) ) {
				ModalWindow.instance.Display(message);
			} else if ( RollData.CheckForSkeletonKey() ) {
				ModalWindow.instance.DisplayUnlock( message + Localization.GetText("offerSkeletonUnlock"), delegate { PayToUnlock(); });
			} else if ( RollData.AvailableUnlocks() > 0 ) {
				ModalWindow.instance.DisplayUnlock( message + Localization.GetText("offerUnlock", RollData.AvailableUnlocks().ToString()), delegate { PayToUnlock(); });
			} else if ( NativeBridge.StoreCheck() && RollStore.CheckIfProductConfirmed( RollStore.DefaultUnlockProduct() ) ) {
				ModalWindow.instance.DisplayStoreLink( message + Localization.GetText("unlockStoreHint"), delegate { RollStore.Open(); });
			} else {
				ModalWindow.instance.Display(message);
			}
		}
	}

	public void PurchaseCompleteClick () {
		ModalWindow.instance.DisplayStoreLink(Localization.GetText("fullVersionHint"),delegate { RollStore.Open( RollEnums.RSKU.roll_complete ); });
	}

	// Unlock path

	void PayToUnlock () {

		// The challenge may have been unlocked between showing the dialog and accepting it, so an
		// unlock is never spent twice on one challenge.
		if ( !RollData.CheckIfChallengeUnlocked(worldID,levelID) ) { 

			RollData.UnlockChallenge(worldID, levelID);
			// challengeMenus is indexed by worldID, and the animation is started for this button's
			// levelID.
			menuSystem.challengeMenus[worldID].StartLiveUnlock(levelID);

		} else { // Someone got here first
			ModalWindow.instance.Display(Localization.GetText("unlockError"));
		}
	}
}
