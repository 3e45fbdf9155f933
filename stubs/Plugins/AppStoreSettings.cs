// Stand-in for AppStoresSupport (the app-store settings asset of Unity IAP's store support):
// AppStoreSettings is a ScriptableObject the game loads with Resources.Load<AppStoreSettings>("AppStoreSettings"),
// i.e. from Resources/AppStoreSettings.json beside the program.
using UnityEngine;
using UnityEngine.Store;

namespace AppStoresSupport
{
	public class AppStoreSettings : ScriptableObject
	{
		public string appId;
		public string appKey;
		public string clientId;
		public string clientKey;
		public bool debug;

		public AppInfo getAppInfo()
		{
			return new AppInfo
			{
				appId = appId,
				appKey = appKey,
				clientId = clientId,
				clientKey = clientKey,
				debug = debug
			};
		}
	}
}
