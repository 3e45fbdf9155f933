// Stand-in for the Unity engine: plain holders of the state the scripts set and read, for things that
// have no real counterpart here (sound, particles, rendering, colliders, the on-screen keyboard, the
// network loader, GUI styles, assets): AudioClip, AudioSource, ParticleSystem, Renderer, MeshRenderer,
// Material, Collider, BoxCollider, Collider2D, CircleCollider2D, TouchScreenKeyboard,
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
		public bool loop { get; set; }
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

		public void Stop() { playing = false; }
	}

	public class ParticleSystem : Component
	{
		public void Play() { }
	}

	public class Material : Object
	{
		private readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

		public Material() { }

		public void SetColor(string name, Color value) { colors[name] = value; }
	}

	public class Renderer : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class MeshRenderer : Renderer { }

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;

		// Hits only when enabled, on an active object, within maxDistance along the ray.
		public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = default(RaycastHit);
			if (!enabled || destroyed || !gameObject.activeInHierarchy) return false;
			if (!Intersect(ray, maxDistance, out float distance)) return false;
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

	public class Collider2D : Behaviour { }

	public class CircleCollider2D : Collider2D { }

	public enum TouchScreenKeyboardType
	{
		Default
	}

	// The on-screen keyboard: opened by the scripts, typed into and closed by the host (Host.TypeOnKeyboard).
	public class TouchScreenKeyboard
	{
		private static TouchScreenKeyboard open;

		public string text { get; set; }
		public bool done { get; private set; }

		private TouchScreenKeyboard(string text)
		{
			this.text = text ?? "";
		}

		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType = TouchScreenKeyboardType.Default,
			bool autocorrection = true, bool multiline = false, bool secure = false, bool alert = false, string textPlaceholder = "")
		{
			if (!(open is null) && !open.done) open.Close();
			open = new TouchScreenKeyboard(text);
			return open;
		}

		private void Close()
		{
			if (done) return;
			done = true;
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

	// Web loader; the scripts only declare one (there is no network here).
	public class WWW { }

	public class GUIStyle { }

	public class ScriptableObject : Object { }
}

namespace UnityEngine.UI
{
	// Only the input settings the scripts' own text field reads.
	public class InputField : MonoBehaviour
	{
		public enum CharacterValidation { None, Integer, Decimal, Alphanumeric, Name, EmailAddress }
		public enum InputType { Standard, AutoCorrect, Password }
		public enum LineType { SingleLine }
	}
}

namespace UnityEngine.Events
{
	// Imported by a script but unused; an anchor type makes the namespace exist in the assembly.
	internal static class NamespaceAnchor { }
}
