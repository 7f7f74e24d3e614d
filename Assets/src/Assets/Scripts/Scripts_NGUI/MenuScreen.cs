/*
 * Base for menu screens owned by a MenuSystem. Init stores the system, the world and the skip
 * flag, and subclasses fill in the virtual hooks for prep, animation, rewards and live unlocks.
 * Shared helpers build the world arrows, the home button and the reward button. The unlock
 * sequence plays each entry in unlockPanels in order, chaining through sprite animation callbacks.
 * It keeps menuSystem.isAnimating set until the sequence wraps up.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MenuScreen : MonoBehaviour {

	/// <summary>
	/// The level being unlocked live; Init sets it to -1.
	/// </summary>
	public int liveUnlockTarget {get; set;}

	public MenuScreen prevScreen {get; protected set;}
	public MenuScreen nextScreen {get; protected set;}

	public ControlGroup screenControls {get; protected set;}

	protected MenuSystem menuSystem;

	protected int worldID;
	protected bool skipToMe;


	protected RewardButton rewardButton;

	protected RollSprite homeButton;
	protected WorldArrowsNav arrows;

	protected AudioClip unlockSound;

	protected GameObject liveUnlockPanel;
	protected List<GameObject> unlockPanels = new List<GameObject>();
	protected int unlockCount;

	public virtual void Init (MenuSystem menuSystem, int worldID, bool skipToMe) {
		this.menuSystem = menuSystem;
		this.worldID = worldID;
		this.skipToMe = skipToMe;
		liveUnlockPanel = menuSystem.liveUnlockPanel;
		liveUnlockTarget = -1;
	}

	public virtual void Prep (int leftRight) {
	}

	public virtual void AnimateIn () {
	}

	public virtual IEnumerator AnimateIdle(float initialPause) {
		yield return new WaitForSeconds(0f);
	}

	public virtual void ResetElements () {
	}

	public virtual void Clean () {
	}

	/// <summary>
	/// The unlock is spent and world elements are reset before the target is recorded, so the
	/// LiveUnlock override sees both the reset state and the chosen level.
	/// </summary>
	public void StartLiveUnlock(int levelID) {
		RollData.SpendUnlock();
		menuSystem.ResetWorldElements();
		liveUnlockTarget = levelID;
		LiveUnlock();
	}

	public virtual void LiveUnlock() {
	}

	protected void AddArrows () {
		arrows = CW.NewGO<WorldArrowsNav>("GUI/WorldArrowsNav");
		arrows.Init(menuSystem, worldID, transform);
	}

	protected void AnimateRightArrow () {
		// The left arrow always pulses, and the right arrow pulses only when the next world is
		// unlocked. The pingPong loop scales by 1.2 and back every 0.5s.
		iTween.ScaleBy(arrows.leftArrow.gameObject, iTween.Hash("amount",CW.NewV3(1.2f), "time", 0.5f, "looptype", iTween.LoopType.pingPong, "easetype", iTween.EaseType.easeInOutSine));
		if (RollData.CheckIfNextWorldUnlocked(worldID) && arrows.rightArrow.gameObject) {
			iTween.ScaleBy(arrows.rightArrow.gameObject, iTween.Hash("amount",CW.NewV3(1.2f), "time", 0.5f, "looptype", iTween.LoopType.pingPong, "easetype", iTween.EaseType.easeInOutSine));
		}
	}

	protected void AddHomeButton() {
		homeButton = CW.NewGO<RollSprite>("GUI/HomeButton", transform);
		homeButton.transform.localPosition = new Vector3(-119f, 85f, -1f);
		homeButton.SetTapDelegate(menuSystem.GoToHome, true, true);
		RollDisplay.aspectOffsetLeft(homeButton.transform);
		RollDisplay.setScaleByDevice(homeButton.transform, 1.4f);
	}

	protected void AddRewardButton() {
		rewardButton = CW.NewGO<RewardButton>("GUI/RewardButton", transform);
		rewardButton.transform.localPosition = new Vector3(116.2f, 83.5f, -12f);
		RollDisplay.aspectOffsetRight(rewardButton.transform);
		RollDisplay.setScaleByDevice(rewardButton.transform, 1.2f);
		rewardButton.button.SetTapDelegate(OpenWorldReward, true, true);
		ResetReward();
	}

	protected virtual void OpenWorldReward() {
	}

	protected virtual void ResetReward () {
	}

	protected IEnumerator StartUnlockSequence() {
		// Set before the 2.5s wait and cleared only when the sequence wraps up.
		menuSystem.isAnimating = true;
		unlockCount = 0;
		yield return new WaitForSeconds(2.5f);
		UnlockLevel();
	}

	private void UnlockLevel () {
		// An empty list, or reaching the end or a null entry, runs the wrap-up directly without
		// hiding the current panel.
		if (unlockCount >= unlockPanels.Count || unlockPanels[unlockCount] == null) {
			menuSystem.playMusic();
			StartCoroutine(AnimateIdle(0f));
			LevelManager.ResetUnlockInfo();
			menuSystem.isAnimating = false;
			return;
		}
		PackedSprite sprite = unlockPanels[unlockCount].GetComponent<PackedSprite>();
		// With three panels, panels 0 and 1 chain to UnlockNext and panel 2 chains to
		// UnlockAnimationCleanup.
		if (unlockCount < unlockPanels.Count - 1) {
			sprite.SetAnimCompleteDelegate(UnlockNext);
		}
		else {
			sprite.SetAnimCompleteDelegate(UnlockAnimationCleanup);
		}
		// Plays animation 1; the completion delegate set above drives the next step, and the
		// unlock sound plays once per panel.
		sprite.PlayAnim(1);
		if (RollAudio.isSoundOn()) {
			audio.PlayOneShot(unlockSound);
		}
	}

	private void UnlockNext (SpriteBase sprite) {
		// The finished panel is hidden before the index advances.
		unlockPanels[unlockCount].SetActive(false);
		unlockCount++;
		UnlockLevel();
	}

	private void UnlockAnimationCleanup (SpriteBase sprite) {
		menuSystem.playMusic();
		StartCoroutine(AnimateIdle(0f));
		unlockPanels[unlockCount].SetActive(false);
		LevelManager.ResetUnlockInfo();
		menuSystem.isAnimating = false;
	}

	public void Activate () {
		gameObject.SetActive(true);
	}

	public void Deactivate () {
		gameObject.SetActive(false);
	}
}
