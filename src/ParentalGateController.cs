/*
 * Runs a parental gate: the user must solve a small division-plus-addition sum on a numeric keypad
 * before the gate model is told the gate was passed. The model's activation event clears the
 * entry, builds a new equation and, if the model gives an image path, loads a custom background.
 * Its deactivation event hides the gate and unloads that texture. Digit presses build an answer of
 * up to two digits. A wrong entry is reported to the model, while a correct one shows a check mark
 * that Update holds for correctShowLimit seconds before reporting success.
 */
using UnityEngine;

namespace WelreNia
{
	public class ParentalGateController : TBBase
	{
		[Header("NGUI UI Elements")]
		public ButtonViewPresenter[] numberedButtons;
		public ButtonViewPresenter deleteButton;
		public ButtonViewPresenter closeButton;
		public ButtonViewPresenter backgroundCloseButton;
		public UILabel equationLabel;
		public UILabel resultLabel;
		public UITexture backgroundTexture;

		[Header("Models")]
		public ParentalGateModel gateModel;

		[Header("Others")]
		public GameObject activationHelper;
		public BaseSingleAssetLoader textureLoader;
		public TBAnimationController wrongAnimation;
		public float currentShowTime;
		bool customTexture = false;
		bool showCorrect = false;

		[Header("EquationGeneration")]
		public int minimumDivisor = 2;
		public int maximumDivisor = 6;
		public int maximumDivident = 12;
		public int minimumQuotient = 2;
		/// <summary>
		/// -1 marks that no digit has been entered yet; NumberedButtonClicked and the reset paths
		/// rely on this.
		/// </summary>
		int currentAnswer = -1;
		public int correctAnswer = 100;
		public float correctShowLimit = 1;

		protected override void Init()
		{
			base.Init();

			gateModel.OnActivated += ActivatedGate;
			gateModel.OnDeactivated += DeactivatedGate;
			gateModel.OnFailed += Failed;

			textureLoader.onTextureReady += TextureLoaded;
			wrongAnimation.onFinished += WrongAnimationFinished;

			foreach (ButtonViewPresenter button in numberedButtons)
			{
				// The button's ID is its label text, so every label must be a digit that int.Parse
				// in NumberedButtonClicked accepts.
				button.iD = button.ButtonLabel.text;
				button.ClickedWithID += NumberedButtonClicked;
			}

			deleteButton.Clicked += DeleteNumber;
			closeButton.Clicked += Close;
			backgroundCloseButton.Clicked += Close;
		}

		private void GenerateEquation()
		{
			// Unity's integer Random.Range excludes its maximum, hence the +1; with the defaults
			// the divisor is 2 to 6. The zero guard keeps the divisions below from dividing by
			// zero.
			int divisor = Random.Range(minimumDivisor, maximumDivisor + 1);
			if (divisor == 0)
			{
				divisor = 1;
			}
			// Caps the quotient so the dividend stays within maximumDivident; for example, 12 / 5
			// floors to 2.
			int maxQuotient = Mathf.FloorToInt((float)maximumDivident / divisor);
			int quotient = Random.Range(minimumQuotient, maxQuotient + 1);
			// Building the dividend as divisor times quotient makes the division exact. For
			// example, divisor 3, quotient 4 and plus 7 show "12 / 3 + 7" with correctAnswer 11.
			int division = divisor * quotient;
			int plus = Random.Range(1, 10);
			equationLabel.text = division + " / " + divisor + " + " + plus;
			correctAnswer = (division / divisor) + plus;
		}

		private void Failed()
		{
			wrongAnimation.Play();
		}

		private void WrongAnimationFinished()
		{
			currentAnswer = -1;
			resultLabel.text = string.Empty;
			GenerateEquation();
		}

		private void ActivatedGate()
		{
			currentAnswer = -1;
			resultLabel.text = string.Empty;
			GenerateEquation();
			currentShowTime = 0;
			showCorrect = false;
			customTexture = false;

			// The background is only swapped when a path is given; TextureLoaded sets
			// customTexture so DeactivatedGate knows it must clear it.
			if (!string.IsNullOrEmpty(gateModel.imagePath))
			{
				textureLoader.pathToTexture = gateModel.imagePath;
				textureLoader.LoadTexture();
			}

			activationHelper.SetActive(true);
		}

		private void DeactivatedGate()
		{
			activationHelper.SetActive(false);

			if (customTexture)
			{
				backgroundTexture.mainTexture = null;
			}

			textureLoader.UnloadTexture();
			Resources.UnloadUnusedAssets();
		}

		private void TextureLoaded()
		{
			customTexture = true;
			backgroundTexture.mainTexture = textureLoader.texture;
		}

		private void NumberedButtonClicked(string iD)
		{
			// Input is ignored while the wrong animation plays or while the check mark is held.
			if (wrongAnimation.IsPlaying() || showCorrect)
			{
				return;
			}

			int number = int.Parse(iD);

			if (currentAnswer < 0)
			{
				currentAnswer = number;
			}
			else if (currentAnswer < 10)
			{
				currentAnswer = (currentAnswer * 10) + number;
			}

			resultLabel.text = currentAnswer.ToString();

			if (currentAnswer == correctAnswer)
			{
				resultLabel.text += " ✓";
				showCorrect = true;
			}
			else if (currentAnswer > correctAnswer || (currentAnswer*10) > correctAnswer)
			{
				currentAnswer = -1;
				gateModel.GateOpenedFailed();
			}
		}

		void Update()
		{
			// Waits here, not in the click handler, so the check mark stays visible; ActivatedGate
			// resets the timer.
			if (showCorrect)
			{
				currentShowTime += Time.deltaTime;
				if (currentShowTime > correctShowLimit)
				{
					showCorrect = false;
					gateModel.GateOpenedSuccessful();
				}
			}
		}

		private void DeleteNumber()
		{
			if (wrongAnimation.IsPlaying() || showCorrect)
			{
				return;
			}

			currentAnswer = -1;
			resultLabel.text = string.Empty;
		}

		private void Close()
		{
			// The gate only asks the model to deactivate. The UI is hidden in DeactivatedGate,
			// which listens to the model's OnDeactivated event.
			gateModel.DeactivatedGate();
		}
	}
}
