// Part of the stand-in for Unity's engine: rendering, particles, animation and audio as plain state; nothing is drawn or heard.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

	public class Material : Object {
		public Color color = Color.white;
		public int renderQueue = 2000;
		Dictionary<string, float> floats = new Dictionary<string, float>();
		public Material() {}
		public Material(Material source) {
			name = source.name;
			color = source.color;
			renderQueue = source.renderQueue;
			floats = new Dictionary<string, float>(source.floats);
		}
		public void SetFloat(string property, float value) { floats[property] = value; }
		public float GetFloat(string property) { float v; return floats.TryGetValue(property, out v) ? v : 0; }
	}

	public class Renderer : Component {
		public bool enabled = true;
		public Material[] sharedMaterials = new Material[1];
		[NonSerialized] bool visible, instanced;
		public Material sharedMaterial { get { return sharedMaterials.Length > 0 ? sharedMaterials[0] : null; } set { sharedMaterials = new[] { value }; instanced = false; } }
		// As in Unity, reading material gives this renderer its own copy.
		public Material material {
			get {
				if (!instanced && sharedMaterial) {
					sharedMaterial = new Material(sharedMaterial);
					instanced = true;
				}
				return sharedMaterial;
			}
			set { sharedMaterial = value; }
		}
		// Every enabled renderer on an active object counts as seen by the camera.
		internal static void Visibility() {
			foreach (Renderer r in GameObject.all.SelectMany(g => g.components.OfType<Renderer>()).ToList()) {
				bool now = r.enabled && r.go.activeInHierarchy;
				if (now == r.visible) continue;
				r.visible = now;
				foreach (MonoBehaviour b in r.go.Behaviours(false)) b.Message(now ? "OnBecameVisible" : "OnBecameInvisible");
			}
		}
	}
	public class MeshRenderer : Renderer {
		public bool castShadows = true, receiveShadows = true;
	}
	public class SkinnedMeshRenderer : Renderer {
		public Mesh sharedMesh;
		public Transform[] bones = new Transform[0];
	}

	public struct BoneWeight {
		public float weight0;
		public int boneIndex0;
	}
	public struct CombineInstance {
		public Mesh mesh;
		public Matrix4x4 transform;
	}
	public class Mesh : Object {
		public Vector3[] vertices = new Vector3[0], normals = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public int[] triangles = new int[0];
		public BoneWeight[] boneWeights = new BoneWeight[0];
		public Matrix4x4[] bindposes = new Matrix4x4[0];
		public void Clear() {
			vertices = new Vector3[0]; normals = new Vector3[0]; uv = new Vector2[0]; triangles = new int[0];
		}
		public void CombineMeshes(CombineInstance[] combine) {
			List<Vector3> v = new List<Vector3>(), n = new List<Vector3>();
			List<Vector2> u = new List<Vector2>();
			List<int> t = new List<int>();
			foreach (CombineInstance c in combine) {
				if (c.mesh == null) continue;
				int offset = v.Count;
				v.AddRange(c.mesh.vertices.Select(p => c.transform.MultiplyPoint3x4(p)));
				n.AddRange(c.mesh.normals.Select(p => c.transform.MultiplyVector(p).normalized));
				u.AddRange(c.mesh.uv);
				t.AddRange(c.mesh.triangles.Select(i => i + offset));
			}
			vertices = v.ToArray(); normals = n.ToArray(); uv = u.ToArray(); triangles = t.ToArray();
		}
	}
	public class MeshFilter : Component {
		public Mesh sharedMesh;
		public Mesh mesh { get { return sharedMesh ?? (sharedMesh = new Mesh()); } set { sharedMesh = value; } }
	}

	public class Camera : Behaviour {
		public float fieldOfView = 60, farClipPlane = 1000, orthographicSize = 5;
		public bool orthographic;
		public static Camera main {
			get { GameObject g = GameObject.FindWithTag("MainCamera"); return g ? g.GetComponent<Camera>() : null; }
		}
		public static Camera mainCamera { get { return main; } }
		public Ray ScreenPointToRay(Vector3 p) {
			float aspect = (float)Screen.width / Screen.height;
			float nx = 2 * p.x / Screen.width - 1, ny = 2 * p.y / Screen.height - 1;
			if (orthographic)
				return new Ray(transform.TransformPoint(new Vector3(nx * orthographicSize * aspect, ny * orthographicSize, 0)), transform.forward);
			float t = Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2);
			return new Ray(transform.position, transform.rotation * new Vector3(nx * t * aspect, ny * t, 1));
		}
	}
	public class Skybox : Behaviour {
		public Material material;
	}

	public class ParticleSystem : Component {
		public float emissionRate = 10, time;
		public Color startColor = Color.white;
		public bool playOnAwake = true;
		[NonSerialized] bool playing;
		public bool isPlaying { get { return playing; } }
		public void Play() { playing = true; }
		/// <summary>
		/// The argument is ignored, so children are not started, unlike Unity, where true plays
		/// child systems too.
		/// </summary>
		public void Play(bool withChildren) { Play(); }
		public void Stop() { playing = false; }
		public void Stop(bool withChildren) { Stop(); }
		public void Clear() { time = 0; }
		/// <summary>
		/// Does nothing, unlike Unity, which emits the given number of particles at once.
		/// </summary>
		public void Emit(int count) {}
	}

	public class Animation : Behaviour {
		[NonSerialized] public string playing;
		/// <summary>
		/// Always returns true and only records the name, while Unity returns false when no clip of
		/// that name exists.
		/// </summary>
		public bool Play(string animation) { playing = animation; return true; }
	}

	public enum AudioRolloffMode { Logarithmic, Linear, Custom }
	public class AudioClip : Object {
		public float length;
	}
	public static class AudioListener {
		public static float volume = 1;
	}
	public class AudioSource : Behaviour {
		public AudioClip clip;
		public bool playOnAwake = true, loop, mute;
		public float volume = 1, pitch = 1, pan, minDistance = 1, maxDistance = 500, time;
		public int priority = 128;
		public AudioRolloffMode rolloffMode;
		[NonSerialized] bool playing;
		[NonSerialized] float startedAt;
		// Sound runs on real time, as in Unity, where pausing the game does not stop it.
		public bool isPlaying { get { return playing && clip && (loop || Time.realtimeSinceStartup - startedAt < clip.length / Mathf.Abs(pitch)); } }
		public void Play() { playing = true; startedAt = Time.realtimeSinceStartup; }
		public void Pause() { playing = false; }
		public void Stop() { playing = false; }
		/// <summary>
		/// Does nothing and leaves isPlaying unchanged, unlike Unity, which plays the clip once
		/// alongside the current one.
		/// </summary>
		public void PlayOneShot(AudioClip c) {}
		public void PlayOneShot(AudioClip c, float volumeScale) {}
	}
}
