// Stand-in for DOTween (DG.Tweening): the tween itself. A tween waits its delay, then takes its
// start value from the target, moves it to the end value over its duration along its ease, loops
// (Restart or Yoyo, -1 = for ever), calls OnStepComplete at each loop's end and OnComplete at the
// last, and is then removed. It is driven by DOTween's per-frame tick (Host.TweenTick).
using System;
using UnityEngine;

namespace DG.Tweening.Core
{
	public delegate T DOGetter<out T>();
	public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening.Plugins.Options
{
	// Imported by a script but unused; an anchor type makes the namespace exist in the assembly.
	internal static class NamespaceAnchor { }
}

namespace DG.Tweening
{
	public delegate void TweenCallback();

	public enum Ease { Unset, Linear, InQuad, OutQuad, InOutQuad, InBack, OutBack, OutBounce }

	public enum LoopType { Restart, Yoyo }

	public enum LogBehaviour { Default }

	public abstract class Tween
	{
		const float Eps = 1e-4f;

		internal Tween() { }

		internal object target;
		internal object id;
		internal float delay;
		internal float duration;
		internal int loops = 1;
		internal LoopType loopType = LoopType.Restart;
		internal Ease ease = Ease.Unset;
		internal TweenCallback onComplete;
		internal TweenCallback onStepComplete;

		internal bool active = true;     // in DOTween's list (not killed)
		internal bool playing = true;    // false once rewound
		internal bool started;           // delay over, start value taken
		internal bool completed;
		float delayElapsed;
		float position;                  // time inside the current loop
		int completedLoops;

		/// <summary>Takes the start value from the target.</summary>
		internal abstract void Begin();
		/// <summary>Sets the target at fraction e (0 = start, 1 = end; eased, may overshoot).</summary>
		internal abstract void Apply(float e);

		bool Forward(int loop) { return loopType != LoopType.Yoyo || loop % 2 == 0; }

		internal bool TargetGone
		{
			get { UnityEngine.Object o = target as UnityEngine.Object; return !ReferenceEquals(o, null) && o == null; }
		}

		internal void Step(float dt)
		{
			if (!active || !playing || completed) return;
			if (TargetGone) { DOTween.Remove(this); return; }
			if (!started)
			{
				delayElapsed += dt;
				if (delayElapsed < delay - Eps) return;
				dt = Math.Max(0f, delayElapsed - delay);
				if (!SafeBegin()) return;
			}
			position += dt;
			while (true)
			{
				if (position < duration - Eps)
				{
					float f = duration > 0f ? position / duration : 1f;
					SafeApply(EaseMath.Evaluate(ease, Forward(completedLoops) ? f : 1f - f));
					return;
				}
				int loop = completedLoops++;
				if (!SafeApply(Forward(loop) ? 1f : 0f)) return;
				if (loops >= 0 && completedLoops >= loops)
				{
					Finish(true);
					DOTween.Remove(this);
					return;
				}
				Call(onStepComplete);
				if (!active || !playing || completed) return;
				position = Math.Max(0f, position - duration);
				if (duration <= 0f) return;   // a zero-length endless loop steps once a frame
			}
		}

		bool SafeBegin()
		{
			try { Begin(); started = true; return true; }
			catch (Exception e) { Fail(e); return false; }
		}

		bool SafeApply(float e)
		{
			try { Apply(e); return true; }
			catch (Exception ex) { Fail(ex); return false; }
		}

		void Fail(Exception e)
		{
			// Safe mode: a tween whose target cannot be read or written any more is dropped.
			Debug.Log("DOTween: a tween was killed because its target failed (" + e.GetType().Name + ": " + e.Message + ")");
			DOTween.Remove(this);
		}

		void Finish(bool withCallbacks)
		{
			completed = true;
			if (!withCallbacks) return;
			Call(onStepComplete);
			Call(onComplete);
		}

		static void Call(TweenCallback callback)
		{
			if (callback == null) return;
			try { callback(); }
			catch (Exception e) { Debug.LogError("DOTween callback: " + e); }
		}

		/// <summary>Jumps to the end value. An endless loop has no end and is left alone.</summary>
		internal bool CompleteNow(bool withCallbacks)
		{
			if (!active || completed || loops < 0) return false;
			if (TargetGone) { DOTween.Remove(this); return false; }
			if (!started && !SafeBegin()) return false;
			int last = Math.Max(1, loops) - 1;
			if (!SafeApply(Forward(last) ? 1f : 0f)) return false;
			completedLoops = Math.Max(1, loops);
			Finish(withCallbacks);
			DOTween.Remove(this);
			return true;
		}

		/// <summary>Puts the start value back and stops the tween there (it stays until killed).</summary>
		internal bool RewindNow(bool includeDelay)
		{
			if (!active) return false;
			if (started && !TargetGone) SafeApply(0f);
			position = 0f;
			completedLoops = 0;
			completed = false;
			playing = false;
			delayElapsed = includeDelay ? 0f : delay;
			return true;
		}

		internal bool Matches(object targetOrId)
		{
			if (targetOrId == null) return false;
			return ReferenceEquals(target, targetOrId) || (id != null && id.Equals(targetOrId));
		}
	}

	public class Tweener : Tween
	{
		internal Tweener() { }
		internal override void Begin() { }
		internal override void Apply(float e) { }
	}

	/// <summary>A tween of one value read and written through a getter and a setter.</summary>
	internal sealed class ValueTweener<T> : Tweener
	{
		readonly Core.DOGetter<T> getter;
		readonly Core.DOSetter<T> setter;
		readonly Func<T, T, float, T> lerp;
		readonly T end;
		T start;

		internal ValueTweener(Core.DOGetter<T> getter, Core.DOSetter<T> setter, T end, float duration, Func<T, T, float, T> lerp)
		{
			this.getter = getter;
			this.setter = setter;
			this.end = end;
			this.duration = duration;
			this.lerp = lerp;
		}

		internal override void Begin() { start = getter(); }
		internal override void Apply(float e) { setter(lerp(start, end, e)); }
	}

	/// <summary>Shakes a local position round its start in the XY plane, fading out, and ends on the start.</summary>
	internal sealed class ShakeTweener : Tweener
	{
		readonly Transform tr;
		readonly float strength;
		readonly int vibrato;
		Vector3 start;
		Vector3[] points;

		internal ShakeTweener(Transform tr, float duration, float strength, int vibrato)
		{
			this.tr = tr;
			this.duration = duration;
			this.strength = strength;
			this.vibrato = vibrato;
			ease = Ease.Linear;
		}

		internal override void Begin()
		{
			start = tr.localPosition;
			int n = Math.Max(2, (int)Math.Round(vibrato * duration));
			points = new Vector3[n + 1];
			points[0] = new Vector3(0f, 0f, 0f);
			points[n] = new Vector3(0f, 0f, 0f);
			for (int i = 1; i < n; i++)
			{
				float angle = UnityEngine.Random.Range(0f, 2f * (float)Math.PI);
				float s = strength * (1f - (float)i / n);
				points[i] = new Vector3((float)Math.Cos(angle) * s, (float)Math.Sin(angle) * s, 0f);
			}
		}

		internal override void Apply(float e)
		{
			int n = points.Length - 1;
			float p = Math.Max(0f, Math.Min(1f, e)) * n;
			int i = Math.Min(n - 1, (int)p);
			Vector3 o = Lerp.V3(points[i], points[i + 1], p - i);
			tr.localPosition = new Vector3(start.x + o.x, start.y + o.y, start.z + o.z);
		}
	}

	/// <summary>The eases the scripts use (Robert Penner's equations).</summary>
	internal static class EaseMath
	{
		const float Back = 1.70158f;

		internal static float Evaluate(Ease ease, float t)
		{
			switch (ease)
			{
				case Ease.Linear: return t;
				case Ease.InQuad: return t * t;
				case Ease.Unset:
				case Ease.OutQuad: return t * (2f - t);
				case Ease.InOutQuad: return t < 0.5f ? 2f * t * t : -1f + (4f - 2f * t) * t;
				case Ease.InBack: return t * t * ((Back + 1f) * t - Back);
				case Ease.OutBack: t -= 1f; return t * t * ((Back + 1f) * t + Back) + 1f;
				case Ease.OutBounce: return Bounce(t);
				default: return t;
			}
		}

		static float Bounce(float t)
		{
			if (t < 1f / 2.75f) return 7.5625f * t * t;
			if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
			if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
			t -= 2.625f / 2.75f;
			return 7.5625f * t * t + 0.984375f;
		}
	}

	/// <summary>Unclamped interpolation (eases like OutBack overshoot past 1).</summary>
	internal static class Lerp
	{
		internal static float F(float a, float b, float t) { return a + (b - a) * t; }
		internal static Vector2 V2(Vector2 a, Vector2 b, float t) { return new Vector2(F(a.x, b.x, t), F(a.y, b.y, t)); }
		internal static Vector3 V3(Vector3 a, Vector3 b, float t) { return new Vector3(F(a.x, b.x, t), F(a.y, b.y, t), F(a.z, b.z, t)); }
		internal static Color C(Color a, Color b, float t) { return new Color(F(a.r, b.r, t), F(a.g, b.g, t), F(a.b, b.b, t), F(a.a, b.a, t)); }
		internal static Rect R(Rect a, Rect b, float t) { return new Rect(F(a.x, b.x, t), F(a.y, b.y, t), F(a.width, b.width, t), F(a.height, b.height, t)); }

		/// <summary>Shortest-way spherical interpolation of two rotations.</summary>
		internal static Quaternion Q(Quaternion a, Quaternion b, float t) { return Quaternion.SlerpUnclamped(a, b, t); }
	}
}
