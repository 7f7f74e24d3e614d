/*
 * Drives the title menu from a fresh boot by tapping named objects, swiping and pressing keys,
 * then checks which story world page is active, that Escape goes back one page and Menu returns to
 * the title, the locked level's message, and that the sound toggle survives a reload of save data.
 */
using UnityEngine;
using Xunit;

public class MenuTests {

	[Fact]
	public void StoryWorldsOpenFromTheTitleAndBackReturns() {
		Scene.Boot();
		Scene.Tap("StoryButton");
		Assert.True(GameObject.Find("Story_0").activeInHierarchy);
		Scene.Tap("RightArrow");
		Assert.True(GameObject.Find("Story_1").activeInHierarchy);
		Assert.Null(GameObject.Find("Story_0"));
		Scene.Key(KeyCode.Escape);
		Assert.True(GameObject.Find("Story_0").activeInHierarchy);
		Scene.Key(KeyCode.Menu);
		Assert.True(GameObject.Find("StoryButton").activeInHierarchy);
		Assert.Null(GameObject.Find("Story_0"));
	}

	/// <summary>
	/// A horizontal drag at y 360 followed by 2 s of play; below, a 300-pixel drag changes the
	/// world either way and a 60-pixel one changes nothing.
	/// </summary>
	static void Swipe(float from, float to) {
		Program.TouchAt(new Vector2(from, 360));
		Program.TouchAt(new Vector2(to, 360));
		Program.Release();
		Scene.Run(2);
	}

	[Fact]
	public void SwipingLeftOpensTheNextWorldRightThePreviousAndAShortSwipeNeither() {
		Scene.Boot();
		Scene.Tap("StoryButton");
		Swipe(900, 600);
		Assert.True(GameObject.Find("Story_1").activeInHierarchy);
		Swipe(600, 660);
		Assert.True(GameObject.Find("Story_1").activeInHierarchy);
		Swipe(600, 900);
		Assert.True(GameObject.Find("Story_0").activeInHierarchy);
	}

	[Fact]
	public void LockedLevelTellsItsRequirement() {
		Scene.Boot();
		Scene.Tap("StoryButton");
		Scene.Tap("LevelSelectBtn", 1, 3);
		Assert.True(ModalWindow.isOpen);
		Assert.StartsWith("Get two stars or more on Jungle Level 2 to unlock Jungle Level 3!", Scene.Message());
		Scene.Key(KeyCode.Escape);
		Assert.False(ModalWindow.isOpen);
	}

	[Fact]
	public void SoundSettingIsSaved() {
		Scene.Boot();
		Scene.Tap("MenuButton");
		Scene.Tap("SettingsButton");
		Scene.Tap("SoundToggler");
		Assert.False(RollAudio.isSoundOn());
		RollData.Load();
		Assert.False(RollAudio.isSoundOn());
	}
}
