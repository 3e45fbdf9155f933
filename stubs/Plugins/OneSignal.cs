// Stand-in for the OneSignal push-notification SDK (class OneSignal, global namespace).
// No push service here: Init prints the registration; no notification ever arrives.
using System.Collections.Generic;
using UnityEngine;

public static class OneSignal
{
	public delegate void NotificationReceived(string message, Dictionary<string, object> additionalData, bool isActive);

	public static void Init(string appId, string googleProjectNumber, NotificationReceived inNotificationDelegate)
	{
		Debug.Log("OneSignal: registered app " + appId + ", project " + googleProjectNumber);
	}
}
