// Stand-in for UnityEngine's GameObject and PrimitiveType (Unity engine API), written from the game's calls.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum PrimitiveType
	{
		Sphere = 0,
		Capsule = 1,
		Cylinder = 2,
		Cube = 3,
		Plane = 4,
		Quad = 5,
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_components = new List<Component>();
		internal readonly Transform m_transform;
		internal bool m_activeSelf = true;
		internal bool m_isAsset;
		internal bool m_dontDestroy;
		internal string m_tag = "Untagged";

		/// <summary>
		/// A plain field with no range check in this stub, unlike Unity, whose setter rejects
		/// layers outside 0 to 31 with an error.
		/// </summary>
		public int layer;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name, params Type[] components)
		{
			m_name = name;
			m_isAsset = EngineHost.s_assetMode > 0;
			EngineHost.register(this);
			m_transform = new Transform();
			attach(m_transform);
			foreach (Type t in components) AddComponent(t);
		}

		public GameObject gameObject { get { return this; } }

		public Transform transform { get { return m_transform; } }

		/// <summary>
		/// Any string is accepted as a tag in this stub, unlike Unity, which throws for a tag not
		/// defined in the project's tag list.
		/// </summary>
		public string tag { get { return m_tag; } set { m_tag = value; } }

		#region active

		public bool activeSelf { get { return m_activeSelf; } }

		public bool activeInHierarchy
		{
			get
			{
				if (!m_activeSelf) return false;
				Transform p = m_transform.m_parent;
				return (object)p == null || p.gameObject.activeInHierarchy;
			}
		}

		public void SetActive(bool value)
		{
			if (m_activeSelf == value) return;
			EngineHost.changeHierarchy(this, () => m_activeSelf = value);
		}

		#endregion

		#region components

		internal void attach(Component c)
		{
			c.m_gameObject = this;
			m_components.Add(c);
			EngineHost.register(c);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type componentType)
		{
			Component c = (Component)Activator.CreateInstance(componentType, true);
			attach(c);
			if (!m_isAsset && EngineHost.s_deferAwake == 0 && activeInHierarchy) EngineHost.awaken(c);
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in m_components) if (c is T) return (T)(object)c;
			return default(T);
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_components) if (type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			foreach (Component c in m_components) if (c is T) list.Add((T)(object)c);
			return list.ToArray();
		}

		// depth first, self included, active objects only (Unity 4)
		public T GetComponentInChildren<T>()
		{
			Component c = GetComponentInChildren(typeof(T));
			return (object)c == null ? default(T) : (T)(object)c;
		}

		public Component GetComponentInChildren(Type type)
		{
			if (!activeInHierarchy) return null;
			Component c = GetComponent(type);
			if ((object)c != null) return c;
			foreach (Transform child in m_transform.m_children) {
				c = child.gameObject.GetComponentInChildren(type);
				if ((object)c != null) return c;
			}
			return null;
		}

		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> list = new List<T>();
			foreach (Component c in GetComponentsInChildren(typeof(T), includeInactive)) list.Add((T)(object)c);
			return list.ToArray();
		}

		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			List<Component> list = new List<Component>();
			collect(type, includeInactive, list);
			return list.ToArray();
		}

		void collect(Type type, bool includeInactive, List<Component> list)
		{
			if (!includeInactive && !activeInHierarchy) return;
			foreach (Component c in m_components) if (type.IsInstanceOfType(c)) list.Add(c);
			foreach (Transform child in m_transform.m_children) child.gameObject.collect(type, includeInactive, list);
		}

		#endregion

		#region shortcuts

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }

		#endregion

		#region messages

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool found = EngineHost.sendMessage(this, methodName, value);
			if (!found && options == SendMessageOptions.RequireReceiver) EngineHost.Print("error: SendMessage " + methodName + " has no receiver!");
		}

		#endregion

		#region static

		// active objects only; "a/b" is a path from a root
		public static GameObject Find(string name)
		{
			if (name.Contains("/")) {
				string path = name.TrimStart('/');
				int slash = path.IndexOf('/');
				string rootName = slash < 0 ? path : path.Substring(0, slash);
				foreach (GameObject root in EngineHost.Roots) {
					if (root.m_name != rootName || !root.activeInHierarchy) continue;
					if (slash < 0) return root;
					Transform t = root.transform.Find(path.Substring(slash + 1));
					if ((object)t != null && t.gameObject.activeInHierarchy) return t.gameObject;
				}
				return null;
			}
			foreach (GameObject go in EngineHost.s_objects) {
				if (!go.m_destroyed && go.m_name == name && go.activeInHierarchy) return go;
			}
			return null;
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (GameObject go in EngineHost.s_objects) {
				if (!go.m_destroyed && go.m_tag == tag && go.activeInHierarchy) return go;
			}
			return null;
		}

		public static GameObject CreatePrimitive(PrimitiveType type)
		{
			GameObject go = new GameObject(type.ToString());
			MeshRenderer r = go.AddComponent<MeshRenderer>();
			r.sharedMaterial = new Material(Shader.Find("Diffuse"));
			r.sharedMaterial.name = "Default-Diffuse";
			// Capsule and Cylinder get a MeshCollider in this stub, unlike Unity, which gives both
			// a CapsuleCollider, and no MeshFilter is added, while Unity adds one holding the
			// primitive's mesh.
			if (type == PrimitiveType.Cube) go.AddComponent<BoxCollider>();
			else if (type == PrimitiveType.Sphere) go.AddComponent<SphereCollider>();
			else go.AddComponent<MeshCollider>();
			return go;
		}

		#endregion
	}
}
