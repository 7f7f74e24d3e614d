using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Test helpers: an empty scene, the game booted as Player boots it, and frames run for a span of game time.
static class Scene {
	static Scene() {
		string data = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "roll-tests-" + System.Environment.ProcessId);
		System.IO.Directory.CreateDirectory(data);
		System.Environment.SetEnvironmentVariable("ROLL_DATA", data);
	}
	// The start scene initialises the game once; after that the player is reset and the menu loaded as a level returns to it.
	public static void Boot() {
		Clear();
		Application.sceneBuilder = Program.Build;
		if (RollModel.gameHasInitialized) RollData.ResetCurrentPlayer();
		Application.LoadLevel(RollModel.gameHasInitialized ? "RollMenu" : "Start");
		Run(3);
	}
	public static void Tap(string button, float seconds = 1, int n = 1) {
		Program.Tap(button, n);
		Run(seconds);
	}
	public static void Key(KeyCode key) {
		Input.keysDown.Add(key);
		Run(1);
	}
	public static void Clear() {
		foreach (Transform t in Object.FindObjectsOfType(typeof(Transform)).Cast<Transform>().Where(t => t.parent == null)) Object.DestroyImmediate(t.gameObject);
		Time.timeScale = 1;
	}
	// A scene of that name with nothing in it; the level's mode, world and level as LevelManager reads them from the name.
	public static void Load(string name) {
		Time.timeScale = 1;
		Application.LoadLevel(name);
		Loop.Frame();
		LevelManager.setBySceneName();
	}
	public static void Run(float seconds) {
		for (float t = 0; t < seconds; t += Time.step) Loop.Frame();
	}
}
