// Stand-in for the game engine's (Unity's) runtime services: Time, Input, Screen, Camera, 2D
// ray hits and colliders, Animator (with the clip events the host attaches), audio, particles,
// renderers, sprites, PlayerPrefs, Resources, Application, Debug, JsonUtility, WWW and the
// attributes. Plain: no drawing, no physics simulation, no sound.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public Type type;
		public RequireComponent(Type type) { this.type = type; }
	}

	public static class Time
	{
		public static float timeScale = 1f;
		/// <summary>
		/// A fixed 1/60 second scaled by timeScale, not the measured frame time as in Unity;
		/// smoothDeltaTime is the same value, and realtimeSinceStartup adds 1/60 per frame rather
		/// than counting wall-clock time.
		/// </summary>
		public static float deltaTime => Engine.FrameTime * timeScale;
		public static float smoothDeltaTime => deltaTime;
		public static float realtimeSinceStartup => (float)Engine.unscaledTime;
	}

	public static class Debug
	{
		public static void Log(object message) => Engine.Print("log: " + message);
	}

	public enum KeyCode { None, Escape }
	public enum TouchPhase { Began, Moved, Stationary, Ended }
	public struct Touch
	{
		public int fingerId;
		public TouchPhase phase;
		public Vector2 position, deltaPosition;
		public float deltaTime;
	}

	/// <summary>Input as the host feeds it, frame by frame: a pointer that a phone also reports as a touch.</summary>
	public static class Input
	{
		static bool held, wasHeld;
		static Vector2 lastPointer;
		static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		/// <summary>Extra touches the host sets for a frame (a pinch); when empty the pointer is the touch.</summary>
		public static readonly List<Touch> touches = new List<Touch>();
		public static Vector3 mousePosition;

		/// <summary>The host's pointer for the coming frame: screen pixels and whether the button is held.</summary>
		public static void SetPointer(Vector2 position, bool pressed)
		{
			lastPointer = mousePosition;
			mousePosition = position;
			held = pressed;
		}
		public static void PressKey(KeyCode key) => keys.Add(key);
		internal static void EndFrame() { wasHeld = held; keys.Clear(); }

		public static bool GetMouseButtonDown(int button) => button == 0 && held && !wasHeld;
		public static bool GetMouseButton(int button) => button == 0 && held;
		public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
		public static int touchCount => touches.Count > 0 ? touches.Count : held || wasHeld ? 1 : 0;
		public static Touch GetTouch(int index)
		{
			if (touches.Count > 0) return touches[index];
			TouchPhase phase = !wasHeld ? TouchPhase.Began : !held ? TouchPhase.Ended : (Vector2)mousePosition != lastPointer ? TouchPhase.Moved : TouchPhase.Stationary;
			return new Touch { phase = phase, position = mousePosition, deltaPosition = wasHeld ? (Vector2)mousePosition - lastPointer : Vector2.zero, deltaTime = Time.deltaTime };
		}
	}

	public static class Screen
	{
		public static int width = 1080, height = 1920;
		public static void SetResolution(int width, int height, bool fullscreen) { Screen.width = width; Screen.height = height; }
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
		public float aspect => (float)Screen.width / Screen.height;
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			float unit = 2f * orthographicSize / Screen.height;
			Vector3 c = transform.position;
			// Assumes an orthographic camera with no rotation: rotation and perspective are
			// ignored, unlike Unity, which applies the camera's full projection.
			return new Vector3(c.x + (p.x - Screen.width / 2f) * unit, c.y + (p.y - Screen.height / 2f) * unit, c.z + p.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 w)
		{
			float unit = 2f * orthographicSize / Screen.height;
			Vector3 c = transform.position;
			return new Vector3((w.x - c.x) / unit + Screen.width / 2f, (w.y - c.y) / unit + Screen.height / 2f, w.z - c.z);
		}
		public Ray ScreenPointToRay(Vector3 p) => new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0)), Vector3.forward);
	}

	public struct LayerMask
	{
		public int value;
		public static implicit operator int(LayerMask m) => m.value;
		public static implicit operator LayerMask(int v) => new LayerMask { value = v };
	}

	public class Collider2D : Behaviour
	{
		public Vector2 offset;
		public virtual Bounds bounds => new Bounds(transform.position + (Vector3)offset, Vector3.zero);
		internal virtual bool Contains(Vector2 p) => false;
	}
	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);
		public override Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return new Bounds(transform.position + new Vector3(offset.x * s.x, offset.y * s.y, 0), new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), 0));
			}
		}
		internal override bool Contains(Vector2 p) { Bounds b = bounds; return p.x >= b.min.x && p.x <= b.max.x && p.y >= b.min.y && p.y <= b.max.y; }
	}
	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;
		/// <summary>
		/// Only the x scale sizes the circle, whereas Unity uses the larger of the x and y scales.
		/// </summary>
		float R => radius * Math.Abs(transform.lossyScale.x);
		public override Bounds bounds => new Bounds(transform.position + (Vector3)offset, new Vector3(2 * R, 2 * R, 0));
		internal override bool Contains(Vector2 p) => Vector2.Distance(p, bounds.center) <= R;
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
		public Vector2 point;
		public Transform transform => collider?.transform;
		public static implicit operator bool(RaycastHit2D h) => h.collider != null;
	}

	public static class Physics2D
	{
		/// <summary>The enabled collider under the ray's x, y on an active object whose layer is in the mask.</summary>
		public static RaycastHit2D GetRayIntersection(Ray ray, float distance, int layerMask)
		{
			// The distance argument and the ray's direction are not used: only the origin's x and
			// y are tested, and the lowest z wins, unlike Unity, which limits the hit to the
			// distance along the ray.
			Vector2 p = ray.origin;
			Collider2D hit = Engine.Live().Where(g => (layerMask & (1 << g.layer)) != 0)
				.SelectMany(g => g.components).OfType<Collider2D>().Where(c => c.enabled && c.Contains(p))
				.OrderBy(c => c.transform.position.z).FirstOrDefault();
			return new RaycastHit2D { collider = hit, point = p };
		}
	}

	/// <summary>
	/// Parameters, enabled and Play; the clip events the host attaches stand in for the scene's
	/// animation clips: when a parameter takes a value (or when the object is enabled), after a
	/// time of scaled seconds, if the object is still active, the named method is sent.
	/// </summary>
	public class Animator : Behaviour
	{
		Dictionary<string, int> values = new Dictionary<string, int>();
		public List<(string parameter, int value, float delay, string method)> clipEvents = new List<(string, int, float, string)>();
		public string state = "";

		public void AddEvent(string parameter, int value, float delay, string method) => clipEvents.Add((parameter, value, delay, method));
		internal override void Cloned() { values = new Dictionary<string, int>(values); clipEvents = clipEvents.ToList(); }
		internal override void EngineEnable() => Fire(null, 0);

		void Set(string name, int value)
		{
			values.TryGetValue(name, out int old);
			values[name] = value;
			if (old != value && enabled) Fire(name, value);
		}
		void Fire(string parameter, int value)
		{
			foreach (var e in clipEvents.Where(e => e.parameter == parameter && (parameter == null || e.value == value)).ToList())
			{
				GameObject go = gameObject;
				string method = e.method;
				Engine.After(e.delay, go, () => go.SendMessage(method));
			}
		}
		public void SetBool(string name, bool value) => Set(name, value ? 1 : 0);
		public bool GetBool(string name) => values.TryGetValue(name, out int v) && v != 0;
		public void SetInteger(string name, int value) => Set(name, value);
		public int GetInteger(string name) => values.TryGetValue(name, out int v) ? v : 0;
		/// <summary>
		/// Play only records the state name; the layer and normalizedTime arguments are ignored and
		/// no clip runs.
		/// </summary>
		public void Play(string stateName) => state = stateName;
		public void Play(string stateName, int layer) => state = stateName;
		public void Play(string stateName, int layer, float normalizedTime) => state = stateName;
	}

	/// <summary>Playing lasts the clip's length (default one second) unless it loops.</summary>
	public class AudioSource : Behaviour
	{
		public float length = 1f;
		public bool loop, playOnAwake;
		double until = -1;
		public int plays;
		public void Play() { plays++; until = loop ? double.MaxValue : Engine.unscaledTime + length; }
		public void Stop() => until = -1;
		public bool isPlaying => Engine.unscaledTime < until;
		internal override void EngineEnable() { if (playOnAwake) Play(); }
		internal override void EngineDisable() => Stop();
	}

	/// <summary>Playing lasts its duration (default one second) of scaled time unless it loops; it plays when enabled.</summary>
	public class ParticleSystem : Component
	{
		public float duration = 1f;
		public bool loop, playOnAwake = true;
		double until = -1;
		public void Play() => until = loop ? double.MaxValue : Engine.time + duration;
		public void Stop() => until = -1;
		public bool isPlaying => Engine.time < until;
		public bool isStopped => !isPlaying;
		internal override void EngineEnable() { if (playOnAwake) Play(); }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public int sortingOrder;
		public string sortingLayerName = "Default";
	}
	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
		public bool flipX;
	}
	public class TrailRenderer : Renderer
	{
		public Color startColor = Color.white, endColor = Color.white;
		public float time = 1f;
	}

	public class Texture2D : Object
	{
		public int width, height;
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}
	/// <summary>Sprites are blank placeholders with names.</summary>
	public class Sprite : Object
	{
		public Sprite(string name) { this.name = name; }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite("texture " + texture.width + "x" + texture.height);
	}
	public class TextAsset : Object
	{
		public string text;
		public TextAsset(string text) { this.text = text; }
	}
	public class ScriptableObject : Object { }

	public static class Gizmos
	{
		public static void DrawLine(Vector3 from, Vector3 to) { }
	}

	/// <summary>Whole numbers kept in a file whose path the host sets, written on every SetInt.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, int> values;
		static string file;
		public static string path
		{
			get => file;
			set
			{
				file = value;
				values = new Dictionary<string, int>();
				if (file != null && File.Exists(file))
					foreach (string line in File.ReadAllLines(file))
					{
						int eq = line.LastIndexOf('=');
						if (eq > 0 && int.TryParse(line.Substring(eq + 1), out int v)) values[line.Substring(0, eq)] = v;
					}
			}
		}
		static Dictionary<string, int> Values => values ??= new Dictionary<string, int>();
		public static int GetInt(string key) => GetInt(key, 0);
		public static int GetInt(string key, int defaultValue) => Values.TryGetValue(key, out int v) ? v : defaultValue;
		public static bool HasKey(string key) => Values.ContainsKey(key);
		/// <summary>
		/// Writes the file on every call, unlike Unity, which keeps changes in memory until Save or
		/// a normal quit.
		/// </summary>
		public static void SetInt(string key, int value)
		{
			Values[key] = value;
			Save();
		}
		public static void Save()
		{
			if (file != null) File.WriteAllLines(file, Values.Select(p => p.Key + "=" + p.Value));
		}
	}

	/// <summary>Reads Resources/&lt;path&gt;.txt or .xml beside the game's assembly.</summary>
	public static class Resources
	{
		public static string root = Path.Combine(AppContext.BaseDirectory, "Resources");
		/// <summary>
		/// The type argument is ignored: only .txt or .xml files are found, and always as a
		/// TextAsset.
		/// </summary>
		public static Object Load(string path, Type type)
		{
			foreach (string ext in new[] { ".txt", ".xml" })
			{
				string f = Path.Combine(root, path + ext);
				if (File.Exists(f)) return new TextAsset(File.ReadAllText(f)) { name = Path.GetFileName(path) };
			}
			return null;
		}
	}

	public enum RuntimePlatform { Android, IPhonePlayer, OSXPlayer }
	public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		public static RuntimePlatform platform => RuntimePlatform.Android;
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static int targetFrameRate = -1;
		public static bool isShowingSplashScreen => false;
		public static int loadedLevel => Engine.CurrentScene;
		public static void Quit() { Engine.Print("Application.Quit()"); Engine.QuitRequested = true; }
	}

	public static class JsonUtility
	{
		/// <summary>
		/// System.Text.Json also fills public properties, which Unity's JsonUtility skips.
		/// </summary>
		public static T FromJson<T>(string json) => System.Text.Json.JsonSerializer.Deserialize<T>(json, new System.Text.Json.JsonSerializerOptions { IncludeFields = true });
	}

	/// <summary>An HTTP GET, done when made; what it fetched is in text, or why not in error.</summary>
	public class WWW
	{
		public string text, error;
		public byte[] bytes;
		/// <summary>
		/// The download blocks the constructor until it finishes or five seconds pass, unlike
		/// Unity's WWW, which runs in the background.
		/// </summary>
		public WWW(string url)
		{
			Engine.Print("WWW GET " + url);
			try
			{
				using var client = new System.Net.Http.HttpClient { Timeout = TimeSpan.FromSeconds(5) };
				bytes = client.GetByteArrayAsync(url).GetAwaiter().GetResult();
				text = System.Text.Encoding.UTF8.GetString(bytes);
			}
			catch (Exception e) { error = e.Message; }
		}
		/// <summary>
		/// Always a new blank 1x1 texture whatever was fetched, unlike Unity, which decodes the
		/// downloaded image.
		/// </summary>
		public Texture2D texture => new Texture2D(1, 1);
	}
}

namespace UnityEngine.SceneManagement
{
	public class AsyncOperation { }
	public static class SceneManager
	{
		public static void LoadScene(int index) => Engine.RequestLoad(index);
		/// <summary>
		/// A name not in Scenes gives index -1, which leaves no load pending and so also drops a
		/// load requested earlier in the frame, whereas Unity logs an error.
		/// </summary>
		public static void LoadScene(string name) => Engine.RequestLoad(Engine.SceneIndex(name));
		public static AsyncOperation LoadSceneAsync(int index) { Engine.RequestLoad(index); return new AsyncOperation(); }
		public static AsyncOperation LoadSceneAsync(string name) => LoadSceneAsync(Engine.SceneIndex(name));
	}
}
