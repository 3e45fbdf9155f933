// ScreenGameplay: the level. Its top bar (level or score, top score, dots left, coins during a revive,
// pause), the tap area that throws a dot, and the two game controllers (arcade and bonus levels, endless)
// with their circles and dots. The screen is built switched off: ScreenManager.Start switches it on once.
using TMPro;
using UnityEngine;

namespace Player
{
	public static partial class MainScene
	{
		private static void BuildScreenGameplay()
		{
			GameObject go = Kit.Go("ScreenGameplay");
			screenGameplay = go.AddComponent<ScreenGameplay>();
			tk2dSprite bg = Sprite(go, "ScreenGameplayBg", "game_bg", CircleData);
			AnimationController anim = Anim(go, Fade(bg, 0.25f));

			GameObject top = Kit.Go("GameTopBar", go, 0f, 4.4f);
			TextMeshPro level = Text(top, "GameLevelText", string.Empty, 0f, 0f, 6f);
			TextMeshPro score = Text(top, "GameScoreText", "0", 0f, 0f, 6f);
			TextMeshPro highscore = Text(top, "GameTopScoreText", string.Empty, 0f, -0.6f, 3f);
			GameObject pinsCount = Kit.Go("GamePinsCount", top, 1.8f, 0f);
			tk2dSlicedSprite dotsBg = Sliced(pinsCount, "GamePinsCountBg", "dots_bg", 120f, 60f);
			dotsBg.SetSprite(CircleData, "dots_bg");
			Theme.dotsBg.Add(dotsBg);
			TextMeshPro pinsCountText = Text(pinsCount, "GamePinsCountText", string.Empty, 0f, 0f);
			GameObject pause = Button(top, "PauseButton", screenGameplay, "OnPausePressed", -2.2f, 0f);
			Theme.pauseBtn = Sprite(pause, "PauseIcon", "pause2", CircleData);
			GameObject gameCoins = Kit.Go("GameCoins", top, 1.5f, -0.9f);
			Sprite(gameCoins, "GameCoinIcon", "coin", -0.55f, 0f);
			TextMeshPro coinsText = Text(gameCoins, "GameCoinsText", "0", 0.25f, 0f);

			// A tap anywhere below the top bar throws the next dot.
			GameObject tapArea = Button(go, "TapArea", screenGameplay, "OnInput", 0f, -0.5f);
			tapArea.GetComponent<BoxCollider>().size = new Vector3(5.6f, 9f, 1f);

			BuildGameControllers(go);

			Kit.Fill(screenGameplay,
				"Type", ScreenManager.ScreenType.Game,
				"manager", screenManager,
				"animationController", anim,
				"gameArcade", gameArcade,
				"gameEndless", gameEndless,
				"textLevel", level,
				"textScore", score,
				"textHighscore", highscore,
				"pinsCount", pinsCount,
				"pinsCountText", pinsCountText,
				"coinsText", coinsText);
			go.SetActive(false);
		}

		private static GameplayController gameArcade, gameEndless;

		/// <summary>Every dot of both pools: SubScreenPins dresses them in the selected pin.</summary>
		private static readonly System.Collections.Generic.List<GameDot> allDots = new System.Collections.Generic.List<GameDot>();

		/// <summary>
		/// The two game controllers. A level holds at most 21 dots (its own and those already on the
		/// circle), so the arcade pool has 24; endless goes on until the circle is full (about 31 dots
		/// at the least gap) with three queued and one lost, so its pool has 40.
		/// </summary>
		private static void BuildGameControllers(GameObject screen)
		{
			allDots.Clear();
			gameArcade = GameController<ArcadeController>(screen, "GameArcade", "Arcade", 24);
			gameEndless = GameController<EndlessController>(screen, "GameEndless", "Endless", 40);
			Kit.Fill(subScreenPins, "dots", allDots.ToArray());
		}

		/// <summary>A controller: the turning circle (sprite, centre cover) and the thrower with its dot pool.</summary>
		private static T GameController<T>(GameObject screen, string name, string prefix, int poolSize) where T : GameplayController
		{
			GameObject go = Kit.Go(name, screen);
			T controller = go.AddComponent<T>();
			GameObject circle = Kit.Go(prefix + "Circle", go, 0f, 1f);
			tk2dSprite circleSprite = Sprite(circle, prefix + "CircleSprite", "circle", CircleData);
			Theme.covers.Add(Sprite(circle, prefix + "CircleCover", "cover", CircleData));

			GameObject throwerGo = Kit.Go(prefix + "Thrower", go, 0f, -2.5f);
			ThrowDotController thrower = throwerGo.AddComponent<ThrowDotController>();
			GameDot[] dots = new GameDot[poolSize];
			for (int i = 0; i < dots.Length; i++)
			{
				GameObject d = Kit.Go(prefix + "Dot" + i, throwerGo);
				tk2dSprite dotSprite = d.Add<tk2dSprite>();
				dotSprite.SetSprite(CircleData, "dot");
				TextMeshPro number = Text(d, "Number", string.Empty, 0f, 0f, 3f);
				dots[i] = d.Add<GameDot>("dotSprite", dotSprite, "numberText", number);
				d.SetActive(false);
			}
			allDots.AddRange(dots);
			Kit.Fill(thrower, "dots", dots);
			return Kit.Fill(controller, "circle", circle.transform, "circleSprite", circleSprite, "thrower", thrower);
		}
	}
}
