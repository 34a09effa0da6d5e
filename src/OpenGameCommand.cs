/*
 * Opens the configured game scene through the games model with its data and open and close
 * transitions, storing the fade-on-finish flag beforehand.
 */
using UnityEngine;

namespace WelreNia
{
	public class OpenGameCommand : Command
	{
		public GamesModel gamesModel;
		public GameData gameData = new GameData();
		public int gameScene = 0;
		public TransitionVariable openTransition;
		public TransitionVariable closeTransition;

		protected override void Execute(Parameter parameter)
		{
			base.Execute(parameter);

			gamesModel.SetTemporaryData(gameData.puzzleFadeOnFinish);
			gamesModel.OpenGame(gameScene, gameData, openTransition, closeTransition);
			Complete(true);
		}
	}
}
