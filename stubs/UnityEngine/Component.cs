// Stand-in for UnityEngine's Component, Behaviour, MonoBehaviour, coroutines and SerializeField (Unity engine API).
using System;
using System.Collections;

namespace UnityEngine
{
	/// <summary>
	/// Component base types: Behaviour's enabled setter sends OnEnable or OnDisable through
	/// EngineHost, but only once awake on an active, non-asset object. MonoBehaviour starts and
	/// stops coroutines kept as Coroutine records.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	public enum SendMessageOptions
	{
		RequireReceiver = 0,
		DontRequireReceiver = 1,
	}

	public class Component : Object
	{
		internal GameObject m_gameObject;
		internal bool m_awoken;
		internal bool m_started;

		internal override string getName() { return m_gameObject.m_name; }
		internal override void setName(string value) { m_gameObject.m_name = value; }

		public GameObject gameObject { get { return m_gameObject; } }
		public Transform transform { get { return m_gameObject.m_transform; } }

		public T GetComponent<T>() { return m_gameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return m_gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return m_gameObject.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_gameObject.GetComponentsInChildren<T>(includeInactive); }

		public Camera camera { get { return m_gameObject.camera; } }
		public ParticleSystem particleSystem { get { return m_gameObject.particleSystem; } }
	}

	public class Behaviour : Component
	{
		internal bool m_enabled = true;

		// false -> true calls OnEnable, true -> false OnDisable (once awake on an active object)
		public bool enabled
		{
			get { return m_enabled; }
			set
			{
				if (m_enabled == value) return;
				m_enabled = value;
				if (!m_awoken || m_destroyed || m_gameObject.m_isAsset || !m_gameObject.activeInHierarchy) return;
				EngineHost.callMessage(this, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) { return EngineHost.startCoroutine(this, routine, null); }

		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

		public Coroutine StartCoroutine(string methodName, object value)
		{
			System.Reflection.MethodInfo m = EngineHost.findMessage(GetType(), methodName, value);
			if (m == null) {
				EngineHost.Print("error: Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			IEnumerator routine = m.Invoke(this, m.GetParameters().Length == 1 ? new object[] { value } : null) as IEnumerator;
			return EngineHost.startCoroutine(this, routine, methodName);
		}

		public void StopCoroutine(string methodName) { EngineHost.stopCoroutines(this, c => c.m_methodName == methodName); }

		public void StopCoroutine(IEnumerator routine) { EngineHost.stopCoroutines(this, c => ReferenceEquals(c.m_routine, routine)); }
	}

	public class YieldInstruction { }

	// a running coroutine; the engine steps it each frame after Update
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_owner;
		internal IEnumerator m_routine;
		internal string m_methodName;
		internal bool m_done;
		internal int m_resumeFrame;
		internal double m_resumeTime;
		internal Coroutine m_waitFor;

		internal Coroutine() { }
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_seconds;

		public WaitForSeconds(float seconds) { m_seconds = seconds; }
	}
}
