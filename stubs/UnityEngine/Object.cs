// Part of the stand-in for Unity's engine: objects, components, behaviours and their messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		string objectName;
		[NonSerialized] internal bool destroyed;
		[NonSerialized] internal bool keep;
		public virtual string name { get { return objectName; } set { objectName = value; } }

		static bool Dead(Object o) { return (object)o == null || o.destroyed; }
		public static implicit operator bool(Object o) { return !Dead(o); }
		public static bool operator ==(Object a, Object b) { return ReferenceEquals(a, b) || Dead(a) && Dead(b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object ? this == (Object)o : o == null && Dead(this); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public static Object Instantiate(Object original) { return Prefabs.Copy(original, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Prefabs.Copy(original, position, rotation); }
		public static void Destroy(Object o) { Destroy(o, 0); }
		public static void Destroy(Object o, float t) { if (o) Loop.Destroy(o, Time.time + t); }
		public static void DestroyObject(Object o) { Destroy(o); }
		public static void DestroyImmediate(Object o) { if (o) Loop.DestroyNow(o); }
		public static void DontDestroyOnLoad(Object o) {
			Component c = o as Component;
			GameObject g = c ? c.gameObject : o as GameObject;
			if (g) g.transform.root.gameObject.keep = true; else if (o) o.keep = true;
		}
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static Object FindObjectOfType(Type t) { Object[] all = FindObjectsOfType(t); return all.Length > 0 ? all[0] : null; }
		public static Object[] FindObjectsOfType(Type t) {
			List<Object> found = new List<Object>();
			foreach (GameObject g in GameObject.all)
				if (g.activeInHierarchy)
					foreach (Component c in g.components) if (t.IsInstanceOfType(c) && c) found.Add(c);
			return found.ToArray();
		}
		public static void print(object message) { Debug.Log(message); }
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
	public enum Space { World, Self }

	public class Component : Object {
		[NonSerialized] internal GameObject go;
		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public override string name { get { return go.name; } set { go.name = value; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }
		public bool CompareTag(string t) { return go.CompareTag(t); }
		public T GetComponent<T>() where T : class { return go.GetComponent<T>(); }
		public Component GetComponent(string t) { return go.GetComponent(t); }
		public T[] GetComponents<T>() where T : class { return go.GetComponents<T>(); }
		public T[] GetComponentsInChildren<T>() where T : class { return go.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : class { return go.GetComponentsInChildren<T>(includeInactive); }
		public void SendMessage(string m) { go.SendMessage(m); }
		public void SendMessage(string m, object v) { go.SendMessage(m, v); }
		public void SendMessage(string m, object v, SendMessageOptions o) { go.SendMessage(m, v, o); }
		public AudioSource audio { get { return go.audio; } }
		public Rigidbody rigidbody { get { return go.rigidbody; } }
		public Renderer renderer { get { return go.renderer; } }
		public Collider collider { get { return go.collider; } }
		public Camera camera { get { return go.camera; } }
		public ParticleSystem particleSystem { get { return go.particleSystem; } }
		public Animation animation { get { return go.animation; } }
	}

	public class Behaviour : Component {
		bool isEnabled = true;
		public bool enabled {
			get { return isEnabled; }
			set {
				if (isEnabled == value) return;
				isEnabled = value;
				MonoBehaviour b = this as MonoBehaviour;
				if (b != null && b.awoken && go.activeInHierarchy) b.Message(value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class YieldInstruction {}
	public class WaitForSeconds : YieldInstruction {
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public class WaitForEndOfFrame : YieldInstruction {}
	public class AsyncOperation : YieldInstruction {
		/// <summary>
		/// Every operation reports itself finished at once with full progress, so a coroutine that
		/// waits on one resumes on the next frame rather than when the work in Unity would finish.
		/// </summary>
		public bool isDone { get { return true; } }
		public float progress { get { return 1; } }
	}

	public sealed class Coroutine : YieldInstruction {
		internal MonoBehaviour owner;
		internal string name;
		internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object wait;
		internal float until;
		internal int frame;
		internal bool done;
		// Runs until the next yield that waits; nested enumerators run in place.
		internal void Step() {
			while (!done && owner) {
				IEnumerator top = stack.Peek();
				bool more;
				try {
					more = top.MoveNext();
				} catch (Exception e) {
					// As in Unity, an exception ends the coroutine and is logged.
					Debug.LogException(e);
					break;
				}
				if (!more) {
					stack.Pop();
					if (stack.Count == 0) done = true;
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator) { stack.Push((IEnumerator)y); continue; }
				wait = y;
				frame = Time.frameCount;
				if (y is WaitForSeconds) until = Time.time + ((WaitForSeconds)y).seconds;
				return;
			}
			done = true;
		}
		/// <summary>
		/// A yielded Coroutine is neither of the checked kinds, so the waiting coroutine resumes on
		/// the next frame here instead of waiting for that coroutine to end as in Unity.
		/// </summary>
		internal bool Ready(bool endOfFrame) {
			if (wait is WaitForEndOfFrame) return endOfFrame;
			if (endOfFrame || Time.frameCount == frame) return false;
			if (wait is WaitForSeconds) return Time.time >= until;
			return true;
		}
	}

	public class MonoBehaviour : Behaviour {
		[NonSerialized] internal bool awoken, started;
		[NonSerialized] internal List<Coroutine> coroutines = new List<Coroutine>();

		internal bool Message(string method, params object[] args) { return Messages.Call(this, method, args); }

		public Coroutine StartCoroutine(IEnumerator routine) { return StartCoroutine(routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value) {
			MethodInfo m = Messages.Find(GetType(), methodName, value == null ? 0 : 1);
			if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			return StartCoroutine((IEnumerator)m.Invoke(this, value == null ? null : new object[] { value }), methodName);
		}
		Coroutine StartCoroutine(IEnumerator routine, string methodName) {
			if (!go.activeInHierarchy) {
				Debug.LogWarning("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { owner = this, name = methodName };
			c.stack.Push(routine);
			coroutines.Add(c);
			c.Step();
			if (c.done) coroutines.Remove(c);
			return c;
		}
		public void StopCoroutine(string methodName) {
			foreach (Coroutine c in coroutines) if (c.name == methodName) c.done = true;
			coroutines.RemoveAll(c => c.done);
		}
		public void StopAllCoroutines() {
			foreach (Coroutine c in coroutines) c.done = true;
			coroutines.Clear();
		}

		public void Invoke(string methodName, float time) { Loop.invokes.Add(new Loop.Invocation { owner = this, method = methodName, at = Time.time + time, repeat = -1 }); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { Loop.invokes.Add(new Loop.Invocation { owner = this, method = methodName, at = Time.time + time, repeat = repeatRate }); }
		public void CancelInvoke() { Loop.invokes.RemoveAll(i => i.owner == (object)this); }
		public void CancelInvoke(string methodName) { Loop.invokes.RemoveAll(i => i.owner == (object)this && i.method == methodName); }
		public bool IsInvoking(string methodName) { return Loop.invokes.Exists(i => i.owner == (object)this && i.method == methodName); }
	}

	// Finds message methods by name, private ones too, and calls them.
	static class Messages {
		static Dictionary<string, MethodInfo> cache = new Dictionary<string, MethodInfo>();
		internal static MethodInfo Find(Type t, string name, int args) {
			string key = t.FullName + ":" + name + ":" + args;
			MethodInfo found;
			if (cache.TryGetValue(key, out found)) return found;
			for (Type s = t; s != null && found == null; s = s.BaseType)
				foreach (MethodInfo m in s.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length == args) { found = m; break; }
			if (found == null && args == 1) found = Find(t, name, 0);
			return cache[key] = found;
		}
		internal static bool Call(MonoBehaviour b, string name, object[] args) {
			MethodInfo m = Find(b.GetType(), name, args.Length);
			if (m == null) return false;
			object[] pass = m.GetParameters().Length == 0 ? null : args;
			object result;
			try {
				result = m.Invoke(b, pass);
			} catch (TargetInvocationException e) {
				Debug.LogException(e.InnerException);
				return true;
			}
			if (result is IEnumerator && b.go.activeInHierarchy) b.StartCoroutine((IEnumerator)result);
			return true;
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute {}
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute {
		public Type type;
		public RequireComponent(Type type) { this.type = type; }
	}
	public class AddComponentMenu : Attribute {
		public AddComponentMenu(string menuName) {}
	}
}
