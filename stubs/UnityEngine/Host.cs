// Stand-in for the Unity engine: the host API the player drives (Host) and the engine core behind it
// (Engine): the fixed-step frame loop, messages found by name by reflection (Awake, OnEnable, Start,
// Update, OnDisable, OnDestroy, OnApplicationPause), activation, destruction, and scene loading from
// the registered builders. Keeps Unity's frame order and scene rules.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Host
	{
		public const float FrameTime = 1f / 60f;

		// Application.persistentDataPath; PlayerPrefs live in DataPath/PlayerPrefs.json.
		public static string DataPath = System.IO.Path.Combine(AppContext.BaseDirectory, "data");

		// Application.internetReachability.
		public static bool Online = true;

		// Set by Application.Quit().
		public static bool QuitRequested;

		// DOTween's per-frame update (Time.deltaTime already set).
		internal static event Action TweenTick;

		public static void RegisterScene(int buildIndex, Action build) { Engine.scenes[buildIndex] = build; }

		public static void RunFrame() { Engine.RunFrame(); }

		// OnApplicationPause(bool) to every active, enabled MonoBehaviour; pausing also saves PlayerPrefs.
		public static void ApplicationPause(bool paused)
		{
			foreach (MonoBehaviour mb in Engine.behaviours.ToArray())
			{
				if (mb.destroyed || !mb.live) continue;
				MethodInfo m = Engine.MessagesOf(mb.GetType()).OnApplicationPause;
				if (m != null) Engine.Call(m, mb, new object[] { paused });
			}
			if (paused) PlayerPrefs.Flush();
		}

		// Live root objects, in creation order.
		public static IEnumerable<GameObject> RootObjects => Engine.Roots();

		// Input, seen during the next RunFrame only. A key: GetKeyDown and GetKey for that frame.
		public static void PressKey(KeyCode key) { Input.QueueKey(key); }

		// Input.mousePosition; a change of `down` gives GetMouseButtonDown/Up(0), GetMouseButton(0) while down.
		// One press or release per frame: a later one waits for the following frame.
		public static void Pointer(Vector3 screenPosition, bool down) { Input.QueuePointer(screenPosition, down); }

		// Types into the keyboard opened by TouchScreenKeyboard.Open and closes it (done = true).
		// False when no keyboard is open.
		public static bool TypeOnKeyboard(string text) => TouchScreenKeyboard.TypeAndClose(text);

		// A fresh world: every object destroyed (kept ones too), coroutines, pending input, loads and
		// destroys dropped, time back to 0, PlayerPrefs to be read again from DataPath. Scenes stay registered.
		public static void Reset()
		{
			Engine.ResetWorld();
			QuitRequested = false;
		}

		internal static void RaiseTweenTick()
		{
			Action tick = TweenTick;
			if (tick == null) return;
			try
			{
				tick();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
		}
	}

	internal static class Engine
	{
		internal sealed class Messages
		{
			public MethodInfo Awake, OnEnable, Start, Update, OnDisable, OnDestroy, OnApplicationPause;
		}

		internal static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		private static readonly List<MonoBehaviour> startPause = new List<MonoBehaviour>();
		private static readonly List<KeyValuePair<Object, double>> pendingDestroy = new List<KeyValuePair<Object, double>>();
		private static readonly List<KeyValuePair<AsyncOperation, int>> pendingLoads = new List<KeyValuePair<AsyncOperation, int>>();
		private static readonly Dictionary<Type, Messages> messageCache = new Dictionary<Type, Messages>();
		private static readonly Dictionary<string, MethodInfo[]> methodCache = new Dictionary<string, MethodInfo[]>();
		internal static int building;
		private static bool inFrame;
		private static int instanceIds;

		internal static int NextInstanceId() => ++instanceIds;

		// ---- frame loop ----

		private static void SendStartPause()
		{
			MonoBehaviour[] waiting = startPause.ToArray();
			startPause.Clear();
			foreach (MonoBehaviour mb in waiting)
			{
				if (!mb.destroyed && mb.live) Call(MessagesOf(mb.GetType()).OnApplicationPause, mb, new object[] { false });
			}
		}

		/// <summary>
		/// Each frame runs pending OnApplicationPause(false) calls, Start, Update, coroutines,
		/// tweens, end-of-frame coroutines, scene loads and delayed destroys. It has no
		/// FixedUpdate, LateUpdate, physics or rendering step, whereas Unity calls FixedUpdate and
		/// LateUpdate on every behaviour that defines them.
		/// </summary>
		internal static void RunFrame()
		{
			if (inFrame)
			{
				Debug.LogError("Host.RunFrame called from inside a frame");
				return;
			}
			inFrame = true;
			try
			{
				Time.Advance();
				Input.BeginFrame();
				SendStartPause();

				foreach (MonoBehaviour mb in behaviours.ToArray())
				{
					if (mb.destroyed || mb.started || !mb.live) continue;
					mb.started = true;
					MethodInfo start = MessagesOf(mb.GetType()).Start;
					if (start == null) continue;
					object result = Call(start, mb, null);
					if (result is IEnumerator routine && !mb.destroyed) mb.StartCoroutine(routine);
				}

				foreach (MonoBehaviour mb in behaviours.ToArray())
				{
					if (mb.destroyed || !mb.started || !mb.live) continue;
					MethodInfo update = MessagesOf(mb.GetType()).Update;
					if (update != null) Call(update, mb, null);
				}

				CoroutineRunner.ResumeFrame();
				Host.RaiseTweenTick();
				CoroutineRunner.ResumeEndOfFrame();
				CompleteLoads();
				ProcessDestroys();
				Input.EndFrame();
			}
			finally
			{
				inFrame = false;
			}
		}

		// ---- messages ----

		internal static Messages MessagesOf(Type type)
		{
			if (messageCache.TryGetValue(type, out Messages m)) return m;
			// Only these seven messages are looked up. A script's LateUpdate, FixedUpdate,
			// OnApplicationQuit or OnApplicationFocus is therefore never called here, though Unity
			// sends each of them.
			m = new Messages
			{
				Awake = FindMethod(type, "Awake", 0),
				OnEnable = FindMethod(type, "OnEnable", 0),
				Start = FindMethod(type, "Start", 0),
				Update = FindMethod(type, "Update", 0),
				OnDisable = FindMethod(type, "OnDisable", 0),
				OnDestroy = FindMethod(type, "OnDestroy", 0),
				OnApplicationPause = FindMethod(type, "OnApplicationPause", 1),
			};
			if (m.OnApplicationPause != null && m.OnApplicationPause.GetParameters()[0].ParameterType != typeof(bool))
				m.OnApplicationPause = null;
			messageCache[type] = m;
			return m;
		}

		// Instance methods by name with up to one parameter, private ones of base classes too,
		// most derived first.
		private static MethodInfo[] MethodsNamed(Type type, string name)
		{
			string key = type.AssemblyQualifiedName + "|" + name;
			if (methodCache.TryGetValue(key, out MethodInfo[] found)) return found;
			var list = new List<MethodInfo>();
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
			{
				foreach (MethodInfo mi in t.GetMethods(flags))
				{
					if (mi.Name != name || mi.ContainsGenericParameters || mi.GetParameters().Length > 1) continue;
					list.Add(mi);
				}
			}
			found = list.ToArray();
			methodCache[key] = found;
			return found;
		}

		private static MethodInfo FindMethod(Type type, string name, int parameterCount)
		{
			foreach (MethodInfo mi in MethodsNamed(type, name))
				if (mi.GetParameters().Length == parameterCount) return mi;
			return null;
		}

		internal static object Call(MethodInfo m, object target, object[] args)
		{
			try
			{
				return m.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
			return null;
		}

		private static void Send(MonoBehaviour mb, MethodInfo m)
		{
			if (m != null) Call(m, mb, null);
		}

		internal static void SendMessage(GameObject go, string methodName, object value, bool hasValue)
		{
			bool received = false;
			foreach (Component c in go.components.ToArray())
			{
				if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
				MethodInfo[] candidates = MethodsNamed(mb.GetType(), methodName);
				MethodInfo pick = null;
				foreach (MethodInfo mi in candidates)
				{
					ParameterInfo[] ps = mi.GetParameters();
					if (hasValue && ps.Length == 1 && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value)))
					{
						pick = mi;
						break;
					}
					if (ps.Length == 0 && pick == null) pick = mi;
				}
				if (pick == null && !hasValue)
				{
					foreach (MethodInfo mi in candidates)
						if (mi.GetParameters().Length == 1) { pick = mi; break; }
				}
				if (pick == null) continue;
				received = true;
				object[] args = null;
				if (pick.GetParameters().Length == 1)
				{
					Type pt = pick.GetParameters()[0].ParameterType;
					args = new[] { hasValue ? value : (pt.IsValueType ? Activator.CreateInstance(pt) : null) };
				}
				Call(pick, mb, args);
			}
			if (!received) Debug.LogError("SendMessage " + methodName + " has no receiver! (" + go.name + ")");
		}

		// ---- components and activation ----

		internal static Component CreateComponent(Type type, GameObject go)
		{
			GameObject saved = Component.pendingOwner;
			Component.pendingOwner = go;
			Component c;
			try
			{
				c = (Component)Activator.CreateInstance(type, true);
			}
			catch (TargetInvocationException e)
			{
				Component.pendingOwner = saved;
				throw e.InnerException ?? e;
			}
			Component.pendingOwner = saved;
			c.owner = go;
			return c;
		}

		// Brings a MonoBehaviour in line with its object's state: Awake the first time the object is
		// active, OnEnable/OnDisable on changes, coroutines stopped while the object is inactive.
		// Nothing happens while a scene builder runs.
		internal static void Refresh(MonoBehaviour mb)
		{
			if (building > 0 || mb.destroyed || mb.owner is null) return;
			GameObject go = mb.owner;
			bool active = go.activeInHierarchy;
			if (!active) CoroutineRunner.StopAll(mb);
			if (active && !mb.awoken)
			{
				mb.awoken = true;
				Send(mb, MessagesOf(mb.GetType()).Awake);
				if (mb.destroyed) return;
				active = go.activeInHierarchy;
			}
			bool should = active && mb.enabledFlag;
			if (should && !mb.live)
			{
				mb.live = true;
				Send(mb, MessagesOf(mb.GetType()).OnEnable);
				// As it starts, a behaviour hears OnApplicationPause(false), once the objects woken with it are awake.
				if (!mb.pauseHeard && MessagesOf(mb.GetType()).OnApplicationPause != null) startPause.Add(mb);
				mb.pauseHeard = true;
			}
			else if (!should && mb.live)
			{
				mb.live = false;
				Send(mb, MessagesOf(mb.GetType()).OnDisable);
			}
		}

		// Refreshes every MonoBehaviour of the object and its children, parents first.
		internal static void RefreshTree(GameObject go)
		{
			if (building > 0) return;
			var list = new List<MonoBehaviour>();
			CollectBehaviours(go.transformRef, list);
			foreach (MonoBehaviour mb in list) Refresh(mb);
		}

		private static void CollectBehaviours(Transform t, List<MonoBehaviour> list)
		{
			foreach (Component c in t.owner.components)
				if (c is MonoBehaviour mb) list.Add(mb);
			foreach (Transform ch in t.children.ToArray()) CollectBehaviours(ch, list);
		}

		private static void CollectObjects(Transform t, List<GameObject> list)
		{
			list.Add(t.owner);
			foreach (Transform ch in t.children.ToArray()) CollectObjects(ch, list);
		}

		internal static IEnumerable<Component> ActiveComponents()
		{
			foreach (GameObject go in objects.ToArray())
			{
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go.components.ToArray()) yield return c;
			}
		}

		internal static List<GameObject> Roots()
		{
			var list = new List<GameObject>();
			foreach (GameObject go in objects)
				if (!go.destroyed && go.transformRef.parentT is null) list.Add(go);
			return list;
		}

		// ---- destruction ----

		internal static void DestroyLater(Object obj, float delay)
		{
			if (obj is null || obj.destroyed) return;
			pendingDestroy.Add(new KeyValuePair<Object, double>(obj, Time.timeD + delay));
		}

		private static void ProcessDestroys()
		{
			if (pendingDestroy.Count == 0) return;
			var due = new List<Object>();
			for (int i = 0; i < pendingDestroy.Count; i++)
			{
				if (pendingDestroy[i].Value <= Time.timeD + 1e-6)
				{
					due.Add(pendingDestroy[i].Key);
					pendingDestroy.RemoveAt(i);
					i--;
				}
			}
			foreach (Object o in due) DestroyNow(o);
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj is null || obj.destroyed) return;
			switch (obj)
			{
				case GameObject go:
					KillGameObject(go);
					break;
				case Transform t:
					Debug.LogError("Can't destroy the Transform of " + t.name + "; destroy its GameObject instead");
					break;
				case Component c:
					KillComponent(c);
					break;
				default:
					obj.destroyed = true;
					break;
			}
		}

		private static void KillGameObject(GameObject go)
		{
			if (go.dying) return;
			var gos = new List<GameObject>();
			CollectObjects(go.transformRef, gos);
			foreach (GameObject g in gos) g.dying = true;

			foreach (GameObject g in gos)
			{
				foreach (Component c in g.components.ToArray())
				{
					if (!(c is MonoBehaviour mb)) continue;
					CoroutineRunner.StopAll(mb);
					if (mb.live)
					{
						mb.live = false;
						Send(mb, MessagesOf(mb.GetType()).OnDisable);
					}
				}
			}
			foreach (GameObject g in gos)
			{
				foreach (Component c in g.components.ToArray())
				{
					if (c is MonoBehaviour mb)
					{
						CoroutineRunner.StopAll(mb);
						if (mb.awoken) Send(mb, MessagesOf(mb.GetType()).OnDestroy);
						behaviours.Remove(mb);
					}
					c.destroyed = true;
				}
				g.destroyed = true;
				objects.Remove(g);
			}
			Transform p = go.transformRef.parentT;
			if (!(p is null)) p.children.Remove(go.transformRef);
		}

		private static void KillComponent(Component c)
		{
			if (c is MonoBehaviour mb)
			{
				CoroutineRunner.StopAll(mb);
				if (mb.live)
				{
					mb.live = false;
					Send(mb, MessagesOf(mb.GetType()).OnDisable);
				}
				if (mb.destroyed) return;
				if (mb.awoken) Send(mb, MessagesOf(mb.GetType()).OnDestroy);
				CoroutineRunner.StopAll(mb);
				behaviours.Remove(mb);
			}
			c.destroyed = true;
			c.owner?.components.Remove(c);
		}

		// ---- scenes ----

		internal static void LoadScene(int index, LoadSceneMode mode)
		{
			if (!scenes.TryGetValue(index, out Action build))
			{
				Debug.LogError("Scene with build index " + index + " couldn't be loaded: no builder is registered");
				return;
			}
			if (mode == LoadSceneMode.Single)
			{
				foreach (GameObject root in Roots())
					if (!root.keepOnLoad) DestroyNow(root);
			}
			building++;
			try
			{
				build();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
			finally
			{
				building--;
			}
			if (building > 0) return;
			// Awake then OnEnable for each component of every active object, in creation order.
			foreach (MonoBehaviour mb in behaviours.ToArray()) Refresh(mb);
			SendStartPause();
		}

		internal static AsyncOperation LoadSceneLater(int index, LoadSceneMode mode)
		{
			var op = new AsyncOperation(index, mode);
			pendingLoads.Add(new KeyValuePair<AsyncOperation, int>(op, Time.frameCount));
			return op;
		}

		private static void CompleteLoads()
		{
			while (pendingLoads.Count > 0 && pendingLoads[0].Value < Time.frameCount)
			{
				AsyncOperation op = pendingLoads[0].Key;
				pendingLoads.RemoveAt(0);
				LoadScene(op.sceneIndex, op.mode);
				op.Complete();
			}
		}

		// ---- reset ----

		internal static void ResetWorld()
		{
			foreach (GameObject root in Roots()) DestroyNow(root);
			foreach (GameObject go in objects.ToArray()) DestroyNow(go);
			objects.Clear();
			behaviours.Clear();
			startPause.Clear();
			pendingDestroy.Clear();
			pendingLoads.Clear();
			CoroutineRunner.Clear();
			building = 0;
			Time.Reset();
			Input.Reset();
			Camera.ClearCache();
			PlayerPrefs.Forget();
			TouchScreenKeyboard.Forget();
		}
	}
}
