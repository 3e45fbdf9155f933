// Stand-in for 2D Toolkit (tk2d): sprite collections. A collection's data keeps the names of its
// sprites, so a sprite id maps to a name and back; the art itself is a blank placeholder. A name
// not yet in the list is added when a sprite asks for it, so the player need not know every name.
using System.Collections.Generic;

public class tk2dSpriteCollectionData
{
	public List<string> spriteNames = new List<string>();

	/// <summary>The collection a sprite uses when none was given.</summary>
	internal static readonly tk2dSpriteCollectionData Default = new tk2dSpriteCollectionData();

	public tk2dSpriteCollectionData() { }

	public tk2dSpriteCollectionData(string name, params string[] names)
	{
		spriteNames.AddRange(names);
	}

	/// <summary>The id of a sprite name (its index), adding the name when it is new.</summary>
	public int GetSpriteIdByName(string name)
	{
		if (name == null) return -1;
		int id = spriteNames.IndexOf(name);
		if (id < 0)
		{
			spriteNames.Add(name);
			id = spriteNames.Count - 1;
		}
		return id;
	}

	/// <summary>The name of a sprite id, or null when there is none.</summary>
	public string GetSpriteName(int id)
	{
		return id >= 0 && id < spriteNames.Count ? spriteNames[id] : null;
	}
}

/// <summary>The collection as the scene refers to it; its data is what sprites use.</summary>
public class tk2dSpriteCollection
{
	public tk2dSpriteCollectionData spriteCollection;
}
