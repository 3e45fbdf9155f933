// Stand-in for the Facebook SDK for Unity (namespace Facebook.Unity): SDK start-up and app-activation
// events. No Facebook here: Init marks the SDK initialized and calls onInitComplete at once; each call
// is printed and counted.
namespace Facebook.Unity
{
	public delegate void InitDelegate();

	public delegate void HideUnityDelegate(bool isUnityShown);

	public static class FB
	{
		/// <summary>How many times Init and ActivateApp were called.</summary>
		public static int InitCount;
		public static int ActivateAppCount;

		public static bool IsInitialized { get; private set; }

		public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null)
		{
			InitCount++;
			IsInitialized = true;
			UnityEngine.Debug.Log("Facebook: SDK initialized");
			if (onInitComplete != null)
			{
				onInitComplete();
			}
		}

		public static void ActivateApp()
		{
			ActivateAppCount++;
			UnityEngine.Debug.Log("Facebook: app activated");
		}
	}
}
