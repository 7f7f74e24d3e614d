/*
 * Boots the game through its start scene, then checks that the title screen shows its three main
 * buttons, that the game center button is absent, and that a save file exists.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class StartTests {
	[Fact]
	public void BootsThroughTheStartSceneToTheTitleScreenAndSaves() {
		Scene.Boot();
		Assert.Equal("RollMenu", Application.loadedLevelName);
		foreach (string button in new[] { "StoryButton", "ChallengeButton", "MenuButton" })
			Assert.True(GameObject.Find(button).activeInHierarchy);
		Assert.Null(GameObject.Find("main_gameCenter_Btn"));
		Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "roll_save_data.rsd")));
	}
}
