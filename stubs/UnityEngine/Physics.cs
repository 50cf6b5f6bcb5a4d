// Stand-in for UnityEngine's 3D physics (Physics, Ray, RaycastHit, Bounds, colliders, Rigidbody, Collision; Unity engine API), written from the game's calls.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public enum ForceMode
	{
		Force = 0,
		Impulse = 1,
		VelocityChange = 2,
		Acceleration = 5,
	}

	public struct Ray
	{
		Vector3 m_origin;
		Vector3 m_direction;

		public Ray(Vector3 origin, Vector3 direction)
		{
			m_origin = origin;
			m_direction = direction.normalized;
		}

		public Vector3 origin { get { return m_origin; } set { m_origin = value; } }
		public Vector3 direction { get { return m_direction; } set { m_direction = value.normalized; } }

		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "Origin: {0}, Dir: {1}", m_origin, m_direction); }
	}

	public struct RaycastHit
	{
		internal Collider m_collider;
		internal float m_distance;

		public Collider collider { get { return m_collider; } }
		public float distance { get { return m_distance; } set { m_distance = value; } }
	}

	public struct Bounds
	{
		Vector3 m_center;
		Vector3 m_extents;

		public Bounds(Vector3 center, Vector3 size)
		{
			m_center = center;
			m_extents = size * 0.5f;
		}

		public Vector3 min { get { return m_center - m_extents; } }
		public Vector3 max { get { return m_center + m_extents; } }

		public bool Intersects(Bounds bounds)
		{
			Vector3 a = min, b = max, c = bounds.min, d = bounds.max;
			return a.x <= d.x && b.x >= c.x && a.y <= d.y && b.y >= c.y && a.z <= d.z && b.z >= c.z;
		}

		internal void Encapsulate(Vector3 point)
		{
			Vector3 a = min, b = max;
			a = new Vector3(Math.Min(a.x, point.x), Math.Min(a.y, point.y), Math.Min(a.z, point.z));
			b = new Vector3(Math.Max(b.x, point.x), Math.Max(b.y, point.y), Math.Max(b.z, point.z));
			m_center = (a + b) * 0.5f;
			m_extents = (b - a) * 0.5f;
		}

		// world bounds of a local box under a matrix
		internal static Bounds Transformed(Matrix4x4 m, Vector3 center, Vector3 size)
		{
			Vector3 e = size * 0.5f;
			Bounds b = new Bounds(m.MultiplyPoint3x4(center), Vector3.zero);
			for (int i = 0; i < 8; i++) {
				Vector3 corner = new Vector3((i & 1) != 0 ? e.x : -e.x, (i & 2) != 0 ? e.y : -e.y, (i & 4) != 0 ? e.z : -e.z);
				b.Encapsulate(m.MultiplyPoint3x4(center + corner));
			}
			return b;
		}

		// slab test of the line o + t d against the box; axis = the axis of the face entered at tNear (-1 when none)
		internal static bool Slab(Vector3 o, Vector3 d, Vector3 min, Vector3 max, out float tNear, out float tFar, out int axis)
		{
			tNear = float.NegativeInfinity;
			tFar = float.PositiveInfinity;
			axis = -1;
			for (int i = 0; i < 3; i++) {
				if (d[i] == 0f) {
					if (o[i] < min[i] || o[i] > max[i]) return false;
					continue;
				}
				float t1 = (min[i] - o[i]) / d[i];
				float t2 = (max[i] - o[i]) / d[i];
				if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
				if (t1 > tNear) { tNear = t1; axis = i; }
				if (t2 < tFar) tFar = t2;
				if (tNear > tFar) return false;
			}
			return true;
		}

		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "Center: {0}, Extents: {1}", m_center, m_extents); }
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger = false;

		// the Rigidbody on this object or the nearest parent
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent) {
					Rigidbody rb = t.GetComponent<Rigidbody>();
					if (rb != null) return rb;
				}
				return null;
			}
		}

		// world-space bounds
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

		internal virtual bool raycast(Ray ray, float maxDistance, out RaycastHit hit)
		{
			hit = new RaycastHit();
			return false;
		}

		// a local box tested in the collider's local space (position, rotation and scale count)
		internal bool raycastBox(Ray ray, float maxDistance, Vector3 center, Vector3 size, out RaycastHit hit)
		{
			hit = new RaycastHit();
			Matrix4x4 w2l = transform.worldToLocalMatrix;
			Vector3 o = w2l.MultiplyPoint3x4(ray.origin);
			Vector3 d = w2l.MultiplyVector(ray.direction);   // not normalized: t stays the world distance
			Vector3 e = size * 0.5f;
			float tNear, tFar;
			int axis;
			if (!Bounds.Slab(o, d, center - e, center + e, out tNear, out tFar, out axis)) return false;
			if (axis < 0 || tNear < 0f || tNear > maxDistance) return false;   // a ray starting inside does not hit
			hit.m_collider = this;
			hit.m_distance = tNear;
			return true;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		public override Bounds bounds { get { return Bounds.Transformed(transform.localToWorldMatrix, center, size); } }

		internal override bool raycast(Ray ray, float maxDistance, out RaycastHit hit)
		{
			return raycastBox(ray, maxDistance, center, size, out hit);
		}
	}

	public class SphereCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;

		Vector3 worldCenter { get { return transform.localToWorldMatrix.MultiplyPoint3x4(center); } }

		// radius scaled by the largest axis of the scale
		float worldRadius
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return radius * Mathf.Max(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z));
			}
		}

		public override Bounds bounds { get { float r = worldRadius; return new Bounds(worldCenter, new Vector3(r, r, r) * 2f); } }

		internal override bool raycast(Ray ray, float maxDistance, out RaycastHit hit)
		{
			hit = new RaycastHit();
			Vector3 c = worldCenter;
			float r = worldRadius;
			Vector3 oc = ray.origin - c;
			float b = Vector3.Dot(oc, ray.direction);
			float cc = Vector3.Dot(oc, oc) - r * r;
			float disc = b * b - cc;
			if (cc <= 0f || disc < 0f) return false;   // starts inside, or misses
			float t = -b - (float)Math.Sqrt(disc);
			if (t < 0f || t > maxDistance) return false;
			hit.m_collider = this;
			hit.m_distance = t;
			return true;
		}
	}

	// treated as the bounds of a unit quad (the only meshes the game gives it)
	public class MeshCollider : Collider
	{
		static readonly Vector3 s_size = new Vector3(1f, 1f, 0f);

		public override Bounds bounds { get { return Bounds.Transformed(transform.localToWorldMatrix, Vector3.zero, s_size); } }

		internal override bool raycast(Ray ray, float maxDistance, out RaycastHit hit)
		{
			return raycastBox(ray, maxDistance, Vector3.zero, s_size, out hit);
		}
	}

	public class Rigidbody : Component
	{
		public float mass = 1f;
		public float drag = 0f;
		public bool useGravity = true;
		public bool isKinematic = false;
		public Vector3 velocity = Vector3.zero;
		public Vector3 angularVelocity = Vector3.zero;   // radians per second

		/// <summary>
		/// Only Sleep sets this, and only WakeUp or AddForce clears it. Unity also puts a slow body
		/// to sleep on its own.
		/// </summary>
		bool m_sleeping = false;
		Vector3 m_force = Vector3.zero;         // Force: divided by mass, times the physics step (Time.fixedDeltaTime)
		Vector3 m_acceleration = Vector3.zero;  // Acceleration: times the physics step
		Vector3 m_impulse = Vector3.zero;       // Impulse: divided by mass
		Vector3 m_velocityChange = Vector3.zero;

		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			switch (mode) {
			case ForceMode.Force: m_force += force; break;
			case ForceMode.Acceleration: m_acceleration += force; break;
			case ForceMode.Impulse: m_impulse += force; break;
			case ForceMode.VelocityChange: m_velocityChange += force; break;
			}
			m_sleeping = false;
		}

		public void AddForce(float x, float y, float z, ForceMode mode = ForceMode.Force) { AddForce(new Vector3(x, y, z), mode); }

		// a sleeping body loses its velocity and pending forces and stays still until woken
		public void Sleep()
		{
			m_sleeping = true;
			velocity = Vector3.zero;
			angularVelocity = Vector3.zero;
			clearForces();
		}

		public void WakeUp() { m_sleeping = false; }

		void clearForces()
		{
			m_force = m_acceleration = m_impulse = m_velocityChange = Vector3.zero;
		}

		// one step: forces and gravity into velocity, drag, then velocity into position; false when the body does not move
		internal bool step(float dt)
		{
			if (isKinematic || m_sleeping) {
				clearForces();
				return false;
			}
			Vector3 v = velocity;
			if (useGravity) v += Physics.gravity * dt;
			v += (m_force / mass + m_acceleration) * Time.fixedDeltaTime + m_impulse / mass + m_velocityChange;
			v *= Mathf.Clamp01(1f - drag * dt);
			clearForces();
			velocity = v;
			transform.position = transform.position + v * dt;
			float w = angularVelocity.magnitude;
			// Spin is never damped here because the stub has no angular drag. Unity slows angular
			// velocity by the Rigidbody's angularDrag, which defaults to 0.05.
			if (w > 0f) transform.rotation = Quaternion.AngleAxis(w * dt * Mathf.Rad2Deg, angularVelocity) * transform.rotation;
			return true;
		}
	}

	public class Collision
	{
		internal Collision(Collider self, Collider other)
		{
			collider = other;
			rigidbody = other.attachedRigidbody;
			Rigidbody mine = self.attachedRigidbody;
			Vector3 otherVelocity = rigidbody != null ? rigidbody.velocity : Vector3.zero;
			Vector3 myVelocity = mine != null ? mine.velocity : Vector3.zero;
			relativeVelocity = otherVelocity - myVelocity;
		}

		// about the other object
		public Collider collider { get; private set; }
		public Rigidbody rigidbody { get; private set; }
		public Vector3 relativeVelocity { get; private set; }
	}

	public static class Physics
	{
		public const int IgnoreRaycastLayer = 1 << 2;
		public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;

		static Vector3 s_gravity = new Vector3(0f, -9.81f, 0f);
		public static Vector3 gravity { get { return s_gravity; } set { s_gravity = value; } }

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			RaycastHit[] hits = RaycastAll(ray, distance, layerMask);
			hitInfo = hits.Length > 0 ? hits[0] : new RaycastHit();
			return hits.Length > 0;
		}

		// every enabled collider on an active object that the ray enters within distance, nearest first
		public static RaycastHit[] RaycastAll(Ray ray, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (Collider col in Object.FindObjectsOfType<Collider>()) {
				if (!col.enabled || !col.gameObject.activeInHierarchy) continue;
				if ((layerMask & (1 << col.gameObject.layer)) == 0) continue;
				RaycastHit hit;
				if (col.raycast(ray, distance, out hit)) hits.Add(hit);
			}
			// Sorting nearest first is this stub's own behaviour; Unity's RaycastAll gives its
			// hits in no set order.
			hits.Sort((a, b) => a.distance.CompareTo(b.distance));
			return hits.ToArray();
		}

		#region step

		// an unordered pair of colliders
		struct Pair : IEquatable<Pair>
		{
			public Collider a;
			public Collider b;
			public Pair(Collider a, Collider b) { this.a = a; this.b = b; }
			public bool Equals(Pair o) { return (ReferenceEquals(a, o.a) && ReferenceEquals(b, o.b)) || (ReferenceEquals(a, o.b) && ReferenceEquals(b, o.a)); }
			public override bool Equals(object o) { return o is Pair && Equals((Pair)o); }
			public override int GetHashCode() { return RuntimeHelpers.GetHashCode(a) ^ RuntimeHelpers.GetHashCode(b); }
		}

		// pairs whose bounds overlapped on the last step
		static HashSet<Pair> s_touching = new HashSet<Pair>();

		// moves the bodies one step, then sends OnCollisionEnter / OnTriggerEnter for pairs that start to overlap
		internal static void Step(float dt)
		{
			if (dt <= 0f) return;   // time stopped: no physics step, forces stay pending
			List<Rigidbody> moving = new List<Rigidbody>();
			foreach (Rigidbody rb in Object.FindObjectsOfType<Rigidbody>()) {
				if (!rb.gameObject.activeInHierarchy) continue;
				if (rb.step(dt)) moving.Add(rb);
			}

			List<Collider> colliders = new List<Collider>();
			foreach (Collider col in Object.FindObjectsOfType<Collider>()) {
				if (col.enabled && col.gameObject.activeInHierarchy) colliders.Add(col);
			}
			Dictionary<Collider, Rigidbody> owner = new Dictionary<Collider, Rigidbody>(ReferenceEqualityComparer.Instance);
			Dictionary<Collider, Bounds> bounds = new Dictionary<Collider, Bounds>(ReferenceEqualityComparer.Instance);
			foreach (Collider col in colliders) {
				owner[col] = col.attachedRigidbody;
				bounds[col] = col.bounds;
			}

			HashSet<Pair> now = new HashSet<Pair>();
			List<Pair> entered = new List<Pair>();
			// Only overlap events are produced. Bodies are never stopped or pushed apart, whereas
			// in Unity non-trigger colliders block each other.
			foreach (Rigidbody rb in moving) {
				foreach (Collider col in colliders) {
					if (!ReferenceEquals(owner[col], rb)) continue;
					foreach (Collider other in colliders) {
						if (ReferenceEquals(owner[other], rb)) continue;
						// Contact is judged by the world axis-aligned bounds, so two spheres or
						// rotated boxes count as touching as soon as their boxes overlap. Unity
						// tests the real shapes.
						if (!bounds[col].Intersects(bounds[other])) continue;
						Pair p = new Pair(col, other);
						if (!now.Add(p)) continue;
						if (!s_touching.Contains(p)) entered.Add(p);
					}
				}
			}
			s_touching = now;

			// Only Enter messages go out, and a pair that stops overlapping just drops out of
			// s_touching. Unity also sends the Stay messages and OnCollisionExit/OnTriggerExit.
			foreach (Pair p in entered) {
				if (p.a.isTrigger || p.b.isTrigger) {
					p.a.gameObject.SendMessage("OnTriggerEnter", p.b, SendMessageOptions.DontRequireReceiver);
					p.b.gameObject.SendMessage("OnTriggerEnter", p.a, SendMessageOptions.DontRequireReceiver);
				} else {
					p.a.gameObject.SendMessage("OnCollisionEnter", new Collision(p.a, p.b), SendMessageOptions.DontRequireReceiver);
					p.b.gameObject.SendMessage("OnCollisionEnter", new Collision(p.b, p.a), SendMessageOptions.DontRequireReceiver);
				}
			}
		}

		#endregion
	}
}
