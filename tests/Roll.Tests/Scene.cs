using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Test helpers: an empty scene, and frames run for a span of game time.
static class Scene {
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
