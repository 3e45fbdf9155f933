/*
 * On Start, initializes the OneSignal push service with the Android and GMS app ids, routing each
 * received notification to a static handler that only logs.
 */
using System.Collections.Generic;
using UnityEngine;

public class CrossPlatformPushNotificationController : MonoBehaviour
{
	public string _IOSOneSignalId;

	public string _androidOneSignalId;

	public string _gmsAppId;

	private static OneSignal.NotificationReceived notificationReceivedHandler;

	private void Start()
	{
		OneSignal.Init(_androidOneSignalId, _gmsAppId, delegate(string message, Dictionary<string, object> additionalData, bool isActive)
		{
			HandleNotification(message, additionalData, isActive);
		});
	}

	/// <summary>
	/// Ignores the message, data and active flag it receives.
	/// </summary>
	private static void HandleNotification(string message, Dictionary<string, object> additionalData, bool isActive)
	{
		UnityEngine.Debug.Log("Handle push notification from One Signal");
	}
}
