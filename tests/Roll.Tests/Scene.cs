using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Test helpers: an empty scene, the game booted as Player boots it, and frames run for a span of game time.
static class Scene {
	static Scene() {
		// Each test process keeps its saves in its own temp folder, named by process ID, so runs
		// never share save files.
		string data = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "roll-tests-" + System.Environment.ProcessId);
		System.IO.Directory.CreateDirectory(data);
		System.Environment.SetEnvironmentVariable("ROLL_DATA", data);
	}
	// The start scene initialises the game once; after that a new save is made and the menu opens on its title screen.
	public static void Boot() {
		// Set on every boot because Load clears it.
		Application.sceneBuilder = Program.Build;
		if (!RollModel.gameHasInitialized) {
			Clear();
			Application.LoadLevel("Start");
		} else {
			// Later boots undo what a test left: an open dialog, disabled control points, the
			// store, a zero time scale and a pause.
			if (ModalWindow.isOpen) ModalWindow.instance.Dismiss();
			ControlPointManager.Enable();
			RollStore.Close();
			Time.timeScale = 1;
			Run(1);
			RollModel.gameIsPaused = false;
			// Deleting the save files before Load makes a new save.
			foreach (string save in System.IO.Directory.GetFiles(Application.persistentDataPath)) System.IO.File.Delete(save);
			RollData.Load();
			LevelManager.ResetUnlockInfo();
			LevelManager.loadLevelDirect("RollMenu");
		}
		// Five seconds lets the menu finish loading.
		Run(5);
	}
	// Jungle level 1 from the title screen, tapped to play: the ball rolls to its start line.
	public static void RollJungle1() {
		Boot();
		Tap("StoryButton");
		Tap("LevelSelectBtn", 4);
		Tap("HitArea", 3);
	}
	// The first Jungle challenge from the title screen, played: the ball waits to be thrown.
	public static void PlayJungleChallenge1() {
		Boot();
		Tap("ChallengeButton", 2);
		Tap("ChallengeLevelBtn", 7);
		Tap("PlayButton", 5);
	}
	public static string Message() { return ModalWindow.instance.transform.Find("MessageText").GetComponent<SpriteText>().Text; }
	public static void Tap(string button, float seconds = 1, int n = 1) {
		Program.Tap(button, n);
		Run(seconds);
	}
	public static void Key(KeyCode key) {
		Input.keysDown.Add(key);
		Run(1);
	}
	// Loading a scene with nothing in it leaves only what the game keeps across scenes.
	public static void Clear() {
		Time.timeScale = 1;
		Application.LoadLevel("Empty");
		Loop.Frame();
	}
	// A scene of that name with nothing in it; the level's mode, world and level as LevelManager reads them from the name.
	public static void Load(string name) {
		// Null so the named scene loads empty instead of being built.
		Application.sceneBuilder = null;
		Clear();
		Application.LoadLevel(name);
		Loop.Frame();
		LevelManager.setBySceneName();
	}
	public static void Run(float seconds) {
		// Frames step by Time.step, so a span that is not a multiple runs one more: 0.25 s at a
		// step of 0.1 runs three frames.
		for (float t = 0; t < seconds; t += Time.step) Loop.Frame();
	}
}
