// Stand-in for ZPlayerPrefs (encrypted PlayerPrefs plug-in; class ZPlayerPrefs, global namespace).
// A replacement that stores through UnityEngine.PlayerPrefs WITHOUT encryption: keys and values pass
// through unchanged; the password, the salt and the isDecrypt flag are accepted and not used.
using UnityEngine;

public static class ZPlayerPrefs
{
	public static void Initialize(string newPassword, string newSalt)
	{
	}

	public static bool HasKey(string key)
	{
		return PlayerPrefs.HasKey(key);
	}

	public static int GetInt(string key)
	{
		return PlayerPrefs.GetInt(key, 0);
	}

	public static int GetInt(string key, int defaultValue, bool isDecrypt = true)
	{
		return PlayerPrefs.GetInt(key, defaultValue);
	}

	public static string GetString(string key, string defaultValue, bool isDecrypt = true)
	{
		return PlayerPrefs.GetString(key, defaultValue);
	}

	public static void SetInt(string key, int value)
	{
		PlayerPrefs.SetInt(key, value);
	}

	public static void SetString(string key, string value)
	{
		PlayerPrefs.SetString(key, value);
	}
}
