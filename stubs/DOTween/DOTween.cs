// Stand-in for DOTween (DG.Tweening): the DOTween class. It keeps the live tweens and steps them
// once a frame from the engine's Host.TweenTick (Time.deltaTime, scaled time), over a snapshot of
// the list, since callbacks create and kill tweens. Kill/Complete/Rewind find tweens by target (the
// object a shortcut was called on) or by the id given with SetId.
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
	public interface IDOTweenInit
	{
		IDOTweenInit SetCapacity(int tweenersCapacity, int sequencesCapacity);
	}

	public static class DOTween
	{
		static readonly List<Tween> tweens = new List<Tween>();
		static bool hooked;

		sealed class InitSettings : IDOTweenInit
		{
			public IDOTweenInit SetCapacity(int tweenersCapacity, int sequencesCapacity)
			{
				if (tweens.Capacity < tweenersCapacity) tweens.Capacity = tweenersCapacity;
				return this;
			}
		}

		public static IDOTweenInit Init(bool? recycleAllByDefault = null, bool? useSafeMode = null, LogBehaviour? logBehaviour = null)
		{
			Hook();
			return new InitSettings();
		}

		static void Hook()
		{
			if (hooked) return;
			hooked = true;
			Host.TweenTick += Tick;
		}

		static void Tick()
		{
			if (tweens.Count == 0) return;
			float dt = Time.deltaTime;
			Tween[] snapshot = tweens.ToArray();
			for (int i = 0; i < snapshot.Length; i++) snapshot[i].Step(dt);
		}

		internal static T Add<T>(T t, object target) where T : Tween
		{
			Hook();
			t.target = target;
			tweens.Add(t);
			return t;
		}

		internal static void Remove(Tween t)
		{
			t.active = false;
			tweens.Remove(t);
		}

		static List<Tween> Find(object targetOrId)
		{
			List<Tween> found = new List<Tween>();
			foreach (Tween t in tweens) if (t.Matches(targetOrId)) found.Add(t);
			return found;
		}

		/// <summary>Kills the tweens of a target or id; with complete they first jump to their end (OnComplete fires).</summary>
		public static int Kill(object targetOrId, bool complete = false)
		{
			int n = 0;
			foreach (Tween t in Find(targetOrId))
			{
				if (!t.active) continue;
				if (complete) t.CompleteNow(true);
				Remove(t);
				n++;
			}
			return n;
		}

		internal static int Complete(object targetOrId, bool withCallbacks)
		{
			int n = 0;
			foreach (Tween t in Find(targetOrId)) if (t.CompleteNow(withCallbacks)) n++;
			return n;
		}

		internal static int Rewind(object targetOrId, bool includeDelay)
		{
			int n = 0;
			foreach (Tween t in Find(targetOrId)) if (t.RewindNow(includeDelay)) n++;
			return n;
		}

		public static Tweener To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration)
		{
			return Add(new ValueTweener<Vector2>(getter, setter, endValue, duration, Lerp.V2), null);
		}

		public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
		{
			return Add(new ValueTweener<Vector3>(getter, setter, endValue, duration, Lerp.V3), null);
		}

		public static Tweener To(DOGetter<Rect> getter, DOSetter<Rect> setter, Rect endValue, float duration)
		{
			return Add(new ValueTweener<Rect>(getter, setter, endValue, duration, Lerp.R), null);
		}
	}
}
