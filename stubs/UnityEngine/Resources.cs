// Part of the stand-in for Unity's engine: Resources.Load from Assets/Resources, the prefab reader, and Instantiate's copy.
//
// A prefab is a text file (.prefab), one thing a line; tabs make a line belong to the line above it with one tab less:
//   # a comment
//   Name                    a game object (a child of the object above it)
//   	tag: theBall           under an object: tag, layer, active, position, rotation (Euler angles), scale
//   	+SpriteText            a component, by class name
//   		text: Hello          under a component: a field or property and its value
//   		products.0.price: 1  a member of a list's element or of a serializable object, by a dotted path
// Values: numbers, true/false, enum names, vectors and colours as numbers apart ("1 0 0 1"), lists split by " | ".
// An object or component is named by its path in the file ("/" is the root, "/Child/Sub" below it);
// anything else in an object-typed field is a path under Resources (another prefab, a sound, a material).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public static class Resources {
		internal static string assets = Find();
		static Dictionary<string, string> files;
		static Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		static string Find() {
			foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
				for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
					if (Directory.Exists(Path.Combine(d.FullName, "Assets", "Resources"))) return Path.Combine(d.FullName, "Assets");
			return "Assets";
		}

		// Case-insensitive, without the extension, as Unity matches it on a device; null when there is no such file.
		public static Object Load(string path) {
			string key = path.Replace('\\', '/').ToLowerInvariant();
			Object o;
			if (loaded.TryGetValue(key, out o)) return o;
			if (files == null) {
				string root = Path.Combine(assets, "Resources");
				files = new Dictionary<string, string>();
				if (Directory.Exists(root))
					foreach (string f in Directory.GetFiles(root, "*", SearchOption.AllDirectories)) {
						string rel = Path.GetRelativePath(root, f).Replace('\\', '/');
						files[rel.Substring(0, rel.Length - Path.GetExtension(rel).Length).ToLowerInvariant()] = f;
					}
			}
			string file;
			if (!files.TryGetValue(key, out file)) return null;
			switch (Path.GetExtension(file).ToLowerInvariant()) {
				case ".prefab": o = Prefabs.Read(file); break;
				// Gives a blank Material whatever the .mat file holds, whereas Unity loads the
				// material's shader and properties.
				case ".mat": o = new Material(); break;
				// Gives an AudioClip with none of the file's sound data, whereas Unity imports the
				// clip's samples.
				case ".wav": case ".mp3": case ".ogg": o = new AudioClip(); break;
				// Any other file becomes a plain Object, unlike Unity, which returns a typed asset
				// such as a Texture2D or a TextAsset.
				default: o = new Object(); break;
			}
			o.name = Path.GetFileNameWithoutExtension(file);
			return loaded[key] = o;
		}
		/// <summary>
		/// Frees nothing, unlike Unity, which unloads assets that are no longer referenced.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
	}

	static class Prefabs {
		static Dictionary<string, Type> types = new Dictionary<string, Type>();
		internal static Type TypeNamed(string name) {
			Type t;
			if (!types.TryGetValue(name, out t))
				types[name] = t = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetTypes())
					.FirstOrDefault(x => x.Name == name && typeof(Component).IsAssignableFrom(x));
			if (t == null) throw new ArgumentException("No component class " + name);
			return t;
		}

		internal static GameObject Read(string file) {
			GameObject root = null;
			List<object> owners = new List<object>();
			List<Action> late = new List<Action>();
			foreach (string raw in File.ReadAllLines(file)) {
				string line = raw.Trim();
				if (line.Length == 0 || line.StartsWith("#")) continue;
				int depth = raw.Length - raw.TrimStart('\t').Length;
				object owner = depth > 0 ? owners[depth - 1] : null;
				object made = null;
				int colon = line.IndexOf(':');
				if (line.StartsWith("+")) {
					Type t = TypeNamed(line.Substring(1));
					made = ((GameObject)owner).GetComponent(t) ?? ((GameObject)owner).AddComponent(t);
				} else if (colon > 0 && (colon == line.Length - 1 || line[colon + 1] == ' ') && !line.Substring(0, colon).Contains(" ")) {
					Set(owner, line.Substring(0, colon), line.Substring(colon + 1).Trim(), () => root, late);
				} else {
					GameObject g = new GameObject(line, false);
					if (owner == null) root = g; else Link(g.transform, ((GameObject)owner).transform);
					made = g;
				}
				if (made != null) {
					owners.RemoveRange(depth, owners.Count - depth);
					owners.Add(made);
				}
			}
			foreach (Action a in late) a();
			return root;
		}

		static void Link(Transform child, Transform parent) {
			child.parentTransform = parent;
			parent.children.Add(child);
		}

		static void Set(object owner, string key, string value, Func<GameObject> root, List<Action> late) {
			GameObject g = owner as GameObject;
			if (g != null) {
				switch (key) {
					case "tag": g.tag = value; return;
					case "layer": g.layer = int.Parse(value); return;
					case "active": g.active = bool.Parse(value); return;
					case "position": g.transform.localPosition = (Vector3)Parse(value, typeof(Vector3)); return;
					case "rotation": g.transform.localEulerAngles = (Vector3)Parse(value, typeof(Vector3)); return;
					case "scale": g.transform.localScale = (Vector3)Parse(value, typeof(Vector3)); return;
				}
				throw new ArgumentException("No game object setting " + key);
			}
			if (key.Contains(".")) {
				string[] path = key.Split('.');
				for (int i = 0; i < path.Length - 1; i++) owner = Inner(owner, path[i]);
				key = path[path.Length - 1];
			}
			FieldInfo f = null;
			PropertyInfo p = null;
			Member(owner, key, out f, out p);
			Type type = f != null ? f.FieldType : p.PropertyType;
			Action set = () => {
				object v = Parse(value, type, root());
				if (f != null) f.SetValue(owner, v); else p.SetValue(owner, v);
			};
			if (Refers(type)) late.Add(set); else set();
		}

		static void Member(object owner, string key, out FieldInfo f, out PropertyInfo p) {
			const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			f = null;
			p = null;
			for (Type t = owner.GetType(); t != null && f == null && p == null; t = t.BaseType) {
				f = t.GetField(key, all);
				p = t.GetProperty(key, all);
			}
			if (f == null && p == null) throw new ArgumentException("No member " + key + " in " + owner.GetType().Name);
		}
		// A list's element by its index (made when missing), or a member's object.
		static object Inner(object owner, string key) {
			int index;
			IList list = owner as IList;
			if (list != null && int.TryParse(key, out index)) {
				while (list.Count <= index) list.Add(Activator.CreateInstance(Element(list.GetType()), true));
				return list[index];
			}
			FieldInfo f;
			PropertyInfo p;
			Member(owner, key, out f, out p);
			return f != null ? f.GetValue(owner) : p.GetValue(owner);
		}

		static Type Element(Type t) { return t.IsArray ? t.GetElementType() : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null; }
		static bool Refers(Type t) { return typeof(Object).IsAssignableFrom(Element(t) ?? t); }

		static object Parse(string s, Type t, GameObject root = null) {
			Type e = Element(t);
			if (e != null) {
				object[] items = s.Length == 0 ? new object[0] : s.Split('|').Select(x => Parse(x.Trim(), e, root)).ToArray();
				IList list = t.IsArray ? (IList)Array.CreateInstance(e, items.Length) : (IList)Activator.CreateInstance(t);
				for (int i = 0; i < items.Length; i++) if (t.IsArray) list[i] = items[i]; else list.Add(items[i]);
				return list;
			}
			if (typeof(Object).IsAssignableFrom(t)) {
				if (s.Length == 0 || s == "null") return null;
				GameObject g = null;
				Object o = null;
				if (s.StartsWith("/")) g = s == "/" ? root : root.transform.Find(s.Substring(1)).gameObject;
				else {
					o = Resources.Load(s);
					g = o as GameObject;
					if (o == null) throw new ArgumentException("No resource " + s);
				}
				if (g != null) o = t == typeof(GameObject) || t == typeof(Object) ? (Object)g : g.GetComponent(t);
				return o;
			}
			if (t == typeof(string)) return s.Replace("\\n", "\n");
			if (t.IsEnum) return Enum.Parse(t, s, true);
			if (t.IsPrimitive) return Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
			float[] n = s.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(x => float.Parse(x, CultureInfo.InvariantCulture)).ToArray();
			if (t == typeof(Vector2)) return new Vector2(n[0], n[1]);
			if (t == typeof(Vector3)) return new Vector3(n[0], n[1], n[2]);
			if (t == typeof(Quaternion)) return Quaternion.Euler(n[0], n[1], n[2]);
			if (t == typeof(Color)) return new Color(n[0], n[1], n[2], n.Length > 3 ? n[3] : 1);
			if (t == typeof(LayerMask)) return (LayerMask)(int)n[0];
			throw new ArgumentException("Can't read a " + t.Name + " from '" + s + "'");
		}

		// Unity's serializer: what it keeps of a field, and what a copy of a component gets.
		static bool Kept(FieldInfo f) {
			if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) return false;
			return f.DeclaringType.Namespace == "UnityEngine" || (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && Serializable(f.FieldType);
		}
		static bool Serializable(Type t) {
			Type e = Element(t);
			if (e != null) return Element(e) == null && Serializable(e);
			return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || t.Namespace == "UnityEngine" || Own(t);
		}
		static bool Own(Type t) { return t.IsDefined(typeof(SerializableAttribute), false) && !t.IsGenericType && (t.Namespace == null || !t.Namespace.StartsWith("System")) && !typeof(Object).IsAssignableFrom(t); }
		static IEnumerable<FieldInfo> Fields(Type t) {
			for (; t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (Kept(f)) yield return f;
		}

		// A component that is added or copied gets empty arrays, lists, strings and serializable objects where its fields are null.
		internal static void InitSerialized(object c) {
			foreach (FieldInfo f in Fields(c.GetType())) {
				if (f.GetValue(c) != null || f.FieldType.IsValueType || typeof(Object).IsAssignableFrom(f.FieldType)) continue;
				Type t = f.FieldType;
				object v = t.IsArray ? Array.CreateInstance(t.GetElementType(), 0) : t == typeof(string) ? "" : Activator.CreateInstance(t, true);
				if (Own(t)) InitSerialized(v);
				f.SetValue(c, v);
			}
		}

		internal static Object Copy(Object original, Vector3? position, Quaternion? rotation, bool scene = false) {
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			Component comp = original as Component;
			GameObject src = comp != null ? comp.gameObject : original as GameObject;
			if (src == null) {
				Material m = original as Material;
				// An asset other than a Material comes back as a new blank instance of its type
				// with none of the original's fields copied, whereas Unity's Instantiate copies
				// the asset's serialized data.
				Object asset = m != null ? new Material(m) : (Object)Activator.CreateInstance(original.GetType(), true);
				asset.name = original.name + "(Clone)";
				return asset;
			}
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject root = Clone(src, null, map);
			root.name = src.name + "(Clone)";
			root.transform.localPosition = position ?? src.transform.position;
			root.transform.localRotation = rotation ?? src.transform.rotation;
			foreach (KeyValuePair<object, object> pair in map.ToList())
				if (pair.Key is Component && !(pair.Key is Transform)) {
					foreach (FieldInfo f in Fields(pair.Key.GetType())) f.SetValue(pair.Value, Remap(f.GetValue(pair.Key), map));
					InitSerialized(pair.Value);
				}
			if (scene) {
				foreach (Transform t in root.transform.children.ToList()) {
					t.parentTransform = null;
					root.transform.children.Remove(t);
					Loop.Activation(t.gameObject.Behaviours(true), new MonoBehaviour[0]);
				}
				Loop.DestroyNow(root);
				return null;
			}
			Loop.Activation(root.Behaviours(true), new MonoBehaviour[0]);
			return comp != null ? (Object)map[comp] : root;
		}
		static GameObject Clone(GameObject src, Transform parent, Dictionary<object, object> map) {
			GameObject g = new GameObject(src.name, true) { tag = src.tag, layer = src.layer, active = src.active };
			map[src] = g;
			map[src.transform] = g.transform;
			g.transform.localPosition = src.transform.localPosition;
			g.transform.localRotation = src.transform.localRotation;
			g.transform.localScale = src.transform.localScale;
			if (parent != null) Link(g.transform, parent);
			foreach (Component c in src.components.Skip(1).Where(c => !c.destroyed)) map[c] = g.Attach((Component)Activator.CreateInstance(c.GetType(), true));
			foreach (Transform child in src.transform.children) Clone(child.gameObject, g.transform, map);
			return g;
		}
		static object Remap(object v, Dictionary<object, object> map) {
			if (v == null) return null;
			object mapped;
			if (v is Object) return map.TryGetValue(v, out mapped) ? mapped : v;
			Type t = v.GetType();
			if (t.IsArray) {
				Array a = (Array)((Array)v).Clone();
				if (!t.GetElementType().IsValueType) for (int i = 0; i < a.Length; i++) a.SetValue(Remap(a.GetValue(i), map), i);
				return a;
			}
			if (Element(t) != null) {
				IList list = (IList)Activator.CreateInstance(t);
				foreach (object x in (IList)v) list.Add(Remap(x, map));
				return list;
			}
			if (!Own(t) || t.IsValueType) return v;
			object copy = Activator.CreateInstance(t, true);
			foreach (FieldInfo f in Fields(t)) f.SetValue(copy, Remap(f.GetValue(v), map));
			return copy;
		}
	}
}
