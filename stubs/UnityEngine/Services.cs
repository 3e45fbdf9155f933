// Stand-in for the Unity engine: its services (Time, Input, KeyCode, Application, Debug, Screen,
// Camera, SceneManager/AsyncOperation/LoadSceneMode, SystemInfo, QualitySettings) and the
// attributes the scripts carry. Keeps: time from the fixed step scaled by timeScale; input fed by the
// host; a phone of 1080x1920 in portrait, on Android, online as Host.Online says; an orthographic
// camera of half-height 5 world units; Debug lines written at once; scenes built by the host's builders.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		internal static double timeD;
		internal static double unscaledTimeD;
		private static float scale = 1f;

		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float time => (float)timeD;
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

		internal static void Reset()
		{
			timeD = unscaledTimeD = 0;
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
		/// <summary>
		/// GetKey and GetKeyDown both read the keys queued before this frame, so a key counts as
		/// held only in the one frame it is delivered. In Unity, GetKey stays true for as long as
		/// the key is held, and GetKeyDown is true only in the frame it goes down.
		/// </summary>
		public static bool GetKey(KeyCode key) => frameKeys.Contains(key);
		public static bool GetKeyDown(KeyCode key) => frameKeys.Contains(key);
		/// <summary>
		/// Only button 0 is tracked here; buttons 1 and 2 always give false in this stub, while
		/// Unity reports the right and middle buttons.
		/// </summary>
		public static bool GetMouseButton(int button) => button == 0 && held;
		public static bool GetMouseButtonDown(int button) => button == 0 && downEdge;
		public static bool GetMouseButtonUp(int button) => button == 0 && upEdge;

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
		OSXPlayer, IPhonePlayer, Android
	}

	public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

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

		public static string identifier => "com.example.game";
		/// <summary>
		/// Fixed to Android here, unlike Unity, which reports the platform the player actually runs
		/// on.
		/// </summary>
		public static RuntimePlatform platform => RuntimePlatform.Android;
		public static int targetFrameRate { get; set; } = -1;

		public static NetworkReachability internetReachability =>
			Host.Online ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;

		// Asks the host to stop; PlayerPrefs are written as the app leaves.
		public static void Quit()
		{
			Host.QuitRequested = true;
			PlayerPrefs.Flush();
		}

		/// <summary>
		/// Only logs the address in this stub, while Unity hands it to the system to open.
		/// </summary>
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
		public static void LogWarning(object message) { Write("WARNING: " + Text(message)); }
		public static void LogError(object message) { Write("ERROR: " + Text(message)); }
		public static void LogException(Exception exception) { Write("ERROR: " + exception); }
	}

	public enum ScreenOrientation
	{
		Portrait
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
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
	}

	public static class SystemInfo
	{
		/// <summary>
		/// A fixed value here, while Unity reports the device's graphics memory in megabytes.
		/// </summary>
		public static int graphicsMemorySize => 1024;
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

		public float orthographicSize { get; set; } = 5f;

		// The enabled camera of an active object tagged MainCamera, else any; made when there is none.
		public static Camera main
		{
			get
			{
				// Unity's Camera.main neither falls back to an untagged camera nor builds one; it
				// gives null when no enabled camera is tagged MainCamera.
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

		// From the screen point on the camera's plane, along the camera's forward.
		public Ray ScreenPointToRay(Vector3 pos) =>
			new Ray(ScreenToWorldPoint(new Vector3(pos.x, pos.y, 0f)), transform.rotation * Vector3.forward);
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
		public HeaderAttribute(string header) { }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		/// <summary>
		/// The type is dropped, so this attribute adds no component here, unlike Unity, which adds
		/// the required component along with the one that carries it.
		/// </summary>
		public RequireComponent(Type requiredComponent) { }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute { }
}

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single }

	// Scenes are the builders registered with Host.RegisterScene.
	public static class SceneManager
	{
		public static void LoadScene(int sceneBuildIndex) { LoadScene(sceneBuildIndex, LoadSceneMode.Single); }

		public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode)
		{
			Engine.LoadScene(sceneBuildIndex, mode);
		}

		// Done a frame later.
		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode) => Engine.LoadSceneLater(sceneBuildIndex, mode);
	}
}
