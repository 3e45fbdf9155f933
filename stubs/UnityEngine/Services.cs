// Stand-in for the Unity engine: its services (Time, Input, KeyCode, Application, Debug, Screen,
// Camera, Physics, SceneManager/AsyncOperation/LoadSceneMode, SystemInfo, QualitySettings) and the
// attributes the scripts carry. Keeps: time from the fixed step scaled by timeScale; input fed by the
// host; a phone of 1080x1920 in portrait, on Android, online as Host.Online says; an orthographic
// camera of half-height 5 world units; Debug lines written at once; scenes built by the host's builders.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		internal static double timeD;
		internal static double unscaledTimeD;
		private static float scale = 1f;
		private static double levelLoadTime;

		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float smoothDeltaTime => deltaTime;
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float time => (float)timeD;
		public static float unscaledTime => (float)unscaledTimeD;
		public static float realtimeSinceStartup => (float)unscaledTimeD;
		public static float timeSinceLevelLoad => (float)(timeD - levelLoadTime);
		public static int frameCount { get; private set; }

		public static float timeScale
		{
			get => scale;
			set => scale = value < 0f ? 0f : value;
		}

		internal static void Advance()
		{
			frameCount++;
			unscaledDeltaTime = Host.FrameTime;
			deltaTime = Host.FrameTime * scale;
			timeD += deltaTime;
			unscaledTimeD += Host.FrameTime;
		}

		internal static void MarkLevelLoad() { levelLoadTime = timeD; }

		internal static void Reset()
		{
			timeD = unscaledTimeD = levelLoadTime = 0;
			scale = 1f;
			deltaTime = unscaledDeltaTime = 0f;
			frameCount = 0;
		}
	}

	public enum KeyCode
	{
		None = 0,
		Backspace = 8,
		Tab = 9,
		Return = 13,
		Escape = 27,
		Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127,
		UpArrow = 273,
		DownArrow = 274,
		RightArrow = 275,
		LeftArrow = 276,
		Home = 278,
		Menu = 319,
		Mouse0 = 323,
		Mouse1 = 324,
		Mouse2 = 325,
	}

	public static class Input
	{
		private static readonly HashSet<KeyCode> pendingKeys = new HashSet<KeyCode>();
		private static readonly HashSet<KeyCode> frameKeys = new HashSet<KeyCode>();
		private static readonly Queue<KeyValuePair<Vector3, bool>> pointerQueue = new Queue<KeyValuePair<Vector3, bool>>();
		private static Vector3 mouse;
		private static bool held, downEdge, upEdge;

		public static Vector3 mousePosition => mouse;
		public static bool GetKey(KeyCode key) => frameKeys.Contains(key);
		public static bool GetKeyDown(KeyCode key) => frameKeys.Contains(key);
		public static bool GetMouseButton(int button) => button == 0 && held;
		public static bool GetMouseButtonDown(int button) => button == 0 && downEdge;
		public static bool GetMouseButtonUp(int button) => button == 0 && upEdge;
		public static bool anyKey => frameKeys.Count > 0 || held;
		public static bool anyKeyDown => frameKeys.Count > 0 || downEdge;
		public static bool multiTouchEnabled { get; set; } = true;

		internal static void QueueKey(KeyCode key) { pendingKeys.Add(key); }

		internal static void QueuePointer(Vector3 position, bool down)
		{
			pointerQueue.Enqueue(new KeyValuePair<Vector3, bool>(position, down));
		}

		internal static void BeginFrame()
		{
			frameKeys.Clear();
			frameKeys.UnionWith(pendingKeys);
			pendingKeys.Clear();
			downEdge = upEdge = false;
			while (pointerQueue.Count > 0)
			{
				KeyValuePair<Vector3, bool> e = pointerQueue.Peek();
				bool edge = e.Value != held;
				if (edge && (downEdge || upEdge)) break; // one press or release per frame
				pointerQueue.Dequeue();
				mouse = e.Key;
				if (!edge) continue;
				held = e.Value;
				if (held) downEdge = true;
				else upEdge = true;
			}
		}

		internal static void EndFrame()
		{
			frameKeys.Clear();
			downEdge = upEdge = false;
		}

		internal static void Reset()
		{
			pendingKeys.Clear();
			frameKeys.Clear();
			pointerQueue.Clear();
			mouse = Vector3.zero;
			held = downEdge = upEdge = false;
		}
	}

	public enum RuntimePlatform
	{
		OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer, LinuxEditor, WebGLPlayer
	}

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English,
		Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian,
		Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian,
		Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified,
		ChineseTraditional, Unknown
	}

	public static class Application
	{
		public static string persistentDataPath
		{
			get
			{
				string p = Host.DataPath;
				try
				{
					Directory.CreateDirectory(p);
				}
				catch (Exception)
				{
				}
				return p;
			}
		}

		public static string dataPath => AppContext.BaseDirectory;
		public static string identifier => "com.example.game";
		public static string version => "1.0";
		public static RuntimePlatform platform => RuntimePlatform.Android;
		public static bool isEditor => false;
		public static bool isMobilePlatform => true;
		public static bool isPlaying => true;
		public static SystemLanguage systemLanguage => SystemLanguage.English;
		public static int targetFrameRate { get; set; } = -1;
		public static bool runInBackground { get; set; }

		public static NetworkReachability internetReachability =>
			Host.Online ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;

		// Asks the host to stop; PlayerPrefs are written as the app leaves.
		public static void Quit()
		{
			Host.QuitRequested = true;
			PlayerPrefs.Flush();
		}

		public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
	}

	public static class Debug
	{
		private static readonly object gate = new object();

		private static void Write(string line)
		{
			lock (gate)
			{
				Console.Out.WriteLine(line);
				Console.Out.Flush();
			}
		}

		private static string Text(object message) => message == null ? "Null" : message.ToString();

		public static void Log(object message) { Write(Text(message)); }
		public static void Log(object message, Object context) { Write(Text(message)); }
		public static void LogFormat(string format, params object[] args) { Write(string.Format(format, args)); }
		public static void LogWarning(object message) { Write("WARNING: " + Text(message)); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogWarningFormat(string format, params object[] args) { LogWarning(string.Format(format, args)); }
		public static void LogError(object message) { Write("ERROR: " + Text(message)); }
		public static void LogError(object message, Object context) { LogError(message); }
		public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }
		public static void LogException(Exception exception) { Write("ERROR: " + exception); }
		public static void LogException(Exception exception, Object context) { LogException(exception); }
		public static void Assert(bool condition) { if (!condition) LogError("Assertion failed"); }
		public static void Assert(bool condition, object message) { if (!condition) LogError("Assertion failed: " + Text(message)); }
		public static bool isDebugBuild => false;
	}

	public enum ScreenOrientation
	{
		Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation, Landscape = LandscapeLeft
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class Screen
	{
		public static int width => 1080;
		public static int height => 1920;
		public static float dpi => 420f;
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
	}

	public static class SystemInfo
	{
		public static int graphicsMemorySize => 1024;
		public static int systemMemorySize => 3072;
		public static string deviceModel => "Stand-in Phone";
		public static string deviceName => "Stand-in Phone";
		public static string deviceUniqueIdentifier => "00000000000000000000000000000000";
		public static string operatingSystem => "Android OS 8.0.0 / API-26";
	}

	public static class QualitySettings
	{
		public static int masterTextureLimit { get; set; }
	}

	// Orthographic, looking along +z: the screen's height spans 2 * orthographicSize world units,
	// its centre is the camera's x and y.
	public class Camera : Behaviour
	{
		private static Camera cachedMain;

		public bool orthographic { get; set; } = true;
		public float orthographicSize { get; set; } = 5f;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		public Color backgroundColor { get; set; } = Color.black;
		public int cullingMask { get; set; } = -1;
		public float depth { get; set; }
		public float aspect => (float)Screen.width / Screen.height;
		public int pixelWidth => Screen.width;
		public int pixelHeight => Screen.height;

		// The enabled camera of an active object tagged MainCamera, else any; made when there is none.
		public static Camera main
		{
			get
			{
				if (Usable(cachedMain)) return cachedMain;
				Camera any = null;
				foreach (Component c in Engine.ActiveComponents())
				{
					if (!(c is Camera cam) || !cam.enabledFlag) continue;
					if (cam.owner.CompareTag("MainCamera")) return cachedMain = cam;
					if (any is null) any = cam;
				}
				if (!(any is null)) return cachedMain = any;
				var go = new GameObject("Main Camera");
				go.tag = "MainCamera";
				go.transform.position = new Vector3(0f, 0f, -10f);
				return cachedMain = go.AddComponent<Camera>();
			}
		}

		private static bool Usable(Camera c) => !(c is null) && !c.destroyed && c.enabledFlag && c.owner.activeInHierarchy;

		internal static void ClearCache() { cachedMain = null; }

		private float UnitsPerPixel => 2f * orthographicSize / Screen.height;

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Transform t = transform;
			var offset = new Vector3((position.x - Screen.width / 2f) * UnitsPerPixel,
				(position.y - Screen.height / 2f) * UnitsPerPixel, position.z);
			return t.position + t.rotation * offset;
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Transform t = transform;
			Vector3 local = Quaternion.Inverse(t.rotation) * (position - t.position);
			return new Vector3(local.x / UnitsPerPixel + Screen.width / 2f, local.y / UnitsPerPixel + Screen.height / 2f, local.z);
		}

		public Vector3 ScreenToViewportPoint(Vector3 p) => new Vector3(p.x / Screen.width, p.y / Screen.height, p.z);
		public Vector3 ViewportToWorldPoint(Vector3 p) =>
			ScreenToWorldPoint(new Vector3(p.x * Screen.width, p.y * Screen.height, p.z));

		// From the screen point on the camera's plane, along the camera's forward.
		public Ray ScreenPointToRay(Vector3 pos) =>
			new Ray(ScreenToWorldPoint(new Vector3(pos.x, pos.y, 0f)), transform.rotation * Vector3.forward);
	}

	public static class Physics
	{
		// The nearest hit among the enabled colliders of active objects.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity)
		{
			hitInfo = default(RaycastHit);
			bool any = false;
			foreach (Component c in Engine.ActiveComponents())
			{
				if (!(c is Collider col)) continue;
				if (col.Raycast(ray, out RaycastHit h, maxDistance) && (!any || h.distance < hitInfo.distance))
				{
					hitInfo = h;
					any = true;
				}
			}
			return any;
		}

		public static bool Raycast(Ray ray, float maxDistance = float.PositiveInfinity) => Raycast(ray, out RaycastHit _, maxDistance);

		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = float.PositiveInfinity)
		{
			var hits = new List<RaycastHit>();
			foreach (Component c in Engine.ActiveComponents())
				if (c is Collider col && col.Raycast(ray, out RaycastHit h, maxDistance)) hits.Add(h);
			hits.Sort((a, b) => a.distance.CompareTo(b.distance));
			return hits.ToArray();
		}
	}

	public class AsyncOperation : YieldInstruction
	{
		internal readonly int sceneIndex;
		internal readonly SceneManagement.LoadSceneMode mode;

		internal AsyncOperation(int sceneIndex, SceneManagement.LoadSceneMode mode)
		{
			this.sceneIndex = sceneIndex;
			this.mode = mode;
		}

		public bool isDone { get; private set; }
		public float progress => isDone ? 1f : 0f;
		public bool allowSceneActivation { get; set; } = true;

		internal void Complete() { isDone = true; }
	}

	// ---- attributes ----

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public class HeaderAttribute : Attribute
	{
		public readonly string header;
		public HeaderAttribute(string header) { this.header = header; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class TooltipAttribute : Attribute
	{
		public readonly string tooltip;
		public TooltipAttribute(string tooltip) { this.tooltip = tooltip; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class RangeAttribute : Attribute
	{
		public readonly float min, max;
		public RangeAttribute(float min, float max) { this.min = min; this.max = max; }
	}

	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public class SpaceAttribute : Attribute
	{
		public readonly float height;
		public SpaceAttribute() { height = 8f; }
		public SpaceAttribute(float height) { this.height = height; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class TextAreaAttribute : Attribute
	{
		public TextAreaAttribute() { }
		public TextAreaAttribute(int minLines, int maxLines) { }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0, m_Type1, m_Type2;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2) : this(requiredComponent) { m_Type1 = requiredComponent2; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3) : this(requiredComponent, requiredComponent2) { m_Type2 = requiredComponent3; }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute { }

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class DisallowMultipleComponent : Attribute { }
}

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	// Scenes are the builders registered with Host.RegisterScene.
	public static class SceneManager
	{
		public static void LoadScene(int sceneBuildIndex) { LoadScene(sceneBuildIndex, LoadSceneMode.Single); }

		public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode)
		{
			Engine.LoadScene(sceneBuildIndex, mode);
		}

		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) => LoadSceneAsync(sceneBuildIndex, LoadSceneMode.Single);

		// Done a frame later.
		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode) => Engine.LoadSceneLater(sceneBuildIndex, mode);
	}
}
