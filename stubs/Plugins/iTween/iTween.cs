// Stand-in for iTween (with iTweenExtensions and iTweenPath): tweens that the frame loop advances, with only what the game calls.
// Each tween is a component on the object it moves, as in iTween; Stop removes them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class iTween : MonoBehaviour {
	public enum EaseType { linear, easeInQuad, easeOutQuad, easeInOutQuad, easeInCubic, easeOutCubic, easeInQuint, easeOutQuint, easeInSine, easeOutSine, easeInOutSine, easeOutCirc, easeOutBack, easeOutElastic, punch }
	public enum LoopType { none, loop, pingPong }

	string type, method;
	Hashtable args;
	float time, delay, runtime, lastReal;
	EaseType easeType;
	LoopType loopType;
	bool running, reverse, isLocal, ignoreTimeScale;
	Vector3 from, to;
	Vector3[] path;
	Action<Vector3> apply;

	public static Hashtable Hash(params object[] args) {
		Hashtable h = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
		return h;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, "move", "to"); }
	public static void MoveFrom(GameObject target, Hashtable args) { Launch(target, args, "move", "from"); }
	public static void MoveBy(GameObject target, Hashtable args) { Launch(target, args, "move", "by"); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, "scale", "to"); }
	public static void ScaleFrom(GameObject target, Hashtable args) { Launch(target, args, "scale", "from"); }
	public static void ScaleBy(GameObject target, Hashtable args) { Launch(target, args, "scale", "by"); }
	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, args, "rotate", "to"); }
	public static void RotateFrom(GameObject target, Hashtable args) { Launch(target, args, "rotate", "from"); }
	public static void RotateBy(GameObject target, Hashtable args) { Launch(target, args, "rotate", "by"); }
	public static void PunchScale(GameObject target, Hashtable args) { Launch(target, args, "punchscale", "punch"); }
	public static void ValueTo(GameObject target, Hashtable args) { Launch(target, args, "value", "to"); }
	public static void AudioTo(GameObject target, Hashtable args) { Launch(target, args, "audio", "to"); }
	public static void Stop(GameObject target) { foreach (iTween t in target.GetComponents<iTween>()) Destroy(t); }

	// Keys lower-cased, whole and double numbers as floats, as iTween cleans its arguments.
	static Hashtable Clean(Hashtable args) {
		Hashtable h = new Hashtable();
		foreach (DictionaryEntry e in args) {
			object v = e.Value;
			if (v is int || v is double) v = Convert.ToSingle(v);
			h[e.Key.ToString().ToLowerInvariant()] = v;
		}
		return h;
	}

	// A tween identical to one already running on the object is dropped; a different one of the same kind replaces it.
	static void Launch(GameObject target, Hashtable raw, string type, string method) {
		Hashtable args = Clean(raw);
		if (type != "value")
			foreach (iTween t in target.GetComponents<iTween>())
				if (t.running && t.type == type && t.method == method) {
					if (t.args.Count == args.Count && args.Keys.Cast<object>().All(k => t.args.ContainsKey(k) && Equals(t.args[k], args[k]))) return;
					Destroy(t);
				}
		iTween tween = target.AddComponent<iTween>();
		tween.type = type;
		tween.method = method;
		tween.args = args;
		// A speed argument is never read, so the duration comes only from time, 1 s by default;
		// iTween can also derive the time from speed.
		tween.time = args.ContainsKey("time") ? (float)args["time"] : 1;
		tween.delay = args.ContainsKey("delay") ? (float)args["delay"] : 0;
		// Without an easetype the default here is easeOutQuad, while iTween defaults to
		// easeOutExpo, which this enum does not have.
		tween.easeType = args.ContainsKey("easetype") ? (EaseType)Enum.Parse(typeof(EaseType), args["easetype"].ToString()) : type == "punchscale" ? EaseType.punch : EaseType.easeOutQuad;
		tween.loopType = args.ContainsKey("looptype") ? (LoopType)Enum.Parse(typeof(LoopType), args["looptype"].ToString()) : LoopType.none;
		tween.isLocal = args.ContainsKey("islocal") && (bool)args["islocal"];
		tween.ignoreTimeScale = args.ContainsKey("ignoretimescale") && (bool)args["ignoretimescale"];
		tween.lastReal = Time.realtimeSinceStartup;
	}

	Vector3 Given(string key, Vector3 current) {
		if (args.ContainsKey(key)) {
			object v = args[key];
			return v is Transform ? (key == "position" ? ((Transform)v).position : ((Transform)v).eulerAngles) : (Vector3)v;
		}
		return new Vector3(Axis("x", current.x), Axis("y", current.y), Axis("z", current.z));
	}
	float Axis(string key, float current) { return args.ContainsKey(key) ? (float)args[key] : current; }

	// The values are taken when the tween starts, after its delay.
	void Begin() {
		Transform t = transform;
		switch (type) {
			case "move":
				from = isLocal ? t.localPosition : t.position;
				if (method == "by") {
					By(Given("amount", Vector3.zero), d => t.Translate(d, Space.Self));
					return;
				}
				to = Given("position", from);
				// orienttopath and looktarget are ignored here, whereas iTween reads them to turn
				// the object along the way.
				if (args.ContainsKey("path")) {
					path = (Vector3[])args["path"];
					to = path[path.Length - 1];
				}
				if (isLocal) apply = v => t.localPosition = v; else apply = v => t.position = v;
				break;
			case "scale":
				from = t.localScale;
				to = method == "by" ? Vector3.Scale(from, Given("amount", Vector3.one)) : Given("scale", from);
				apply = v => t.localScale = v;
				break;
			case "rotate":
				if (method == "by") {
					By(Given("amount", Vector3.zero) * 360, d => t.Rotate(d, Space.Self));
					return;
				}
				from = isLocal ? t.localEulerAngles : t.eulerAngles;
				to = Given("rotation", from);
				for (int i = 0; i < 3; i++) to[i] = from[i] + Mathf.DeltaAngle(from[i], to[i]);
				if (isLocal) apply = v => t.localEulerAngles = v; else apply = v => t.eulerAngles = v;
				break;
			case "punchscale":
				Vector3 original = t.localScale;
				from = Vector3.zero;
				to = Given("amount", Vector3.zero);
				apply = v => t.localScale = original + v;
				break;
			case "value":
				// Only float from and to values work here; iTween's ValueTo also tweens vectors,
				// colours and rects.
				from = new Vector3((float)args["from"], 0, 0);
				to = new Vector3((float)args["to"], 0, 0);
				GameObject target = args.ContainsKey("onupdatetarget") ? (GameObject)args["onupdatetarget"] : gameObject;
				apply = v => { if (args.ContainsKey("onupdate")) target.SendMessage((string)args["onupdate"], v.x, SendMessageOptions.DontRequireReceiver); };
				break;
			case "audio":
				AudioSource source = args.ContainsKey("audiosource") ? (AudioSource)args["audiosource"] : audio;
				from = new Vector3(source.volume, source.pitch, 0);
				to = new Vector3(Axis("volume", source.volume), Axis("pitch", source.pitch), 0);
				apply = v => { source.volume = v.x; source.pitch = v.y; };
				break;
		}
		if (method == "from") {
			Vector3 s = from;
			from = to;
			to = s;
		}
	}

	// "By" tweens move or turn by the change since the last frame, so that they add to whatever else moves the object.
	void By(Vector3 amount, Action<Vector3> step) {
		Vector3 done = Vector3.zero;
		from = Vector3.zero;
		to = amount;
		apply = v => { step(v - done); done = v; };
	}

	void Update() {
		float dt = ignoreTimeScale ? Time.realtimeSinceStartup - lastReal : Time.deltaTime;
		lastReal = Time.realtimeSinceStartup;
		if (!running) {
			delay -= dt;
			if (delay > 0) return;
			running = true;
			Begin();
			dt = 0;
		}
		runtime += dt;
		float p = time > 0 ? Mathf.Clamp01(runtime / time) : 1;
		Apply(reverse ? 1 - p : p);
		if (p < 1) return;
		if (loopType == LoopType.none) {
			Destroy(this);
			// Only oncomplete is sent at the end, and onupdate only by value tweens; iTween also
			// sends onstart, and onupdate for every kind of tween.
			if (args.ContainsKey("oncomplete")) {
				GameObject target = args.ContainsKey("oncompletetarget") ? (GameObject)args["oncompletetarget"] : gameObject;
				target.SendMessage((string)args["oncomplete"], args["oncompleteparams"], SendMessageOptions.DontRequireReceiver);
			}
			return;
		}
		runtime = 0;
		if (loopType == LoopType.pingPong) reverse = !reverse;
	}

	void Apply(float p) {
		float e = Ease(easeType, p);
		Vector3 v;
		if (path != null) v = PathPoint(e);
		else if (easeType == EaseType.punch) v = to * e;
		else v = from + (to - from) * e;
		apply(v);
	}

	// Catmull-Rom through the path's points, from where the object stood.
	Vector3 PathPoint(float e) {
		List<Vector3> pts = new List<Vector3> { from };
		pts.AddRange(path.Skip(path[0] == from ? 1 : 0));
		if (pts.Count == 1) return from;
		int n = pts.Count - 1, i = Mathf.Min(Mathf.FloorToInt(e * n), n - 1);
		float u = e * n - i;
		Vector3 p0 = pts[Mathf.Max(i - 1, 0)], p1 = pts[i], p2 = pts[i + 1], p3 = pts[Mathf.Min(i + 2, n)];
		return 0.5f * (2 * p1 + (p2 - p0) * u + (2 * p0 - 5 * p1 + 4 * p2 - p3) * u * u + (3 * p1 - p0 - 3 * p2 + p3) * u * u * u);
	}

	static float Ease(EaseType type, float t) {
		switch (type) {
			case EaseType.easeInQuad: return t * t;
			case EaseType.easeOutQuad: return t * (2 - t);
			case EaseType.easeInOutQuad: return t < 0.5f ? 2 * t * t : 1 - 2 * (1 - t) * (1 - t);
			case EaseType.easeInCubic: return t * t * t;
			case EaseType.easeOutCubic: return 1 - Mathf.Pow(1 - t, 3);
			case EaseType.easeInQuint: return Mathf.Pow(t, 5);
			case EaseType.easeOutQuint: return 1 - Mathf.Pow(1 - t, 5);
			case EaseType.easeInSine: return 1 - Mathf.Cos(t * Mathf.PI / 2);
			case EaseType.easeOutSine: return Mathf.Sin(t * Mathf.PI / 2);
			case EaseType.easeInOutSine: return (1 - Mathf.Cos(t * Mathf.PI)) / 2;
			case EaseType.easeOutCirc: return Mathf.Sqrt(1 - (t - 1) * (t - 1));
			case EaseType.easeOutBack: return 1 + 2.70158f * Mathf.Pow(t - 1, 3) + 1.70158f * Mathf.Pow(t - 1, 2);
			case EaseType.easeOutElastic: return t <= 0 || t >= 1 ? t : Mathf.Pow(2, -10 * t) * Mathf.Sin((t - 0.075f) * 2 * Mathf.PI / 0.3f) + 1;
			case EaseType.punch: return t <= 0 || t >= 1 ? 0 : Mathf.Pow(2, -10 * t) * Mathf.Sin(t * 2 * Mathf.PI / 0.3f);
			default: return t;
		}
	}
}

public enum EaseType { linear, easeInQuad, easeOutQuad, easeInOutQuad, easeInCubic, easeOutCubic, easeInQuint, easeOutQuint, easeInSine, easeOutSine, easeInOutSine, easeOutCirc, easeOutBack, easeOutElastic }
public static class iTweenExtensions {
	public static void MoveTo(this GameObject go, Vector3 position, float time, float delay, EaseType easeType) {
		iTween.MoveTo(go, iTween.Hash("position", position, "time", time, "delay", delay, "easetype", easeType.ToString()));
	}
	public static void ScaleTo(this GameObject go, Vector3 scale, float time, float delay, EaseType easeType) {
		iTween.ScaleTo(go, iTween.Hash("scale", scale, "time", time, "delay", delay, "easetype", easeType.ToString()));
	}
	public static void ScaleFrom(this GameObject go, Vector3 scale, float time, float delay, EaseType easeType) {
		iTween.ScaleFrom(go, iTween.Hash("scale", scale, "time", time, "delay", delay, "easetype", easeType.ToString()));
	}
}

// A named path of nodes that a scene holds.
public class iTweenPath : MonoBehaviour {
	static Dictionary<string, iTweenPath> paths = new Dictionary<string, iTweenPath>();
	public string pathName = "";
	public List<Vector3> nodes = new List<Vector3>();
	void OnEnable() { paths[pathName.ToLowerInvariant()] = this; }
	public static Vector3[] GetPath(string requestedName) {
		iTweenPath p;
		return paths.TryGetValue(requestedName.ToLowerInvariant(), out p) && p ? p.nodes.ToArray() : null;
	}
}
