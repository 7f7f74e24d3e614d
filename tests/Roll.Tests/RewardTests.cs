/*
 * Checks the Jungle world's rewards through the booted game. The chest only shows its requirement
 * until the world's three levels are won, and then opens a reward scene that saves a screenshot.
 * Rating when asked saves the wallpaper.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class RewardTests {

	[Fact]
	public void ChestKeepsItsRequirementUntilTheWorldIsWonThenOpensTheReward() {
		Scene.Boot();
		Scene.Tap("StoryButton");
		Scene.Tap("RewardButton");
		Assert.Equal(Localization.GetText("storyWorldRewardRequirement", "Jungle"), Scene.Message());
		Scene.Key(KeyCode.Escape);

		for (int level = 0; level < 3; level++) RollData.WinStory(0, level);
		// Rebuilds the menu's world elements so the chest reads the wins just recorded.
		RollModel.menuSystem.ResetWorldElements();
		Scene.Tap("RewardButton", 6);
		Assert.Equal("Story_00_Reward", Application.loadedLevelName);
		Assert.True(LevelManager.levelController.rewardLevel);
		Scene.Tap("PictureButton", 5);
		Assert.Equal("A screenshot was saved to your photo album!", Scene.Message());
		Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "Gallery", "Victory Screenshot.png")));
	}

	[Fact]
	public void GoingToRateWhenAskedOnceAWorldIsWonSavesTheWallpaperToTheGallery() {
		Scene.Boot();
		for (int level = 0; level < 3; level++) RollData.WinStory(0, level);
		EtceteraAndroid.rates = true;
		try {
			LevelManager.loadLevelDirect("RollMenu");
			Scene.Run(2);
		} finally {
			// Reset in finally so that a failing run leaves rating off for the tests that follow.
			EtceteraAndroid.rates = false;
		}
		Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "Gallery", "Roll Wallpaper.png")));
		RollData.Load();
		Assert.False(RollData.data.needToGiveRatingReward);
	}
}
