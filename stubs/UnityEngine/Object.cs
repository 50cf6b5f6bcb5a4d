// Stand-in for UnityEngine's Object (Unity engine API): names, Unity's null semantics, Destroy, Instantiate, FindObjectsOfType.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Object
	{
		internal string m_name = "";
		internal bool m_destroyed;

		public string name { get { return getName(); } set { setName(value); } }

		internal virtual string getName() { return m_name; }
		internal virtual void setName(string value) { m_name = value; }

		#region null semantics

		static bool isNull(Object o) { return (object)o == null || o.m_destroyed; }

		public static bool operator ==(Object x, Object y)
		{
			bool xn = isNull(x), yn = isNull(y);
			if (xn || yn) return xn && yn;
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y) { return !(x == y); }

		public static implicit operator bool(Object o) { return !isNull(o); }

		public override bool Equals(object other)
		{
			if (other != null && !(other is Object)) return false;
			return this == (Object)other;
		}

		public override int GetHashCode() { return RuntimeHelpers.GetHashCode(this); }

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		#endregion

		#region Destroy

		public static void Destroy(Object obj) { Destroy(obj, 0f); }

		public static void Destroy(Object obj, float t)
		{
			if ((object)obj == null) return;
			EngineHost.queueDestroy(obj, t);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if ((object)go == null && target is Component) go = ((Component)target).gameObject;
			if ((object)go == null) return;
			go.transform.root.gameObject.m_dontDestroy = true;
		}

		#endregion

		#region Instantiate

		/// <summary>
		/// A null original fails with a NullReferenceException from GetType inside instantiate;
		/// Unity throws an ArgumentException instead.
		/// </summary>
		public static Object Instantiate(Object original)
		{
			return instantiate(original, false, Vector3.zero, Quaternion.identity);
		}

		static Object instantiate(Object original, bool place, Vector3 position, Quaternion rotation)
		{
			GameObject srcGo = original as GameObject;
			if ((object)srcGo == null && original is Component) srcGo = ((Component)original).gameObject;
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			if ((object)srcGo == null) {
				Object copy = (Object)Cloner.create(original.GetType());
				Cloner.copyObjectFields(original.GetType(), original, copy, map, 0);
				copy.m_name = original.m_name + "(Clone)";
				return copy;
			}

			GameObject clone;
			EngineHost.s_deferAwake++;
			try {
				List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
				clone = Cloner.cloneTree(srcGo, map, pairs);
				foreach (KeyValuePair<Component, Component> p in pairs) Cloner.copyComponent(p.Key, p.Value, map);
				clone.m_name = srcGo.m_name + "(Clone)";
				if (place) {
					clone.transform.m_localPosition = position;
					clone.transform.m_localRotation = rotation;
				}
			} finally {
				EngineHost.s_deferAwake--;
			}
			if (EngineHost.s_deferAwake == 0 && !clone.m_isAsset) EngineHost.awakeTree(clone);
			return original is GameObject ? clone : (Object)map[original];
		}

		#endregion

		#region Find

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			List<T> list = new List<T>();
			foreach (Object o in EngineHost.liveObjects(typeof(T))) list.Add((T)o);
			return list.ToArray();
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			foreach (Object o in EngineHost.liveObjects(typeof(T))) return (T)o;
			return null;
		}

		#endregion
	}

	// copies objects the way Unity's Instantiate does
	static class Cloner
	{
		const int MaxDepth = 7;

		internal static object create(Type t)
		{
			if (t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
				return Activator.CreateInstance(t, true);
			return RuntimeHelpers.GetUninitializedObject(t);
		}

		// the GameObjects and components of the tree, fields not yet copied
		internal static GameObject cloneTree(GameObject src, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			GameObject go = new GameObject(src.m_name);
			go.m_activeSelf = src.m_activeSelf;
			go.m_tag = src.m_tag;
			go.layer = src.layer;
			map[src] = go;
			Transform st = src.transform, t = go.transform;
			map[st] = t;
			t.m_localPosition = st.m_localPosition;
			t.m_localRotation = st.m_localRotation;
			t.m_localScale = st.m_localScale;
			foreach (Component c in src.m_components) {
				if (c is Transform || c.m_destroyed) continue;
				Component n = (Component)create(c.GetType());
				go.attach(n);
				map[c] = n;
				pairs.Add(new KeyValuePair<Component, Component>(c, n));
			}
			foreach (Transform child in st.m_children) {
				if (child.m_destroyed) continue;
				GameObject cgo = cloneTree(child.gameObject, map, pairs);
				cgo.transform.m_parent = t;
				t.m_children.Add(cgo.transform);
			}
			return go;
		}

		internal static void copyComponent(Component src, Component dst, Dictionary<object, object> map)
		{
			if (src is Behaviour) ((Behaviour)dst).m_enabled = ((Behaviour)src).m_enabled;
			for (Type t = src.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				copyDeclaredFields(t, src, dst, map, 0);
		}

		internal static void copyObjectFields(Type type, object src, object dst, Dictionary<object, object> map, int depth)
		{
			for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
				copyDeclaredFields(t, src, dst, map, depth);
		}

		// stand-in types: every instance field; game types: public and [SerializeField] fields of serializable types
		static void copyDeclaredFields(Type t, object src, object dst, Dictionary<object, object> map, int depth)
		{
			bool stub = t.Assembly == typeof(Object).Assembly;
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
				if (f.IsDefined(typeof(NonSerializedAttribute), false) || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
				if (!stub) {
					if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
					if (f.IsInitOnly || !serializable(f.FieldType, true)) continue;
				}
				f.SetValue(dst, copyValue(f.GetValue(src), map, depth));
			}
		}

		static bool userClass(Type t)
		{
			return t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && !t.IsArray && !typeof(Object).IsAssignableFrom(t)
				&& (t.Namespace == null || !t.Namespace.StartsWith("System"));
		}

		static bool serializable(Type t, bool allowCollection)
		{
			// Every value type passes. A game struct without [Serializable] is therefore copied
			// onto the clone, while Unity does not serialize it and leaves the clone's field at
			// its default.
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType) return true;
			if (typeof(Object).IsAssignableFrom(t)) return true;
			if (allowCollection) {
				if (t.IsArray) return t.GetArrayRank() == 1 && serializable(t.GetElementType(), false);
				if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return serializable(t.GetGenericArguments()[0], false);
			}
			return userClass(t) && !t.IsAbstract;
		}

		static object copyValue(object v, Dictionary<object, object> map, int depth)
		{
			if (v == null) return null;
			if (v is Object) {
				object m;
				return map.TryGetValue(v, out m) ? m : v;
			}
			Type vt = v.GetType();
			if (vt.IsValueType || v is string) return v;
			if (v is Array) {
				Array a = (Array)v;
				Type et = vt.GetElementType();
				if (a.Rank != 1 || et.IsValueType || et == typeof(string)) return a.Clone();
				Array na = Array.CreateInstance(et, a.Length);
				for (int i = 0; i < a.Length; i++) na.SetValue(copyValue(a.GetValue(i), map, depth), i);
				return na;
			}
			if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>)) {
				IList nl = (IList)Activator.CreateInstance(vt);
				foreach (object item in (IList)v) nl.Add(copyValue(item, map, depth));
				return nl;
			}
			if (userClass(vt)) {
				if (depth >= MaxDepth) return null;
				object n = create(vt);
				copyObjectFields(vt, v, n, map, depth + 1);
				return n;
			}
			return v;
		}
	}
}
