// Stand-in for DOTween (DG.Tweening): the shortcut tweens the scripts call on Transforms,
// RectTransforms, AudioSources, TextMesh Pro texts and 2D Toolkit sprites, and kill / complete /
// rewind by target. A shortcut's target is the component it was called on.
using TMPro;
using UnityEngine;

namespace DG.Tweening
{
	public static class ShortcutExtensions
	{
		// ---- Transform: position
		public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
		{
			return DOTween.Add(new ValueTweener<Vector3>(() => target.localPosition, v => target.localPosition = Snap(v, snapping), endValue, duration, Lerp.V3), target);
		}

		public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
		{
			return DOTween.Add(new ValueTweener<float>(() => target.localPosition.x, x =>
			{
				Vector3 p = target.localPosition;
				target.localPosition = new Vector3(Snap(x, snapping), p.y, p.z);
			}, endValue, duration, Lerp.F), target);
		}

		public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
		{
			return DOTween.Add(new ValueTweener<float>(() => target.localPosition.y, y =>
			{
				Vector3 p = target.localPosition;
				target.localPosition = new Vector3(p.x, Snap(y, snapping), p.z);
			}, endValue, duration, Lerp.F), target);
		}

		public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1, int vibrato = 10)
		{
			return DOTween.Add(new ShakeTweener(target, duration, strength, vibrato), target);
		}

		// ---- Transform: rotation (the shortest way)
		public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration)
		{
			return target.DOLocalRotateQuaternion(Quaternion.Euler(endValue), duration);
		}

		public static Tweener DOLocalRotateQuaternion(this Transform target, Quaternion endValue, float duration)
		{
			return DOTween.Add(new ValueTweener<Quaternion>(() => target.localRotation, q => target.localRotation = q, endValue, duration, Lerp.Q), target);
		}

		/// <summary>World rotation: the local rotation is set so that, under the parents' rotations, the world one is reached.</summary>
		public static Tweener DORotate(this Transform target, Vector3 endValue, float duration)
		{
			return DOTween.Add(new ValueTweener<Quaternion>(
				() => ParentRotation(target) * target.localRotation,
				q => target.localRotation = Quaternion.Inverse(ParentRotation(target)) * q,
				Quaternion.Euler(endValue), duration, Lerp.Q), target);
		}

		static Quaternion ParentRotation(Transform t)
		{
			Quaternion q = Quaternion.identity;
			for (Transform p = t.parent; p != null; p = p.parent) q = p.localRotation * q;
			return q;
		}

		// ---- Transform: scale
		public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
		{
			return DOTween.Add(new ValueTweener<Vector3>(() => target.localScale, v => target.localScale = v, endValue, duration, Lerp.V3), target);
		}

		public static Tweener DOScale(this Transform target, float endValue, float duration)
		{
			return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
		}

		public static Tweener DOScaleX(this Transform target, float endValue, float duration)
		{
			return DOTween.Add(new ValueTweener<float>(() => target.localScale.x, x =>
			{
				Vector3 s = target.localScale;
				target.localScale = new Vector3(x, s.y, s.z);
			}, endValue, duration, Lerp.F), target);
		}

		public static Tweener DOScaleY(this Transform target, float endValue, float duration)
		{
			return DOTween.Add(new ValueTweener<float>(() => target.localScale.y, y =>
			{
				Vector3 s = target.localScale;
				target.localScale = new Vector3(s.x, y, s.z);
			}, endValue, duration, Lerp.F), target);
		}

		// ---- RectTransform, AudioSource
		public static Tweener DOSizeDelta(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
		{
			return DOTween.Add(new ValueTweener<Vector2>(() => target.sizeDelta, v => target.sizeDelta = snapping ? new Vector2(Snap(v.x, true), Snap(v.y, true)) : v, endValue, duration, Lerp.V2), target);
		}

		/// <summary>
		/// Sets the volume to whatever endValue is; DOTween's own AudioSource fade clamps endValue
		/// to 0–1 first.
		/// </summary>
		public static Tweener DOFade(this AudioSource target, float endValue, float duration)
		{
			return DOTween.Add(new ValueTweener<float>(() => target.volume, v => target.volume = v, endValue, duration, Lerp.F), target);
		}

		// ---- by target
		/// <summary>Sends the target's tweens to their end (OnComplete only with withCallbacks); returns how many.</summary>
		public static int DOComplete(this Component target, bool withCallbacks = false)
		{
			return DOTween.Complete(target, withCallbacks);
		}

		public static int DOKill(this Component target, bool complete = false)
		{
			return DOTween.Kill(target, complete);
		}

		/// <summary>Puts the target's tweens back to their start values and stops them there.</summary>
		public static int DORewind(this Component target, bool includeDelay = true)
		{
			return DOTween.Rewind(target, includeDelay);
		}

		static float Snap(float v, bool snapping) { return snapping ? (float)System.Math.Round(v) : v; }
		static Vector3 Snap(Vector3 v, bool snapping) { return snapping ? new Vector3(Snap(v.x, true), Snap(v.y, true), Snap(v.z, true)) : v; }
	}

	public static class ShortcutExtensionsTextMeshPro
	{
		public static Tweener DOFade(this TextMeshPro target, float endValue, float duration)
		{
			return DOTween.Add(new ValueTweener<float>(() => target.color.a, a =>
			{
				Color c = target.color;
				target.color = new Color(c.r, c.g, c.b, a);
			}, endValue, duration, Lerp.F), target);
		}
	}

	public static class ShortcutExtensionsTk2d
	{
		public static Tweener DOColor(this tk2dBaseSprite target, Color endValue, float duration)
		{
			return DOTween.Add(new ValueTweener<Color>(() => target.color, c => target.color = c, endValue, duration, Lerp.C), target);
		}

		public static Tweener DOFade(this tk2dBaseSprite target, float endValue, float duration)
		{
			return DOTween.Add(new ValueTweener<float>(() => target.color.a, a =>
			{
				Color c = target.color;
				target.color = new Color(c.r, c.g, c.b, a);
			}, endValue, duration, Lerp.F), target);
		}

		public static Tweener DOScale(this tk2dBaseSprite target, Vector3 endValue, float duration)
		{
			return DOTween.Add(new ValueTweener<Vector3>(() => target.scale, v => target.scale = v, endValue, duration, Lerp.V3), target);
		}
	}
}
