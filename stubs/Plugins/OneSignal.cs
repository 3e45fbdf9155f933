// Stand-in for the OneSignal push-notification SDK (class OneSignal, global namespace).
// No push service here: Init keeps and prints the registration; no notification ever arrives.
using System.Collections.Generic;
using UnityEngine;

public static class OneSignal
{
	public delegate void NotificationReceived(string message, Dictionary<string, object> additionalData, bool isActive);

	public static string AppId;
	public static string GoogleProjectNumber;

	/// <summary>The handler given to the last Init.</summary>
	public static NotificationReceived Handler;

	public static bool Registered;

	public static void Init(string appId, string googleProjectNumber, NotificationReceived inNotificationDelegate)
	{
		AppId = appId;
		GoogleProjectNumber = googleProjectNumber;
		Handler = inNotificationDelegate;
		Registered = true;
		Debug.Log("OneSignal: registered app " + appId + ", project " + googleProjectNumber);
	}
}
