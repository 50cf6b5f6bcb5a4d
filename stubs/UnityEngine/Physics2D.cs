// Stand-in for UnityEngine's 2D physics (Physics2D, Collider2D, BoxCollider2D, CircleCollider2D, Rigidbody2D; Unity 4.3 engine API), written from the game's calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode2D
	{
		Force = 0,
		Impulse = 1,
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger = false;

		internal virtual bool contains(Vector2 point) { return false; }
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 center = Vector2.zero;
		public Vector2 size = Vector2.one;

		// tested in the collider's local space (position, rotation about z and scale count)
		internal override bool contains(Vector2 point)
		{
			Vector3 p = transform.worldToLocalMatrix.MultiplyPoint3x4(new Vector3(point.x, point.y, transform.position.z));
			return Math.Abs(p.x - center.x) <= size.x * 0.5f && Math.Abs(p.y - center.y) <= size.y * 0.5f;
		}
	}

	public class CircleCollider2D : Collider2D
	{
		public Vector2 center = Vector2.zero;
		public float radius = 0.5f;

		// radius scaled by the larger of the x and y scales
		internal override bool contains(Vector2 point)
		{
			Vector2 c = transform.localToWorldMatrix.MultiplyPoint3x4(center);
			Vector3 s = transform.lossyScale;
			float r = radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
			return (point - c).sqrMagnitude <= r * r;
		}
	}

	public class Rigidbody2D : Component
	{
		public float mass = 1f;
		public float gravityScale = 1f;
		public float drag = 0f;
		public float angularDrag = 0.05f;
		public bool fixedAngle = false;
		public bool isKinematic = false;
		public Vector2 velocity = Vector2.zero;
		public float angularVelocity = 0f;   // degrees per second

		Vector2 m_force = Vector2.zero;
		Vector2 m_impulse = Vector2.zero;

		public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
		{
			if (mode == ForceMode2D.Impulse) m_impulse += force;
			else m_force += force;
		}

		// one step: gravity and forces into velocity, drag, then velocity into position (and spin about z)
		internal void step(float dt)
		{
			if (isKinematic) {
				m_force = m_impulse = Vector2.zero;
				return;
			}
			Vector2 v = velocity + Physics2D.gravity * (gravityScale * dt) + m_force * (dt / mass) + m_impulse / mass;
			m_force = m_impulse = Vector2.zero;
			v *= Mathf.Clamp01(1f - drag * dt);
			velocity = v;
			Vector3 p = transform.position;
			transform.position = new Vector3(p.x + v.x * dt, p.y + v.y * dt, p.z);
			if (!fixedAngle) {
				angularVelocity *= Mathf.Clamp01(1f - angularDrag * dt);
				if (angularVelocity != 0f) transform.rotation = Quaternion.AngleAxis(angularVelocity * dt, Vector3.forward) * transform.rotation;
			}
		}
	}

	public static class Physics2D
	{
		static Vector2 s_gravity = new Vector2(0f, -9.81f);
		public static Vector2 gravity { get { return s_gravity; } set { s_gravity = value; } }

		// the enabled collider on an active object holding the point; the lowest z first, as Unity's
		public static Collider2D OverlapPoint(Vector2 point)
		{
			Collider2D[] all = OverlapPointAll(point);
			return all.Length > 0 ? all[0] : null;
		}

		public static Collider2D[] OverlapPointAll(Vector2 point)
		{
			List<Collider2D> hits = new List<Collider2D>();
			foreach (Collider2D col in Object.FindObjectsOfType<Collider2D>()) {
				if (col.enabled && col.gameObject.activeInHierarchy && col.contains(point)) hits.Add(col);
			}
			return hits.OrderBy(c => c.transform.position.z).ToArray();
		}

		// moves every non-kinematic Rigidbody2D on an active object one step
		internal static void Step(float dt)
		{
			if (dt <= 0f) return;   // time stopped: no physics step, forces stay pending
			foreach (Rigidbody2D rb in Object.FindObjectsOfType<Rigidbody2D>()) {
				if (rb.gameObject.activeInHierarchy) rb.step(dt);
			}
		}
	}
}
