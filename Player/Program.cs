// The start of Roll: does the host's part that Unity would do. It builds the root objects of each scene the game
// loads (from the views under Assets/Resources/Scenes), runs the frames, and reads typed commands from standard input.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program {
	static readonly CultureInfo en = CultureInfo.InvariantCulture;

	// The project's physics settings: the GUI layer (20) takes rays only.
	static Program() {
		for (int layer = 0; layer < 32; layer++) Physics.IgnoreLayerCollision(20, layer);
	}

	public static int Main(string[] args) {
		// The name must match a RollRelease value, or Enum.Parse throws here, outside the command
		// loop's catch.
		string release = args.Length > 0 ? args[0] : "Droid_GooglePlay";
		GameObject settings = (GameObject)Resources.Load("Scenes/Start");
		// Resources.Load hands back the same object for a path, so the release set on this view is
		// still there when Build loads Start.
		settings.GetComponentsInChildren<GameSettings>(true)[0].releaseVersion = (RollEnums.RollRelease)Enum.Parse(typeof(RollEnums.RollRelease), release);
		Application.sceneBuilder = Build;
		Application.LoadLevel("Start");
		// Three seconds of frames run before the first command is read.
		Run(3);
		string line;
		while ((line = Console.ReadLine()) != null) {
			string[] word = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			// Blank lines and lines starting with # are skipped and not echoed.
			if (word.Length == 0 || word[0].StartsWith("#")) continue;
			Console.WriteLine("> " + line.Trim());
			if (word[0] == "quit") return 0;
			try {
				Command(word);
			} catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException) {
				Console.WriteLine("Can't do that: " + e.Message);
			}
		}
		return 0;
	}

	static void Command(string[] word) {
		switch (word[0]) {
			// The invariant culture reads "0.5" the same on every machine.
			case "wait": Run(float.Parse(word[1], en)); break;
			case "show": Show(); break;
			case "tap": Tap(word[1], word.Length > 2 ? int.Parse(word[2]) : 1); break;
			// Key names are matched regardless of case: "tab" gives KeyCode.Tab.
			case "key": Input.keysDown.Add((KeyCode)Enum.Parse(typeof(KeyCode), word[1], true)); Loop.Frame(); break;
			case "press": Input.buttonsDown.Add(word[1]); Loop.Frame(); break;
			case "stick": Input.axes["LX"] = float.Parse(word[1], en); Input.axes["LY"] = float.Parse(word[2], en); Loop.Frame(); break;
			case "tilt": Input.acceleration = new Vector3(float.Parse(word[1], en), float.Parse(word[2], en), -1); Loop.Frame(); break;
			case "touch": TouchAt(new Vector2(float.Parse(word[1], en), float.Parse(word[2], en))); break;
			case "release": Release(); break;
			default: Console.WriteLine("Unknown command: " + word[0]); break;
		}
	}

	// Builds the root objects of a scene from its view: a level's scene from the view of its kind (Story, Challenge, Reward).
	public static void Build(string scene) {
		// "Story_03" gives Story, and any scene ending in _Reward gives Reward.
		string kind = scene.EndsWith("_Reward") ? "Reward" : scene.Split('_')[0];
		GameObject view = (GameObject)(Resources.Load("Scenes/" + scene) ?? Resources.Load("Scenes/" + kind));
		if (view == null) {
			Console.WriteLine("No scene " + scene);
			return;
		}
		// A challenge's scene names its board: Challenge_WW_Name.
		if (kind == "Challenge" && !scene.EndsWith("_Reward")) {
			// "Challenge_" is 10 characters long, so the next two are the board number.
			// "Challenge_02_Ice_Cave" means board 2 and the challenge named "Ice Cave".
			ChallengeInfo board = LevelManager.challengeLevels[int.Parse(scene.Substring(10, 2))].First(c => "Challenge_" + scene.Substring(10, 2) + "_" + c.name.Replace(" ", "_") == scene);
			// This is set on the shared view, so it stays set until another challenge scene is
			// built.
			view.GetComponentsInChildren<Level>(true)[0].challengeID = board.ID;
		}
		Loop.Build(view);
		// On the OUYA the gamepad's pointer and cursor keys live in an object the menu scene holds and that stays.
		if (scene == "RollMenu" && RollModel.releaseVersion == RollEnums.RollRelease.Droid_OUYA && !GameObject.Find("OuyaControls"))
			Loop.Build((GameObject)Resources.Load("Scenes/OuyaControls"));
	}

	static void Run(float seconds) {
		// This runs whole frames: seconds divided by Time.step, rounded up, give or take one for
		// float error.
		for (float t = 0; t < seconds; t += Time.step) Loop.Frame();
	}

	static T[] Active<T>() where T : Component {
		return UnityEngine.Object.FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
	}

	static string Name(Component c) { return c.name.Replace("(Clone)", ""); }

	// The buttons that a touch can reach: active, enabled, shown, and with their collider, if any, switched on.
	static System.Collections.Generic.IEnumerable<UIButton> Buttons() {
		// A button with no collider counts as reachable.
		return Active<UIButton>().Where(b => b.controlIsEnabled && !b.IsHidden() && (!b.collider || b.collider.enabled));
	}

	// The Nth active button of that name (1 when not given) whose collider, if any, can be hit.
	public static void Tap(string name, int n) {
		// An n of 1 or less gives the first match, because Skip passes over nothing.
		UIButton button = Buttons().Where(b => Name(b) == name).Skip(n - 1).FirstOrDefault();
		if (button == null) {
			Console.WriteLine("No button " + name);
			return;
		}
		// The purchase cover takes every touch; an open dialog takes all but its own, and the store's dim those behind it.
		if (GameObject.Find("BlockAll") || (ModalWindow.isOpen && button.transform.root != ModalWindow.instance.transform)
			|| Active<PackedSprite>().Any(f => Name(f) == "ModalFade" && f.transform.position.z < button.transform.position.z)) {
			Console.WriteLine("Blocked");
			return;
		}
		POINTER_INFO p = new POINTER_INFO { evt = POINTER_INFO.INPUT_EVENT.TAP, targetObj = button };
		button.OnInput(ref p);
		Loop.Frame();
	}

	// One finger, and the mouse with it. As EZ GUI does, the finger's first touch presses the GUI control under it:
	// the first on the GUI layer (20) that a ray meets from the finger's spot on the GUI, 200 units high around the origin.
	public static void TouchAt(Vector2 at) {
		// Only a touch made with no finger down is a press. A second touch before Release moves
		// the same finger.
		bool down = Input.touchList.Count == 0;
		Input.touchList = new System.Collections.Generic.List<UnityEngine.Touch> { new UnityEngine.Touch { position = at, phase = down ? TouchPhase.Began : TouchPhase.Moved } };
		Input.mousePosition = at;
		Input.mouseDown[0] = down;
		RaycastHit hit;
		// This maps the screen onto a GUI 200 units high, centred on the origin. On 1280x720, the
		// spot (640, 360) gives (0, 0), and (1280, 720) gives about (177.8, 100).
		Vector3 spot = new Vector3(at.x - Screen.width / 2f, at.y - Screen.height / 2f, 0) * 200 / Screen.height;
		// The ray reaches 200 units and meets the GUI layer only.
		UIButton control = down && Physics.Raycast(spot, Vector3.forward, out hit, 200, 1 << 20) ? hit.collider.GetComponent<UIButton>() : null;
		if (control) {
			POINTER_INFO p = new POINTER_INFO { evt = POINTER_INFO.INPUT_EVENT.PRESS, origPos = at, devicePos = at };
			control.OnInput(ref p);
		}
		Loop.Frame();
	}

	public static void Release() {
		Input.touchList = Input.touchList.Select(t => new UnityEngine.Touch { position = t.position, phase = TouchPhase.Ended }).ToList();
		Input.mouseUp[0] = true;
		Loop.Frame();
	}

	static void Show() {
		Console.WriteLine("Scene: " + Application.loadedLevelName);
		if (ModalWindow.isOpen) Console.WriteLine("Modal: " + ModalWindow.instance.transform.Find("MessageText").GetComponent<SpriteText>().Text);
		foreach (SpriteText t in Active<SpriteText>().Where(t => !t.IsHidden() && t.Text.Length > 0))
			Console.WriteLine("Text " + Name(t) + ": " + t.Text.Replace("\n", " / "));
		Console.WriteLine("Screens: " + string.Join(", ", Active<MenuScreen>().Select(Name)));
		if (ControlPointManager.focusGroup != null && ControlPointManager.focusGroup.Current()) Console.WriteLine("Focus: " + Name(ControlPointManager.focusGroup.Current()));
		// On the OUYA: the pointer's spot on the GUI and the first thing on the GUI layer that its press would meet.
		RaycastHit hit;
		if (VirtualPointer.pointerEnabled && VirtualPointer.virtualPointer) {
			Vector3 at = VirtualPointer.virtualPointer.position;
			Console.WriteLine("Pointer: " + Mathf.Round(at.x) + " " + Mathf.Round(at.y) + (Physics.Raycast(at, Vector3.forward, out hit, 200, 1 << 20) ? " on " + Name(hit.collider) : ""));
		}
		// A button whose own picture is switched off (a toggle's "off" overlay, say) is marked undrawn.
		Console.WriteLine("Buttons: " + string.Join(", ", Buttons()
			.Select(b => Name(b) + (b.renderer && !b.renderer.enabled ? " (undrawn)" : "")).GroupBy(n => n).Select(g => g.Count() > 1 ? g.Key + " x" + g.Count() : g.Key)));
	}
}
