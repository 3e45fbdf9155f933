// Stand-in for Area730's Android local notifications plug-in (namespace Area730.Notifications).
// No device here: scheduled notifications are kept in AndroidNotifications.Scheduled (never shown)
// and each schedule / cancel prints a line.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Area730.Notifications
{
	public class Notification
	{
		public int id;
		public string title;
		public string body;
		public TimeSpan delay;
		public string ticker;
		public int defaults;
		public bool autoCancel;
		public string smallIcon;
		public string largeIcon;
	}

	public class NotificationBuilder
	{
		private readonly Notification notification;

		public NotificationBuilder(int id, string title, string body)
		{
			notification = new Notification { id = id, title = title, body = body };
		}

		public NotificationBuilder setTicker(string ticker)
		{
			notification.ticker = ticker;
			return this;
		}

		public NotificationBuilder setDefaults(int flags)
		{
			notification.defaults = flags;
			return this;
		}

		public NotificationBuilder setDelay(long delayMilliseconds)
		{
			notification.delay = TimeSpan.FromMilliseconds(delayMilliseconds);
			return this;
		}

		public NotificationBuilder setDelay(TimeSpan delay)
		{
			notification.delay = delay;
			return this;
		}

		public NotificationBuilder setAutoCancel(bool autoCancel)
		{
			notification.autoCancel = autoCancel;
			return this;
		}

		public NotificationBuilder setSmallIcon(string smallIcon)
		{
			notification.smallIcon = smallIcon;
			return this;
		}

		public NotificationBuilder setLargeIcon(string largeIcon)
		{
			notification.largeIcon = largeIcon;
			return this;
		}

		/// <summary>A copy, so later setter calls do not change a notification already scheduled.</summary>
		public Notification build()
		{
			Notification n = notification;
			return new Notification
			{
				id = n.id, title = n.title, body = n.body, delay = n.delay, ticker = n.ticker,
				defaults = n.defaults, autoCancel = n.autoCancel, smallIcon = n.smallIcon, largeIcon = n.largeIcon
			};
		}
	}

	public static class AndroidNotifications
	{
		/// <summary>The notifications waiting to be shown; at most one per id (a new one replaces the old, as on Android).</summary>
		public static readonly List<Notification> Scheduled = new List<Notification>();

		public static void scheduleNotification(Notification notification)
		{
			Scheduled.RemoveAll(n => n.id == notification.id);
			Scheduled.Add(notification);
			Debug.Log("Notification scheduled: id " + notification.id + " \"" + notification.title + "\" \"" +
				notification.body + "\" in " + notification.delay);
		}

		public static void cancelAll()
		{
			Debug.Log("Notifications cancelled: " + Scheduled.Count);
			Scheduled.Clear();
		}

		/// <summary>Clears notifications already shown; none is ever shown here.</summary>
		public static void clearAll()
		{
			Debug.Log("Notifications cleared");
		}
	}
}
