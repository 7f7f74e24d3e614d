// Part of the stand-in for Unity's engine: the device, its input, and the application's services, as plain state.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine {
	public static class Application {
		// The host registers how a scene of that name is built.
		public static Action<string> sceneBuilder;
		public static string loadedLevelName { get; internal set; }
		public static void LoadLevel(string name) { Loop.pendingLevel = name; }
		public static string persistentDataPath {
			get {
				string path = Environment.GetEnvironmentVariable("ROLL_DATA");
				if (string.IsNullOrEmpty(path)) path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".roll");
				Directory.CreateDirectory(path);
				return path;
			}
		}
		public static string streamingAssetsPath { get { return "file://" + Path.Combine(Resources.assets, "StreamingAssets"); } }
		/// <summary>
		/// Only writes the address to the console, where Unity would open it in the system's
		/// browser or handler.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
		public static void CaptureScreenshot(string fileName) { CaptureScreenshot(fileName, 1); }
		// No renderer: the screenshot is a blank file where Unity on a device writes it.
		public static void CaptureScreenshot(string fileName, int superSize) {
			File.WriteAllBytes(Path.Combine(persistentDataPath, fileName), new byte[0]);
			Debug.Log("CaptureScreenshot: " + fileName);
		}
	}

	public enum KeyCode {
		None, Backspace, Tab, Return, Escape, Space, BackQuote, Q, UpArrow, DownArrow, RightArrow, LeftArrow, Menu,
		Joystick1Button0, Joystick1Button1, Joystick1Button2, Joystick1Button3, Joystick1Button4, Joystick1Button5,
		Joystick1Button6, Joystick1Button7, Joystick1Button8, Joystick1Button9, Joystick1Button10, Joystick1Button11,
		Joystick1Button12, Joystick1Button13, Joystick1Button14, Joystick1Button15, Joystick1Button16, Joystick1Button17,
		Joystick1Button18, Joystick1Button19
	}
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public struct Touch {
		public int fingerId;
		public Vector2 position, deltaPosition;
		public TouchPhase phase;
	}

	// State that the host sets before a frame; what is pressed "down" lasts one frame.
	public static class Input {
		public static Vector3 mousePosition, acceleration;
		public static List<Touch> touchList = new List<Touch>();
		public static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		public static HashSet<string> buttonsDown = new HashSet<string>();
		public static bool[] mouseDown = new bool[3], mouseUp = new bool[3];
		public static Dictionary<string, float> axes = new Dictionary<string, float>();

		public static Touch[] touches { get { return touchList.ToArray(); } }
		public static int touchCount { get { return touchList.Count; } }
		public static Touch GetTouch(int i) { return touchList[i]; }
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
		/// <summary>
		/// Parses the key name as a KeyCode member name, ignoring case, with only "`" mapped by
		/// hand, so Unity's own key names such as "up" or "left shift" are not understood here.
		/// </summary>
		public static bool GetKeyDown(string key) { return keysDown.Contains(key == "`" ? KeyCode.BackQuote : (KeyCode)Enum.Parse(typeof(KeyCode), key, true)); }
		public static bool GetButtonDown(string button) { return buttonsDown.Contains(button); }
		public static bool GetMouseButtonDown(int b) { return mouseDown[b]; }
		public static bool GetMouseButtonUp(int b) { return mouseUp[b]; }
		public static float GetAxis(string axis) { float v; return axes.TryGetValue(axis, out v) ? v : 0; }
		/// <summary>
		/// Returns the same value as GetAxis, while Unity gives the unsmoothed value here and can
		/// apply smoothing in GetAxis.
		/// </summary>
		public static float GetAxisRaw(string axis) { return GetAxis(axis); }

		internal static void EndFrame() {
			keysDown.Clear();
			buttonsDown.Clear();
			mouseDown = new bool[3];
			mouseUp = new bool[3];
			touchList = touchList.Where(t => t.phase != TouchPhase.Ended && t.phase != TouchPhase.Canceled)
				.Select(t => { if (t.phase == TouchPhase.Began) t.phase = TouchPhase.Stationary; return t; }).ToList();
		}
	}

	public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight }
	public static class SleepTimeout {
		public const int NeverSleep = -1, SystemSetting = -2;
	}
	public static class Screen {
		public static int width = 1280, height = 720, sleepTimeout = SleepTimeout.SystemSetting;
		public static float dpi = 320;
		public static ScreenOrientation orientation = ScreenOrientation.LandscapeLeft;
		public static bool autorotateToLandscapeLeft, autorotateToLandscapeRight, autorotateToPortrait, autorotateToPortraitUpsideDown;
	}

	public enum DeviceType { Unknown, Handheld, Console, Desktop }
	public static class SystemInfo {
		// Stable on one machine: the save file's hash includes it.
		public static string deviceUniqueIdentifier {
			get { return BitConverter.ToString(MD5.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + Environment.UserName))).Replace("-", "").ToLower(); }
		}
		public static DeviceType deviceType = DeviceType.Handheld;
		public static string deviceModel = "Roll Player", operatingSystem = Environment.OSVersion.ToString(), processorType = "headless",
			graphicsDeviceName = "none", graphicsDeviceVendor = "none", graphicsDeviceVersion = "none";
		public static int systemMemorySize = 1024, graphicsDeviceID, graphicsMemorySize;
	}

	public enum SystemLanguage { English, Spanish }
	public static class QualitySettings {
		public static int masterTextureLimit;
	}

	public static class Debug {
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
		public static void LogException(Exception e) { Console.WriteLine("Exception: " + e); }
	}

	public enum FullScreenMovieControlMode { Full, Minimal, CancelOnInput, Hidden }
	public enum FullScreenMovieScalingMode { None, AspectFit, AspectFill, Fill }
	public static class Handheld {
		/// <summary>
		/// Only logs the path; nothing is played and the call returns at once, unlike Unity on a
		/// handheld, which shows the movie first.
		/// </summary>
		public static void PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode) {
			Debug.Log("PlayFullScreenMovie: " + path);
		}
	}

	// Reads file:// addresses at once.
	public class WWW {
		public byte[] bytes;
		public string error;
		public WWW(string url) {
			try {
				bytes = File.ReadAllBytes(new Uri(url).LocalPath);
			} catch (Exception e) {
				error = e.Message;
			}
		}
		public bool isDone { get { return true; } }
	}
}
