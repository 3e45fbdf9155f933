// Stand-in for the AppsFlyer SDK (install attribution tracking; class AppsFlyer, global namespace).
// Nothing is sent anywhere: it keeps what it is given and prints it.
using UnityEngine;

public static class AppsFlyer
{
	public static string AppsFlyerKey;
	public static bool IsDebug;
	public static string AppID;
	public static string CallbackObject;
	public static bool Initialized;

	public static void setAppsFlyerKey(string key)
	{
		AppsFlyerKey = key;
		Debug.Log("AppsFlyer: dev key " + key);
	}

	public static void setIsDebug(bool shouldEnable)
	{
		IsDebug = shouldEnable;
		Debug.Log("AppsFlyer: debug " + shouldEnable);
	}

	public static void setAppID(string appleAppId)
	{
		AppID = appleAppId;
		Debug.Log("AppsFlyer: app id " + appleAppId);
	}

	public static void init(string devKey, string callbackObject)
	{
		AppsFlyerKey = devKey;
		CallbackObject = callbackObject;
		Initialized = true;
		Debug.Log("AppsFlyer: init with dev key " + devKey + ", callbacks to " + callbackObject);
	}
}
