using UnityEngine;

/// <summary>
/// One level's layout, loaded from Resources/Levels (arcade, bonus_1/ and level_endless).
/// Angles are degrees in the circle's own frame: 0 is right, counter-clockwise.
/// </summary>
public class Level : ScriptableObject
{
	/// <summary>
	/// Localization key of the level's name (bonus levels: the flag's country).
	/// </summary>
	public string lvlNameKey;

	/// <summary>
	/// Dots the player throws; 0 in endless, where they never run out.
	/// </summary>
	public int dots;

	/// <summary>
	/// Dots already on the circle when the level starts.
	/// </summary>
	public float[] angles;

	/// <summary>
	/// Rotation speeds in degrees per second (negative turns clockwise), used in turn for
	/// speedTime seconds each; a single entry (or speedTime 0) keeps the first one.
	/// </summary>
	public float[] speeds;
	public float speedTime;
}
