/*
 * A minigame where each answer carries its own correct flag. Setup copies the flags into truths in
 * button order and uses two options per line when the book is not landscape.
 */
using UnityEngine;
using System;
using static WelreNia.MinigameData;

namespace WelreNia
{
	public class Rhymes : BaseMinigame
	{
		[Header("Specific")]
		public UILabel question;
		public bool[] truths;

		[Header("Audio Elements")]
		public AudioLoadModule questionAudio;

		public override void Setup(MinigameData.Game gameData, string pathToGame)
		{
			base.Setup(gameData, pathToGame);
			
			for (int i = 0; i < gameData.simplifiedAnswers.Count; i++)
			{
				// truths[i] follows the answer shown on button i, which is
				// simplifiedAnswers[indecies[i]].
				truths[i] = gameData.simplifiedAnswers[indecies[i]].correct;
			}
			question.text = gameData.question;
			questionAudio.pathToFile = pathToGame+gameData.questionAudio;
			if (String.IsNullOrEmpty(gameData.questionAudio))
			{
				questionAudio.gameObject.SetActive(false);
			}
			// Set the preferred amount of options per line
			if (bookModel && !bookModel.IsBookLandscape())
			{
				buttonGrid.maxPerLine = 2;
			}
		}

		protected override bool CheckIfClickCorrect(ButtonViewPresenter button, int idNumber)
		{
			return truths[idNumber];
		}
	}
}
