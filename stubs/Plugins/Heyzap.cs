// Stand-in for the Heyzap ad network SDK (namespace Heyzap: HeyzapAds, HZBannerAd, HZInterstitialAd,
// HZIncentivizedAd = rewarded video). No ad comes from anywhere: a fetch succeeds after a short time
// while the device is online; a shown ad prints a line, stays "on screen" for some game time (driven
// by the engine's frames), then hides. Every state is printed as "Heyzap: <ad> <state>" and given to
// the ad's display listener ("available", "fetch_failed", "show", "failed", "hide",
// "incentivized_result_complete", "incentivized_result_incomplete").
// Test switches: HZIncentivizedAd.NextResultIncomplete (the next video is cut short by the user),
// HZInterstitialAd.DisplaySeconds, HZIncentivizedAd.DisplaySeconds, HeyzapAds.FetchSeconds.
using UnityEngine;

namespace Heyzap
{
	/// <summary>Receives an ad's state changes: (state, tag).</summary>
	public delegate void AdDisplayListener(string adState, string adTag);

	public static class HeyzapAds
	{
		public const int FLAG_NO_OPTIONS = 0;
		public const int FLAG_DISABLE_AUTOMATIC_FETCHING = 1;

		/// <summary>Game seconds a fetch takes before the ad is available.</summary>
		public static float FetchSeconds = 0.5f;

		public static bool IsStarted { get; private set; }
		public static bool IsExpensiveWorkPaused { get; private set; }

		internal static bool AutomaticFetching = true;

		public static void Start(string publisherId, int options)
		{
			IsStarted = true;
			AutomaticFetching = (options & FLAG_DISABLE_AUTOMATIC_FETCHING) == 0;
			Debug.Log("Heyzap: started (" + publisherId + ")");
			if (AutomaticFetching)
			{
				HZInterstitialAd.Fetch();
				HZIncentivizedAd.Fetch();
			}
		}

		/// <summary>Fetches wait while paused; an ad on screen goes on.</summary>
		public static void PauseExpensiveWork()
		{
			IsExpensiveWorkPaused = true;
		}

		public static void ResumeExpensiveWork()
		{
			IsExpensiveWorkPaused = false;
		}

		/// <summary>The back key: closes a full-screen ad on screen (a video then counts as cut short) and
		/// returns true; false when none is on screen.</summary>
		public static bool OnBackPressed()
		{
			return HZInterstitialAd.ad.Close() || HZIncentivizedAd.ad.Close();
		}
	}

	public class HZBannerShowOptions
	{
		public const string POSITION_TOP = "top";
		public const string POSITION_BOTTOM = "bottom";

		public string Position = POSITION_BOTTOM;
	}

	public static class HZBannerAd
	{
		public static bool IsShowing { get; private set; }
		public static string Position { get; private set; }

		public static void ShowWithOptions(HZBannerShowOptions options)
		{
			string position = options != null ? options.Position : HZBannerShowOptions.POSITION_BOTTOM;
			if (IsShowing && position == Position) return;
			IsShowing = true;
			Position = position;
			Debug.Log("Heyzap: banner show (" + position + ")");
		}

		public static void Hide()
		{
			if (!IsShowing) return;
			IsShowing = false;
			Debug.Log("Heyzap: banner hide");
		}

		public static void Destroy()
		{
			IsShowing = false;
			Debug.Log("Heyzap: banner destroyed");
		}
	}

	public static class HZInterstitialAd
	{
		/// <summary>Game seconds an interstitial stays on screen.</summary>
		public static float DisplaySeconds = 3f;

		internal static readonly FullscreenAd ad = new FullscreenAd("interstitial", false);

		public static void Fetch() { ad.Fetch(); }
		public static bool IsAvailable() { return ad.available; }
		public static void Show() { ad.Show(null, DisplaySeconds); }
		public static void SetDisplayListener(AdDisplayListener listener) { ad.listener = listener; }
	}

	public static class HZIncentivizedAd
	{
		/// <summary>Game seconds a rewarded video runs.</summary>
		public static float DisplaySeconds = 5f;

		/// <summary>Set by a test: the next video is cut short ("incentivized_result_incomplete"). It
		/// clears itself once used.</summary>
		public static bool NextResultIncomplete;

		internal static readonly FullscreenAd ad = new FullscreenAd("incentivized", true);

		public static void Fetch() { ad.Fetch(); }
		public static bool IsAvailable() { return ad.available; }
		public static void Show() { ad.Show(null, DisplaySeconds); }
		public static void SetDisplayListener(AdDisplayListener listener) { ad.listener = listener; }
	}

	/// <summary>One full-screen ad kind: its fetch, its time on screen and its listener.</summary>
	internal class FullscreenAd
	{
		private readonly string name;
		private readonly bool incentivized;
		internal AdDisplayListener listener;
		internal bool available;
		internal bool onScreen;
		private bool fetching;
		private float fetchLeft;
		private float screenLeft;
		private string tag;

		internal FullscreenAd(string name, bool incentivized)
		{
			this.name = name;
			this.incentivized = incentivized;
		}

		internal void Fetch()
		{
			HeyzapRunner.Ensure();
			if (available || fetching) return;
			if (!HeyzapAds.IsStarted || Application.internetReachability == NetworkReachability.NotReachable)
			{
				Report("fetch_failed");
				return;
			}
			fetching = true;
			fetchLeft = HeyzapAds.FetchSeconds;
		}

		internal void Show(string adTag, float seconds)
		{
			tag = adTag;
			if (!available || onScreen)
			{
				Report("failed");
				return;
			}
			available = false;
			onScreen = true;
			screenLeft = seconds;
			HeyzapRunner.Ensure();
			Report("show");
		}

		/// <summary>Takes it off screen before its time (back key).</summary>
		internal bool Close()
		{
			if (!onScreen) return false;
			End(false);
			return true;
		}

		internal void Tick(float deltaTime)
		{
			if (fetching && !HeyzapAds.IsExpensiveWorkPaused)
			{
				fetchLeft -= deltaTime;
				if (fetchLeft <= 0f)
				{
					fetching = false;
					if (Application.internetReachability == NetworkReachability.NotReachable)
					{
						Report("fetch_failed");
					}
					else
					{
						available = true;
						Report("available");
					}
				}
			}
			if (onScreen)
			{
				screenLeft -= deltaTime;
				if (screenLeft <= 0f)
				{
					bool complete = !(incentivized && HZIncentivizedAd.NextResultIncomplete);
					End(complete);
				}
			}
		}

		private void End(bool complete)
		{
			onScreen = false;
			Report("hide");
			if (incentivized)
			{
				HZIncentivizedAd.NextResultIncomplete = false;
				Report(complete ? "incentivized_result_complete" : "incentivized_result_incomplete");
			}
			if (HeyzapAds.AutomaticFetching)
			{
				Fetch();
			}
		}

		private void Report(string state)
		{
			Debug.Log("Heyzap: " + name + " " + state);
			if (listener != null)
			{
				listener(state, tag);
			}
		}
	}

	/// <summary>Hidden object that drives the ads with the engine's frames (unscaled time).</summary>
	internal class HeyzapRunner : MonoBehaviour
	{
		private static HeyzapRunner instance;

		internal static void Ensure()
		{
			if (instance != null) return;
			GameObject go = new GameObject("HeyzapAds");
			Object.DontDestroyOnLoad(go);
			instance = go.AddComponent<HeyzapRunner>();
		}

		private void Update()
		{
			HZInterstitialAd.ad.Tick(Time.unscaledDeltaTime);
			HZIncentivizedAd.ad.Tick(Time.unscaledDeltaTime);
		}
	}
}
