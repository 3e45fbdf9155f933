// Stand-in for the Google Analytics v4 plug-in for Unity (component GoogleAnalyticsV4, global namespace).
// Nothing is sent: each hit is kept in GoogleAnalyticsV4.Logged (the same text as its line, without the
// "Analytics: " prefix) and printed as "Analytics: ...".
using System.Collections.Generic;
using UnityEngine;

public class GoogleAnalyticsV4 : MonoBehaviour
{
	/// <summary>Every hit logged by any instance, in order, e.g. "event Game / Endless / Try_1 / 25".</summary>
	public static readonly List<string> Logged = new List<string>();

	private static void Hit(string text)
	{
		Logged.Add(text);
		Debug.Log("Analytics: " + text);
	}

	public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
	{
		Hit("event " + eventCategory + " / " + eventAction + " / " + eventLabel + " / " + value);
	}

	public void LogScreen(string title)
	{
		Hit("screen " + title);
	}

	public void LogTransaction(string transID, string affiliation, double revenue, double tax, double shipping)
	{
		Hit("transaction " + transID + " / " + affiliation + " / " +
			revenue.ToString(System.Globalization.CultureInfo.InvariantCulture) + " / " +
			tax.ToString(System.Globalization.CultureInfo.InvariantCulture) + " / " +
			shipping.ToString(System.Globalization.CultureInfo.InvariantCulture));
	}
}
