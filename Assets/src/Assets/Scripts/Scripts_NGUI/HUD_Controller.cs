/*
 * Drives the in-game HUD. Start aligns the left and right groups, finds the time and score labels
 * by name and wires the menu button to togglePause. In Story mode it hides the replay button; in
 * Challenge mode it hides the time panel. It then calls setOut. animateIn tweens the HUD to y 0
 * and only re-enables the menu button collider once the tween completes.
 */
using UnityEngine;

public class HUD : MonoBehaviour {
	public AudioClip tick;
	public AudioClip tock;

	public Transform timePanel;

	public RollSprite menuButton;
	public RollSprite replayButton;

	public Transform rightGroup;
	public Transform leftGroup;
	private SpriteText gameTime;
	private SpriteText gameScore;

	private bool inputEnabled = true;

	public void Start () {
		RollDisplay.aspectOffsetLeft(leftGroup);
		RollDisplay.setScaleByDevice(leftGroup);
		RollDisplay.aspectOffsetRight(rightGroup);
		RollDisplay.setScaleByDevice(rightGroup);
		
		gameTime = GameObject.Find("HUD_Time").GetComponent<SpriteText>();
		gameScore = GameObject.Find("HUD_Score").GetComponent<SpriteText>();

		menuButton.SetTapDelegate(LevelManager.levelController.togglePause, true, true);
		switch (LevelManager.currentMode) {
		case RollEnums.GameMode.Story:
			replayButton.gameObject.SetActive(false);
			break;
		case RollEnums.GameMode.Challenge:
			timePanel.gameObject.SetActive(false);
			replayButton.SetTapDelegate(replay, true, true);
			break;
		}
		// Places the HUD at 30 * phoneScale, the same height animateOut returns it to.
		setOut();
	}

	public void updateTime (string timeString) {
		if (gameTime) {
			gameTime.Text = timeString;
		}
	}

	public void updateScore (int newScore) {
		if (gameScore) {
			// The n0 format adds group separators and drops decimals, so 1234567 shows as
			// 1,234,567 in an English culture.
			gameScore.Text = string.Format("{0:n0}", newScore);
		}
	}

	public void replay () {
		if (inputEnabled) {
			Debug.Log("Replay Level");
			// Nothing here sets inputEnabled back, so a given HUD calls LevelManager.replay at
			// most once.
			inputEnabled = false;
			LevelManager.replay();
		}
	}
	private void setOut () {
		CW.Set_Y(transform, 30 * RollDisplay.phoneScale);
	}

	public void animateIn () {
		iTween.Stop(gameObject);
		setOut();
		iTween.MoveTo (gameObject,iTween.Hash ("y",0f,"easeType",iTween.EaseType.easeOutSine,"time",0.6f,"ignoretimescale",true,"oncomplete","enableMenuButton","oncompletetarget",gameObject));
	}
	
	public void animateOut () {
		// The collider is disabled before the tween so the menu can't be tapped while the HUD
		// leaves.
		disableMenuButton();
		iTween.Stop(gameObject);
		iTween.MoveTo (gameObject,iTween.Hash ("y",30f * RollDisplay.phoneScale,"easeType",iTween.EaseType.easeInSine,"time",0.6f,"ignoretimescale",true));
	}

	public void TimeOut() {
		if (RollAudio.isSoundOn()) {
			// Plays the clip assigned to this object's AudioSource, then colours the time red.
			audio.Play();
		}
		gameTime.Color = Color.red;
	}

	public void disableMenuButton () {
		menuButton.GetComponent<BoxCollider>().enabled = false;
	}
	private void enableMenuButton () {
		menuButton.GetComponent<BoxCollider>().enabled = true;
	}

	public void PlayTick (float vol) {
		if (RollAudio.isSoundOn()) {
			audio.PlayOneShot(tick, vol);
		}
	}
	public void PlayTock (float vol) {
		if (RollAudio.isSoundOn()) {
			audio.PlayOneShot(tock, vol);
		}
	}
}
