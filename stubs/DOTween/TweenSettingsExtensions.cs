// Stand-in for DOTween (DG.Tweening): the chained settings of a tween (TweenSettingsExtensions)
// and what can be done with a running one (TweenExtensions: WaitForCompletion).
using UnityEngine;

namespace DG.Tweening
{
	public static class TweenSettingsExtensions
	{
		public static T SetDelay<T>(this T t, float delay) where T : Tween
		{
			t.delay = delay;
			return t;
		}

		/// <summary>-1 loops for ever; Restart starts each loop from the start value, Yoyo plays every other loop backwards.</summary>
		public static T SetLoops<T>(this T t, int loops) where T : Tween
		{
			t.loops = loops < 0 ? -1 : (loops == 0 ? 1 : loops);
			return t;
		}

		public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
		{
			t.SetLoops(loops);
			t.loopType = loopType;
			return t;
		}

		public static T SetEase<T>(this T t, Ease ease) where T : Tween
		{
			t.ease = ease;
			return t;
		}

		public static T SetId<T>(this T t, object id) where T : Tween
		{
			t.id = id;
			return t;
		}

		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
		{
			t.onComplete = action;
			return t;
		}

		public static T OnStepComplete<T>(this T t, TweenCallback action) where T : Tween
		{
			t.onStepComplete = action;
			return t;
		}
	}

	public static class TweenExtensions
	{
		/// <summary>A coroutine wait that lasts while the tween is alive and not complete.</summary>
		public static YieldInstruction WaitForCompletion(this Tween t)
		{
			return new TweenCompletionWait(t);
		}
	}

	internal sealed class TweenCompletionWait : CustomYieldInstruction
	{
		readonly Tween tween;

		internal TweenCompletionWait(Tween tween) { this.tween = tween; }

		public override bool keepWaiting { get { return tween.active && !tween.completed; } }
	}
}
