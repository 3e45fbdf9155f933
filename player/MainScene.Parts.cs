// Shapes the main scene repeats: sprites, sliced and clipped sprites, texts (plain and localized),
// tk2d UI buttons and show/hide animations. Every text gets the normal font (and so its material), as
// the prefabs hold it.
using SmartLocalization.Editor;
using TMPro;
using UnityEngine;

namespace Player
{
	public static partial class MainScene
	{
		internal static tk2dSprite Sprite(GameObject parent, string name, string sprite, float x = 0f, float y = 0f)
		{
			return Sprite(parent, name, sprite, MenuData, x, y);
		}

		internal static tk2dSprite Sprite(GameObject parent, string name, string sprite, tk2dSpriteCollectionData data, float x = 0f, float y = 0f)
		{
			tk2dSprite s = Kit.Go(name, parent, x, y).Add<tk2dSprite>();
			s.SetSprite(data, sprite);
			return s;
		}

		internal static tk2dSlicedSprite Sliced(GameObject parent, string name, string sprite, float width, float height, float x = 0f, float y = 0f)
		{
			tk2dSlicedSprite s = Kit.Go(name, parent, x, y).Add<tk2dSlicedSprite>();
			s.SetSprite(MenuData, sprite);
			s.dimensions = new Vector2(width, height);
			return s;
		}

		internal static tk2dClippedSprite Clipped(GameObject parent, string name, string sprite, float x = 0f, float y = 0f)
		{
			tk2dClippedSprite s = Kit.Go(name, parent, x, y).Add<tk2dClippedSprite>();
			s.SetSprite(MenuData, sprite);
			return s;
		}

		/// <summary>A text the scripts write themselves.</summary>
		internal static TextMeshPro Text(GameObject parent, string name, string text, float x = 0f, float y = 0f, float size = 4f)
		{
			TextMeshPro t = Kit.Go(name, parent, x, y).Add<TextMeshPro>();
			t.font = FontNormal;
			t.text = text;
			t.fontSize = size;
			return t;
		}

		/// <summary>A localized label (LocalizedTextPro3D over its TextMeshPro) showing the key's text.</summary>
		internal static LocalizedTextPro3D Loc(GameObject parent, string name, string key, float x = 0f, float y = 0f, float size = 4f)
		{
			TextMeshPro t = Text(parent, name, string.Empty, x, y, size);
			LocalizedTextPro3D l = t.gameObject.Add<LocalizedTextPro3D>("localizedKey", key ?? string.Empty);
			// Linked as the component's Awake does, so a script may write the text before the object wakes.
			l.textObject = t;
			return l;
		}

		/// <summary>A tappable button (collider + tk2dUIItem) sending the method to the target.</summary>
		internal static GameObject Button(GameObject parent, string name, Component target, string method, float x = 0f, float y = 0f)
		{
			GameObject go = Kit.Go(name, parent, x, y);
			Click(go, target, method);
			return go;
		}

		/// <summary>Makes the object tappable: a tap sends the method to the target (with the tk2dUIItem).</summary>
		internal static tk2dUIItem Click(GameObject go, Component target, string method)
		{
			if (go.GetComponent<BoxCollider>() == null)
			{
				go.Add<BoxCollider>();
			}
			return go.Add<tk2dUIItem>(
				"sendMessageTarget", target != null ? target.gameObject : null,
				"SendMessageOnClickMethodName", method);
		}

		internal static AnimationController Anim(GameObject go, params AnimatedItem[] items)
		{
			return go.Add<AnimationController>("animatedItems", items, "defaultDuration", 0.25f);
		}

		/// <summary>A fade of the object's sprite (or text) from transparent in, and back out when hidden.</summary>
		internal static AnimatedItem Fade(Component spriteOrText, float duration = 0.25f, float delayIn = 0f)
		{
			AnimatedItem.AnimationType type = spriteOrText is TextMeshPro ? AnimatedItem.AnimationType.TextFade : AnimatedItem.AnimationType.ImageFade;
			return spriteOrText.gameObject.Add<AnimatedItem>(
				"animationType", new[] { type },
				"duration", duration,
				"delayIn", delayIn,
				"delayOut", 0f,
				"startAlphaColor", 0f,
				"endAlphaColor", 1f);
		}

		/// <summary>A scale from nothing to full size, and back when hidden.</summary>
		internal static AnimatedItem Pop(GameObject go, float duration = 0.25f, float delayIn = 0f)
		{
			return go.Add<AnimatedItem>(
				"animationType", new[] { AnimatedItem.AnimationType.Scale },
				"duration", duration,
				"delayIn", delayIn,
				"delayOut", 0f,
				"startScale", Vector2.zero,
				"endScale", Vector2.one,
				"easeType", DG.Tweening.Ease.OutBack);
		}
	}
}
