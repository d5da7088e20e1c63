// The player's share of the engine's work: it builds each scene's objects as a scene file would,
// declares the scene's buttons, runs the frames, feeds the pointer and keys, and prints the screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
	/// <summary>A button of a scene: pressable while its panel is active (or always, without one).</summary>
	public class SceneButton
	{
		public string Name;
		public GameObject Panel;
		/// <summary>
		/// An extra condition, checked on every Pressable test. Null means no condition.
		/// </summary>
		public Func<bool> When;
		/// <summary>
		/// On a press, every entry gets SendMessage in list order.
		/// </summary>
		public List<(GameObject target, string method, object arg)> Sends = new List<(GameObject, string, object)>();
		/// <summary>
		/// Both tests must hold: the panel is absent or active in the hierarchy, and When is absent
		/// or returns true.
		/// </summary>
		public bool Pressable => (Panel == null || Panel.activeInHierarchy) && (When == null || When());
	}

	public static class Host
	{
		/// <summary>
		/// These lists are shared by every scene builder. Only the wrapper made by Scene clears
		/// them.
		/// </summary>
		public static readonly List<SceneButton> Buttons = new List<SceneButton>();
		public static readonly List<(string name, GameObject go)> Panels = new List<(string, GameObject)>();
		/// <summary>Scene-specific parts of the screen (board, goals, map markers).</summary>
		public static readonly List<Func<string>> Screens = new List<Func<string>>();

		/// <summary>Registers a scene builder: buttons, panels and screens start empty for each build.</summary>
		public static void Scene(string name, Action build) => Engine.Scenes.Add((name, () =>
		{
			// The lists are cleared inside the wrapper, so registering a scene leaves the current
			// lists alone.
			Buttons.Clear(); Panels.Clear(); Screens.Clear();
			build();
		}));

		public static GameObject Obj(string name, Transform parent = null, bool active = true, Vector3? position = null)
		{
			GameObject go = new GameObject(name);
			// SetParent with false keeps the local values, so a new child sits at its parent's
			// origin. A position given afterwards is a world position.
			if (parent != null) go.transform.SetParent(parent, false);
			if (position.HasValue) go.transform.position = position.Value;
			// SetActive comes last, so with active false any component added after the return goes
			// onto an inactive object.
			go.SetActive(active);
			return go;
		}

		/// <summary>The scene's camera, tagged MainCamera.</summary>
		public static Camera MainCamera()
		{
			// At z = -10 the camera sits in front of objects at z = 0.
			GameObject cam = Obj("Main Camera", position: new Vector3(0, 0, -10));
			cam.tag = "MainCamera";
			return cam.AddComponent<Camera>();
		}

		public static T Add<T>(string name, Transform parent = null, bool active = true) where T : Component => Obj(name, parent, active).AddComponent<T>();

		/// <summary>A menu or panel: starts inactive; its Animator's "state" = 1 hides it through AutoHide.</summary>
		public static GameObject Panel(string name, Transform parent = null, bool active = false, bool autoHide = false)
		{
			// Blank gives the panel the Animator that the autoHide event below needs.
			GameObject go = Blank(name, parent, active);
			if (autoHide)
			{
				go.AddComponent<AutoDisablemenu>();
				go.GetComponent<Animator>().AddEvent("state", 1, 0.3f, "AutoHide");
			}
			// Names may repeat in Panels. Show removes repeats with Distinct.
			Panels.Add((name, go));
			return go;
		}

		static GameObject Blank(string name, Transform parent, bool active)
		{
			GameObject go = Obj(name, parent, active);
			go.AddComponent<Animator>();
			go.AddComponent<SpriteRenderer>();
			go.AddComponent<Image>();
			return go;
		}

		public static SceneButton Button(string name, GameObject panel, Component target, string method, object arg = null)
		{
			SceneButton b = new SceneButton { Name = name, Panel = panel };
			// SendMessage goes to the target's GameObject, so every component on that object that
			// has the method receives the call, not only the target.
			b.Sends.Add((target.gameObject, method, arg));
			Buttons.Add(b);
			return b;
		}

		/// <summary>
		/// Gives every null public field of an engine type a fresh blank object, as the scene file
		/// would: game objects start inactive (menus), components and sprites are plain.
		/// </summary>
		public static T Fill<T>(T c, bool panels = true) where T : Component
		{
			// Only public instance fields are filled. Private fields are left as they are.
			foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
			{
				Type t = f.FieldType;
				// Array fields are handled only when the array already exists and its element type
				// comes from Engine's assembly. A null array is left null.
				if (t.IsArray && t.GetElementType().Assembly == typeof(Engine).Assembly && f.GetValue(c) is Array a)
				{
					for (int i = 0; i < a.Length; i++)
						if (a.GetValue(i) == null || (a.GetValue(i) is UnityEngine.Object o && !o))
							a.SetValue(Make(t.GetElementType(), f.Name + i, c.transform, panels), i);
				}
				else if (!t.IsArray && f.GetValue(c) == null || (f.GetValue(c) is UnityEngine.Object o && !o))
				{
					object v = Make(t, f.Name, c.transform, panels);
					// Make returns null for a type it cannot build, and the field is then left
					// unchanged.
					if (v != null) f.SetValue(c, v);
				}
			}
			return c;
		}

		static object Make(Type t, string name, Transform parent, bool panels)
		{
			if (t == typeof(GameObject))
			{
				GameObject go = Blank(name, parent, false);
				// GameObject fields become inactive blanks. With panels false, they stay off the
				// panels line.
				if (panels) Panels.Add((name, go));
				return go;
			}
			if (t == typeof(Sprite)) return new Sprite(name);
			if (t == typeof(Transform) || t == typeof(RectTransform)) return Obj(name, parent).transform;
			if (t == typeof(UnityEngine.UI.Button))
			{
				GameObject button = Obj(name, parent);
				button.AddComponent<Image>();
				return button.AddComponent(t);
			}
			// Any other concrete component type from Engine's assembly gets its own active object.
			// Other types give null.
			if (typeof(Component).IsAssignableFrom(t) && t.Assembly == typeof(Engine).Assembly && !t.IsAbstract)
				return Obj(name, parent).AddComponent(t);
			return null;
		}

		// --- frames and input ---

		public static void Frames(int n)
		{
			// Stops early once a quit is requested, so fewer than n frames may run.
			for (int i = 0; i < n && !Engine.QuitRequested; i++) Engine.Frame();
		}
		/// <summary>
		/// Counts 60 frames per second. The small subtraction keeps float noise from adding a
		/// frame: 0.5 s gives ceil(29.999999) = 30 frames, not 31.
		/// </summary>
		public static void Wait(float seconds) => Frames((int)Math.Ceiling(seconds * 60 - 1e-6));

		/// <summary>
		/// With no main camera, world coordinates are passed through as screen coordinates.
		/// </summary>
		static Vector2 ToScreen(Vector2 world) => Camera.main != null ? (Vector2)Camera.main.WorldToScreenPoint(world) : world;

		/// <summary>
		/// Pointer down for one frame, then up for one frame, so the tap takes two frames.
		/// </summary>
		public static void Tap(Vector2 world)
		{
			Input.SetPointer(ToScreen(world), true);
			Frames(1);
			Input.SetPointer(ToScreen(world), false);
			Frames(1);
		}

		/// <summary>
		/// Takes steps + 2 frames: the press, one frame per step ending exactly at the target, then
		/// the release.
		/// </summary>
		public static void Drag(Vector2 from, Vector2 to, int steps = 12)
		{
			Input.SetPointer(ToScreen(from), true);
			Frames(1);
			for (int i = 1; i <= steps; i++)
			{
				Input.SetPointer(ToScreen(Vector2.Lerp(from, to, i / (float)steps)), true);
				Frames(1);
			}
			Input.SetPointer(ToScreen(to), false);
			Frames(1);
		}

		/// <summary>Two fingers about a point, their distance going from one value to another (world units).</summary>
		public static void Pinch(Vector2 center, float from, float to, int steps = 12)
		{
			// Finger 0 sits d/2 left of the centre and finger 1 sits d/2 right of it.
			// deltaPosition is the screen move from the previous distance to this one.
			Touch Finger(int id, float d, TouchPhase phase, float last) => new Touch
			{
				fingerId = id, phase = phase, deltaTime = Time.deltaTime,
				position = ToScreen(center + new Vector2((id == 0 ? -d : d) / 2, 0)),
				deltaPosition = ToScreen(center + new Vector2((id == 0 ? -d : d) / 2, 0)) - ToScreen(center + new Vector2((id == 0 ? -last : last) / 2, 0))
			};
			// The list is rebuilt every frame so only the two fingers are present. The final clear
			// lifts both fingers without an Ended phase.
			Input.touches.Clear();
			Input.touches.Add(Finger(0, from, TouchPhase.Began, from)); Input.touches.Add(Finger(1, from, TouchPhase.Began, from));
			Frames(1);
			for (int i = 1; i <= steps; i++)
			{
				// For example, from 2 to 4 in 2 steps: step 1 gives d = 3 and last = 2, step 2
				// gives d = 4 and last = 3.
				float d = from + (to - from) * i / steps, last = from + (to - from) * (i - 1) / steps;
				Input.touches.Clear();
				Input.touches.Add(Finger(0, d, TouchPhase.Moved, last)); Input.touches.Add(Finger(1, d, TouchPhase.Moved, last));
				Frames(1);
			}
			Input.touches.Clear();
			Frames(1);
		}

		public static void Key(KeyCode key)
		{
			Input.PressKey(key);
			Frames(1);
		}

		/// <summary>Presses a button of the scene: its click reaches each target by SendMessage.</summary>
		public static string Press(string name)
		{
			// Several buttons may share a name. The first pressable one wins, so the active panel
			// chooses between them.
			SceneButton b = Buttons.FirstOrDefault(x => x.Name == name && x.Pressable);
			if (b == null)
				return Buttons.Any(x => x.Name == name) ? "button " + name + " is not on screen" : "no button " + name;
			foreach (var s in b.Sends)
				if (s.target) s.target.SendMessage(s.method, s.arg);
			Frames(1);
			return null;
		}

		// --- the screen ---

		public static string Show()
		{
			StringBuilder sb = new StringBuilder();
			// A negative scene index prints "?" instead of a name.
			sb.AppendLine("== " + (Engine.CurrentScene >= 0 ? Engine.Scenes[Engine.CurrentScene].name : "?") + " (scene " + Engine.CurrentScene + ") ==");
			// Lists panels that still exist and are active in the hierarchy, each name once.
			sb.AppendLine("panels: " + string.Join(", ", Panels.Where(p => p.go && p.go.activeInHierarchy).Select(p => p.name).Distinct()));
			// Without the includeInactive argument, GetComponentsInChildren skips inactive
			// objects, so hidden texts are not listed.
			var texts = Engine.Roots().SelectMany(g => g.GetComponentsInChildren<Text>()).Where(t => t.enabled && !string.IsNullOrEmpty(t.text))
				.Select(t => t.name + "=" + t.text).ToList();
			if (texts.Count > 0) sb.AppendLine("texts: " + string.Join("; ", texts));
			GameManager2 gm2 = Engine.Roots().Select(g => g.GetComponentInChildren<GameManager2>()).FirstOrDefault(x => x != null);
			if (gm2 != null)
				sb.AppendLine("coins: " + gm2.Coin + (gm2.map ? "" : "  boosters: horizontal " + gm2.BoostHorizontal + ", vertical " + gm2.BoostVertical +
					", bomb " + gm2.BoostBom + ", colour " + gm2.BoostColor + ", pin " + gm2.Pin + ", hammer " + gm2.Hammer));
			// Each scene's own lines are added in the order the builder registered them.
			foreach (Func<string> screen in Screens) sb.Append(screen());
			sb.AppendLine("buttons: " + string.Join(", ", Buttons.Where(b => b.Pressable).Select(b => b.Name).Distinct()));
			return sb.ToString();
		}

		/// <summary>
		/// Invariant culture makes "1.5" parse the same under any locale.
		/// </summary>
		public static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);
	}
}
