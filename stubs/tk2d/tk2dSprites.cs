// Stand-in for 2D Toolkit (tk2d): sprites. A sprite holds what the scripts set and the player's
// renderer reads: its collection, the current sprite (CurrentSpriteName / spriteId), its colour
// (alpha included) and its own scale; sliced sprites hold their dimensions, clipped ones their
// clip rectangle.
using UnityEngine;

public class tk2dBaseSprite : MonoBehaviour
{
	[SerializeField] private tk2dSpriteCollectionData collection;
	[SerializeField] private string spriteName;
	[SerializeField] private Color _color = Color.white;
	[SerializeField] private Vector3 _scale = Vector3.one;

	/// <summary>The collection given to the sprite (null when none was).</summary>
	public tk2dSpriteCollectionData Collection { get { return collection; } }

	tk2dSpriteCollectionData Data { get { return collection ?? tk2dSpriteCollectionData.Default; } }

	/// <summary>The name of the sprite shown (null when none was set).</summary>
	public string CurrentSpriteName { get { return spriteName; } }

	public int spriteId
	{
		get { return spriteName == null ? 0 : Data.GetSpriteIdByName(spriteName); }
		set { spriteName = Data.GetSpriteName(value); }
	}

	public Color color
	{
		get { return _color; }
		set { _color = value; }
	}

	public Vector3 scale
	{
		get { return _scale; }
		set { _scale = value; }
	}

	/// <summary>Shows the named sprite of the current collection; returns its id.</summary>
	public int SetSprite(string newSpriteName)
	{
		spriteName = newSpriteName;
		return Data.GetSpriteIdByName(newSpriteName);
	}

	public bool SetSprite(tk2dSpriteCollectionData newCollection, string newSpriteName)
	{
		collection = newCollection;
		SetSprite(newSpriteName);
		return newSpriteName != null;
	}

	public void SetSprite(tk2dSpriteCollectionData newCollection, int newSpriteId)
	{
		collection = newCollection;
		spriteId = newSpriteId;
	}
}

public class tk2dSprite : tk2dBaseSprite
{
}

public class tk2dSlicedSprite : tk2dBaseSprite
{
	[SerializeField] private Vector2 _dimensions = new Vector2(50f, 50f);

	/// <summary>The size of the sliced sprite, in pixels.</summary>
	public Vector2 dimensions
	{
		get { return _dimensions; }
		set { _dimensions = value; }
	}
}

public class tk2dClippedSprite : tk2dBaseSprite
{
	[SerializeField] private Rect _clipRect = new Rect(0f, 0f, 1f, 1f);

	/// <summary>The part of the sprite shown, in 0..1 of its width and height.</summary>
	public Rect ClipRect
	{
		get { return _clipRect; }
		set { _clipRect = value; }
	}
}
