// Stand-in for UnityEngine's Input, Touch, TouchPhase, Gyroscope and KeyCode (Unity engine API): touches fed by the player.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase
	{
		Began = 0,
		Moved = 1,
		Stationary = 2,
		Ended = 3,
		Canceled = 4,
	}

	public enum KeyCode
	{
		None = 0,
		Backspace = 8,
		Tab = 9,
		Return = 13,
		Escape = 27,
		Space = 32,
		Menu = 319,
		Mouse0 = 323,
		Mouse1 = 324,
		Mouse2 = 325,
	}

	public struct Touch
	{
		internal Vector2 m_position;
		internal Vector2 m_deltaPosition;
		internal TouchPhase m_phase;

		public Vector2 position { get { return m_position; } }
		public Vector2 deltaPosition { get { return m_deltaPosition; } }
		public TouchPhase phase { get { return m_phase; } }
	}

	// the device lies still: no rotation, no gravity reading
	public class Gyroscope
	{
		public bool enabled;
	}

	public static class Input
	{
		sealed class Finger
		{
			public int id;
			public Vector2 position, lastPosition;
			public bool reported, endRequested, endReported;
		}

		static readonly List<Finger> s_fingers = new List<Finger>();
		static Touch[] s_touches = new Touch[0];
		static Vector3 s_mousePosition;
		static Gyroscope s_gyro = new Gyroscope();

		public static int touchCount { get { return s_touches.Length; } }
		public static Touch GetTouch(int index) { return s_touches[index]; }

		// the mouse mirrors the first finger
		public static Vector3 mousePosition { get { return s_mousePosition; } }
		/// <summary>
		/// Only button 0 ever reports, and only from the first touch; Unity also reports buttons 1
		/// and 2, the right and middle mouse buttons.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return button == 0 && s_touches.Length > 0 && s_touches[0].m_phase == TouchPhase.Began; }
		public static bool GetMouseButton(int button) { return button == 0 && s_touches.Length > 0 && s_touches[0].m_phase != TouchPhase.Ended; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && s_touches.Length > 0 && s_touches[0].m_phase == TouchPhase.Ended; }

		/// <summary>
		/// Always false in this stub, whatever the key; Unity returns true on the frame the key is
		/// pressed.
		/// </summary>
		public static bool GetKeyDown(KeyCode key) { return false; }

		public static Gyroscope gyro { get { return s_gyro; } }

		#region host feed

		internal static int begin(Vector2 position)
		{
			int id = 0;
			while (s_fingers.Exists(f => f.id == id)) id++;
			s_fingers.Add(new Finger { id = id, position = position, lastPosition = position });
			return id;
		}

		internal static void move(int fingerId, Vector2 position)
		{
			Finger f = s_fingers.Find(x => x.id == fingerId);
			if (f != null) f.position = position;
		}

		internal static void end(int fingerId)
		{
			Finger f = s_fingers.Find(x => x.id == fingerId);
			if (f != null) f.endRequested = true;
		}

		// once a frame: Began on the first frame, then Moved/Stationary, Ended on the frame after the end, then gone
		internal static void advance()
		{
			s_fingers.RemoveAll(f => f.endReported);
			Touch[] touches = new Touch[s_fingers.Count];
			for (int i = 0; i < s_fingers.Count; i++) {
				Finger f = s_fingers[i];
				TouchPhase phase;
				Vector2 delta = f.position - f.lastPosition;
				if (!f.reported) {
					f.reported = true;
					phase = TouchPhase.Began;
					delta = Vector2.zero;
				} else if (f.endRequested) {
					f.endReported = true;
					phase = TouchPhase.Ended;
				} else if (f.position != f.lastPosition) {
					phase = TouchPhase.Moved;
				} else {
					phase = TouchPhase.Stationary;
				}
				f.lastPosition = f.position;
				touches[i] = new Touch { m_position = f.position, m_deltaPosition = delta, m_phase = phase };
			}
			s_touches = touches;
			if (touches.Length > 0) s_mousePosition = new Vector3(touches[0].m_position.x, touches[0].m_position.y, 0f);
		}

		internal static void reset()
		{
			s_fingers.Clear();
			s_touches = new Touch[0];
			s_mousePosition = Vector3.zero;
			s_gyro = new Gyroscope();
		}

		#endregion
	}
}
