// Part of the stand-in for Unity's engine: the frame loop that the host drives, and time.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public static class Time {
		// One frame is one fixed step of 1/30 s of real time, scaled by timeScale: every run is repeatable.
		public const float step = 1 / 30f;
		public static float timeScale = 1;
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float fixedDeltaTime { get { return step; } }
		public static float realtimeSinceStartup { get; internal set; }
		public static int frameCount { get; internal set; }
	}

	public static class Loop {
		internal class Invocation {
			internal MonoBehaviour owner;
			internal string method;
			internal float at, repeat;
		}
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static List<Invocation> invokes = new List<Invocation>();
		static List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
		internal static string pendingLevel;

		static bool Live(MonoBehaviour b) { return b && b.go.activeInHierarchy; }
		static void Each(string message, bool started) {
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (Live(b) && b.enabled && b.started == started) {
					if (!started) b.started = true;
					b.Message(message);
				}
		}
		static void Resume(bool endOfFrame) {
			foreach (MonoBehaviour b in behaviours.ToArray())
				foreach (Coroutine c in b.coroutines.ToArray())
					if (!c.done && Live(b) && c.Ready(endOfFrame)) c.Step();
			foreach (MonoBehaviour b in behaviours) b.coroutines.RemoveAll(c => c.done);
		}

		// Runs one frame: Start, FixedUpdate and physics, Update, coroutines, Invoke, LateUpdate, then the end of the frame.
		public static void Frame() {
			Time.frameCount++;
			Time.deltaTime = Time.step * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.realtimeSinceStartup += Time.step;
			Each("Start", false);
			if (Time.timeScale > 0) {
				Each("FixedUpdate", true);
				Physics.Step(Time.deltaTime);
			}
			Each("Update", true);
			Resume(false);
			foreach (Invocation i in invokes.Where(i => i.at <= Time.time).ToArray()) {
				if (i.repeat > 0) i.at += i.repeat; else invokes.Remove(i);
				if (i.owner) i.owner.Message(i.method); else invokes.Remove(i);
			}
			Each("LateUpdate", true);
			Renderer.Visibility();
			Resume(true);
			foreach (KeyValuePair<Object, float> d in doomed.Where(d => d.Value <= Time.time).ToArray()) {
				doomed.Remove(d);
				if (d.Key) DestroyNow(d.Key);
			}
			Input.EndFrame();
			if (pendingLevel != null) LoadLevel();
		}

		// Builds a scene from its view: each child of the view's root becomes a root object of the scene.
		public static void Build(GameObject view) { Prefabs.Copy(view, null, null, true); }

		// What becomes active is woken (Awake once, then OnEnable); what stops being active gets OnDisable and loses its coroutines.
		internal static void Activation(IEnumerable<MonoBehaviour> now, ICollection<MonoBehaviour> before) {
			foreach (MonoBehaviour b in now.ToList()) {
				bool active = b.go.inScene && b.go.activeInHierarchy && !b.destroyed;
				if (active && !before.Contains(b)) {
					if (!b.awoken) {
						b.awoken = true;
						behaviours.Add(b);
						b.Message("Awake");
					}
					if (b.enabled && b.go.activeInHierarchy) b.Message("OnEnable");
				} else if (!active && before.Contains(b)) {
					if (b.enabled) b.Message("OnDisable");
					b.StopAllCoroutines();
				}
			}
		}

		internal static void Destroy(Object o, float at) { doomed.Add(new KeyValuePair<Object, float>(o, at)); }
		internal static void DestroyNow(Object o) {
			GameObject g = o as GameObject;
			Component c = o as Component;
			if (g != null) {
				foreach (GameObject x in g.Tree().Reverse())
					foreach (Component k in x.components.ToArray().Reverse()) DestroyNow(k);
				foreach (GameObject x in g.Tree().Reverse().ToList()) {
					x.destroyed = true;
					GameObject.all.Remove(x);
				}
				if (g.transform.parentTransform != null) g.transform.parentTransform.children.Remove(g.transform);
			} else if (c != null) {
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null && b.awoken) {
					if (b.enabled && b.go.activeInHierarchy) b.Message("OnDisable");
					b.Message("OnDestroy");
					b.StopAllCoroutines();
					behaviours.Remove(b);
				}
				c.destroyed = true;
				if (!(c is Transform)) c.go.components.Remove(c);
			} else o.destroyed = true;
		}

		static void LoadLevel() {
			string name = pendingLevel;
			pendingLevel = null;
			foreach (GameObject g in GameObject.all.Where(g => g.transform.parent == null && !g.keep).ToList()) DestroyNow(g);
			invokes.RemoveAll(i => !i.owner);
			Application.loadedLevelName = name;
			if (Application.sceneBuilder != null) Application.sceneBuilder(name);
		}
	}
}
