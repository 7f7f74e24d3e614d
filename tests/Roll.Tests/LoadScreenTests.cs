/*
 * Builds a bare scene with an AudioHelper and a loading-screen sprite and sets timeScale to 0, so
 * the fade must advance while scaled time stands still: it is partway after 0.3 s and finished
 * after 1.5 s, with the object hidden and the listener volume at 1.
 */
using UnityEngine;
using Xunit;

public class LoadScreenTests {
	[Fact]
	public void LoadScreenFadesOutAndSoundFadesInWhilePaused() {
		Scene.Clear();
		new GameObject("AudioHelper").AddComponent<AudioHelper>();
		LevelManager.loadScreen = new GameObject("LoadingScreen").AddComponent<PackedSprite>();
		Time.timeScale = 0;
		LevelManager.fadeOutLoadScreen(0, false);
		Scene.Run(0.3f);
		Assert.True(LevelManager.loadScreen.gameObject.activeSelf);
		Assert.InRange(LevelManager.loadScreen.color.a, 0.01f, 0.99f);
		Scene.Run(1.2f);
		Assert.False(LevelManager.loadScreen.gameObject.activeSelf);
		Assert.Equal(0, LevelManager.loadScreen.color.a);
		Assert.Equal(1, AudioListener.volume);
	}
}
