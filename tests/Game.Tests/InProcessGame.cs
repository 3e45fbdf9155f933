using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The player's scenes built in this process, for what no person can do from the player: a purchase
/// the test approves, a dialog nothing in the game opens, a rule's state set by hand. Taps go through the buttons.
/// </summary>
public static class InProcessGame
{
	/// <summary>Starts the game on this data folder, its statics as a fresh process has them (an earlier in-process game may have set them).</summary>
	public static void Start(string dataDir)
	{
		Host.Reset();
		Host.DataPath = dataDir;
		DataController.PlayerData = null;
		DataController.AnalyticsData = null;
		typeof(DataController).GetField("dataPath", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, string.Empty);
		IAPurchaser.storeController = null;
		IAPurchaser.m_StoreExtensionProvider = null;
		DialogController.IS_THERE_DIALOG = false;
		ShopWindow.specialOffer = false;
		ScenesManager.tryNightThemeCoroutine = null;
		Host.RegisterScene(0, Player.LoadingScene.Build);
		Host.RegisterScene(1, Player.MainScene.Build);
		SceneManager.LoadScene(0);
	}

	/// <summary>Runs the frames of these seconds.</summary>
	public static void Frames(float seconds)
	{
		int frames = (int)Math.Round(seconds / Host.FrameTime);
		for (int i = 0; i < frames; i++) Host.RunFrame();
	}

	/// <summary>Taps the button, then runs the frames of the wait.</summary>
	public static void Tap(string button, float wait = 1f)
	{
		GameObject.Find(button).GetComponent<tk2dUIItem>().Click();
		Frames(wait);
	}

	/// <summary>Ends the game: a fresh world.</summary>
	public static void Stop()
	{
		Host.Reset();
	}
}
