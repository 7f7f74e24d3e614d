/*
 * Plays Jungle level 1 through the booted game to check scoring and saved progress, touch
 * steering, the camera's splash-down pull-back and the wrong-way arrow.
 */
using UnityEngine;
using Xunit;

public class StoryTests {
	/// <summary>
	/// Opens the first level and plays for 35 s. When steerAway is set, it first tilts for one
	/// second so the ball leaves its straight path and scores less.
	/// </summary>
	static void Play(bool steerAway) {
		Scene.Tap("LevelSelectBtn", 4);
		Scene.Tap("HitArea", 3);
		// The instructions panel is closed only when it is showing.
		if (GameObject.Find("CloseButton")) Scene.Tap("CloseButton", 0.1f);
		if (steerAway) {
			Input.acceleration = new Vector3(0.05f, 0, -1);
			Scene.Run(1);
			Input.acceleration = Vector3.zero;
		}
		Scene.Run(35);
	}

	[Fact]
	public void SmashingToTheFinishSavesScoreStarsUnlockAndBestComboAndALowerScoreKeepsThem() {
		Scene.Boot();
		Scene.Tap("StoryButton");
		Play(false);
		// A destroyed object compares false, so these checks mean the first villager and the first
		// hut were both smashed.
		Assert.False(GameObject.Find("Villager1"));
		Assert.False(GameObject.Find("Hut1"));
		PostgamePanel results = Object.FindObjectOfType<PostgamePanel>();
		LevelScores scores = results.levelScores;
		Assert.InRange(scores.destructionScore, 7000, 7006); // a villager may poot for a point
		Assert.True(scores.comboScore > 0); // a thrown villager smashes the next one or a hut
		Assert.True(scores.timeBonus > 0);
		Assert.Equal(scores.timeBonus + scores.destructionScore + scores.comboScore, scores.finalScore);
		Assert.Equal(scores.finalScore, RollData.GetPlayerHighScore(0, 0));
		Assert.Equal(3, RollData.GetPlayerStars(0, 0));
		Assert.True(RollData.CheckIfStoryUnlocked(0, 1));

		Scene.Tap("ReplayButton", 1);
		Play(true);
		// The worse run must not lower the saved high score or stars.
		Assert.True(Object.FindObjectOfType<PostgamePanel>().levelScores.finalScore < scores.finalScore);
		Assert.Equal(scores.finalScore, RollData.GetPlayerHighScore(0, 0));
		Assert.Equal(3, RollData.GetPlayerStars(0, 0));
		// Reloading from disk shows that the best combo was saved, not just held in memory.
		RollData.Load();
		Assert.NotEmpty(RollData.CurrentPlayer().bestCombo);
	}

	[Fact]
	public void WithTouchSteeringChosenAFingerHeldRightOfWhereItWentDownSteersTheBallRight() {
		Scene.Boot();
		Scene.Tap("MenuButton");
		Scene.Tap("SettingsButton", 2);
		Scene.Tap("SteeringButton");
		Scene.Tap("StoryButton");
		Scene.Tap("LevelSelectBtn", 4);
		Scene.Tap("HitArea", 3);
		Scene.Tap("CloseButton", 0.1f);
		// The finger goes down at x 640 and moves 5 pixels right, then is held for 1.9 s.
		Program.TouchAt(new Vector2(640, 300));
		Program.TouchAt(new Vector2(645, 300));
		Scene.Run(1.9f);
		Program.Release();
		Assert.True(GameObject.Find("our-hero").transform.position.x > 1); // a run without touching stays on x 0
	}

	[Fact]
	public void ASplashDownPullsTheCameraBackFromTheBall() {
		Scene.RollJungle1();
		Scene.Tap("CloseButton", 2);
		CameraController cam = Camera.main.GetComponent<CameraController>();
		Transform hero = GameObject.Find("our-hero").transform;
		float near = Vector3.Distance(cam.transform.position, hero.position);
		// After the splash-down, the camera must end up more than three times its earlier distance
		// from the ball.
		cam.splashDown(1);
		Scene.Run(1.1f);
		Assert.True(Vector3.Distance(cam.transform.position, hero.position) > 3 * near);
	}

	[Fact]
	public void TheWrongWayArrowShowsOnlyWhenTheBallHeadsAwayFromItsZonesTarget() {
		Scene.RollJungle1();
		Scene.Tap("CloseButton", 6);
		WrongWayArrow arrow = LevelManager.levelController.wrongWayArrow;
		Assert.Equal(GameObject.Find("LevelDirection").transform.Find("Target"), arrow.target);
		Assert.False(arrow.isActive);
		// Sending the ball backwards along z should switch the arrow on within six seconds.
		GameObject.Find("our-hero").rigidbody.velocity = new Vector3(0, 0, -10);
		Scene.Run(6);
		Assert.True(arrow.isActive);
	}
}
