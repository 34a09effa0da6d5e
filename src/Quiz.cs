/*
 * A single-question quiz that shows the question text and audio. A button is correct when its
 * answer's data index equals correctAnswers, so on the first click only data answer 0 is correct.
 */
using UnityEngine;
using System;
using static WelreNia.MinigameData;

namespace WelreNia
{
	public class Quiz : BaseMinigame
	{
		[Header("Specific")]
		public UILabel question;

		[Header("Audio Elements")]
		public AudioLoadModule questionAudio;

		public override void Setup(MinigameData.Game gameData, string pathToGame)
		{
			base.Setup(gameData, pathToGame);
			question.text = gameData.question;
			questionAudio.pathToFile = pathToGame+gameData.questionAudio;
			if (String.IsNullOrEmpty(gameData.questionAudio))
			{
				questionAudio.gameObject.SetActive(false);
			}
		}

		protected override bool CheckIfClickCorrect(ButtonViewPresenter button, int idNumber)
		{
			return indecies[idNumber] == correctAnswers;
		}
	}
}
