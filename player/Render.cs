// The stand-in renderer's view of an object, for the player's `show`: the text of a TextMeshPro or the
// sprite name of a tk2d sprite, when it can be seen (not transparent, not scaled to nothing, its mesh
// renderer not switched off).
using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace Player
{
	internal static class Render
	{
		/// <summary>"text" and/or [sprite] for what the object draws, or null when it draws nothing visible.</summary>
		public static string Describe(GameObject go)
		{
			MeshRenderer mesh = go.GetComponent<MeshRenderer>();
			if (mesh != null && !mesh.enabled)
			{
				return null;
			}
			List<string> parts = new List<string>();
			TextMeshPro text = go.GetComponent<TextMeshPro>();
			if (text != null && text.enabled && text.color.a > 0.001f && text.text.Length > 0)
			{
				parts.Add("\"" + text.text.Replace("\n", "\\n") + "\"");
			}
			tk2dBaseSprite sprite = go.GetComponent<tk2dBaseSprite>();
			if (sprite != null && sprite.enabled && sprite.color.a > 0.001f && sprite.CurrentSpriteName != null
				&& System.Math.Abs(sprite.scale.x) > 1e-4f && System.Math.Abs(sprite.scale.y) > 1e-4f)
			{
				parts.Add("[" + sprite.CurrentSpriteName + "]");
			}
			return parts.Count == 0 ? null : string.Join(" ", parts);
		}
	}
}
