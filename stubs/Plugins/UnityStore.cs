// Stand-in for UnityEngine.Store (the Unity channel store service: store init and player sign-in).
// There is no store account here: Initialize answers OnInitialized at once; Login answers OnLogin with
// a placeholder user of the channel "stand-in" (no real account behind it).
using System.Collections.Generic;

namespace UnityEngine.Store
{
	/// <summary>The app's identity with the store (filled from AppStoresSupport.AppStoreSettings).</summary>
	public class AppInfo
	{
		public string appId;
		public string appKey;
		public string clientId;
		public string clientKey;
		public bool debug;
	}

	public class UserInfo
	{
		public string channel;
		public string userId;
	}

	public interface ILoginListener
	{
		void OnInitialized();
		void OnInitializeFailed(string message);
		void OnLogin(UserInfo userInfo);
		void OnLoginFailed(string message);
	}

	public static class StoreService
	{
		public const string Channel = "stand-in";
		public const string UserId = "local";

		/// <summary>The AppInfo of each Initialize, in order.</summary>
		public static readonly List<AppInfo> Initializations = new List<AppInfo>();

		/// <summary>The users handed to OnLogin, in order.</summary>
		public static readonly List<UserInfo> Logins = new List<UserInfo>();

		public static void Initialize(AppInfo appInfo, ILoginListener listener)
		{
			Initializations.Add(appInfo);
			Debug.Log("Store: initialized for app " + (appInfo != null ? appInfo.appId : "(none)"));
			listener.OnInitialized();
		}

		public static void Login(ILoginListener listener)
		{
			UserInfo user = new UserInfo { channel = Channel, userId = UserId };
			Logins.Add(user);
			Debug.Log("Store: login as placeholder user \"" + user.userId + "\" (no account here)");
			listener.OnLogin(user);
		}
	}
}
