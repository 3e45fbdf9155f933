// Stand-in for the Unity engine: plain holders of the state the scripts set and read, for things that
// have no real counterpart here (sound, particles, rendering, colliders, the on-screen keyboard, the
// network loader, GUI styles, assets): AudioClip, AudioSource, ParticleSystem, Renderer, MeshRenderer,
// Material, Collider, BoxCollider, Collider2D, CircleCollider2D, BoxCollider2D, TouchScreenKeyboard,
// WWW, GUIStyle, ScriptableObject, UnityEngine.UI.InputField's enums, UnityEngine.Events.
// BoxCollider.Raycast really tests its box (center and size in the local space of its transform).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	// A clip of silence; `length` seconds long (0 unless set).
	public class AudioClip : Object
	{
		public float length { get; set; }
	}

	// A speaker: playing from Play() until Stop(), or until a clip that doesn't loop has run its length.
	public class AudioSource : Behaviour
	{
		private bool playing;
		private double startedAt;

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		public bool mute { get; set; }
		public bool playOnAwake { get; set; } = true;

		public bool isPlaying
		{
			get
			{
				if (!playing || clip is null || !isActiveAndEnabled) return false;
				if (!loop && Time.unscaledTimeD > startedAt + clip.length) playing = false;
				return playing;
			}
		}

		public void Play()
		{
			if (!isActiveAndEnabled) return;
			playing = true;
			startedAt = Time.unscaledTimeD;
		}

		public void PlayOneShot(AudioClip clip) { }
		public void PlayOneShot(AudioClip clip, float volumeScale) { }
		public void Stop() { playing = false; }
		public void Pause() { playing = false; }
		public void UnPause() { if (!(clip is null)) playing = true; }
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public bool isStopped => !isPlaying;
		public int particleCount { get; private set; }

		public void Play() { isPlaying = true; }
		public void Play(bool withChildren) { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void Stop(bool withChildren) { isPlaying = false; }
		public void Pause() { isPlaying = false; }
		public void Clear() { particleCount = 0; }
		public void Emit(int count) { particleCount += count; }
	}

	public class Material : Object
	{
		private readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		private readonly Dictionary<string, float> floats = new Dictionary<string, float>();

		public Material() { }

		public Material(Material source)
		{
			if (source is null) return;
			foreach (KeyValuePair<string, Color> kv in source.colors) colors[kv.Key] = kv.Value;
			foreach (KeyValuePair<string, float> kv in source.floats) floats[kv.Key] = kv.Value;
			name = source.name;
		}

		public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }

		public void SetColor(string name, Color value) { colors[name] = value; }
		public Color GetColor(string name) => colors.TryGetValue(name, out Color c) ? c : Color.white;
		public void SetFloat(string name, float value) { floats[name] = value; }
		public float GetFloat(string name) => floats.TryGetValue(name, out float f) ? f : 0f;
		public bool HasProperty(string name) => colors.ContainsKey(name) || floats.ContainsKey(name);
	}

	public class Renderer : Component
	{
		private Material instanceMaterial;

		public bool enabled { get; set; } = true;
		public Material sharedMaterial { get; set; }
		public int sortingOrder { get; set; }
		public string sortingLayerName { get; set; } = "Default";
		public bool isVisible => enabled && gameObject.activeInHierarchy;

		// Its own copy of the shared material, made on first use.
		public Material material
		{
			get
			{
				if (instanceMaterial is null)
				{
					instanceMaterial = new Material(sharedMaterial);
					sharedMaterial = instanceMaterial;
				}
				return instanceMaterial;
			}
			set
			{
				instanceMaterial = value;
				sharedMaterial = value;
			}
		}
	}

	public class MeshRenderer : Renderer { }

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }

		// Hits only when enabled, on an active object, within maxDistance along the ray.
		public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = default(RaycastHit);
			if (!enabled || destroyed || !gameObject.activeInHierarchy) return false;
			if (!Intersect(ray, maxDistance, out float distance)) return false;
			hitInfo = new RaycastHit
			{
				point = ray.GetPoint(distance),
				normal = -ray.direction,
				distance = distance,
				collider = this,
			};
			return true;
		}

		internal virtual bool Intersect(Ray ray, float maxDistance, out float distance)
		{
			distance = 0f;
			return false;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; } = Vector3.zero;
		public Vector3 size { get; set; } = Vector3.one;

		// The ray taken into the box's local space; distances stay world distances along the ray.
		// A ray starting inside the box hits at distance 0.
		internal override bool Intersect(Ray ray, float maxDistance, out float distance)
		{
			distance = 0f;
			Transform t = transform;
			Vector3 o = t.InverseTransformPoint(ray.origin);
			Vector3 d = t.InverseTransformPoint(ray.origin + ray.direction) - o;
			float[] oa = { o.x, o.y, o.z };
			float[] da = { d.x, d.y, d.z };
			Vector3 half = new Vector3(Math.Abs(size.x), Math.Abs(size.y), Math.Abs(size.z)) * 0.5f;
			float[] lo = { center.x - half.x, center.y - half.y, center.z - half.z };
			float[] hi = { center.x + half.x, center.y + half.y, center.z + half.z };
			double tMin = double.NegativeInfinity, tMax = double.PositiveInfinity;
			for (int i = 0; i < 3; i++)
			{
				if (float.IsNaN(oa[i]) || float.IsInfinity(oa[i]) || float.IsNaN(da[i]) || float.IsInfinity(da[i])) return false;
				if (Math.Abs(da[i]) < 1e-9)
				{
					if (oa[i] < lo[i] - 1e-5f || oa[i] > hi[i] + 1e-5f) return false;
					continue;
				}
				double t1 = (lo[i] - oa[i]) / (double)da[i];
				double t2 = (hi[i] - oa[i]) / (double)da[i];
				if (t1 > t2) { double s = t1; t1 = t2; t2 = s; }
				tMin = Math.Max(tMin, t1);
				tMax = Math.Min(tMax, t2);
				if (tMin > tMax + 1e-6) return false;
			}
			if (tMax < 0) return false;
			double hit = Math.Max(tMin, 0);
			if (hit > maxDistance) return false;
			distance = (float)hit;
			return true;
		}
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger { get; set; }
		public Vector2 offset { get; set; }
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius { get; set; } = 0.5f;
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size { get; set; } = Vector2.one;
	}

	public enum TouchScreenKeyboardType
	{
		Default, ASCIICapable, NumbersAndPunctuation, URL, NumberPad, PhonePad, NamePhonePad, EmailAddress, Social, Search
	}

	// The on-screen keyboard: opened by the scripts, typed into and closed by the host (Host.TypeOnKeyboard).
	public class TouchScreenKeyboard
	{
		private static TouchScreenKeyboard open;

		public string text { get; set; }
		public bool done { get; private set; }
		public bool wasCanceled { get; private set; }
		public bool active { get => open == this && !done; set { if (!value) Close(); } }
		public TouchScreenKeyboardType type { get; private set; }
		public string placeholder { get; private set; }

		public static bool isSupported => true;
		public static bool visible => !(open is null) && !open.done;
		public static bool hideInput { get; set; }

		private TouchScreenKeyboard(string text, TouchScreenKeyboardType type, string placeholder)
		{
			this.text = text ?? "";
			this.type = type;
			this.placeholder = placeholder ?? "";
		}

		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType = TouchScreenKeyboardType.Default,
			bool autocorrection = true, bool multiline = false, bool secure = false, bool alert = false, string textPlaceholder = "")
		{
			if (!(open is null) && !open.done) open.Close();
			open = new TouchScreenKeyboard(text, keyboardType, textPlaceholder);
			return open;
		}

		private void Close()
		{
			if (done) return;
			done = true;
			wasCanceled = true;
		}

		internal static bool TypeAndClose(string typed)
		{
			if (open is null || open.done) return false;
			open.text = typed ?? "";
			open.done = true;
			return true;
		}

		internal static void Forget() { open = null; }
	}

	// Web loader; there is no network here, so every request ends at once with an error.
	public class WWW : IDisposable
	{
		public WWW(string url) { this.url = url; }

		public string url { get; }
		public bool isDone => true;
		public float progress => 1f;
		public string error => Host.Online ? "WWW: no web access in this build" : "WWW: not reachable";
		public string text => "";
		public byte[] bytes => new byte[0];

		public static string EscapeURL(string s) => Uri.EscapeDataString(s ?? "");
		public void Dispose() { }
	}

	public class GUIStyleState
	{
		public Color textColor = Color.black;
	}

	public class GUIStyle
	{
		public int fontSize;
		public GUIStyleState normal = new GUIStyleState();
		public bool wordWrap;
		public bool richText = true;
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
		public static ScriptableObject CreateInstance(Type type) => (ScriptableObject)JsonUtility.NewInstance(type);
	}
}

namespace UnityEngine.UI
{
	// Only the input settings the scripts' own text field reads.
	public class InputField : MonoBehaviour
	{
		public enum CharacterValidation { None, Integer, Decimal, Alphanumeric, Name, EmailAddress }
		public enum InputType { Standard, AutoCorrect, Password }
		public enum LineType { SingleLine, MultiLineSubmit, MultiLineNewline }
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	public class UnityEvent
	{
		private UnityAction listeners;
		public void AddListener(UnityAction call) { listeners += call; }
		public void RemoveListener(UnityAction call) { listeners -= call; }
		public void RemoveAllListeners() { listeners = null; }
		public void Invoke() { listeners?.Invoke(); }
	}
}
