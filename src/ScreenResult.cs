/*
 * Builds the end-of-level result screen for three modes, endless, arcade and bonus, chosen from
 * flags in manager.extras. BeforeAnimationShow hides the optional buttons and clears the dialog
 * flags, then hands off to one per-mode setup method. That method sets sprites and texts, awards
 * coins or removes a life, advances the playing level and saves play counts. The flags it sets are
 * read later: a rate dialog opens after the show animation, and an end-game text dialog opens
 * after the hide animation. Most button handlers set the static inputLock and leave it set until
 * their coroutine, tween or ad callback finishes, so repeated presses are dropped.
 */
using UnityEngine;
using System.Collections;
using SmartLocalization.Editor;
using SmartLocalization;
using DG.Tweening;
using System;
using System.Collections.Generic;
using TMPro;
using Facebook.Unity;
using Stores;

/// <summary>
/// Overrides the Screen hooks for showing and hiding. It also receives rewarded-video and purchase
/// callbacks.
/// </summary>
public class ScreenResult : Screen
{

	[SerializeField] private tk2dBaseSprite imgDialogBg;
	/// <summary>
	/// Shows the win or fail header. It is hidden in endless mode and on arcade or bonus losses.
	/// </summary>
	[SerializeField] private LocalizedTextPro3D textBig;
	[SerializeField] private LocalizedTextPro3D textLevel;
	/// <summary>
	/// Reused for several messages: the top score in endless mode, "next" or "try again" in the
	/// other modes, and the completed text after the last level.
	/// </summary>
	[SerializeField] private LocalizedTextPro3D textSmall;

	[SerializeField] private tk2dBaseSprite imgButton;
	[SerializeField] private tk2dBaseSprite imgButtonBg;


	/// <summary>
	/// Only one of the two ad reward buttons is active at a time. OnRewardedVideoFinished and
	/// AddCoinsCoroutine use the active one to choose the reward size and the point where the
	/// particles start.
	/// </summary>
	public GameObject btnAdRewardWin;
	public GameObject btnAdRewardLost;
	/// <summary>
	/// Its first child holds the price label. OnSkipForCoinsPressed parses that label back into the
	/// price.
	/// </summary>
	public GameObject btnSkipLevel;

	/// <summary>
	/// Moved onto whichever ad button SetSetWinBtns or SetLoseBtns shows, and collapsed to 0.2
	/// width until OnReviveNoInternetClicked plays it.
	/// </summary>
	public Transform noInternetPopup;

	public TextMeshPro coinsIndicator;
	public tk2dSprite coinIcon;

	public tk2dSprite coinOverlay;

	/// <summary>
	/// Its first child shows the "+N" coin amount. EndlessAnimation shrinks it away to reveal
	/// textSmall.
	/// </summary>
	public GameObject coinRewardGO;
	/// <summary>
	/// Its first child shows "-1". The second child is shown instead when lives are unlimited.
	/// </summary>
	public GameObject lifeLostGO;

	public ParticleAttractor particles;
	/// <summary>
	/// Flies from the win ad button to the coin icon when the normal win reward is given. particles
	/// is used for ad rewards and skip payments.
	/// </summary>
	public ParticleAttractor particlesShort;

	/// <summary>
	/// Set during mode setup and read by AnimationShow, so the rate dialog opens only after the
	/// screen has finished appearing.
	/// </summary>
	bool bShowRateDialog = false;

	/// <summary>
	/// Set only when the last arcade level is won. AfterAnimationHide reads it once the screen has
	/// left.
	/// </summary>
	bool bShowEndGameDialog = false;

	/// <summary>
	/// The stored count of wins for the current level. A value of 0 means this is the first win,
	/// which earns the first-win reward.
	/// </summary>
	int playCount = 0;

	/// <summary>
	/// Static, so it survives between showings of the screen. It is reset when a different level is
	/// shown and it picks the skip price in SetLoseBtns.
	/// </summary>
	static int localFailCount = 0;

	public static bool inputLock = false;




	/// <summary>
	/// Its countdown adds lives over time. Its first child is the lives count label.
	/// </summary>
	public CountdownAnimation livesButton;

	/// <summary>
	/// Called from ReloadCoinsAndLivesIndicator, so a language change affects the timer font on the
	/// next refresh. "ru" and "zh-CN" get their own fonts, and every other code falls back to the
	/// normal font.
	/// </summary>
	private void ReloadFont()
	{
		if (LanguageManager.Instance.CurrentlyLoadedCulture.languageCode == "ru")
		{
			livesButton.timerText.font = FontManager.Instance.fontRussian;
			livesButton.timerText.fontSharedMaterial = FontManager.Instance.defaultMaterialRussian;
		}
		else if (LanguageManager.Instance.CurrentlyLoadedCulture.languageCode == "zh-CN")
		{
			livesButton.timerText.font = FontManager.Instance.fontChina;
			livesButton.timerText.fontSharedMaterial = FontManager.Instance.defaultMaterialChina;
		}
		else
		{
			livesButton.timerText.font = FontManager.Instance.fontNormal;
			livesButton.timerText.fontSharedMaterial = FontManager.Instance.defaultMaterial;
		}
	}

	protected override void BeforeAnimationShow()
	{
		// A zero-length tween, which sets the counter's scale to 1 at once.
		coinsIndicator.transform.DOScale(1f, 0f);

		AdsController.Instance.HideBanner();
		Heyzap.HeyzapAds.ResumeExpensiveWork();

		// All three buttons start hidden, and the per-mode setup turns on the ones it needs.
		btnAdRewardWin.SetActive(false);
		btnAdRewardLost.SetActive(false);
		btnSkipLevel.SetActive(false);


		bShowRateDialog = false;
		bShowEndGameDialog = false;
		// Music resumes only when no ad is on screen.
		if (!AdsController.IsAdOnScreen)
		{
			SoundManager.Instance.PlayMusic();
		}
		// The arcade flag false means endless. Arcade true with bonus false means arcade. Both
		// flags true means bonus, so bonus play also sets the arcade flag (OnVideoSkipPressed does
		// the same).
		if (!manager.extras.GetBool(Keys.KEY_ARCADE_MODE))
		{
			manager.analytics.TrackScreen("Result - Endless");
			BeforeShowEndlessMode();
		}
		else if (!manager.extras.GetBool(Keys.KEY_BONUS_MODE))
		{
			manager.analytics.TrackScreen("Result - Arcade");
			BeforeShowArcadeMode();
		}
		else
		{
			manager.analytics.TrackScreen("Result - Bonus");
			BeforeShowBonusMode();
		}

		ReloadCoinsAndLivesIndicator();


		// Runs each time a lives countdown ends. It adds one life, capped at MAX_LIVES_COUNT. At
		// the cap it shows the "Menu.Max" text and sets the start time to 0, which RemoveLife
		// treats as "no timer running". If lives are still missing, a new timer starts from now.
		// Example: with a max of 5 and 3 lives, the callback gives 4 and starts another countdown.
		livesButton.onCompleteExternal = delegate ()
		{
			Debug.Log("Lives countdown ended " + DataController.shopData.currentLives);
			if (DataController.shopData.currentLives < GameConfig.MAX_LIVES_COUNT) { DataController.shopData.currentLives++; }
			if (DataController.shopData.currentLives == GameConfig.MAX_LIVES_COUNT)
			{
				livesButton.timerText.text = LanguageManager.Instance.GetTextValue("Menu.Max");
				ScreenManager.Instance.dialogController.GetLivesDialog.timerText.text = LanguageManager.Instance.GetTextValue("Menu.Max");
				ScreenManager.Instance.dialogController.GetLivesDialog.livesTimeCounter.SetActive(false);
				DataController.shopData.currentLivesStartTime = 0;
			}
			else
			{
				ScreenManager.Instance.dialogController.GetLivesDialog.livesTimeCounter.SetActive(true);
			}

			if (DataController.GetMissingLives() > 0)
			{
				DataController.shopData.currentLivesStartTime = DataController.CurrentTimeMillis;
				livesButton.StartCountDownCoroutine(-1);
			}

			ReloadCoinsAndLivesIndicator();
			DataController.SavePlayer();
		};

		// Starts the countdown for the current lives state on every showing. The callback above
		// must be assigned first, so it is in place when the countdown ends.
		livesButton.StartCountDownCoroutine(-1);
	}


	public override void ReloadCoinsAndLivesIndicator()
	{
		ReloadFont();
		coinsIndicator.text = DataController.shopData.coins + "";
		// Shows GetCurrentLives rather than the raw currentLives field.
		livesButton.transform.GetChild(0).GetComponent<TextMeshPro>().text = DataController.GetCurrentLives() + "";
	}

	/// <summary>
	/// The reward is the score divided by 10, rounded with Mathf.RoundToInt. A score of 87 gives 9.
	/// A score of 25 gives 2, because .5 rounds to the even number.
	/// </summary>
	private void AddCoinsAfterWinEndless(int score)
	{
		int addCoins = Mathf.RoundToInt(score / 10f);

		StartCoroutine(AddCoinsAnimation(addCoins));
		textSmall.gameObject.SetActive(false);

		coinRewardGO.transform.localScale = Vector3.one;
		coinRewardGO.transform.GetChild(0).GetComponent<TextMeshPro>().text = "+" + addCoins;


		// textSmall is collapsed to zero width but kept active, so EndlessAnimation can grow it
		// back after the coin reward shrinks away.
		textSmall.transform.localScale = new Vector3(0, 1, 1);
		textSmall.gameObject.SetActive(true);

		coinRewardGO.SetActive(true);

		ReloadCoinsAndLivesIndicator();

		StartCoroutine(EndlessAnimation());
	}


	IEnumerator EndlessAnimation()
	{
		// After 1.2 s the "+N" label shrinks to zero width over 0.2 s, and only then does
		// textSmall widen over 0.2 s, so the two never overlap.
		yield return new WaitForSeconds(1.2f);
		coinRewardGO.transform.DOScaleX(0, 0.2f).OnComplete(delegate
		{
			textSmall.transform.DOScaleX(1, 0.2f);
		});
	}

	/// <summary>
	/// firstWin picks GameConfig.FIRST_WIN_REWARD, otherwise NEXT_WIN_REWARD. The coins are added
	/// over time by AddCoinsAnimation, and the particles fly from the win ad button's second child
	/// to the coin icon.
	/// </summary>
	private void AddCoinsAfterWin(bool firstWin)
	{
		Debug.Log("Add coins after win :: " + coinIcon.transform.position);
		particlesShort.StartParticleAttraction(btnAdRewardWin.transform.GetChild(1).transform.position, coinIcon.transform.position);

		if (firstWin)
		{
			StartCoroutine(AddCoinsAnimation(GameConfig.FIRST_WIN_REWARD));
			coinRewardGO.transform.GetChild(0).GetComponent<TextMeshPro>().text = "+15";
		}
		else
		{
			StartCoroutine(AddCoinsAnimation(GameConfig.NEXT_WIN_REWARD));
			coinRewardGO.transform.GetChild(0).GetComponent<TextMeshPro>().text = "+1";
		}

		textSmall.gameObject.SetActive(false);
		coinRewardGO.SetActive(true);

		ReloadCoinsAndLivesIndicator();
	}


	/// <summary>
	/// What the count-up has not added is added at the end, so rounding in the per-frame step cannot
	/// change the end value. Frames approximate one second at the current frame rate, e.g. 60 at
	/// 16.7 ms. Integer division means small amounts add 0 per frame, e.g. 15 / 60 = 0, and the jump
	/// happens at the end.
	/// </summary>
	IEnumerator AddCoinsAnimation(int amount)
	{
		int rest = amount;
		int frames = (int)(1 / Time.deltaTime);

		// The icon pulse starts 0.27 s into the count-up.
		StartCoroutine(CoinsPulser(0.27f));

		// For an amount of 0 or 1 the loop is skipped, and the whole amount is added in one step
		// after it.
		if (amount > 1)
		{
			for (int i = 0; i < frames; i++)
			{
				// Coins changed elsewhere during the loop are kept.
				DataController.shopData.coins += amount / frames;
				rest -= amount / frames;
				ReloadCoinsAndLivesIndicator();
				yield return new WaitForEndOfFrame();
			}
		}

		coinsIndicator.transform.localScale = Vector3.one;
		DataController.shopData.coins += rest;
		// The special-unlock counter always receives the full amount, whatever the per-frame
		// split.
		DataController.ProcessSpecialUnlock(DataController.SpecialUnlockTypes.COINS_COLLECT, amount);
		ReloadCoinsAndLivesIndicator();
		DataController.SavePlayer();
	}

	/// <summary>
	/// In endless mode a result always costs a life through RemoveLife and always awards coins. The
	/// top score is raised only when beaten, and only the label text differs between the two cases.
	/// </summary>
	void BeforeShowEndlessMode()
	{
		textSmall.LocalizedKey = string.Empty;


		btnAdRewardLost.SetActive(false);
		btnAdRewardWin.SetActive(false);
		noInternetPopup.gameObject.SetActive(false);

		int score = manager.extras.GetInt(Keys.KEY_ENDLESS_SCORE);

		textLevel.textObject.text = LanguageManager.Instance.GetTextValue("GameMode.Endless");

		imgDialogBg.SetSprite("dialog_header/1");

		// The same life-lost badge setup is repeated in the fail branches of the bonus and arcade
		// modes.
		if (DataController.HasUnlimitedLives())
		{
			lifeLostGO.transform.GetChild(0).gameObject.SetActive(false);
			lifeLostGO.transform.GetChild(1).gameObject.SetActive(true);
		}
		else
		{
			lifeLostGO.transform.GetChild(0).gameObject.SetActive(true);
			lifeLostGO.transform.GetChild(0).GetComponent<TextMeshPro>().text = "-1";
			lifeLostGO.transform.GetChild(1).gameObject.SetActive(false);
		}

		// The badge pops in from zero scale with a bounce, after a 0.4 s delay.
		lifeLostGO.transform.localScale = Vector3.zero;
		lifeLostGO.transform.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBounce).SetDelay(0.4f);
		lifeLostGO.SetActive(true);

		textBig.gameObject.SetActive(false);

		coinRewardGO.SetActive(true);
		textSmall.gameObject.SetActive(true);

		if (score > DataController.PlayerData.GetTopScore())
		{
			DataController.PlayerData.SetTopScore(score);
			textSmall.textObject.text = LanguageManager.Instance.GetTextValue("Game.TopScore.New") + "\n" + DataController.PlayerData.GetTopScore();
							AddCoinsAfterWinEndless(score);
				}
				else
				{
					textSmall.textObject.text = LanguageManager.Instance.GetTextValue("Game.TopScore") + "\n" + DataController.PlayerData.GetTopScore();
											AddCoinsAfterWinEndless(score);
						}

		RemoveLife();

		// The rate dialog is offered only when all of these hold: the score is over 50, at least
		// 15 endless games have been counted, the player has not rated, and the dialog has not
		// been shown this session. SetRateDialogSession records the session, so the dialog appears
		// at most once per session.
		if (score > 50 && DataController.AnalyticsData.EndlessCounter >= 15 && !DataController.PlayerData.IsRated && DataController.PlayerData.RateDialogSession != DataController.AnalyticsData.SessionCounter)
		{
			DataController.PlayerData.SetRateDialogSession();
			bShowRateDialog = true;
		}

		imgButtonBg.SetSprite("play_icon_bg/4");
		imgButton.SetSprite("icons/17");
		// The lock is cleared here, because the screen has just been set up and its buttons may be
		// used again.
		inputLock = false;
	}

	/// <summary>
	/// Set by a paid skip. While it is true, SetWinBtns leaves btnSkipLevel as it is. The arcade
	/// and bonus setups clear it.
	/// </summary>
	bool skipPressed = false;
	void BeforeShowBonusMode()
	{
		textSmall.gameObject.SetActive(true);
		textSmall.transform.localScale = Vector3.one;

		coinRewardGO.gameObject.SetActive(true);
		coinRewardGO.transform.localScale = Vector3.one;



		// bonusLvl is static and starts at -1, so the first showing, or a change of level, resets
		// the fail count. Repeated results for the same level keep counting.
		if (bonusLvl != manager.extras.GetInt(Keys.KEY_PLAYING_LEVEL))
		{
			localFailCount = 0;
		}
		bonusLvl = manager.extras.GetInt(Keys.KEY_PLAYING_LEVEL);

		playCount = DataController.GetBonusPlayCountData(bonusLvl);


		// The level is loaded only to get its name key for the header.
		Level level = DataController.Load(bonusLvl, manager.extras.GetString(Keys.KEY_LEVEL_PATH));

		if (manager.extras.GetBool(Keys.KEY_WIN))
		{
			textBig.gameObject.SetActive(true);
			lifeLostGO.SetActive(false);

			imgDialogBg.SetSprite("dialog_header/3");
			imgButtonBg.SetSprite("play_icon_bg/0");
			imgButton.SetSprite("icons/17");

			textBig.LocalizedKey = "Result.Win";
			textSmall.LocalizedKey = "Flags.Next";

			textLevel.LocalizedKey = level.lvlNameKey;


			// The playing level moves on only when a next level exists in bonus set 0. Example:
			// with 20 levels, winning level 20 leaves it at 20.
			if (bonusLvl + 1 <= DataController.PlayerData.GetBonusLevelSize(0)) manager.extras.AddInt(Keys.KEY_PLAYING_LEVEL, bonusLvl + 1);

			SetWinBtns();

			AddCoinsAfterWin(playCount == 0);

			// playCount only grows on a win, so it counts wins, not attempts.
			playCount++;
		}
		else
		{
			if (DataController.HasUnlimitedLives())
			{
				lifeLostGO.transform.GetChild(0).gameObject.SetActive(false);
				lifeLostGO.transform.GetChild(1).gameObject.SetActive(true);
			}
			else
			{
				lifeLostGO.transform.GetChild(0).gameObject.SetActive(true);
				lifeLostGO.transform.GetChild(0).GetComponent<TextMeshPro>().text = "-1";
				lifeLostGO.transform.GetChild(1).gameObject.SetActive(false);
			}

			lifeLostGO.transform.localScale = Vector3.zero;
			lifeLostGO.transform.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBounce).SetDelay(0.4f);
			lifeLostGO.SetActive(true);

			textBig.gameObject.SetActive(false);
			coinRewardGO.SetActive(false);
			textSmall.gameObject.SetActive(true);


			textBig.LocalizedKey = "Result.Fail";
			textSmall.LocalizedKey = "Menu.TryAgain";

			imgDialogBg.SetSprite("dialog_header/5");

			imgButtonBg.SetSprite("play_icon_bg/1");
			imgButton.SetSprite("icons/12");

			textLevel.LocalizedKey = level.lvlNameKey;

			// Fail-branch order: the skip price is chosen before localFailCount is incremented, so
			// the first fail on a level sees 0. Then a life is removed.
			SetLoseBtns(localFailCount);


			localFailCount++;
			RemoveLife();
		}


		// The updated count is stored for this bonus level and saved in both the win and fail
		// cases.
		DataController.SetBonusPlayCountData(bonusLvl, playCount);

		DataController.SavePlayer();

		skipPressed = false;
		inputLock = false;
	}

	void BeforeShowArcadeMode()
	{
		textSmall.gameObject.SetActive(true);
		textSmall.transform.localScale = Vector3.one;

		coinRewardGO.gameObject.SetActive(true);
		coinRewardGO.transform.localScale = Vector3.one;



		if (arcLvl != manager.extras.GetInt(Keys.KEY_PLAYING_LEVEL))
		{
			localFailCount = 0;
		}
		// arcLvl is static, so it keeps the last arcade level shown. OnMenuPressed and
		// OnRetryPressed compare against it.
		arcLvl = manager.extras.GetInt(Keys.KEY_PLAYING_LEVEL);
		playCount = DataController.GetArcadePlayCountData(arcLvl);

		Debug.Log("level " + arcLvl);
		if (manager.extras.GetBool(Keys.KEY_WIN))
		{
			textBig.gameObject.SetActive(true);

			lifeLostGO.SetActive(false);

			SetWinBtns();


			// Winning the last level gives no coin reward and does not advance the playing level.
			// It sets bShowEndGameDialog instead.
			if (manager.extras.GetBool(Keys.KEY_LASTLEVEL))
			{
				coinRewardGO.SetActive(false);
				textSmall.gameObject.SetActive(true);

				imgDialogBg.SetSprite("dialog_header/0");
				textBig.LocalizedKey = "Result.Game";
				textSmall.LocalizedKey = "Result.Completed";
				textLevel.textObject.text = LanguageManager.Instance.GetTextValue("Result.Congrats");

				imgButtonBg.SetSprite("play_icon_bg/0");
				imgButton.SetSprite("icons/1");


				bShowEndGameDialog = true;
			}
			else
			{
				// The rate dialog is considered on every 15th level (15, 30, ...) under the same
				// once-per-session rule as endless mode.
				if (arcLvl > 1 && arcLvl % 15 == 0 && !DataController.PlayerData.IsRated && DataController.PlayerData.RateDialogSession != DataController.AnalyticsData.SessionCounter)
				{
					DataController.PlayerData.SetRateDialogSession();
					bShowRateDialog = true;
				}

				imgDialogBg.SetSprite("dialog_header/3");

				imgButtonBg.SetSprite("play_icon_bg/0");
				imgButton.SetSprite("icons/17");

				textBig.LocalizedKey = "Result.Win";
				textSmall.LocalizedKey = "Result.NextLevel";
				// The label has the form "episode-number", for example "2-5", taken from
				// LevelHelper.
				textLevel.textObject.text = LevelHelper.GetLevelEpisode(arcLvl) + "-" + LevelHelper.GetNumberInEpisode(arcLvl);

				// Endless mode unlocks when three things hold: the level just won is the one
				// before ENDLESS_UNLOCK_LEVEL, the player's current level has reached that next
				// level, and endless is not unlocked yet. A PlayerPrefs flag is also stored under
				// KEY_ENDLESSANIM.
				if (arcLvl + 1 == GameConfig.ENDLESS_UNLOCK_LEVEL && DataController.PlayerData.GetCurrentLevel() == arcLvl + 1 && !DataController.PlayerData.IsEndlessUnlocked())
				{
					DataController.PlayerData.UnlockEndless();
					PlayerPrefs.SetInt(Keys.KEY_ENDLESSANIM, 1);
				}

				// Advancing the playing level here makes the retry button start the next level.
				manager.extras.AddInt(Keys.KEY_PLAYING_LEVEL, arcLvl + 1);
				Debug.Log("LEVEL PLAY COUNT:" + playCount);
				AddCoinsAfterWin(playCount == 0);
			}
			playCount++;
            livesButton.StartCountDownCoroutine(-1);
		}
		else
		{
			coinRewardGO.SetActive(false);
			textSmall.gameObject.SetActive(true);
			textBig.gameObject.SetActive(false);

			if (DataController.HasUnlimitedLives())
			{
				lifeLostGO.transform.GetChild(0).gameObject.SetActive(false);
				lifeLostGO.transform.GetChild(1).gameObject.SetActive(true);
			}
			else
			{
				lifeLostGO.transform.GetChild(0).gameObject.SetActive(true);
				lifeLostGO.transform.GetChild(0).GetComponent<TextMeshPro>().text = "-1";
				lifeLostGO.transform.GetChild(1).gameObject.SetActive(false);
			}

			lifeLostGO.transform.localScale = Vector3.zero;
			lifeLostGO.transform.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBounce).SetDelay(0.4f);
			lifeLostGO.SetActive(true);

			textLevel.textObject.text = LevelHelper.GetLevelEpisode(arcLvl) + "-" + LevelHelper.GetNumberInEpisode(arcLvl);
			textBig.LocalizedKey = "Result.Fail";
			textSmall.LocalizedKey = "Menu.TryAgain";

			imgDialogBg.SetSprite("dialog_header/5");

			imgButtonBg.SetSprite("play_icon_bg/1");
			imgButton.SetSprite("icons/12");

			SetLoseBtns(localFailCount);


			localFailCount++;
			RemoveLife();
		}


		DataController.SetArcadePlayCountData(arcLvl, playCount);

		DataController.SavePlayer();

		skipPressed = false;
		inputLock = false;
	}

	/// <summary>
	/// Fail statistics are always recorded. A fail on the first throw also counts as FAIL_FIRST,
	/// and a fail on the last dot counts as FAIL_LAST. With unlimited lives no life is taken.
	/// </summary>
	void RemoveLife()
	{
		DataController.ProcessSpecialUnlock(DataController.SpecialUnlockTypes.FAIL_COUNT, 1);
		if (ThrowDotController.currentThrow == 1)
		{
			DataController.ProcessSpecialUnlock(DataController.SpecialUnlockTypes.FAIL_FIRST, 1);
			Debug.Log("Fail first");
		}
		if (ThrowDotController.currentThrow == ThrowDotController.totalDots)
		{
			DataController.ProcessSpecialUnlock(DataController.SpecialUnlockTypes.FAIL_LAST, 1);
		}

		if (DataController.HasUnlimitedLives())
		{
			ReloadCoinsAndLivesIndicator();
			return;
		}
		Debug.Log("Remove Life");
		DataController.shopData.currentLives--;
		// The start time is set only when no timer is running (0), so an existing countdown keeps
		// its progress.
		if (DataController.shopData.currentLivesStartTime == 0) DataController.shopData.currentLivesStartTime = DataController.CurrentTimeMillis;
		livesButton.StartCountDownCoroutine(-1);
		ReloadCoinsAndLivesIndicator();
	}

	void SetWinBtns()
	{
		Debug.Log("Set WIN btns");

		btnAdRewardLost.SetActive(false);
		btnAdRewardWin.SetActive(true);

		noInternetPopup.gameObject.SetActive(false);
		// The popup is reset to hidden at 0.2 width over the win button, ready for
		// OnReviveNoInternetClicked.
		noInternetPopup.localScale = new Vector3(0.2f, 1, 1);
		noInternetPopup.localPosition = btnAdRewardWin.transform.localPosition;

		if (!skipPressed)
		{
			btnSkipLevel.SetActive(false);
		}
	}

	/// <summary>
	/// The price comes from the static localFailCount. Under 10 fails it is LEVEL_SKIP_PRICE_1,
	/// otherwise LEVEL_SKIP_PRICE_2. It is written as plain integer text because
	/// OnSkipForCoinsPressed parses it back.
	/// </summary>
	void SetLoseBtns(int levelPlayCount)
	{
		Debug.Log("Set LOSE btns. Play count" + levelPlayCount);
		btnAdRewardLost.SetActive(true);

		noInternetPopup.gameObject.SetActive(false);
		noInternetPopup.localScale = new Vector3(0.2f, 1, 1);
		noInternetPopup.localPosition = btnAdRewardLost.transform.localPosition;

		btnAdRewardWin.SetActive(false);

		btnSkipLevel.SetActive(true);
		if (localFailCount < 10)
		{
			btnSkipLevel.transform.GetChild(0).GetComponent<TextMeshPro>().text = GameConfig.LEVEL_SKIP_PRICE_1 + "";
		}
		else
		{
			btnSkipLevel.transform.GetChild(0).GetComponent<TextMeshPro>().text = GameConfig.LEVEL_SKIP_PRICE_2 + "";
		}
	}


	public void OnWatchVideoForCoinsPressed()
	{
		// With a video loaded, the ad is shown even without internet. The popup appears only when
		// there is no video and no connection.
		if (!AdsController.Instance.HasRewardedVideo() && !NetworkTools.i.INTERNET)
		{
			OnReviveNoInternetClicked();
			return;
		}
		if (inputLock) return;

		inputLock = true;
		// The lock stays set until a rewarded-video callback clears it.
		AdsController.Instance.ShowRewardedVideo();
	}

	public void OnSkipForCoinsPressed()
	{
		if (inputLock) return;
		inputLock = true;
		// The price is read back from the button label that SetLoseBtns wrote.
		int skipPrice = int.Parse(btnSkipLevel.transform.GetChild(0).GetComponent<TextMeshPro>().text);

		if (skipPrice <= DataController.shopData.coins)
		{
			skipPressed = true;
			StartCoroutine(SkipForCoinsCoroutine(skipPrice));
			if (!manager.extras.GetBool(Keys.KEY_BONUS_MODE))
			{
				manager.analytics.TrackVideoSkipArcade(manager.extras.GetInt(Keys.KEY_PLAYING_LEVEL), 0);
			}
			else
			{
				manager.analytics.TrackVideoSkipBonus(manager.extras.GetInt(Keys.KEY_PLAYING_LEVEL), 0);
			}
		}
		else
		{
			// With too few coins, the counter shakes and the price background flashes red for 3
			// loops. It is then rewound and the lock is released.
			coinsIndicator.transform.parent.DOShakePosition(0.3f, 0.5f, 15);
			btnSkipLevel.transform.GetChild(1).GetComponent<tk2dSlicedSprite>().DOColor(Color.red, 0.25f).SetLoops(3).OnComplete(delegate
			{
				btnSkipLevel.transform.GetChild(1).GetComponent<tk2dSlicedSprite>().DORewind();
				inputLock = false;
			});
		}
	}

	IEnumerator SkipForCoinsCoroutine(int skipPrice)
	{
		// The target is computed first. The per-frame integer steps can fall short, so the total
		// is set exactly after the loop. Example: a price of 100 over 40 frames takes 2 per frame,
		// 80 in all, and then jumps to the result.
		int result = DataController.shopData.coins - skipPrice;
		int frames = (int)(0.8f / Time.deltaTime);

		SoundManager.Instance.PlaySound(SoundManager.Instance.coinsEnd);

		particles.StartParticleAttraction(coinIcon.transform.position, btnSkipLevel.transform.GetChild(2).transform.position);
		for (int i = 0; i < frames; i++)
		{
			DataController.shopData.coins -= skipPrice / frames;
			ReloadCoinsAndLivesIndicator();
			yield return new WaitForEndOfFrame();
		}
		DataController.shopData.coins = result;
		ReloadCoinsAndLivesIndicator();
		yield return new WaitForSeconds(1f);

		// After a 1 s pause the level is marked won. OnVideoSkipPressed reloads the result screen,
		// and the lock is cleared after that.
		OnVideoSkipPressed();
		inputLock = false;
	}

	/// <summary>
	/// A dialog callback: only a Negative result performs the skip.
	/// </summary>
	void onSkipDialogClosed(BaseDialog.ResultState result)
	{
		if (result == BaseDialog.ResultState.Negative)
		{
			OnVideoSkipPressed();
		}
	}

	protected override IEnumerator AnimationShow()
	{
		// The rate dialog waits until the show animation has finished, and it opens only if mode
		// setup flagged it.
		yield return StartCoroutine(animationController.Show());
		if (bShowRateDialog)
		{
			DataController.AnalyticsData.IncreaseRateShowCount();
			manager.dialogController.ShowRate(OnRateClosed);
		}
	}

	/// <summary>
	/// Both star results log the star count saved in PlayerPrefs. Only PositiveStarsRate marks the
	/// player as rated and opens the store listing. After the thank-you path the dialog can appear
	/// again in a later session.
	/// </summary>
	void OnRateClosed(BaseDialog.ResultState result)
	{
		if (result == BaseDialog.ResultState.PositiveStarsDontRate)
		{
			int stars = PlayerPrefs.GetInt(Keys.KEY_RATESTARS, 0);
			manager.analytics.TrackRateUs("Star_" + stars);
			manager.dialogController.ShowText(null, BaseDialog.ResultState.Negative, LanguageManager.Instance.GetTextValue("Dialog.RateThanks.Header"), LanguageManager.Instance.GetTextValue("Dialog.RateThanks.Body"));
		}
		else if (result == BaseDialog.ResultState.PositiveStarsRate)
		{
			DataController.PlayerData.SetRated();
			int stars = PlayerPrefs.GetInt(Keys.KEY_RATESTARS, 0);
			manager.analytics.TrackRateUs("Star_" + stars);
			Application.OpenURL("http://play.google.com/store/apps/details?id=sk.dallefen.colorpin");
		}
		else if (result == BaseDialog.ResultState.Negative)
		{
			manager.analytics.TrackRateUs("No");
		}
	}

	protected override IEnumerator AnimationHide()
	{
		yield return StartCoroutine(animationController.Hide());
	}
	protected override void AfterAnimationHide()
	{
		// Shown after the screen has hidden, once the last arcade level has been won.
		if (bShowEndGameDialog)
		{
			manager.dialogController.ShowText(delegate (BaseDialog.ResultState result) { }, BaseDialog.ResultState.Positive, LanguageManager.Instance.GetTextValue("CommingSoon.Header"), LanguageManager.Instance.GetTextValue("CommingSoon.Text"));
		}
	}

	protected override void OnBackPressed()
	{
		// After the last arcade level, back goes straight to the main screen without the lock
		// check, sound or theme trial of OnMenuPressed.
		if (manager.extras.GetBool(Keys.KEY_ARCADE_MODE) && manager.extras.GetBool(Keys.KEY_WIN) && manager.extras.GetBool(Keys.KEY_LASTLEVEL))
		{
			manager.changeScreen(ScreenManager.ScreenType.Main);
		}
		else
		{
			OnMenuPressed();
		}
	}

	public void OnMenuPressed()
	{
		if (inputLock) return;

		inputLock = true;
		SoundManager.Instance.PlaySound(SoundManager.Instance.soundButton);

		bool win = false;
		try
		{
			// KEY_WIN may be absent from extras, so a missing key counts as a loss.
			win = manager.extras.GetBool(Keys.KEY_WIN);
		}
		catch (System.Collections.Generic.KeyNotFoundException ex)
		{
			Debug.Log(ex);
		}

		// The night theme trial starts on a win when the theme is not bought, the trial has not
		// been passed, and the last arcade level shown is 7 or more. arcLvl is static and is not
		// updated in endless or bonus mode.
		if (DataController.shopData.darkThemePurchased != 1 && win && DataController.shopData.tryNightThemePassed == 0 && arcLvl >= 7)
		{
			ScenesManager.Instance.TryNightThemeStart();
		}

		manager.changeScreen(ScreenManager.ScreenType.Main);
	}
	public void OnShowShopClicked()
	{
		if (inputLock) return;

		// A static flag is set before the menu change, so the main screen can open the shop.
		ScreenMain.GO_TO_SHOP = true;
		OnMenuPressed();
	}

	public void OnRetryPressed()
	{
		if (inputLock) return;

		inputLock = true;
		// When ShowBuyLivesDialog returns true, nothing else runs and the screen stays.
		if (ScenesManager.Instance.ShowBuyLivesDialog(false)) return;

		Debug.Log("ARC LVL: " + arcLvl);
		SoundManager.Instance.PlaySound(SoundManager.Instance.soundButton);

		// The checks apply only to arcade and bonus. Main is chosen when the bonus is not playable
		// or the last level was won. Winning level 7 without a passed trial starts the trial
		// first. Anything else starts the game at the playing level, which mode setup has already
		// advanced on a win.
		if (manager.extras.GetBool(Keys.KEY_ARCADE_MODE))
		{
			if (manager.extras.GetBool(Keys.KEY_BONUS_MODE) && !SubScreenBonus.IsPlayable())
			{
				manager.changeScreen(ScreenManager.ScreenType.Main);
				return;
			}
			else if (manager.extras.GetBool(Keys.KEY_WIN) && manager.extras.GetBool(Keys.KEY_LASTLEVEL))
			{
				manager.changeScreen(ScreenManager.ScreenType.Main);
				return;
			}
			else if (manager.extras.GetBool(Keys.KEY_WIN) && DataController.shopData.tryNightThemePassed == 0 && arcLvl == 7)
			{
				ScenesManager.Instance.TryNightThemeStart();
				manager.changeScreen(ScreenManager.ScreenType.Main);
				return;
			}
		}

		manager.changeScreen(ScreenManager.ScreenType.Game);
	}

	/// <summary>
	/// Turns the current result into a win: it sets the arcade and win flags, records completion
	/// and advances progress. It then reopens the Result screen, so mode setup runs again as a win
	/// and pays the win reward.
	/// </summary>
	public void OnVideoSkipPressed()
	{
		if (!manager.extras.GetBool(Keys.KEY_BONUS_MODE))
		{
			manager.extras.AddBool(Keys.KEY_ARCADE_MODE, true);
			manager.extras.AddBool(Keys.KEY_WIN, true);

			int lvl = manager.extras.GetInt(Keys.KEY_PLAYING_LEVEL);
			manager.analytics.TrackVideoSkipArcade(lvl, DataController.AnalyticsData.CurrentLevelPlayCount);
			// For arcade, lvl + 1 within LAST_LEVEL means the player's level increases. Otherwise
			// the last-level flag is set and the end-game path is taken.
			if (lvl + 1 <= LevelHelper.LAST_LEVEL)
			{
				manager.extras.AddBool(Keys.KEY_LASTLEVEL, false);
				manager.analytics.TrackArcadeLevelCompleted(lvl, DataController.AnalyticsData.CurrentLevelPlayCount);
				DataController.AnalyticsData.ResetCurrentLevelPlayCount();
				DataController.PlayerData.IncreaseLevel();
			}
			else
			{
				manager.analytics.TrackArcadeLevelCompleted(lvl, DataController.AnalyticsData.CurrentLevelPlayCount);
				DataController.AnalyticsData.ResetCurrentLevelPlayCount();
				manager.extras.AddBool(Keys.KEY_LASTLEVEL, true);
			}
		}
		else
		{
			manager.extras.AddBool(Keys.KEY_ARCADE_MODE, true);
			manager.extras.AddBool(Keys.KEY_WIN, true);
			int bLvl = manager.extras.GetInt(Keys.KEY_PLAYING_LEVEL);
			manager.analytics.TrackBonusLevelCompleted(1, bLvl, DataController.AnalyticsData.CurrentBonusPlayCount);
			DataController.AnalyticsData.ResetCurrentBonusPlayCount();
			// In bonus mode, IncreaseBonusLevel(0) returning false marks the last bonus level.
			if (DataController.PlayerData.IncreaseBonusLevel(0))
			{
				manager.extras.AddBool(Keys.KEY_LASTLEVEL, false);
			}
			else
			{
				manager.extras.AddBool(Keys.KEY_LASTLEVEL, true);
			}
		}
		SetWinBtns();

		manager.changeScreen(ScreenManager.ScreenType.Result);
	}

	public override void OnRewardedVideoUnFinished()
	{
		// An unfinished video gives no reward and only releases the lock.
		inputLock = false;
	}

	IEnumerator AddCoinsCoroutine(int addCoins)
	{
		// The same pattern as the skip payment: integer per-frame steps, then the exact total is
		// set. The total also replaces any coin change made by other code during the animation.
		int result = DataController.shopData.coins + addCoins;
		int frames = (int)(0.8f / Time.deltaTime);

		SoundManager.Instance.PlayCoinSounds(0.8f, 0);
		if (btnAdRewardWin.activeSelf)
		{
			particles.StartParticleAttraction(btnAdRewardWin.transform.position, coinIcon.transform.position);
		}
		else
		{
			particles.StartParticleAttraction(btnAdRewardLost.transform.position, coinIcon.transform.position);
		}
		StartCoroutine(CoinsPulser(0.3f));
		for (int i = 0; i < frames; i++)
		{
			DataController.shopData.coins += addCoins / frames;
			ReloadCoinsAndLivesIndicator();
			yield return new WaitForEndOfFrame();
		}
		DataController.ProcessSpecialUnlock(DataController.SpecialUnlockTypes.COINS_COLLECT, addCoins);
		DataController.shopData.coins = result;
		ReloadCoinsAndLivesIndicator();
		yield return new WaitForSeconds(1f);
		// Both ad buttons are hidden after the reward, so the video reward can be collected once
		// per showing.
		btnAdRewardLost.SetActive(false);
		btnAdRewardWin.SetActive(false);
		inputLock = false;
	}

	IEnumerator CoinsPulser(float delay)
	{
		yield return new WaitForSeconds(delay);
		// Each tween runs 10 loops of 0.1 s, about one second, and then resets the overlay's alpha
		// and the icon's scale.
		coinOverlay.DOFade(0.3f, 0.1f).SetLoops(10).OnComplete(delegate
		{
			coinOverlay.DOFade(0f, 0f);
		});
		coinIcon.transform.DOScale(1.3f, 0.1f).SetLoops(10).OnComplete(delegate
		{
			coinIcon.transform.localScale = Vector3.one;
		});
	}

	public override void OnRewardedVideoFinished()
	{
		// The buy-lives dialog takes priority. Otherwise the active ad button decides between the
		// win and lose coin rewards.
		if (manager.dialogController.currDialog == DialogController.DialogType.BuyLives)
		{
			manager.dialogController.GetLivesDialog.OnLivesAdCompleted();
		}
		else if (btnAdRewardWin.activeSelf)
		{
			manager.analytics.TrackVideo_AddCoinsWin(1, manager.extras.GetInt(Keys.KEY_PLAYING_LEVEL), DataController.AnalyticsData.CurrentBonusPlayCount);
			StartCoroutine(AddCoinsCoroutine(GameConfig.VIDEO_AD_REWARD_WIN));
		}
		else
		{
			manager.analytics.TrackVideo_AddCoinsLost(1, manager.extras.GetInt(Keys.KEY_PLAYING_LEVEL), DataController.AnalyticsData.CurrentBonusPlayCount);
			StartCoroutine(AddCoinsCoroutine(GameConfig.VIDEO_AD_REWARD_LOSE));
		}
	}

	public override void OnPurchaseSuccess(string product)
	{
		// The unlimited-lives purchase refreshes the lives label. The night theme purchase is
		// recorded and applied through the main screen. Both are saved.
		if (product == IAPurchaser.productIDunlimitedLives)
		{
			manager.dialogController.GetLivesDialog.OnLivesInappCompleted();

			ReloadCoinsAndLivesIndicator();
		}
		else 

		if (product == IAPurchaser.productIDnightTheme)
		{
			DataController.shopData.darkThemePurchased = 1;
			manager.GetMainScreen.OnDarkThemeClicked();
		} 

		DataController.SavePlayer();
	}

	public void OnLivesClicked()
	{
		Debug.Log("Lives clicked in result");
		ScenesManager.Instance.ShowBuyLivesDialog(true);
	}
	/// <summary>
	/// Both start at -1 and are shared by every instance. The first result shown for any level
	/// therefore resets localFailCount.
	/// </summary>
	static int arcLvl = -1;
	static int bonusLvl = -1;

	public void OnSettingsClicked()
	{
		manager.dialogController.ShowSettings(onSettingsChangeState);
	}

	/// <summary>
	/// Each text dialog reopens the settings dialog when closed, so the player returns to settings.
	/// </summary>
	void onSettingsChangeState(BaseDialog.ResultState result)
	{
		if (result == BaseDialog.ResultState.Dialog)
		{
			ScreenManager.Instance.dialogController.ShowText(delegate (BaseDialog.ResultState r){ manager.dialogController.ShowSettings(onSettingsChangeState); }, BaseDialog.ResultState.Negative, LanguageManager.Instance.GetTextValue("Dialog.Error"), LanguageManager.Instance.GetTextValue("Dialog.Login.Error"));
		}
		else if (result == BaseDialog.ResultState.Instructions)
		{
			ScreenManager.Instance.dialogController.ShowText(delegate (BaseDialog.ResultState r){ manager.dialogController.ShowSettings(onSettingsChangeState); }, BaseDialog.ResultState.Negative, LanguageManager.Instance.GetTextValue("Menu.Instructions"), LanguageManager.Instance.GetTextValue("Text.Instructions"));
		}
		else if (result == BaseDialog.ResultState.About)
		{
			ScreenManager.Instance.dialogController.ShowText(delegate (BaseDialog.ResultState r){ manager.dialogController.ShowSettings(onSettingsChangeState); }, BaseDialog.ResultState.Negative, LanguageManager.Instance.GetTextValue("Menu.About"), Util.GetCreditsText());
		}
	}

	public override void OnPaymentsInitialized()
	{

	}

	void OnReviveNoInternetClicked()
	{
		// The lock is held for the whole sequence. The popup slides to y -3.02, widens over 0.25
		// s, waits 1.5 s and shrinks. The lock is released at that point, and the popup then
		// slides back to y -1.707 and hides.
		if (!inputLock)
		{
			inputLock = true;
		}
		noInternetPopup.gameObject.SetActive(true);
		noInternetPopup.DOLocalMoveY(-3.020f, 0.25f).OnComplete(delegate
		{
			noInternetPopup.DOScaleX(1, 0.25f).OnComplete(delegate
			{
				noInternetPopup.DOScaleX(0.2f, 0.25f).SetDelay(1.5f).OnComplete(delegate
				{
					inputLock = false;
					noInternetPopup.DOLocalMoveY(-1.707f, 0.25f).OnComplete(delegate
					{
						noInternetPopup.gameObject.SetActive(false);
					});
				});
			});
		});
	}
}
