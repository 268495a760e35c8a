// Stand-in for Unity's physics, kept plain: box colliders and triggers, rigid bodies moved in a fixed step,
// enter messages, resting contacts with friction, overlap and ray queries; and an orthographic Camera
// and Renderer visibility.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode { Force, Impulse, VelocityChange, Acceleration }

	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
		FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
		FreezeRotation = 112
	}

	/// <summary>A box-shaped collider of a size in the object's local space, centred on it.</summary>
	public class Collider : Component
	{
		public Vector3 size = Vector3.one;
		public bool isTrigger;
		public bool enabled = true;
		public Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				// Rotation is ignored, so a turned box keeps its unrotated extents, while Unity's
				// bounds enclose the rotated shape.
				return new Bounds(transform.position, new Vector3(Math.Abs(s.x * size.x), Math.Abs(s.y * size.y), Math.Abs(s.z * size.z)));
			}
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float mass = 1f;
		public bool useGravity = true;
		public bool isKinematic;
		public RigidbodyConstraints constraints;

		/// <summary>
		/// Velocity changes at once here, whereas Unity applies the force during the next physics
		/// step.
		/// </summary>
		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			if (isKinematic) return;
			switch (mode)
			{
			case ForceMode.Force: velocity += force / mass * Time.fixedDeltaTime; break;
			case ForceMode.Impulse: velocity += force / mass; break;
			case ForceMode.Acceleration: velocity += force * Time.fixedDeltaTime; break;
			default: velocity += force; break;
			}
		}

		/// <summary>Pushes away from a point below the blast by upwardsModifier, falling off to nothing at the radius.</summary>
		public void AddExplosionForce(float force, Vector3 position, float radius, float upwardsModifier = 0f)
		{
			Vector3 from = position - Vector3.up * upwardsModifier;
			Vector3 d = transform.position - from;
			float falloff = 1f - Mathf.Clamp01((transform.position - position).magnitude / radius);
			AddForce(d.normalized * force * falloff);
		}

		/// <summary>
		/// Only the position constraints act, since bodies here never rotate, so the rotation
		/// freezes have no effect.
		/// </summary>
		internal bool Frozen(int axis) { return (constraints & (RigidbodyConstraints)(2 << axis)) != 0; }
	}

	public class Collision
	{
		public Collider collider;
		public GameObject gameObject { get { return collider.gameObject; } }
	}

	public struct RaycastHit
	{
		public Collider collider;
		public float distance;
	}

	public struct LayerMask
	{
		public int value;
		static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
		/// <summary>
		/// Only these built-in layer names are known, so any user-defined layer name gives -1.
		/// </summary>
		public static int NameToLayer(string name) { return Array.IndexOf(names, name); }
		public static implicit operator int(LayerMask m) { return m.value; }
		public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		const float friction = 0.4f, bounce = 0.3f, bounceSpeed = 3f;
		static HashSet<string> contacts = new HashSet<string>();

		static Collider[] Colliders() { return Engine.All<Collider>().Where(c => c.enabled).ToArray(); }

		/// <summary>
		/// Only OnCollisionEnter and OnTriggerEnter are sent, while Unity also sends the Stay and
		/// Exit messages.
		/// </summary>
		internal static void Step(float dt)
		{
			foreach (Rigidbody rb in Engine.All<Rigidbody>())
			{
				if (rb.isKinematic || !rb) continue;
				if (rb.useGravity) rb.velocity += gravity * dt;
				Vector3 v = rb.velocity;
				for (int i = 0; i < 3; i++) if (rb.Frozen(i)) v[i] = 0;
				rb.velocity = v;
				rb.transform.position += v * dt;
			}
			Collider[] all = Colliders();
			HashSet<string> now = new HashSet<string>();
			List<KeyValuePair<Collider, Collider>> touching = new List<KeyValuePair<Collider, Collider>>();
			for (int i = 0; i < all.Length; i++)
				for (int j = i + 1; j < all.Length; j++)
				{
					Collider a = all[i], b = all[j];
					Rigidbody ra = a.rigidbody, rb = b.rigidbody;
					if (ra == null && rb == null || a.gameObject == b.gameObject) continue;
					bool solid = !a.isTrigger && !b.isTrigger;
					if (solid && !Dynamic(ra) && !Dynamic(rb)) continue;
					if (!Overlap(a.bounds, b.bounds, 0.001f)) continue;
					string key = a.GetHashCode() + ":" + b.GetHashCode();
					now.Add(key);
					if (solid) touching.Add(new KeyValuePair<Collider, Collider>(a, b));
					if (contacts.Contains(key)) continue;
					string message = solid ? "OnCollisionEnter" : "OnTriggerEnter";
					if (a) Engine.Notify(a.gameObject, message, solid ? (object)new Collision { collider = b } : b);
					if (b) Engine.Notify(b.gameObject, message, solid ? (object)new Collision { collider = a } : a);
				}
			contacts = now;
			foreach (var pair in touching) Resolve(pair.Key, pair.Value);
		}

		static bool Dynamic(Rigidbody rb) { return rb != null && !rb.isKinematic; }

		static bool Overlap(Bounds a, Bounds b, float slack)
		{
			for (int i = 0; i < 3; i++)
				if (Math.Abs(a.center[i] - b.center[i]) > a.extents[i] + b.extents[i] + slack) return false;
			return true;
		}

		// Separates the pair along the axis of least overlap; a body stops moving into the other, bounces
		// off when fast, and loses speed along the surface by friction.
		static void Resolve(Collider a, Collider b)
		{
			if (!a || !b || !a.enabled || !b.enabled || a.isTrigger || b.isTrigger) return;
			Rigidbody ra = a.rigidbody, rb = b.rigidbody;
			bool da = Dynamic(ra), db = Dynamic(rb);
			if (!da && !db) return;
			Bounds ba = a.bounds, bb = b.bounds;
			int axis = 0;
			float depth = float.MaxValue;
			for (int i = 0; i < 3; i++)
			{
				float d = ba.extents[i] + bb.extents[i] - Math.Abs(ba.center[i] - bb.center[i]);
				if (d < depth) { depth = d; axis = i; }
			}
			Vector3 normal = Vector3.zero;
			normal[axis] = ba.center[axis] >= bb.center[axis] ? 1f : -1f;
			float share = da && db ? 0.5f : 1f;
			if (da) Push(ra, normal, depth * share);
			if (db) Push(rb, -normal, depth * share);
		}

		static void Push(Rigidbody rb, Vector3 normal, float depth)
		{
			if (depth > 0) rb.transform.position += normal * depth;
			Vector3 v = rb.velocity;
			float into = Vector3.Dot(v, normal);
			if (into >= 0) return;
			Vector3 along = v - normal * into;
			float slow = -into * friction;
			along = along.magnitude <= slow ? Vector3.zero : along - along.normalized * slow;
			rb.velocity = along + (-into > bounceSpeed ? normal * (-into * bounce) : Vector3.zero);
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius)
		{
			return Colliders().Where(c =>
			{
				Bounds b = c.bounds;
				Vector3 near = new Vector3(Mathf.Clamp(position.x, b.min.x, b.max.x), Mathf.Clamp(position.y, b.min.y, b.max.y), Mathf.Clamp(position.z, b.min.z, b.max.z));
				return (near - position).sqrMagnitude <= radius * radius;
			}).ToArray();
		}

		/// <summary>
		/// A box that the ray starts inside is hit at distance 0, whereas Unity's Raycast leaves
		/// out colliders that contain the origin.
		/// </summary>
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance, int layerMask)
		{
			hit = new RaycastHit { distance = float.MaxValue };
			foreach (Collider c in Colliders())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				Bounds b = c.bounds;
				float tmin = 0f, tmax = distance;
				bool miss = false;
				for (int i = 0; i < 3 && !miss; i++)
				{
					if (Math.Abs(ray.direction[i]) < 1e-6f) { miss = ray.origin[i] < b.min[i] || ray.origin[i] > b.max[i]; continue; }
					float t1 = (b.min[i] - ray.origin[i]) / ray.direction[i], t2 = (b.max[i] - ray.origin[i]) / ray.direction[i];
					tmin = Math.Max(tmin, Math.Min(t1, t2));
					tmax = Math.Min(tmax, Math.Max(t1, t2));
					miss = tmin > tmax;
				}
				if (!miss && tmin < hit.distance) hit = new RaycastHit { collider = c, distance = tmin };
			}
			return hit.collider != null;
		}
	}

	/// <summary>An orthographic camera looking along +z.</summary>
	public class Camera : Behaviour
	{
		public float orthographicSize = 10f;

		public static Camera main
		{
			get { return Engine.AllObjects().Where(g => g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c && c.enabled); }
		}

		/// <summary>
		/// Ignores the camera's rotation and has no perspective mode, unlike Unity.
		/// </summary>
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			float h = orthographicSize, w = h * Screen.width / Screen.height;
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x / Screen.width * 2f - 1f) * w, c.y + (p.y / Screen.height * 2f - 1f) * h, c.z + p.z);
		}

		public Ray ScreenPointToRay(Vector3 p) { return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0f)), Vector3.forward); }

		internal static void CheckVisibility()
		{
			Camera cam = main;
			if (cam == null) return;
			Vector3 lo = cam.ScreenToWorldPoint(Vector3.zero), hi = cam.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0));
			foreach (Renderer r in Engine.All<Renderer>())
			{
				if (!r.enabled) continue;
				Bounds b = r.bounds;
				bool visible = b.max.x >= lo.x && b.min.x <= hi.x && b.max.y >= lo.y && b.min.y <= hi.y;
				// Only OnBecameInvisible is sent, while Unity also sends OnBecameVisible when a
				// renderer comes into view.
				if (r.isVisible && !visible) Engine.Notify(r.gameObject, "OnBecameInvisible");
				r.isVisible = visible;
			}
		}
	}

	public class Material : Object
	{
		public Texture mainTexture;
		public Material(string name) { this.name = name; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial = new Material("Default-Material");
		[NonSerialized] bool ownMaterial;
		// As in Unity, the first use of material gives this renderer its own copy.
		public Material material
		{
			get { if (!ownMaterial && sharedMaterial != null) { sharedMaterial = new Material(sharedMaterial.name) { mainTexture = sharedMaterial.mainTexture }; ownMaterial = true; } return sharedMaterial; }
			set { sharedMaterial = value; ownMaterial = true; }
		}
		[NonSerialized] public bool isVisible;
		public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
	}
}
