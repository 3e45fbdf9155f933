// Stand-in for the AppsFlyer SDK (install attribution tracking; class AppsFlyer, global namespace).
// Nothing is sent anywhere: it prints what it is given.
using UnityEngine;

public static class AppsFlyer
{
	public static void setAppsFlyerKey(string key)
	{
		Debug.Log("AppsFlyer: dev key " + key);
	}

	public static void setIsDebug(bool shouldEnable)
	{
		Debug.Log("AppsFlyer: debug " + shouldEnable);
	}

	public static void setAppID(string appleAppId)
	{
		Debug.Log("AppsFlyer: app id " + appleAppId);
	}

	public static void init(string devKey, string callbackObject)
	{
		Debug.Log("AppsFlyer: init with dev key " + devKey + ", callbacks to " + callbackObject);
	}
}
