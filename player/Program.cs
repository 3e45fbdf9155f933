// The player: Unity's part for this game. It reads its settings from the environment, builds the scenes
// (LoadingScene, MainScene), runs the frames at the fixed step and hands typed input in, one command a line.
// Settings: GAME_DATA_DIR (data folder: persistentDataPath and PlayerPrefs; default ~/.circle-dots),
// GAME_ONLINE ("0" = offline; default online).
// Commands (after each, "> done <command>" is printed):
//   tap <button>                        a touch at the button's point on the screen: pointer down (a frame),
//                                       its tk2dUIItem's click, pointer up (a frame); refused when the point is
//                                       off the screen or outside its page, the collider is off or a dialog covers it
//   key <KeyCode>                       e.g. key UpArrow (throw), key Escape (back); one frame
//   press <x> <y> | move <x> <y> | release   the pointer in screen pixels (1080x1920); one frame each; press
//                                       and release reach the tk2d UI items under the pointer (down/release)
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
using System.Threading;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Player
{
	public static class Program
	{
		private static Vector3 pointer = Vector3.zero;

		// The UI items a press went down on: they hear the release.
		private static List<tk2dUIItem> pressedItems = new List<tk2dUIItem>();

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
					if (w.Length != 2)
					{
						Console.Out.WriteLine("ERROR: usage: tap <button>");
						return false;
					}
					TapButton(w[1]);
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
					if (w[0].ToLowerInvariant() == "press")
					{
						Press(new Vector3(x, y, 0f));
					}
					else
					{
						pointer = new Vector3(x, y, 0f);
						Host.Pointer(pointer, true);
						Frame();
					}
					break;
				case "release":
					Host.Pointer(pointer, false);
					Frame();
					Release();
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
		/// A finger's tap on a button: down at its point on the screen (a frame: the game's Input sees the
		/// press), the item's click, then up (a frame). Nothing happens when the point is off the screen or
		/// outside its page, the button is collapsed, its collider is off or an open dialog covers it.
		/// </summary>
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
				Console.Out.WriteLine("ERROR: tap: '" + objectName + "' is not a button");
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
			Vector3 point = Camera.main.WorldToScreenPoint(target.transform.position);
			point.z = 0f;
			if (point.x < 0f || point.x > UnityEngine.Screen.width || point.y < 0f || point.y > UnityEngine.Screen.height
				|| !Reaches(item, Camera.main.ScreenPointToRay(point)))
			{
				Console.Out.WriteLine("tap: '" + objectName + "' is not on the screen");
				return;
			}
			Press(point);
			Guard("tap " + objectName, item.Click);
			Host.Pointer(point, false);
			Frame();
			Release();
		}

		/// <summary>The pointer goes down (a frame), then the UI items under it hear it.</summary>
		private static void Press(Vector3 point)
		{
			pointer = point;
			Host.Pointer(point, true);
			Frame();
			pressedItems = ItemsAt(point);
			foreach (tk2dUIItem item in pressedItems)
			{
				Guard("press " + item.name, item.Down);
			}
		}

		/// <summary>The items the pointer went down on hear it come up.</summary>
		private static void Release()
		{
			List<tk2dUIItem> items = pressedItems;
			pressedItems = new List<tk2dUIItem>();
			foreach (tk2dUIItem item in items)
			{
				if (item != null)
				{
					Guard("release " + item.name, item.Release);
				}
			}
		}

		/// <summary>The UI items a touch at the screen point reaches.</summary>
		private static List<tk2dUIItem> ItemsAt(Vector3 point)
		{
			List<tk2dUIItem> items = new List<tk2dUIItem>();
			Ray ray = Camera.main.ScreenPointToRay(point);
			foreach (GameObject root in new List<GameObject>(Host.RootObjects))
			{
				if (root == null || !root.activeInHierarchy)
				{
					continue;
				}
				foreach (Transform t in Kit.Walk(root.transform))
				{
					tk2dUIItem item = t.GetComponent<tk2dUIItem>();
					if (item != null && Reaches(item, ray))
					{
						items.Add(item);
					}
				}
			}
			return items;
		}

		/// <summary>
		/// Whether a touch along the ray reaches the item: its collider is on, active and under the touch, the
		/// item is inside its page, and no open dialog covers it.
		/// </summary>
		private static bool Reaches(tk2dUIItem item, Ray ray)
		{
			BoxCollider box = item.GetComponent<BoxCollider>();
			RaycastHit hit;
			return box != null && box.Raycast(ray, out hit, 100f) && InPage(item.transform) && !CoveredQuiet(item.gameObject);
		}

		/// <summary>
		/// False when the object sits in the content of a scrolling page and has been scrolled out of the
		/// page's visible area (the page's mask hides it and keeps touches from it).
		/// </summary>
		private static bool InPage(Transform t)
		{
			for (Transform k = t.parent; k != null; k = k.parent)
			{
				tk2dUIScrollableArea area = k.GetComponent<tk2dUIScrollableArea>();
				if (area != null && area.contentContainer != null && t.IsChildOf(area.contentContainer.transform))
				{
					float top = k.position.y;
					if (t.position.y > top || t.position.y < top - area.VisibleAreaLength)
					{
						return false;
					}
				}
			}
			return true;
		}

		/// <summary>An open dialog covers the screen: a touch reaches only the dialogs and their background.</summary>
		private static bool Covered(GameObject target)
		{
			if (!CoveredQuiet(target))
			{
				return false;
			}
			Console.Out.WriteLine("tap: '" + target.name + "' is covered by the open dialog");
			return true;
		}

		private static bool CoveredQuiet(GameObject target)
		{
			DialogController dialogs = ScreenManager.Instance == null ? null : ScreenManager.Instance.dialogController;
			return dialogs != null && dialogs.GetCurrentDialog != null && !target.transform.IsChildOf(dialogs.transform);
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
		/// False when the object's position is off the camera's view (a section beside the one shown), it is
		/// scrolled out of its page or a scale on the way up is zero (the object is collapsed).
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
			if (!InPage(t))
			{
				return false;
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
