// Part of the stand-in for Unity's engine: bodies and colliders by their bounds (spheres and axis-aligned boxes).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

	public class Rigidbody : Component {
		public Vector3 velocity, angularVelocity;
		public float mass = 1, drag;
		public bool useGravity = true, isKinematic;
		public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
		/// <summary>
		/// Velocity changes at once here, with Force and Acceleration scaled by fixedDeltaTime;
		/// Unity gathers forces and applies them during the next physics step.
		/// </summary>
		public void AddForce(Vector3 force, ForceMode mode) {
			if (mode == ForceMode.Force || mode == ForceMode.Impulse) force /= mass;
			velocity += mode == ForceMode.Force || mode == ForceMode.Acceleration ? force * Time.fixedDeltaTime : force;
		}
		public void AddRelativeForce(Vector3 force) { AddForce(transform.rotation * force); }
		/// <summary>
		/// Torque is divided by mass alone, with no inertia tensor, so every body of the same mass
		/// turns alike; Unity scales torque by the body's inertia about each axis.
		/// </summary>
		public void AddTorque(Vector3 torque) { angularVelocity += torque / mass * Time.fixedDeltaTime; }
		public void AddRelativeTorque(Vector3 torque) { AddTorque(transform.rotation * torque); }
		public void AddExplosionForce(float force, Vector3 position, float radius) { AddExplosionForce(force, position, radius, 0); }
		/// <summary>
		/// The upwards modifier is added to the push direction here; Unity instead treats the
		/// explosion as centred that far below its position when working out the direction.
		/// </summary>
		public void AddExplosionForce(float force, Vector3 position, float radius, float upwardsModifier) {
			Vector3 d = transform.position - position;
			if (radius > 0 && d.magnitude > radius) return;
			float falloff = radius > 0 ? 1 - d.magnitude / radius : 1;
			AddForce((d.normalized + Vector3.up * upwardsModifier).normalized * force * falloff);
		}
	}

	public struct RaycastHit {
		public Vector3 point;
		public float distance;
		public Collider collider;
		public Transform transform { get { return collider ? collider.transform : null; } }
		public Rigidbody rigidbody { get { return collider ? collider.attachedRigidbody : null; } }
	}

	public struct LayerMask {
		public int value;
		public static implicit operator int(LayerMask m) { return m.value; }
		public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }
	}

	public class Collision {
		public Collider collider;
		public Vector3 relativeVelocity;
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
		public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
	}

	public class Collider : Component {
		public bool enabled = true, isTrigger;
		public Rigidbody attachedRigidbody {
			get { for (Transform t = transform; t != null; t = t.parent) if (t.rigidbody) return t.rigidbody; return null; }
		}
		// The world shape: a sphere (radius > 0) or an axis-aligned box.
		internal virtual void Shape(out Vector3 min, out Vector3 max, out float radius) { Box(Vector3.zero, Vector3.one, out min, out max); radius = 0; }
		protected void Box(Vector3 center, Vector3 size, out Vector3 min, out Vector3 max) {
			min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
			max = -min;
			for (int i = 0; i < 8; i++) {
				Vector3 p = transform.TransformPoint(center + Vector3.Scale(size / 2, new Vector3((i & 1) * 2 - 1, (i & 2) - 1, (i & 4) / 2 - 1)));
				min = new Vector3(Mathf.Min(min.x, p.x), Mathf.Min(min.y, p.y), Mathf.Min(min.z, p.z));
				max = new Vector3(Mathf.Max(max.x, p.x), Mathf.Max(max.y, p.y), Mathf.Max(max.z, p.z));
			}
		}
		public bool Raycast(Ray ray, out RaycastHit hit, float distance) {
			hit = new RaycastHit { collider = this };
			Vector3 min, max;
			float r;
			Shape(out min, out max, out r);
			float t;
			if (r > 0) {
				Vector3 c = (min + max) / 2, oc = ray.origin - c;
				float b = Vector3.Dot(oc, ray.direction), disc = b * b - oc.sqrMagnitude + r * r;
				if (disc < 0) return false;
				t = -b - Mathf.Sqrt(disc);
				if (t < 0) t = -b + Mathf.Sqrt(disc);
			} else {
				float near = float.MinValue, far = float.MaxValue;
				for (int i = 0; i < 3; i++) {
					float o = ray.origin[i], d = ray.direction[i];
					if (Mathf.Abs(d) < 1e-8f) { if (o < min[i] || o > max[i]) return false; continue; }
					float t1 = (min[i] - o) / d, t2 = (max[i] - o) / d;
					if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
					near = Mathf.Max(near, t1);
					far = Mathf.Min(far, t2);
				}
				if (near > far || far < 0) return false;
				t = Mathf.Max(near, 0);
			}
			hit.point = ray.GetPoint(t);
			hit.distance = t;
			return t >= 0 && t <= distance;
		}
	}
	/// <summary>
	/// The box is replaced by the axis-aligned bounds of its eight transformed corners, so a
	/// rotated box is larger than in Unity, which uses the oriented box.
	/// </summary>
	public class BoxCollider : Collider {
		public Vector3 center, size = Vector3.one;
		internal override void Shape(out Vector3 min, out Vector3 max, out float radius) { Box(center, size, out min, out max); radius = 0; }
	}
	public class SphereCollider : Collider {
		public Vector3 center;
		public float radius = 0.5f;
		internal override void Shape(out Vector3 min, out Vector3 max, out float r) {
			Vector3 s = transform.lossyScale, c = transform.TransformPoint(center);
			r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
			min = c - Vector3.one * r;
			max = c + Vector3.one * r;
		}
	}
	/// <summary>
	/// The capsule is treated as a box of its full height and diameter along the chosen axis, so
	/// its rounded ends and edges count as solid, unlike Unity's true capsule shape.
	/// </summary>
	public class CapsuleCollider : Collider {
		public Vector3 center;
		public float radius = 0.5f, height = 2;
		public int direction = 1;
		internal override void Shape(out Vector3 min, out Vector3 max, out float r) {
			Vector3 size = Vector3.one * radius * 2;
			size[direction] = Mathf.Max(height, radius * 2);
			Box(center, size, out min, out max);
			r = 0;
		}
	}

	public static class Physics {
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		static HashSet<Tuple<Collider, Collider, bool>> contacts = new HashSet<Tuple<Collider, Collider, bool>>();
		static HashSet<int> ignoredLayers = new HashSet<int>();

		// The layer collision matrix of the project's physics settings: colliders on these two layers pass through each other.
		public static void IgnoreLayerCollision(int layer1, int layer2) {
			ignoredLayers.Add(layer1 * 32 + layer2);
			ignoredLayers.Add(layer2 * 32 + layer1);
		}

		static IEnumerable<Collider> Colliders() {
			return GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider>()).Where(c => c.enabled && c).ToList();
		}

		/// <summary>
		/// A ray starting inside a box hits it at distance 0 here, and one inside a sphere hits at
		/// its far side; Unity does not detect colliders that contain the ray's origin.
		/// </summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance, int layerMask) {
			hit = new RaycastHit { distance = float.MaxValue };
			bool found = false;
			RaycastHit h;
			foreach (Collider c in Colliders())
				if ((1 << c.gameObject.layer & layerMask) != 0 && c.Raycast(new Ray(origin, direction), out h, distance) && h.distance < hit.distance) {
					hit = h;
					found = true;
				}
			return found;
		}
		public static bool Raycast(Vector3 origin, Vector3 direction, float distance, int layerMask) {
			RaycastHit hit;
			return Raycast(origin, direction, out hit, distance, layerMask);
		}

		// How far a must move along normal to stop overlapping b; false when they don't touch.
		static bool Overlap(Collider a, Collider b, out Vector3 normal, out float depth) {
			Vector3 amin, amax, bmin, bmax;
			float ar, br;
			a.Shape(out amin, out amax, out ar);
			b.Shape(out bmin, out bmax, out br);
			Vector3 ac = (amin + amax) / 2, bc = (bmin + bmax) / 2;
			normal = Vector3.zero;
			depth = 0;
			if (ar > 0 && br > 0) {
				Vector3 d = ac - bc;
				depth = ar + br - d.magnitude;
				normal = d.sqrMagnitude > 0 ? d.normalized : Vector3.up;
				return depth > 0;
			}
			if (ar > 0 || br > 0) {
				Vector3 c = ar > 0 ? ac : bc, min = ar > 0 ? bmin : amin, max = ar > 0 ? bmax : amax;
				float r = Mathf.Max(ar, br);
				Vector3 q = new Vector3(Mathf.Clamp(c.x, min.x, max.x), Mathf.Clamp(c.y, min.y, max.y), Mathf.Clamp(c.z, min.z, max.z));
				Vector3 d = c - q;
				if (d.sqrMagnitude > 0) {
					depth = r - d.magnitude;
					normal = d.normalized;
				} else {
					AxisOverlap(new Vector3(c.x, c.y, c.z), new Vector3(c.x, c.y, c.z), min, max, out normal, out depth);
					depth += r;
				}
				if (br > 0) normal = -normal;
				return depth > 0;
			}
			return AxisOverlap(amin, amax, bmin, bmax, out normal, out depth);
		}
		static bool AxisOverlap(Vector3 amin, Vector3 amax, Vector3 bmin, Vector3 bmax, out Vector3 normal, out float depth) {
			normal = Vector3.zero;
			depth = float.MaxValue;
			for (int i = 0; i < 3; i++) {
				float o = Mathf.Min(amax[i], bmax[i]) - Mathf.Max(amin[i], bmin[i]);
				if (o <= 0 && amin[i] != amax[i]) return false;
				float side = amin[i] + amax[i] - bmin[i] - bmax[i];
				float push = side >= 0 ? bmax[i] - amin[i] : amax[i] - bmin[i];
				if (push < depth) {
					depth = push;
					normal = Vector3.zero;
					normal[i] = side >= 0 ? 1 : -1;
				}
			}
			return depth > 0;
		}

		// One fixed step: bodies fall and move, solid colliders push them out, then the messages for contacts that began or ended.
		internal static void Step(float dt) {
			List<Collider> colliders = Colliders().ToList();
			List<Rigidbody> bodies = GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Rigidbody>()).Where(r => r).ToList();
			Dictionary<Tuple<Collider, Collider, bool>, Vector3> now = new Dictionary<Tuple<Collider, Collider, bool>, Vector3>();
			// Fast bodies move in substeps of at most half a metre, so that they don't pass through what they meet.
			float fastest = bodies.Select(b => b.velocity.magnitude).DefaultIfEmpty(0).Max();
			int steps = Mathf.Clamp(Mathf.CeilToInt(fastest * dt / 0.5f), 1, 16);
			dt /= steps;
			for (int step = 0; step < steps; step++)
			foreach (Rigidbody body in bodies) {
				if (!body.isKinematic) {
					if (body.useGravity) body.velocity += gravity * dt;
					body.velocity *= Mathf.Clamp01(1 - body.drag * dt);
					body.transform.position += body.velocity * dt;
					if (body.angularVelocity.sqrMagnitude > 0)
						body.transform.rotation = Quaternion.AngleAxis(body.angularVelocity.magnitude * dt * Mathf.Rad2Deg, body.angularVelocity) * body.transform.rotation;
				}
				foreach (Collider mine in colliders.Where(c => c.attachedRigidbody == body))
					foreach (Collider other in colliders) {
						Rigidbody otherBody = other.attachedRigidbody;
						Vector3 n;
						float depth;
						if (otherBody == body || ignoredLayers.Contains(mine.gameObject.layer * 32 + other.gameObject.layer) || !Overlap(mine, other, out n, out depth)) continue;
						bool trigger = mine.isTrigger || other.isTrigger;
						if (!trigger && body.isKinematic) continue;
						Vector3 relative = body.velocity - (otherBody ? otherBody.velocity : Vector3.zero);
						if (!trigger) {
							// Against a moving body the push and the loss of speed are shared by mass; against anything else the body takes them all.
							bool shared = otherBody && !otherBody.isKinematic;
							float share = shared ? otherBody.mass / (body.mass + otherBody.mass) : 1;
							body.transform.position += n * depth * share;
							if (shared) otherBody.transform.position -= n * depth * (1 - share);
							float into = Vector3.Dot(relative, n);
							if (into < 0) {
								body.velocity -= n * into * share;
								if (shared) otherBody.velocity += n * into * (1 - share);
							}
						}
						Tuple<Collider, Collider, bool> key = mine.GetHashCode() < other.GetHashCode() ? Tuple.Create(mine, other, trigger) : Tuple.Create(other, mine, trigger);
						if (!now.ContainsKey(key)) now[key] = relative;
					}
			}
			// Only Enter and Exit messages are sent here; Unity also sends OnCollisionStay and
			// OnTriggerStay on every step that a contact lasts.
			foreach (KeyValuePair<Tuple<Collider, Collider, bool>, Vector3> c in now)
				if (!contacts.Contains(c.Key)) Contact(c.Key, "Enter", c.Value);
			foreach (Tuple<Collider, Collider, bool> c in contacts)
				if (!now.ContainsKey(c) && c.Item1 && c.Item2 && c.Item1.go.activeInHierarchy && c.Item2.go.activeInHierarchy) Contact(c, "Exit", Vector3.zero);
			contacts = new HashSet<Tuple<Collider, Collider, bool>>(now.Keys);
		}
		static void Contact(Tuple<Collider, Collider, bool> c, string phase, Vector3 relative) {
			Send(c.Item1, c.Item2, c.Item3, phase, relative);
			Send(c.Item2, c.Item1, c.Item3, phase, relative);
		}
		static void Send(Collider to, Collider other, bool trigger, string phase, Vector3 relative) {
			object arg = trigger ? (object)other : new Collision { collider = other, relativeVelocity = relative };
			HashSet<GameObject> targets = new HashSet<GameObject> { to.gameObject };
			if (to.attachedRigidbody) targets.Add(to.attachedRigidbody.gameObject);
			foreach (GameObject g in targets)
				foreach (MonoBehaviour b in g.Behaviours(false)) b.Message((trigger ? "OnTrigger" : "OnCollision") + phase, arg);
		}
	}
}
