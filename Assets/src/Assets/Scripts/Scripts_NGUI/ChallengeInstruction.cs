/*
 * Loops a tapping-hand hint while enabled. The hand is reset to y -72.9, moves to -17.8 in 0.5s,
 * eases to -8 in 0.2s, and then Update waits pauseInterval (1s) of real time before starting
 * again. The tweens ignore time scale and the pause uses realtimeSinceStartup, so the loop runs
 * even when time is scaled to zero.
 */
using UnityEngine;

public class ChallengeInstruction : MonoBehaviour {
	public GameObject hand;

	private bool isAnimating = false;
	private bool isPaused = false;

	private float marker = 0f;
	private float pauseInterval = 1f;

	/********************************/

	void OnEnable () {
		Animate();
	}
	void OnDisable () {
		StopAnimation();
	}

	void Update () {
		if (isAnimating && isPaused && Time.realtimeSinceStartup - marker > pauseInterval) {
			isPaused = false;
			StartHand();
		}
	}

	public void Animate () {
		isAnimating = true;
		StartHand();
	}

	public void StopAnimation () {
		// Clearing both flags stops Update and any pending tween callback from restarting the
		// loop.
		isPaused = false;
		isAnimating = false;
		if (hand) {
			iTween.Stop(hand);
		}
	}

	private void StartHand () {
		if (isAnimating) {
			CW.SetLocal_Y(hand.transform, -72.9f);
			iTween.MoveTo (hand, iTween.Hash (
				"y", -17.8f,
				"time", 0.5f,
				"easetype", iTween.EaseType.easeInQuint,
				"islocal", true,
				"oncomplete", "SlowDownHand",
				"oncompletetarget", gameObject,
				"ignoretimescale", true));
		}
	}

	private void SlowDownHand () {

		if (isAnimating) {
			iTween.MoveTo (hand, iTween.Hash (
				"y", -8f,
				"time", 0.2f,
				"easetype", iTween.EaseType.easeOutQuad,
				"islocal", true,
				"oncomplete", "RestartAnimation",
				"oncompletetarget", gameObject,
				"ignoretimescale", true));
		}
	}

	private void RestartAnimation () {
		marker = Time.realtimeSinceStartup;
		isPaused = true;
	}
}
