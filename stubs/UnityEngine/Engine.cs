// Stand-in for the game engine's (Unity's) player loop: scene membership, the lifecycle
// messages, the frame, coroutines, timed events, destroys and scene loads. The host (player/)
// registers the scene builders and drives the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>
		/// FixedUpdate is sent exactly once per frame here, before Update, unlike Unity, which runs
		/// it on its own fixed timestep zero or more times per frame; LateUpdate is never sent,
		/// though Unity sends it after Update.
		/// </summary>
		public const float FrameTime = 1f / 60f;
		internal static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Object> destroys = new List<Object>();
		static readonly List<(double due, GameObject go, Action action)> timers = new List<(double, GameObject, Action)>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static int pendingLoad = -1;

		/// <summary>Objects made while this is set are templates (prefabs): never in a scene.</summary>
		public static bool MakingPrefabs;
		public static bool Building { get; private set; }
		public static long frameCount;
		public static double time, unscaledTime;
		/// <summary>The scenes of the build, by index: a name and the builder that fills it.</summary>
		public static readonly List<(string name, Action build)> Scenes = new List<(string, Action)>();
		public static int CurrentScene = -1;
		public static bool QuitRequested;
		/// <summary>Every line the game or a stand-in printed, and every error a script raised.</summary>
		public static readonly List<string> Output = new List<string>();
		public static readonly List<string> Errors = new List<string>();
		public static bool Echo;

		public static void Print(string line)
		{
			Output.Add(line);
			if (Echo) Console.WriteLine(line);
		}

		internal static void Error(Exception e)
		{
			while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
			// Only the first stack frame is kept, where Unity logs the whole trace.
			string line = "error: " + e.GetType().Name + ": " + e.Message + " " + e.StackTrace?.Split('\n').FirstOrDefault()?.Trim();
			Errors.Add(line);
			Print(line);
		}

		/// <summary>Forgets every scene object, pending load and printed line: a fresh start.</summary>
		public static void Reset()
		{
			foreach (GameObject g in objects.ToArray()) g.destroyed = true;
			objects.Clear(); destroys.Clear(); timers.Clear(); Output.Clear(); Errors.Clear();
			pendingLoad = -1; CurrentScene = -1; frameCount = 0; time = unscaledTime = 0; QuitRequested = false;
			Time.timeScale = 1f;
		}

		internal static List<GameObject> Live() => objects.Where(g => g.activeInHierarchy).ToList();
		public static IEnumerable<GameObject> Roots() => objects.Where(g => !g.destroyed && g.transform.parent == null).ToList();
		internal static IEnumerable<GameObject> Tree(GameObject g)
		{
			yield return g;
			foreach (Transform c in g.transform.children.ToArray())
				foreach (GameObject d in Tree(c.gameObject)) yield return d;
		}
		static IEnumerable<GameObject> ActiveTree(GameObject g)
		{
			if (!g.active) yield break;
			yield return g;
			foreach (Transform c in g.transform.children.ToArray())
				foreach (GameObject d in ActiveTree(c.gameObject)) yield return d;
		}

		internal static T Create<T>(Type t) where T : class
		{
			if (t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
				return (T)Activator.CreateInstance(t, true);
			// A class with only constructors that take arguments: the engine makes it without one.
			object o = RuntimeHelpers.GetUninitializedObject(t);
			Type b = t.BaseType;
			while (b.GetConstructor(Type.EmptyTypes) == null) b = b.BaseType;
			b.GetConstructor(Type.EmptyTypes).Invoke(o, null);
			return (T)o;
		}

		internal static MethodInfo Method(Type t, string name)
		{
			if (methods.TryGetValue((t, name), out MethodInfo m)) return m;
			for (Type b = t; b != null && m == null && b != typeof(MonoBehaviour); b = b.BaseType)
				m = b.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(x => x.Name == name && x.GetParameters().Length <= 1).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
			return methods[(t, name)] = m;
		}

		internal static void Call(MonoBehaviour b, string name, object value = null)
		{
			try { b.Invoke(name, value); }
			catch (Exception e) { Error(e); }
		}

		// Awake once, then OnEnable: for a component whose object has become active.
		internal static void Wake(Component c)
		{
			if (c.destroyed) return;
			if (c is MonoBehaviour m)
			{
				if (!m.awoken) { m.awoken = true; Call(m, "Awake"); }
				if (m.enabled && m.gameObject.activeInHierarchy && !m.destroyed) Call(m, "OnEnable");
			}
			else if (!(c is Behaviour b) || b.enabled) c.EngineEnable();
		}
		internal static void Enable(Behaviour b)
		{
			if (b is MonoBehaviour m) { if (!m.awoken) Wake(m); else Call(m, "OnEnable"); }
			else b.EngineEnable();
		}
		internal static void Disable(Behaviour b)
		{
			if (b is MonoBehaviour m) { if (m.awoken) Call(m, "OnDisable"); }
			else b.EngineDisable();
		}
		// OnDisable and the end of its coroutines: for a component whose object stops being active.
		static void Sleep(Component c)
		{
			if (c is MonoBehaviour m) { m.StopAllCoroutines(); if (m.enabled) Disable(m); }
			else if (!(c is Behaviour b) || b.enabled) c.EngineDisable();
		}
		static void Sleep(GameObject g)
		{
			foreach (Component c in g.components.ToArray()) Sleep(c);
		}

		internal static void ActiveChanged(GameObject g, bool nowActive)
		{
			if (Building || g.prefab) return;
			foreach (GameObject n in ActiveTree(g).ToList())
				if (!nowActive) Sleep(n);
				else if (n.activeInHierarchy)
					foreach (Component c in n.components.ToArray()) Wake(c);
		}

		internal static void Destroy(Object obj, float t)
		{
			if (ReferenceEquals(obj, null)) return;
			if (t > 0) After(t, null, () => Destroy(obj, 0));
			else if (!destroys.Contains(obj)) destroys.Add(obj);
		}

		static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			if (obj is GameObject g)
			{
				List<GameObject> tree = Tree(g).ToList();
				foreach (GameObject n in tree.Where(n => n.activeInHierarchy).ToList()) Sleep(n);
				foreach (GameObject n in tree)
				{
					foreach (Component c in n.components)
					{
						if (c is MonoBehaviour m && m.awoken) Call(m, "OnDestroy");
						c.destroyed = true;
					}
					n.destroyed = true;
					objects.Remove(n);
				}
				g.transform.parentT?.children.Remove(g.transform);
			}
			else if (obj is Component c && !(c is Transform))
			{
				if (c.gameObject.activeInHierarchy) Sleep(c);
				if (c is MonoBehaviour mb && mb.awoken) Call(mb, "OnDestroy");
				c.destroyed = true;
				c.gameObject.components.Remove(c);
			}
			else obj.destroyed = true;
		}

		// Instantiate: clones the object with its children and components, as the engine does.
		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject src = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			bool wasMaking = MakingPrefabs;
			MakingPrefabs = false;
			GameObject root = CloneTree(src, null, map);
			MakingPrefabs = wasMaking;
			foreach (var pair in map.ToList())
				if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
			root.transform.position = position ?? src.transform.position;
			root.transform.rotation = rotation ?? src.transform.rotation;
			if (root.activeInHierarchy) ActiveChanged(root, true);
			return (Object)map[original];
		}

		static GameObject CloneTree(GameObject g, Transform parent, Dictionary<object, object> map)
		{
			GameObject c = new GameObject(parent == null ? g.name + "(Clone)" : g.name) { tag = g.tag, layer = g.layer, active = g.active };
			map[g] = c; map[g.transform] = c.transform;
			c.transform.localPosition = g.transform.localPosition;
			c.transform.localRotation = g.transform.localRotation;
			c.transform.localScale = g.transform.localScale;
			if (parent != null) c.transform.SetParent(parent, false);
			foreach (Component comp in g.components)
			{
				if (comp is Transform) continue;
				Component n = Create<Component>(comp.GetType());
				n.gameObject = c; n.name = c.name;
				c.components.Add(n);
				map[comp] = n;
			}
			foreach (Transform child in g.transform.children) CloneTree(child.gameObject, c.transform, map);
			return c;
		}

		static readonly Type[] baseTypes = { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform), typeof(RectTransform) };
		static bool EngineType(Type t) => t.Assembly == typeof(Engine).Assembly;

		static void CopyFields(Component from, Component to, Dictionary<object, object> map)
		{
			for (Type t = from.GetType(); t != null && !baseTypes.Contains(t); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					bool engine = EngineType(t);
					if (!engine && (f.IsNotSerialized || f.IsInitOnly || (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) || !Serializable(f.FieldType))) continue;
					f.SetValue(to, CopyValue(f.GetValue(from), map, engine));
				}
			to.Cloned();
		}

		static bool Serializable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return Serializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
			return t.IsClass && t.IsSerializable && !typeof(Delegate).IsAssignableFrom(t);
		}

		static object CopyValue(object v, Dictionary<object, object> map, bool engine)
		{
			switch (v)
			{
				case null: return null;
				case Object o: return map.TryGetValue(o, out object m) ? m : o;
				case string _: return v;
				case Array a:
					Array na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
					for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map, engine), i);
					return na;
				case IList l when v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>):
					IList nl = (IList)Activator.CreateInstance(v.GetType());
					foreach (object e in l) nl.Add(CopyValue(e, map, engine));
					return nl;
			}
			Type t = v.GetType();
			if (engine || t.IsValueType || !t.IsSerializable) return v;
			object copy = Create<object>(t);
			// Nested serializable classes get only their public fields copied, unlike Unity's
			// serializer, which also copies their fields marked SerializeField.
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public))
				f.SetValue(copy, CopyValue(f.GetValue(v), map, false));
			return copy;
		}

		// Runs a coroutine up to its next yield and records what it waits for.
		internal static void Step(Coroutine c)
		{
			if (c.done) return;
			bool more;
			try { more = c.routine.MoveNext(); }
			catch (Exception e) { Error(e); more = false; }
			if (!more || c.done) { Stop(c); return; }
			object y = c.routine.Current;
			// Only WaitForSeconds, a Coroutine and an IEnumerator are told apart; any other
			// yielded value, null included, resumes on the next frame, whereas Unity gives some
			// other yield instructions their own timing.
			c.waiting = null; c.until = -1; c.frame = frameCount + 1;
			if (y is WaitForSeconds w) c.until = time + w.seconds;
			else if (y is Coroutine co) c.waiting = co;
			else if (y is IEnumerator e) c.waiting = c.owner.StartCoroutine(e);
		}
		static bool Ready(Coroutine c) => c.waiting != null ? c.waiting.done : c.until >= 0 ? time >= c.until - 1e-6 : frameCount >= c.frame;
		internal static void Stop(Coroutine c)
		{
			c.done = true;
			c.owner.coroutines.Remove(c);
		}

		/// <summary>Runs an action after some seconds of scaled time, if its object is still active then.</summary>
		public static void After(float seconds, GameObject go, Action action) => timers.Add((time + seconds, go, action));

		/// <summary>One frame: Start where due, FixedUpdate, Update, coroutines, timed events, destroys, a scene load.</summary>
		public static void Frame()
		{
			frameCount++;
			time += Time.deltaTime;
			unscaledTime += FrameTime;
			List<MonoBehaviour> all = Live().SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();
			foreach (MonoBehaviour b in all)
				if (!b.started && b.awoken && b.isActiveAndEnabled && !b.destroyed) { b.started = true; Call(b, "Start"); }
			foreach (string message in new[] { "FixedUpdate", "Update" })
				foreach (MonoBehaviour b in all)
					if (b.started && b.isActiveAndEnabled && !b.destroyed) Call(b, message);
			foreach (Coroutine c in objects.ToList().SelectMany(g => g.components).OfType<MonoBehaviour>().SelectMany(b => b.coroutines).ToList())
				if (!c.done && Ready(c)) Step(c);
			foreach (var timer in timers.Where(t => time >= t.due - 1e-6).ToList())
			{
				timers.Remove(timer);
				if (ReferenceEquals(timer.go, null) || timer.go.activeInHierarchy)
					try { timer.action(); } catch (Exception e) { Error(e); }
			}
			while (destroys.Count > 0)
			{
				Object o = destroys[0];
				destroys.RemoveAt(0);
				DestroyNow(o);
			}
			Input.EndFrame();
			if (pendingLoad >= 0) { int s = pendingLoad; pendingLoad = -1; Load(s); }
		}

		internal static void RequestLoad(int index) => pendingLoad = index;
		internal static int SceneIndex(string name) => Scenes.FindIndex(s => s.name == name);

		/// <summary>Destroys every object not kept across loads, then builds the scene and wakes it.</summary>
		public static void Load(int index)
		{
			foreach (GameObject g in Roots().Where(g => !g.keep).ToList()) DestroyNow(g);
			destroys.Clear();
			CurrentScene = index;
			int before = objects.Count;
			Building = true;
			try { Scenes[index].build(); }
			finally { Building = false; }
			foreach (GameObject g in objects.Skip(before).ToList())
				if (g.activeInHierarchy)
					foreach (Component c in g.components.ToArray())
						if (!(c is MonoBehaviour m) || !m.awoken) Wake(c);
		}
	}
}
