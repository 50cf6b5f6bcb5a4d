// Stand-in for the Unity engine's player loop (host side): scene loading, the frame loop, life cycle calls and the touch feed.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineHost
	{
		public static TextWriter Output = Console.Out;
		public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
		public static readonly Dictionary<string, Func<GameObject>> Prefabs = new Dictionary<string, Func<GameObject>>();
		public static string ResourcesFolder = Path.Combine(AppContext.BaseDirectory, "Resources");
		public static string SavePath;
		public static bool Offline;
		public static RuntimePlatform Platform = RuntimePlatform.IPhonePlayer;
		public static string CurrentScene { get; private set; }

		const double Epsilon = 1e-6;

		// live scene objects and components in creation order; assets apart
		internal static readonly List<GameObject> s_objects = new List<GameObject>();
		internal static readonly List<Component> s_components = new List<Component>();
		static readonly List<GameObject> s_assets = new List<GameObject>();
		static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, double>> s_destroyQueue = new List<KeyValuePair<Object, double>>();

		internal static int s_assetMode;     // > 0 while a prefab builder runs
		internal static int s_deferAwake;    // > 0 while a scene builder or Instantiate runs
		internal static string s_pendingLevel;

		#region output

		public static void Print(string line) { Output.WriteLine(line); }

		internal static void printError(Exception e)
		{
			if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
			Print("error: " + e.Message);
			if (e.StackTrace == null) return;
			// the script's frames, without the engine's reflection frames under them
			List<string> lines = new List<string>();
			foreach (string line in e.StackTrace.Split('\n')) {
				string l = line.TrimEnd('\r');
				if (l.TrimStart().StartsWith("at System.Reflection.") || l.TrimStart().StartsWith("at UnityEngine.EngineHost.")) break;
				lines.Add(l);
			}
			if (lines.Count > 0) Print(string.Join(Environment.NewLine, lines));
		}

		#endregion

		#region host API

		public static float FrameStep { get { return 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 30); } }

		public static IEnumerable<GameObject> Roots
		{
			get
			{
				foreach (GameObject go in s_objects.ToArray()) {
					if (!go.m_destroyed && (object)go.transform.m_parent == null) yield return go;
				}
			}
		}

		public static void Reset(int seed)
		{
			foreach (GameObject go in s_objects) markDestroyed(go);
			foreach (GameObject go in s_assets) markDestroyed(go);
			s_objects.Clear();
			s_components.Clear();
			s_assets.Clear();
			foreach (Coroutine c in s_coroutines) c.m_done = true;
			s_coroutines.Clear();
			s_destroyQueue.Clear();
			s_assetMode = 0;
			s_deferAwake = 0;
			s_pendingLevel = null;
			CurrentScene = null;
			Time.reset();
			Application.targetFrameRate = -1;
			Input.reset();
			PlayerPrefs.reload();
			Random.InitState(seed);
			Resources.clearCache();
		}

		static void markDestroyed(GameObject go)
		{
			go.m_destroyed = true;
			foreach (Component c in go.m_components) c.m_destroyed = true;
		}

		public static bool LoadScene(string name)
		{
			Action builder;
			if (!Scenes.TryGetValue(name, out builder)) {
				Print("error: scene '" + name + "' is not in the build");
				return false;
			}
			foreach (GameObject root in new List<GameObject>(Roots)) {
				if (!root.m_dontDestroy) destroyNow(root);
			}
			purge();
			CurrentScene = name;
			Print("scene: " + name);
			s_deferAwake++;
			try {
				builder();
			} catch (Exception e) {
				printError(e);
			} finally {
				s_deferAwake--;
			}
			if (s_deferAwake == 0) {
				foreach (GameObject go in s_objects.ToArray()) {
					if (!go.m_destroyed && go.activeInHierarchy) awakeObject(go);
				}
			}
			return true;
		}

		public static void Frame()
		{
			// Time moves by a fixed FrameStep on each call, 1/30 s unless targetFrameRate is
			// positive, whatever the wall clock does, unlike Unity, which measures the real time
			// between frames.
			Time.advance(FrameStep);
			Input.advance();
			runStarts();
			// FixedUpdate runs exactly once per frame and both physics steps use the frame's
			// deltaTime, unlike Unity, which runs zero or more fixed steps per frame at
			// fixedDeltaTime.
			runPass(m => m.FixedUpdate);
			Physics.Step(Time.deltaTime);
			Physics2D.Step(Time.deltaTime);
			runPass(m => m.Update);
			stepCoroutines();
			runPass(m => m.LateUpdate);
			if (s_pendingLevel != null) {
				string level = s_pendingLevel;
				s_pendingLevel = null;
				LoadScene(level);
			}
			processDestroys();
		}

		public static void RunFor(float seconds)
		{
			double start = Time.s_realtime;
			while (Time.s_realtime - start < seconds - Epsilon) Frame();
		}

		public static int TouchBegin(Vector2 screenPos) { return Input.begin(screenPos); }
		public static void TouchMove(int fingerId, Vector2 screenPos) { Input.move(fingerId, screenPos); }
		public static void TouchEnd(int fingerId) { Input.end(fingerId); }

		#endregion

		#region registry

		internal static void register(GameObject go)
		{
			if (go.m_isAsset) s_assets.Add(go);
			else s_objects.Add(go);
		}

		internal static void register(Component c)
		{
			if (!c.m_gameObject.m_isAsset) s_components.Add(c);
		}

		// FindObjectsOfType: live objects of that type on active scene objects
		internal static IEnumerable<Object> liveObjects(Type type)
		{
			if (type == typeof(GameObject)) {
				foreach (GameObject go in s_objects.ToArray()) {
					if (!go.m_destroyed && go.activeInHierarchy) yield return go;
				}
				yield break;
			}
			foreach (Component c in s_components.ToArray()) {
				if (!c.m_destroyed && type.IsInstanceOfType(c) && c.m_gameObject.activeInHierarchy) yield return c;
			}
		}

		internal static T loadAsset<T>(Func<T> build)
		{
			s_assetMode++;
			try {
				return build();
			} finally {
				s_assetMode--;
			}
		}

		#endregion

		#region messages

		sealed class Messages
		{
			public MethodInfo Awake, OnEnable, OnDisable, Start, Update, LateUpdate, FixedUpdate, OnDestroy;
		}

		static readonly Dictionary<Type, Messages> s_messages = new Dictionary<Type, Messages>();
		static readonly Dictionary<Type, Dictionary<string, MethodInfo[]>> s_named = new Dictionary<Type, Dictionary<string, MethodInfo[]>>();

		static bool isCore(Type t)
		{
			return t == null || t == typeof(MonoBehaviour) || t == typeof(Behaviour) || t == typeof(Component) || t == typeof(Object) || t == typeof(object);
		}

		// the most derived declaration of that name (public or private) with at most one parameter
		static MethodInfo[] candidates(Type type, string name)
		{
			Dictionary<string, MethodInfo[]> byName;
			if (!s_named.TryGetValue(type, out byName)) s_named[type] = byName = new Dictionary<string, MethodInfo[]>();
			MethodInfo[] found;
			if (byName.TryGetValue(name, out found)) return found;
			found = new MethodInfo[0];
			for (Type t = type; !isCore(t); t = t.BaseType) {
				List<MethodInfo> list = new List<MethodInfo>();
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1) list.Add(m);
				}
				if (list.Count > 0) {
					found = list.ToArray();
					break;
				}
			}
			byName[name] = found;
			return found;
		}

		internal static MethodInfo findMessage(Type type, string name, object arg)
		{
			MethodInfo[] ms = candidates(type, name);
			if (ms.Length == 0) return null;
			int want = arg != null ? 1 : 0;
			foreach (MethodInfo m in ms) if (m.GetParameters().Length == want) return m;
			return ms[0];
		}

		static MethodInfo lifeMethod(Type type, string name)
		{
			foreach (MethodInfo m in candidates(type, name)) if (m.GetParameters().Length == 0) return m;
			return null;
		}

		static Messages messagesOf(Type type)
		{
			Messages m;
			if (s_messages.TryGetValue(type, out m)) return m;
			m = new Messages {
				Awake = lifeMethod(type, "Awake"),
				OnEnable = lifeMethod(type, "OnEnable"),
				OnDisable = lifeMethod(type, "OnDisable"),
				Start = lifeMethod(type, "Start"),
				Update = lifeMethod(type, "Update"),
				LateUpdate = lifeMethod(type, "LateUpdate"),
				FixedUpdate = lifeMethod(type, "FixedUpdate"),
				OnDestroy = lifeMethod(type, "OnDestroy"),
			};
			s_messages[type] = m;
			return m;
		}

		// calls a script method; a returned IEnumerator runs as a coroutine; exceptions are printed
		static void invoke(Component c, MethodInfo m, object[] args)
		{
			if (m == null) return;
			try {
				object r = m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, args, null);
				if (r is IEnumerator && c is MonoBehaviour) ((MonoBehaviour)c).StartCoroutine((IEnumerator)r);
			} catch (Exception e) {
				printError(e);
			}
		}

		internal static void callMessage(Component c, string name) { invoke(c, lifeMethod(c.GetType(), name), null); }

		// SendMessage on one object: every MonoBehaviour with that method; false when none has it
		internal static bool sendMessage(GameObject go, string name, object arg)
		{
			if (go.m_destroyed || !go.activeInHierarchy) return false;
			bool found = false;
			foreach (Component c in go.m_components.ToArray()) {
				if (!(c is MonoBehaviour) || c.m_destroyed) continue;
				MethodInfo m = findMessage(c.GetType(), name, arg);
				if (m == null) continue;
				found = true;
				invoke(c, m, m.GetParameters().Length == 1 ? new object[] { arg } : null);
			}
			return found;
		}

		#endregion

		#region life cycle

		static bool isEnabled(Component c) { return !(c is Behaviour) || ((Behaviour)c).m_enabled; }

		// Awake, then OnEnable when enabled and still active
		internal static void awaken(Component c)
		{
			if (c.m_awoken || c.m_destroyed) return;
			c.m_awoken = true;
			Messages m = messagesOf(c.GetType());
			invoke(c, m.Awake, null);
			if (!c.m_destroyed && isEnabled(c) && c.m_gameObject.activeInHierarchy) invoke(c, m.OnEnable, null);
		}

		// the components of an active object that were never awake
		static void awakeObject(GameObject go)
		{
			foreach (Component c in go.m_components.ToArray()) {
				if (!go.activeInHierarchy) return;
				awaken(c);
			}
		}

		internal static void awakeTree(GameObject go)
		{
			if (go.m_destroyed || !go.activeInHierarchy) return;
			awakeObject(go);
			foreach (Transform child in go.transform.m_children.ToArray()) awakeTree(child.gameObject);
		}

		static void becameActive(GameObject go)
		{
			foreach (Component c in go.m_components.ToArray()) {
				if (go.m_destroyed || !go.activeInHierarchy) return;
				if (c.m_destroyed) continue;
				if (!c.m_awoken) {
					if (s_deferAwake == 0) awaken(c);
				} else if (isEnabled(c)) {
					invoke(c, messagesOf(c.GetType()).OnEnable, null);
				}
			}
		}

		static void becameInactive(GameObject go)
		{
			foreach (Component c in go.m_components.ToArray()) {
				if (c is MonoBehaviour) stopCoroutines((MonoBehaviour)c, co => true);
				if (c.m_awoken && !c.m_destroyed && isEnabled(c)) invoke(c, messagesOf(c.GetType()).OnDisable, null);
			}
		}

		static void collectTree(GameObject go, List<GameObject> list)
		{
			list.Add(go);
			foreach (Transform child in go.transform.m_children) collectTree(child.gameObject, list);
		}

		// runs a change of activeSelf or parent, then OnEnable/OnDisable (and first Awake) where activeInHierarchy changed
		internal static void changeHierarchy(GameObject root, Action change)
		{
			List<GameObject> tree = new List<GameObject>();
			collectTree(root, tree);
			bool[] before = new bool[tree.Count];
			for (int i = 0; i < tree.Count; i++) before[i] = tree[i].activeInHierarchy;
			change();
			if (root.m_isAsset || root.m_destroyed) return;
			for (int i = 0; i < tree.Count; i++) {
				GameObject go = tree[i];
				if (go.m_destroyed) continue;
				bool now = go.activeInHierarchy;
				if (now == before[i]) continue;
				if (now) becameActive(go);
				else becameInactive(go);
			}
		}

		static bool canRun(Component c)
		{
			return !c.m_destroyed && c.m_started && isEnabled(c) && c.m_gameObject.activeInHierarchy;
		}

		static void runStarts()
		{
			bool any = true;
			while (any) {
				any = false;
				foreach (Component c in s_components.ToArray()) {
					if (c.m_started || !c.m_awoken || c.m_destroyed || !isEnabled(c) || !c.m_gameObject.activeInHierarchy) continue;
					c.m_started = true;
					any = true;
					invoke(c, messagesOf(c.GetType()).Start, null);
				}
			}
		}

		static void runPass(Func<Messages, MethodInfo> pick)
		{
			foreach (Component c in s_components.ToArray()) {
				if (!canRun(c)) continue;
				MethodInfo m = pick(messagesOf(c.GetType()));
				if (m != null) invoke(c, m, null);
			}
		}

		#endregion

		#region destroy

		internal static void queueDestroy(Object obj, float delay)
		{
			s_destroyQueue.Add(new KeyValuePair<Object, double>(obj, Time.s_time + delay));
		}

		static void processDestroys()
		{
			for (int i = 0; i < s_destroyQueue.Count;) {
				KeyValuePair<Object, double> d = s_destroyQueue[i];
				if (d.Value <= Time.s_time + Epsilon) {
					s_destroyQueue.RemoveAt(i);
					destroyNow(d.Key);
				} else {
					i++;
				}
			}
			purge();
		}

		internal static void destroyNow(Object obj)
		{
			if (obj.m_destroyed) return;
			if (obj is GameObject) {
				GameObject go = (GameObject)obj;
				destroyTree(go, go.activeInHierarchy);
				Transform p = go.transform.m_parent;
				if ((object)p != null) p.m_children.Remove(go.transform);
			} else if (obj is Component) {
				Component c = (Component)obj;
				// Destroying a Transform is skipped silently in this stub, unlike Unity, which
				// logs an error telling the caller to destroy the GameObject instead.
				if (c is Transform) return;
				destroyComponent(c, c.m_gameObject.activeInHierarchy);
				c.m_gameObject.m_components.Remove(c);
			} else {
				obj.m_destroyed = true;
			}
		}

		static void destroyTree(GameObject go, bool active)
		{
			foreach (Transform child in go.transform.m_children.ToArray()) {
				destroyTree(child.gameObject, active && child.gameObject.m_activeSelf);
			}
			foreach (Component c in go.m_components.ToArray()) destroyComponent(c, active);
			go.m_destroyed = true;
		}

		// OnDisable and OnDestroy (for components that were awake), coroutines stop
		static void destroyComponent(Component c, bool active)
		{
			if (c.m_destroyed) return;
			if (c is MonoBehaviour) stopCoroutines((MonoBehaviour)c, co => true);
			if (c.m_awoken && !c.m_gameObject.m_isAsset) {
				Messages m = messagesOf(c.GetType());
				if (active && isEnabled(c)) invoke(c, m.OnDisable, null);
				invoke(c, m.OnDestroy, null);
			}
			c.m_destroyed = true;
		}

		internal static void purge()
		{
			s_objects.RemoveAll(go => go.m_destroyed);
			s_components.RemoveAll(c => c.m_destroyed);
			s_assets.RemoveAll(go => go.m_destroyed);
		}

		#endregion

		#region coroutines

		internal static Coroutine startCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null) return null;
			if (owner.m_destroyed || !owner.m_gameObject.activeInHierarchy) {
				Print("error: Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine { m_owner = owner, m_routine = routine, m_methodName = methodName };
			s_coroutines.Add(co);
			step(co);
			return co;
		}

		internal static void stopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
		{
			foreach (Coroutine co in s_coroutines) {
				if (ReferenceEquals(co.m_owner, owner) && match(co)) co.m_done = true;
			}
		}

		static bool alive(Coroutine co)
		{
			return !co.m_owner.m_destroyed && co.m_owner.m_gameObject.activeInHierarchy;
		}

		// one MoveNext, then what it waits for: null -> next frame, WaitForSeconds -> scaled time, IEnumerator/Coroutine -> its end
		static void step(Coroutine co)
		{
			if (co.m_done) return;
			bool more;
			try {
				more = co.m_routine.MoveNext();
			} catch (Exception e) {
				printError(e);
				more = false;
			}
			if (co.m_done) return;
			if (!more) {
				finish(co);
				return;
			}
			object y = co.m_routine.Current;
			co.m_waitFor = null;
			// Any yielded value other than WaitForSeconds, Coroutine or IEnumerator resumes on the
			// next frame after Update, so this stub gives WaitForEndOfFrame or WaitForFixedUpdate
			// none of the end-of-frame or after-fixed-step timing that Unity gives them.
			co.m_resumeFrame = Time.frameCount + 1;
			co.m_resumeTime = 0;
			if (y is WaitForSeconds) {
				co.m_resumeTime = Time.s_time + ((WaitForSeconds)y).m_seconds;
			} else if (y is Coroutine) {
				if (!((Coroutine)y).m_done) co.m_waitFor = (Coroutine)y;
			} else if (y is IEnumerator) {
				Coroutine child = startCoroutine(co.m_owner, (IEnumerator)y, null);
				if (child != null && !child.m_done) co.m_waitFor = child;
			}
		}

		// a coroutine that waited for this one goes on at once
		static void finish(Coroutine co)
		{
			co.m_done = true;
			foreach (Coroutine w in s_coroutines.ToArray()) {
				if (!ReferenceEquals(w.m_waitFor, co) || w.m_done) continue;
				w.m_waitFor = null;
				if (alive(w)) step(w);
			}
		}

		static void stepCoroutines()
		{
			foreach (Coroutine co in s_coroutines.ToArray()) {
				if (co.m_done) continue;
				if (!alive(co)) {
					co.m_done = true;
					continue;
				}
				if (co.m_waitFor != null) {
					if (!co.m_waitFor.m_done) continue;
				} else if (Time.frameCount < co.m_resumeFrame || Time.s_time + Epsilon < co.m_resumeTime) {
					continue;
				}
				step(co);
			}
			s_coroutines.RemoveAll(co => co.m_done);
		}

		#endregion
	}
}
