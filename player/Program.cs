// The player: Unity's part for this game. It reads its settings from the environment, builds the scenes
// (LoadingScene, MainScene), runs the frames at the fixed step and hands typed input in, one command a line.
// Settings: GAME_DATA_DIR (data folder: persistentDataPath and PlayerPrefs; default ~/.circle-dots),
// GAME_ONLINE ("0" = offline; default online).
// Commands (after each, "> done <command>" is printed):
//   tap <button>                        the button's tk2dUIItem sends its method to its target; one frame
//   tap <object> <method> [<argument>]  SendMessage(method[, the argument object or its component]); one frame
//   key <KeyCode>                       e.g. key UpArrow (throw), key Escape (back); one frame
//   press <x> <y> | move <x> <y> | release   the pointer in screen pixels (1080x1920); one frame each
//   type <text>                         text into the on-screen keyboard a text field opened; one frame
//   wait <seconds>                      game time in frames of 1/60 s (real pace on a terminal)
//   show                                visible texts and sprites of the active screen, open dialog, popup; music playing
//   pause | resume                      the app is left / comes back
//   quit                                (also at the end of input) PlayerPrefs saved, exit 0
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Threading;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Player
{
	public static class Program
	{
		private static Vector3 pointer = Vector3.zero;

		public static int Main(string[] args)
		{
			string dataDir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
			if (string.IsNullOrEmpty(dataDir))
			{
				dataDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".circle-dots");
			}
			dataDir = Path.GetFullPath(dataDir);
			Directory.CreateDirectory(dataDir);
			Host.DataPath = dataDir;
			Host.Online = Environment.GetEnvironmentVariable("GAME_ONLINE") != "0";

			Host.RegisterScene(0, LoadingScene.Build);
			Host.RegisterScene(1, MainScene.Build);

			Guard("start", () => SceneManager.LoadScene(0));
			// The loading scene starts the main scene's load in its first frame; it is built a frame later.
			for (int i = 0; i < 10 && !QuitNow(); i++)
			{
				Frame();
			}
			Console.Out.Flush();

			string line;
			while (!QuitNow() && (line = Console.In.ReadLine()) != null)
			{
				line = line.Trim();
				if (line.Length == 0 || line.StartsWith("#"))
				{
					continue;
				}
				bool quit = Command(line);
				Console.Out.WriteLine("> done " + line);
				Console.Out.Flush();
				if (quit)
				{
					break;
				}
			}
			return Quit();
		}

		private static bool QuitNow()
		{
			return Host.QuitRequested;
		}

		private static int Quit()
		{
			Guard("quit", () => PlayerPrefs.Save());
			Console.Out.Flush();
			return 0;
		}

		private static void Guard(string what, Action a)
		{
			try
			{
				a();
			}
			catch (Exception e)
			{
				Console.Out.WriteLine("ERROR: exception in " + what + ": " + e);
			}
		}

		/// <summary>One frame of the fixed step.</summary>
		private static void Frame()
		{
			Guard("frame", Host.RunFrame);
		}

		/// <summary>Runs one typed command; true when the player should stop.</summary>
		private static bool Command(string line)
		{
			string[] w = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
			switch (w[0].ToLowerInvariant())
			{
				case "tap":
					if (w.Length < 2)
					{
						Console.Out.WriteLine("ERROR: usage: tap <object> [<method> [<argument object>]]");
						return false;
					}
					if (w.Length == 2)
					{
						TapButton(w[1]);
					}
					else
					{
						Tap(w[1], w[2], w.Length > 3 ? w[3] : null);
					}
					Frame();
					break;
				case "type":
					// Text typed into the on-screen keyboard that a text field opened (then it closes).
					string typed = line.Substring(line.IndexOf(w[0], StringComparison.Ordinal) + w[0].Length).Trim();
					if (!Host.TypeOnKeyboard(typed))
					{
						Console.Out.WriteLine("ERROR: type: no keyboard is open");
					}
					Frame();
					break;
				case "key":
					KeyCode key;
					if (w.Length < 2 || !Enum.TryParse(w[1], true, out key))
					{
						Console.Out.WriteLine("ERROR: usage: key <KeyCode>, e.g. key UpArrow, key Escape");
						return false;
					}
					Host.PressKey(key);
					Frame();
					break;
				case "press":
				case "move":
					float x, y;
					if (w.Length < 3 || !float.TryParse(w[1], NumberStyles.Float, CultureInfo.InvariantCulture, out x)
						|| !float.TryParse(w[2], NumberStyles.Float, CultureInfo.InvariantCulture, out y))
					{
						Console.Out.WriteLine("ERROR: usage: " + w[0] + " <x> <y> (screen pixels)");
						return false;
					}
					pointer = new Vector3(x, y, 0f);
					Host.Pointer(pointer, true);
					Frame();
					break;
				case "release":
					Host.Pointer(pointer, false);
					Frame();
					break;
				case "wait":
					float seconds;
					if (w.Length < 2 || !float.TryParse(w[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
					{
						Console.Out.WriteLine("ERROR: usage: wait <seconds>");
						return false;
					}
					Wait(seconds);
					break;
				case "show":
					Show();
					break;
				case "pause":
					Guard("pause", () => Host.ApplicationPause(true));
					break;
				case "resume":
					Guard("resume", () => Host.ApplicationPause(false));
					Frame();
					break;
				case "quit":
				case "exit":
					return true;
				default:
					Console.Out.WriteLine("ERROR: unknown command '" + w[0] + "' (tap, key, press, move, release, wait, show, pause, resume, type, quit)");
					break;
			}
			return QuitNow();
		}

		/// <summary>Game time in frames of 1/60 s: at real pace on a terminal, as fast as it goes otherwise.</summary>
		private static void Wait(float seconds)
		{
			int frames = (int)Math.Round(seconds / Host.FrameTime);
			bool realTime = !Console.IsInputRedirected;
			Stopwatch clock = Stopwatch.StartNew();
			for (int i = 0; i < frames && !QuitNow(); i++)
			{
				Frame();
				if (realTime)
				{
					int ahead = (int)((i + 1) * Host.FrameTime * 1000f - clock.ElapsedMilliseconds);
					if (ahead > 0)
					{
						Thread.Sleep(ahead);
					}
				}
			}
		}

		// ---- tap ----

		/// <summary>
		/// A tk2d UI button's message: sent to the named object, with the argument object (or the component of
		/// it that the receiving method takes) when the method takes one.
		/// </summary>
		private static void Tap(string objectName, string method, string argName)
		{
			GameObject target = Find(objectName);
			if (target == null)
			{
				Console.Out.WriteLine("ERROR: tap: no active object '" + objectName + "'");
				return;
			}
			if (Covered(target))
			{
				return;
			}
			GameObject argObject = target;
			if (argName != null)
			{
				argObject = Find(argName);
				if (argObject == null)
				{
					Console.Out.WriteLine("ERROR: tap: no active object '" + argName + "'");
					return;
				}
			}
			Type param = ParameterOf(target, method);
			object arg = null;
			if (param != null)
			{
				if (param == typeof(GameObject))
				{
					arg = argObject;
				}
				else if (param == typeof(string))
				{
					arg = argObject.name;
				}
				else if (typeof(Component).IsAssignableFrom(param))
				{
					arg = Kit.Comp(argObject, param);
					if (arg == null)
					{
						Console.Out.WriteLine("ERROR: tap: " + argObject.name + " has no " + param.Name + " for " + method);
						return;
					}
				}
			}
			Guard("tap " + objectName + " " + method, () =>
			{
				if (arg != null)
				{
					target.SendMessage(method, arg);
				}
				else
				{
					target.SendMessage(method);
				}
			});
		}

		/// <summary>A tap on a button object: its tk2dUIItem sends the scene's method to the scene's target.</summary>
		private static void TapButton(string objectName)
		{
			GameObject target = Find(objectName);
			if (target == null)
			{
				Console.Out.WriteLine("ERROR: tap: no active object '" + objectName + "'");
				return;
			}
			tk2dUIItem item = target.GetComponent<tk2dUIItem>();
			if (item == null || item.sendMessageTarget == null)
			{
				Console.Out.WriteLine("ERROR: tap: '" + objectName + "' is not a button; use tap <object> <method>");
				return;
			}
			if (Covered(target))
			{
				return;
			}
			// A button whose collider is switched off (greyed out) takes no touch.
			BoxCollider box = target.GetComponent<BoxCollider>();
			if (box != null && !box.enabled)
			{
				Console.Out.WriteLine("tap: '" + objectName + "' is disabled");
				return;
			}
			Guard("tap " + objectName, item.Click);
		}

		/// <summary>An open dialog covers the screen: a touch reaches only the dialogs and their background.</summary>
		private static bool Covered(GameObject target)
		{
			DialogController dialogs = ScreenManager.Instance == null ? null : ScreenManager.Instance.dialogController;
			if (dialogs == null || dialogs.GetCurrentDialog == null || target.transform.IsChildOf(dialogs.transform))
			{
				return false;
			}
			Console.Out.WriteLine("tap: '" + target.name + "' is covered by the open dialog");
			return true;
		}

		/// <summary>The parameter type of the object's one-parameter method called so, or null.</summary>
		private static Type ParameterOf(GameObject go, string method)
		{
			foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
			{
				for (Type t = mb.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				{
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (m.Name == method)
						{
							ParameterInfo[] ps = m.GetParameters();
							return ps.Length == 1 ? ps[0].ParameterType : null;
						}
					}
				}
			}
			return null;
		}

		/// <summary>
		/// An active object by name or path (GameObject.Find); else the first active object whose path ends
		/// with the given one ("Arcade/PlayButton").
		/// </summary>
		public static GameObject Find(string nameOrPath)
		{
			GameObject go = null;
			try
			{
				go = GameObject.Find(nameOrPath);
			}
			catch (Exception)
			{
				go = null;
			}
			if (go != null && go.activeInHierarchy)
			{
				return go;
			}
			string tail = "/" + nameOrPath.TrimStart('/');
			foreach (GameObject root in new List<GameObject>(Host.RootObjects))
			{
				if (root == null || !root.activeInHierarchy)
				{
					continue;
				}
				foreach (Transform t in Kit.Walk(root.transform))
				{
					if (!t.gameObject.activeInHierarchy)
					{
						continue;
					}
					string path = "/" + Kit.PathOf(t);
					if (path.EndsWith(tail, StringComparison.Ordinal))
					{
						return t.gameObject;
					}
				}
			}
			return null;
		}

		// ---- show ----

		/// <summary>
		/// The renderer's frame: each visible text and sprite of the active screen, the open dialog and the
		/// achievement popup, one a line: path, then "text" or [sprite].
		/// </summary>
		private static void Show()
		{
			List<Transform> roots = new List<Transform>();
			ScreenManager sm = ScreenManager.Instance;
			if (sm != null)
			{
				if (sm.activeScreenObject != null)
				{
					roots.Add(sm.activeScreenObject.transform);
				}
				if (sm.dialogController != null && sm.dialogController.GetCurrentDialog != null)
				{
					roots.Add(sm.dialogController.GetCurrentDialog.transform);
				}
				if (sm.achievementController != null)
				{
					roots.Add(sm.achievementController.transform);
				}
			}
			if (roots.Count == 0)
			{
				foreach (GameObject root in new List<GameObject>(Host.RootObjects))
				{
					if (root != null)
					{
						roots.Add(root.transform);
					}
				}
			}
			HashSet<Transform> seen = new HashSet<Transform>();
			foreach (Transform root in roots)
			{
				if (!root.gameObject.activeInHierarchy)
				{
					continue;
				}
				foreach (Transform t in Kit.Walk(root))
				{
					if (!seen.Add(t) || !t.gameObject.activeInHierarchy || !Visible(t))
					{
						continue;
					}
					string line = Render.Describe(t.gameObject);
					if (line != null)
					{
						Console.Out.WriteLine(Kit.PathOf(t) + " " + line);
					}
				}
			}
			// What is heard: the looping sources (music) that play.
			if (SoundManager.Instance != null)
			{
				foreach (Transform t in Kit.Walk(SoundManager.Instance.transform))
				{
					AudioSource source = t.GetComponent<AudioSource>();
					if (source != null && source.loop && source.isPlaying)
					{
						Console.Out.WriteLine(Kit.PathOf(t) + " (playing " + source.clip.name + ")");
					}
				}
			}
		}

		/// <summary>
		/// False when the object's position is off the camera's view (a section beside the one shown) or a
		/// scale on the way up is zero (the object is collapsed).
		/// </summary>
		private static bool Visible(Transform t)
		{
			Camera cam = Camera.main;
			if (cam != null)
			{
				Vector3 p = cam.WorldToScreenPoint(t.position);
				float mx = UnityEngine.Screen.width * 0.05f, my = UnityEngine.Screen.height * 0.05f;
				if (p.x < -mx || p.x > UnityEngine.Screen.width + mx || p.y < -my || p.y > UnityEngine.Screen.height + my)
				{
					return false;
				}
			}
			for (Transform k = t; k != null; k = k.parent)
			{
				Vector3 s = k.localScale;
				if (Math.Abs(s.x) < 1e-4f || Math.Abs(s.y) < 1e-4f)
				{
					return false;
				}
			}
			return true;
		}
	}
}
