/*
 * Starts Jungle level 1 and checks that the Menu key freezes the game timer until the close button
 * resumes it, that achievement 23 is earned once within 5 s and persists across a reload of save
 * data, and that the next-level button refuses with a message after one run but loads Story_00_01
 * after another.
 */
using UnityEngine;
using Xunit;

public class PauseTests {
	static GameTimer Timer() { return LevelManager.levelController.GetComponent<GameTimer>(); }

	static void StartJungle1() {
		Scene.RollJungle1();
		Scene.Tap("CloseButton", 2);
	}

	[Fact]
	public void PausingStopsTheTimerAndResumingRestartsIt() {
		StartJungle1();
		Scene.Key(KeyCode.Menu);
		Assert.True(RollModel.gameIsPaused);
		int paused = Timer().playTime;
		Scene.Run(3);
		Assert.Equal(paused, Timer().playTime);
		Scene.Tap("CloseButton", 3);
		Assert.False(RollModel.gameIsPaused);
		Assert.True(Timer().playTime > paused);
	}

	[Fact]
	public void TheLonelyGoatIsEarnedOnceAndSaved() {
		StartJungle1();
		Scene.Run(5);
		RollSaveData.AchievementStatus goat = RollData.CurrentPlayer().achievements[23];
		Assert.True(goat.achieved);
		Assert.Equal(1, goat.achievedIterations);
		RollData.Load();
		Assert.True(RollData.CurrentPlayer().achievements[23].achieved);
	}

	[Fact]
	public void NextLevelLeadsOnOrOffersTheStoreWhenLocked() {
		StartJungle1();
		// A slight tilt for 1 s, then 35 s of play; this run ends with the next level still
		// refused.
		Input.acceleration = new Vector3(0.05f, 0, -1);
		Scene.Run(1);
		Input.acceleration = Vector3.zero;
		Scene.Run(35);
		Scene.Tap("NextLevelButton");
		Assert.StartsWith("You must get two stars or more on this level", Scene.Message());
		Scene.Key(KeyCode.Escape);

		Scene.Tap("ReplayButton", 4);
		Scene.Tap("HitArea", 38);
		Scene.Tap("NextLevelButton", 6);
		Assert.Equal("Story_00_01", Application.loadedLevelName);
	}
}
