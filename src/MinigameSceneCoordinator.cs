/*
 * Switches a minigame between its intro, game and three result screens. Each GoTo method turns off
 * the other four screens before turning on its own. GoToWin, GoToPart and GoToLose first store the
 * score and write it to all three result labels. Init wires the go button to GoToGame, help to
 * GoToHelp and close to CloseGame.
 */
using UnityEngine;
using System;

namespace WelreNia
{
	public class MinigameSceneCoordinator : BaseGameModel
	{
		#region Fields

		[Header("NGUI UI Elements")]
		public ButtonViewPresenter goButton;
		public ButtonViewPresenter helpButton;
		public ButtonViewPresenter closeButton;
		public ButtonViewPresenter helpGameAudioButton;
		public GameObject introScreen;
		public GameObject gameScreen;
		public GameObject winScreen;
		public GameObject partScreen;
		public GameObject loseScreen;

		public int achievedpoints;
		public int achievedmaximum;

		public UILabel winPoints;
		public UILabel partPoints;
		public UILabel lostPoints;

		//Others
		public BaseMinigame currentGame;

		#endregion

		#region Methods - Basic

		protected override void Init()
		{
			base.Init();
			closeButton.Clicked += CloseGame;
			goButton.Clicked += GoToGame;
			helpButton.Clicked += GoToHelp;
		}

		#endregion

		#region Methods - Private

		private void ResultScreenActive()
		{
			// A score of 2 out of 3 gives "2 / 3". All three labels get it, so whichever result
			// screen is shown is current.
			String scores = achievedpoints.ToString()+" / "+achievedmaximum.ToString();

			winPoints.text =scores;
			partPoints.text =scores;
			lostPoints.text = scores;
		}

		#endregion

		#region Methods - Public

		public void GoToGame()
		{
			winScreen.SetActive(false);
			partScreen.SetActive(false);
			loseScreen.SetActive(false);
			introScreen.SetActive(false);
			gameScreen.SetActive(true);
		}

		public void GoToHelp()
		{
			// Resetting before the intro is shown clears the counters, buttons and slots, so the
			// next round starts fresh.
			currentGame.Reset();
			winScreen.SetActive(false);
			partScreen.SetActive(false);
			loseScreen.SetActive(false);
			gameScreen.SetActive(false);
			introScreen.SetActive(true);
		}

		public void GoToWin( int points, int maximum )
		{
			achievedpoints = points;
			achievedmaximum = maximum;
			ResultScreenActive();
			partScreen.SetActive(false);
			loseScreen.SetActive(false);
			introScreen.SetActive(false);
			gameScreen.SetActive(false);
			winScreen.SetActive(true);
		}

		public void GoToLose( int points, int maximum )
		{
			achievedpoints = points;
			achievedmaximum = maximum;
			ResultScreenActive();
			winScreen.SetActive(false);
			partScreen.SetActive(false);
			introScreen.SetActive(false);
			gameScreen.SetActive(false);
			loseScreen.SetActive(true);
		}

		public void GoToPart (int points, int maximum)
		{
			achievedpoints = points;
			achievedmaximum = maximum;			
			ResultScreenActive();
			winScreen.SetActive(false);
			loseScreen.SetActive(false);
			introScreen.SetActive(false);
			gameScreen.SetActive(false);
			partScreen.SetActive(true);
		}
		#endregion
	}
}
