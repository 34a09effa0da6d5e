// The games part of the reader's scene: the game coordinator and its games.
using UnityEngine;

namespace WelreNia.Start
{
	public static partial class ReaderScene
	{
		static partial void BuildGames(GameObject ui)
		{
			GameSceneCoordinator games = Add<GameSceneCoordinator>(ui, "Games");
			games.gameRoot = uiRoot;
			foreach (string name in new[] { "Memory", "Puzzle", "Doodle" })
			{
				StartGame game = Add<StartGame>(games.gameObject, name);
				game.GamePanel = game.gameObject.AddComponent<UIPanel>();
				games.Games.Add(game);
			}
			TBGameFactory gameFactory = Get<TBGameFactory>();
			gameFactory.memoGame = (StartGame)games.Games[0];
			gameFactory.puzzleGame = (StartGame)games.Games[1];
			gameFactory.puzzleGame.TexturesNames = new string[3];
			gameFactory.puzzleGame.MoviesNames = new string[3];
			gameFactory.puzzleClickSound = Add<AudioLoadModule>(gameFactory.puzzleGame.gameObject, "ClickSound");
			gameFactory.puzzleFinishSound = Add<AudioLoadModule>(gameFactory.puzzleGame.gameObject, "FinishSound");
		}
	}
}
