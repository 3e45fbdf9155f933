// Stand-in for the Unity engine: the object model (Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform, RectTransform). Keeps: a destroyed object equals null; components found
// by type; activation through the hierarchy with Awake/OnEnable/OnDisable/OnDestroy sent by the
// engine core (Host.cs); coroutines per MonoBehaviour (Coroutines.cs); local TRS transforms composed
// through the parents, and SetParent keeping the world pose when asked.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		private readonly int instanceId = Engine.NextInstanceId();
		private string objectName;

		public string name
		{
			get => GetObjectName();
			set => SetObjectName(value);
		}

		internal virtual string GetObjectName() => objectName;
		internal virtual void SetObjectName(string value) { objectName = value; }

		// A destroyed object (or a real null) counts as null.
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = a is null || a.destroyed;
			bool bNull = b is null || b.destroyed;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) => !(a == b);

		public static implicit operator bool(Object exists) => !(exists is null) && !exists.destroyed;

		public override bool Equals(object other)
		{
			if (other is Object o) return this == o;
			return other == null && destroyed;
		}

		public override int GetHashCode() => instanceId;

		public override string ToString() => (name ?? "") + " (" + GetType().FullName + ")";

		// Goes at the end of the frame.
		public static void Destroy(Object obj) { Engine.DestroyLater(obj, 0f); }
		public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go is null) return;
			if (!(go.transform.parent is null))
			{
				Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects: " + go.name);
				return;
			}
			go.keepOnLoad = true;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal Transform transformRef;
		internal bool activeSelfFlag = true;
		internal bool keepOnLoad;
		internal bool dying;
		private string tagValue = "Untagged";

		public GameObject(string name) : this(name, null) { }

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			Engine.objects.Add(this);
			transformRef = (Transform)Engine.CreateComponent(typeof(Transform), this);
			this.components.Add(transformRef);
			if (components != null)
				foreach (Type t in components) AddComponent(t);
		}

		public Transform transform => transformRef;
		public GameObject gameObject => this;

		/// <summary>
		/// This stub accepts any string as a tag, and CompareTag only compares strings. Unity
		/// throws when setting a tag that is not defined in the project's tag list, and logs an
		/// error when CompareTag is given one.
		/// </summary>
		public string tag { get => tagValue; set => tagValue = value ?? "Untagged"; }
		public bool CompareTag(string tag) => tagValue == tag;

		public bool activeSelf => activeSelfFlag;

		public bool activeInHierarchy
		{
			get
			{
				if (destroyed || dying || !activeSelfFlag) return false;
				Transform p = transformRef.parentT;
				return p is null || p.owner.activeInHierarchy;
			}
		}

		public void SetActive(bool value)
		{
			if (destroyed || activeSelfFlag == value) return;
			activeSelfFlag = value;
			Engine.RefreshTree(this);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component AddComponent(Type componentType)
		{
			if (destroyed) return null;
			if (componentType == null || !typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract)
			{
				Debug.LogError("AddComponent: " + componentType + " is not a component that can be added");
				return null;
			}
			if (typeof(Transform).IsAssignableFrom(componentType))
			{
				if (componentType.IsInstanceOfType(transformRef)) return transformRef;
				if (typeof(RectTransform).IsAssignableFrom(componentType)) return ReplaceTransform(componentType);
				return transformRef;
			}
			Component c = Engine.CreateComponent(componentType, this);
			components.Add(c);
			if (c is MonoBehaviour mb)
			{
				Engine.behaviours.Add(mb);
				Engine.Refresh(mb);
			}
			return c;
		}

		// Adding a RectTransform turns the object's Transform into one, keeping pose, parent and children.
		private Transform ReplaceTransform(Type type)
		{
			Transform old = transformRef;
			var rt = (Transform)Engine.CreateComponent(type, this);
			rt.localPos = old.localPos;
			rt.localRot = old.localRot;
			rt.localScl = old.localScl;
			rt.parentT = old.parentT;
			if (!(old.parentT is null))
			{
				int i = old.parentT.children.IndexOf(old);
				old.parentT.children[i] = rt;
			}
			rt.children.AddRange(old.children);
			foreach (Transform ch in rt.children) ch.parentT = rt;
			old.children.Clear();
			components[components.IndexOf(old)] = rt;
			transformRef = rt;
			old.destroyed = true;
			return rt;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
				if (c is T t) return t;
			return default(T);
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T[] GetComponents<T>()
		{
			var list = new List<T>();
			foreach (Component c in components)
				if (c is T t) list.Add(t);
			return list.ToArray();
		}

		public void SendMessage(string methodName) { Engine.SendMessage(this, methodName, null, false); }
		public void SendMessage(string methodName, object value) { Engine.SendMessage(this, methodName, value, true); }

		// Active objects only, by name or by a path "a/b/c" (a leading '/' means from a root).
		public static GameObject Find(string name)
		{
			if (string.IsNullOrEmpty(name)) return null;
			bool fromRoot = name.StartsWith("/");
			string[] parts = name.Trim('/').Split('/');
			foreach (GameObject go in Engine.objects.ToArray())
			{
				if (!go.activeInHierarchy || go.name != parts[parts.Length - 1]) continue;
				Transform t = go.transformRef;
				bool ok = true;
				for (int i = parts.Length - 2; i >= 0 && ok; i--)
				{
					t = t.parentT;
					ok = !(t is null) && t.owner.name == parts[i];
				}
				if (ok && fromRoot && !(t.parentT is null)) ok = false;
				if (ok) return go;
			}
			return null;
		}
	}

	public class Component : Object
	{
		// Set by the engine just before it constructs a component, so that even a constructor sees its object.
		[ThreadStatic] internal static GameObject pendingOwner;
		internal GameObject owner;

		public Component()
		{
			owner = pendingOwner;
			pendingOwner = null;
		}

		public GameObject gameObject => owner;
		public Transform transform => owner?.transformRef;

		internal override string GetObjectName() => owner?.name;
		internal override void SetObjectName(string value) { if (!(owner is null)) owner.name = value; }

		public T GetComponent<T>() => owner.GetComponent<T>();
	}

	public class Behaviour : Component
	{
		internal bool enabledFlag = true;

		public bool enabled
		{
			get => enabledFlag;
			set
			{
				if (enabledFlag == value) return;
				enabledFlag = value;
				if (this is MonoBehaviour mb) Engine.Refresh(mb);
			}
		}

		public bool isActiveAndEnabled => enabledFlag && !(owner is null) && owner.activeInHierarchy;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;   // Awake sent
		internal bool pauseHeard;   // OnApplicationPause(false) of the start sent
		internal bool live;     // OnEnable sent, OnDisable not yet
		internal bool started;  // Start sent
		internal readonly List<Coroutine> coroutines = new List<Coroutine>();

		public Coroutine StartCoroutine(IEnumerator routine) => CoroutineRunner.Start(this, routine);

		public void StopCoroutine(Coroutine routine) { CoroutineRunner.Stop(routine); }

		public void StopAllCoroutines() { CoroutineRunner.StopAll(this); }
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform parentT;
		internal readonly List<Transform> children = new List<Transform>();
		internal Vector3 localPos = Vector3.zero;
		internal Quaternion localRot = Quaternion.identity;
		internal Vector3 localScl = Vector3.one;

		public Vector3 localPosition { get => localPos; set => localPos = value; }
		public Quaternion localRotation { get => localRot; set => localRot = value.normalized; }
		public Vector3 localScale { get => localScl; set => localScl = value; }

		public Vector3 position
		{
			get => parentT is null ? localPos : parentT.TransformPoint(localPos);
			set => localPos = parentT is null ? value : parentT.InverseTransformPoint(value);
		}

		public Quaternion rotation
		{
			get => parentT is null ? localRot : parentT.rotation * localRot;
			set => localRot = (parentT is null ? value : Quaternion.Inverse(parentT.rotation) * value).normalized;
		}

		// Product of the scales up the hierarchy (exact when the rotations keep the axes).
		public Vector3 lossyScale => parentT is null ? localScl : Vector3.Scale(parentT.lossyScale, localScl);

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 v = localPos + localRot * Vector3.Scale(localScl, p);
			return parentT is null ? v : parentT.TransformPoint(v);
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 v = parentT is null ? p : parentT.InverseTransformPoint(p);
			v = Quaternion.Inverse(localRot) * (v - localPos);
			return new Vector3(v.x / localScl.x, v.y / localScl.y, v.z / localScl.z);
		}

		public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z), Space.Self); }
		public void Rotate(Vector3 eulers, Space relativeTo)
		{
			Quaternion q = Quaternion.Euler(eulers);
			if (relativeTo == Space.Self) localRotation = localRot * q;
			else rotation = q * rotation;
		}

		public Transform parent
		{
			get => parentT;
			set => SetParent(value, true);
		}

		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (ReferenceEquals(p, parentT) || destroyed) return;
			for (Transform t = p; !(t is null); t = t.parentT)
			{
				if (ReferenceEquals(t, this))
				{
					Debug.LogError("SetParent: " + name + " can't become a child of its own child");
					return;
				}
			}
			Vector3 wPos = position;
			Quaternion wRot = rotation;
			Vector3 wScale = lossyScale;
			bool wasActive = owner.activeInHierarchy;

			if (!(parentT is null)) parentT.children.Remove(this);
			parentT = p;
			if (!(p is null))
			{
				p.children.Add(this);
				owner.keepOnLoad = false;
			}

			if (worldPositionStays)
			{
				rotation = wRot;
				position = wPos;
				Vector3 ps = p is null ? Vector3.one : p.lossyScale;
				localScl = new Vector3(Div(wScale.x, ps.x), Div(wScale.y, ps.y), Div(wScale.z, ps.z));
			}

			if (wasActive != owner.activeInHierarchy) Engine.RefreshTree(owner);
		}

		private static float Div(float a, float b) => b == 0f ? a : a / b;

		public int childCount => children.Count;

		public Transform GetChild(int index)
		{
			if (index < 0 || index >= children.Count)
				throw new UnityException("Transform child out of bounds");
			return children[index];
		}

		public bool IsChildOf(Transform p)
		{
			for (Transform t = this; !(t is null); t = t.parentT)
				if (ReferenceEquals(t, p)) return true;
			return false;
		}

		/// <summary>
		/// This walks a copy of the child list taken when the foreach starts, so children added,
		/// removed or reparented during the loop do not change what it visits. Unity's enumerator
		/// reads the live children by index on each step.
		/// </summary>
		public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
	}

	public sealed class RectTransform : Transform
	{
		/// <summary>
		/// Only sizeDelta is kept in this stub. Unity's RectTransform also has anchors, pivot,
		/// anchoredPosition and rect, which this class lacks.
		/// </summary>
		public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);
	}

	public class UnityException : Exception
	{
		public UnityException(string message) : base(message) { }
	}
}
