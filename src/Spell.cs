/*
 * A minigame where the player spells a word by clicking letter buttons. Setup fills one hidden
 * label per letter and hides unused slots. A click is correct when the button's text equals
 * word[correctAnswers], the next letter needed. A correct click hides the button's label, reveals
 * the letter in the word and locks the button. The game ends after three wrong clicks or when the
 * correct count reaches the number of buttons.
 */
using UnityEngine;
using System;
using static WelreNia.MinigameData;

namespace WelreNia
{
	public class Spell : BaseMinigame
	{
		[Header("Specific")]
		public UILabel[] wordLettersLabel;
		public float[] buttonRotations;
		public UIGrid wordGrid;
		public TCAnchor gridAnchor;

		public string word = string.Empty;

		public override void Setup(MinigameData.Game gameData, string pathToGame)
		{
			base.Setup(gameData, pathToGame);
			word = gameData.word;


			for (int i = 0; i < wordLettersLabel.Length; i++)
			{
				if (i < wordLettersLabel.Length)
				{
					if (i < gameData.word.Length)	// The word still has a letter for this label
					{
						wordLettersLabel[i].text = gameData.word[i].ToString();
						wordLettersLabel[i].transform.parent.gameObject.SetActive(true);	// Show the letter slot
						wordLettersLabel[i].gameObject.SetActive(false);	// The labels are invisible at the beginning
					}
					else	// Hide the slots that are not needed
					{
						wordLettersLabel[i].transform.parent.gameObject.SetActive(false);
					}
				}
			}
			wordGrid.Reposition();

			// Position the game buttons relative to the book width
			if (bookModel && !bookModel.IsBookLandscape())
			{
				// In portrait the button grid is anchored at the bottom left, 72 pixels down, with
				// three buttons per line.
				gridAnchor.side = TCAnchor.Side.BottomLeft;
				gridAnchor.pixelOffset = new Vector2(0, -72);
				buttonGrid.maxPerLine = 3;
			}
		}

		protected override void AllTexturesFinished()
		{
			base.AllTexturesFinished();
			wordGrid.Reposition();
			for (int i = 0; i < buttons.Count; i++)
			{
				// buttonRotations is indexed per button, so it needs at least as many entries as
				// there are buttons.
				buttons[i].transform.SetLocalEulerZ(buttonRotations[i]);
			}

			anchors.RePosition();
		}

		public override void Reset()
		{
			base.Reset();
			foreach (var l in wordLettersLabel)
			{
				l.gameObject.SetActive(false);
			}
			foreach (var b in buttons)
			{
				b.ButtonLabel.gameObject.SetActive(true);
			}
		}

		protected override bool IsGameFinished()
		{
			if (wrongAnswers >= 3)
			{
				return true;
			}
			if (correctAnswers >= buttons.Count)
			{
				return true;
			}
			return false;
		}

		protected override bool CheckIfClickCorrect(ButtonViewPresenter button, int idNumber)
		{
			// For the word "CAT", after two correct clicks only a button labeled "T" matches.
			if (correctAnswers >= 0 && correctAnswers < word.Length)
			{
				if (button.ButtonLabel.text == word[correctAnswers].ToString())
				{
					return true;
				}
			}
			return false;
		}

		protected override void DoIfButtonClickCorrect(ButtonViewPresenter button, int idNumber)
		{
			base.DoIfButtonClickCorrect(button, idNumber);
			button.UnClickable();
			button.ButtonLabel.gameObject.SetActive(false);
			// The base class increments correctAnswers only after this hook, so the index here is
			// the letter that was just matched.
			wordLettersLabel[correctAnswers].gameObject.SetActive(true);
		}
	}
}
