/*
 * Shared engine for the answer-button minigames. Setup clears the previous round, shuffles the
 * answer order into indecies, points the sound modules at files under the game folder and starts
 * loading the images. Once every texture has reported success or error, AllTexturesFinished builds
 * one button per answer, counts the answers needed, resets the slots and tells gameLoader the game
 * is ready. ButtonClicked asks the subclass hooks whether a click is right, then updates the
 * counters, colors and slots and plays a sound. That sound's finish event calls Finish, which
 * picks the win, partial or lose screen.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using static WelreNia.MinigameData;

namespace WelreNia
{
	public class BaseMinigame : TBBase
	{
		public MinigameType gameType = MinigameType.Unknown;

		public Color normalColor = new Color();
		public Color correctColor = new Color();
		public Color wrongColor = new Color();

		public StartMinigame gameLoader;

		public GameObject buttonPrefab;
		public GameObject hotspotParent;
		public SlotController slots;

		/// <summary>
		/// Maps a button position to an answer index; ShuffleAnswers rebuilds it only when it is
		/// already assigned.
		/// </summary>
		public int[] indecies;

		public TCAnchorOrder anchors;

		[Header("Models")]
		public BookModel bookModel;

		public MinigameSceneCoordinator minigameSceneCoordinator;

		[Header("Audio")]
		public AudioLoadModule wrongSFX;
		public AudioLoadModule correctSFX;
		public AudioLoadModule[] answerAudios;
		public AudioToggle audioToggle;

		[Header("NGUI")]
		public UITexture[] textures;

		/// <summary>
		/// Answers in data order: button i takes its correct flag and click area from
		/// hotspotsData[i], but its text from hotspotsData[indecies[i]].
		/// </summary>
		private List<MinigameData.Answer> hotspotsData = new List<MinigameData.Answer>();
		protected List<ButtonViewPresenter> buttons = new List<ButtonViewPresenter>();

		protected int correctAnswers;
		protected int wrongAnswers;
		protected int maximumCorrectAnswers;
		/// <summary>
		/// Counts both successes and failures, so it can be compared with texturesCount to detect
		/// completion.
		/// </summary>
		private int texturesLoadedCount = 0;
		private int texturesLoadedErrorCount = 0;
		protected int texturesCount = 0;

		[Header("Optional")]
		public UILabel description;
		public UIGrid buttonGrid;

		protected override void Init()
		{
			base.Init();
			// Finish runs when a feedback sound ends, so the result screen appears only after that
			// sound has played.
			correctSFX.GetComponent<AudioSourceController>().OnFinishedPlaying += Finish;
			wrongSFX.GetComponent<AudioSourceController>().OnFinishedPlaying += Finish;
		}

		public virtual void Reset()
		{
			correctAnswers = 0;
			wrongAnswers = 0;
			foreach (var b in buttons)
			{	
				b.UnSelect();
				b.Clickable();
			}
			// Spell always uses three slots; the other types keep the count computed in
			// AllTexturesFinished.
			if (gameType == MinigameType.Spell)
			{
				maximumCorrectAnswers = 3;
			}
			if (slots)
			{
				slots.Reset(maximumCorrectAnswers);
			}
		}

		public virtual void Setup(MinigameData.Game gameData, string pathToGame)
		{
			texturesLoadedCount = 0;
			NGUITools.DestroyChildren(hotspotParent.transform);
			buttons.Clear();
			hotspotsData.Clear();
			hotspotsData.AddRange(gameData.simplifiedAnswers);
			correctAnswers = 0;
			wrongAnswers = 0;
			maximumCorrectAnswers = 0;
			// Must run before the audio loop, which reads the freshly shuffled indecies.
			ShuffleAnswers(gameData.simplifiedAnswers.Count);
			correctSFX.pathToFile = pathToGame + gameData.correctSfx;
			correctSFX.gameObject.SetActive(!string.IsNullOrEmpty(gameData.correctSfx));
			wrongSFX.pathToFile = pathToGame + gameData.wrongSfx;
			wrongSFX.gameObject.SetActive(!string.IsNullOrEmpty(gameData.wrongSfx));
			// Setup answer audio files and update the AudioToggle script
			for (int i = 0; i < hotspotsData.Count; i++)
			{
				if (i < answerAudios.Length)
				{
					// Answer audio i goes into audioToggle.audios[2 + i]; slots 0 and 1 keep their
					// scene assignment, and an empty audio path leaves its slot untouched.
					answerAudios[i].pathToFile = pathToGame + gameData.simplifiedAnswers[indecies[i]].audio;
					if (string.IsNullOrEmpty(gameData.simplifiedAnswers[indecies[i]].audio))
					{
						answerAudios[i].gameObject.SetActive(false);
					}
					else
					{
						audioToggle.audios[2 + i] = answerAudios[i].GetComponent<AudioSourceController>();
					}
				}
			}

			if (description)
			{
				description.text = gameData.intro;
			}

			texturesCount = 0;
			for (int i = 0; i < gameData.images.Count; i++)
			{
				// Image i loads into textures[i]; empty entries and images past the end of the
				// texture array are skipped and not counted.
				if (!string.IsNullOrEmpty(gameData.images[i]) && i < textures.Length)
				{
					texturesCount++;
					LoadTexture(textures[i], pathToGame + gameData.images[i]);
				}
			}
			// With nothing to load, completion runs straight away inside Setup.
			if (texturesCount == 0)
			{
				AllTexturesFinished();
			}
		}

		protected void LoadTexture(UITexture nguiTexture, string pathToFile)
		{
			if (!string.IsNullOrEmpty(pathToFile))
			{
				// The target UITexture travels in the Parameter, so the shared callbacks know
				// which widget to fill.
				Parameter param = new Parameter();
				param.variables.Add("Texture", nguiTexture);
				Singleton<AssetLoader>.Instance.LoadTexture(pathToFile, TextureFinished, TextureError, FilterMode.Point, param);
			}
		}

		void TextureFinished(Texture2D content, Parameter parameter)
		{
			UITexture nguiTexture = (UITexture)parameter.variables["Texture"];
			nguiTexture.mainTexture = content;
			nguiTexture.MakePixelPerfect();
			nguiTexture.ForceUpdate();
			texturesLoadedCount++;
			// The >= test fires when the last image arrives, whatever order the loads finish in.
			if (texturesLoadedCount >= texturesCount)
			{
				AllTexturesFinished();
			}
		}

		protected virtual void AllTexturesFinished()
		{
			for (int i = 0; i < hotspotsData.Count; i++)
			{

				// Adjust the number of slots in the top part of the game
				if (gameType == MinigameType.Spell)
				{
					maximumCorrectAnswers = 3;
				}
				else
				{
					if (hotspotsData[i].correct)
					{
						maximumCorrectAnswers += 1;
					}
				}

				// Create the option buttons
				GameObject gbutton = hotspotParent.AddChild(buttonPrefab, "Hotspot_" + i);
				ButtonViewPresenter buttonPresenter = gbutton.GetComponent<ButtonViewPresenter>();
				buttonPresenter.iD = i.ToString();
				buttonPresenter.Button.disabledColor = normalColor;
				buttonPresenter.ClickedWithID += ButtonClicked;
				buttonPresenter.Clickable();
				// This guard stops a short indecies array from throwing; the button then keeps the
				// prefab's text.
				if (i < indecies.Length && indecies[i] < hotspotsData.Count)
				{
					buttonPresenter.Text = hotspotsData[indecies[i]].text;
				}
				if (audioToggle) 
				{
					// The label index 2 + i matches the audio slot that Setup assigned to the same
					// answer.
					audioToggle.labels[2 + i] = buttonPresenter.ButtonLabel;
				}
				buttons.Add(buttonPresenter);
				// The click area is given in percent of the first texture, with y measured
				// downward. For a 200x100 texture and an area of x 10, y 20, width 30, height 40,
				// the widget becomes 60 by 40 and is placed at (50, -40), the center of the area.
				if (hotspotsData[i].clickArea != null)
				{
					NGUITools.UpdateWidgetCollider(textures[0].gameObject);
					UIWidget widget = buttonPresenter.GetComponent<UIWidget>();
					float width = hotspotsData[i].clickArea.width * (textures[0].width / 100f);
					float height = hotspotsData[i].clickArea.height * (textures[0].height / 100f);
					float x = hotspotsData[i].clickArea.x * (textures[0].width / 100f) + (width / 2);
					float y = hotspotsData[i].clickArea.y * (textures[0].height / -100f) - (height / 2);
					widget.width = (int)width;
					widget.height = (int)height;
					NGUITools.UpdateWidgetCollider(buttonPresenter.gameObject);
					buttonPresenter.transform.localPosition = new Vector3(x, y, 0);
				}
			}

			// Setup the slots
			if (slots)
			{
				slots.Reset(maximumCorrectAnswers);
			}

			// Inform the gameloader that the current game has finished loading
			gameLoader.LoadGameFinished();

			// Update the option buttons with the NGUI Grid layout
			if (buttonGrid)
			{
				buttonGrid.repositionNow = true;
				buttonGrid.Reposition();
			}
			gameObject.SetActive(true);
		}

		/// <summary>
		/// A failed image still counts toward completion, so one bad file does not stop setup.
		/// </summary>
		private void TextureError(string error)
		{
			Debug.Log(error);
			texturesLoadedErrorCount++;
			texturesLoadedCount++;
			if (texturesLoadedCount >= texturesCount)
			{
				AllTexturesFinished();
			}
		}

		protected virtual bool CheckIfClickCorrect(ButtonViewPresenter button, int idNumber)
		{
			return false;
		}

		protected virtual void DoIfButtonClickCorrect(ButtonViewPresenter button, int idNumber)
		{
		}

		protected virtual void ButtonClicked(string id)
		{
			// The id is the button's position string, set when the button is created.
			int idNumber = int.Parse(id);
			ButtonViewPresenter button = buttons[idNumber];
			if (CheckIfClickCorrect(button, idNumber))
			{
				correctSFX.GetComponent<AudioSourceController>().Play(true);
				DoIfButtonClickCorrect(button, idNumber);
				// disabledColor is the tint the button keeps once it is made unclickable.
				button.Button.disabledColor = correctColor;
				if (slots && gameType != MinigameType.Spell)
				{
					slots.ShowSlot(true);
				}
				correctAnswers++;
			}
			else
			{
				TBAnimationController anim = button.GetComponent<TBAnimationController>();
				if (anim)
				{
					anim.Play();
				}
				wrongAnswers++;
				wrongSFX.GetComponent<AudioSourceController>().Play(true);
				button.Button.disabledColor = wrongColor;
				if (slots)
				{
					slots.ShowSlot(false);
				}
			}

			// Quiz and Rhymes lock each clicked button, while Spell leaves wrong letters
			// clickable. All three lock every button once IsGameFinished is true; other game types
			// skip this locking.
			if (gameType == MinigameType.Quiz || gameType == MinigameType.Spell || gameType == MinigameType.Rhymes)
			{
				if (gameType == MinigameType.Quiz || gameType == MinigameType.Rhymes)
				{
					button.UnClickable();
				}
				if (IsGameFinished())
				{
					foreach (var b in buttons)
					{
						b.UnClickable();
					}
				}
			}
		}

		protected virtual bool IsGameFinished()
		{
			// Every click counts once, so with a maximum of 3, any mix of three clicks ends the
			// game.
			return (wrongAnswers + correctAnswers >= maximumCorrectAnswers);
		}

		private void Finish()
		{
			if (IsGameFinished())
			{
				if (gameType == MinigameType.Spell)
				{
					// For Spell, the score is reported out of the number of letter buttons.
					maximumCorrectAnswers = buttons.Count;
				}
				// This is checked first, so zero correct answers against a zero maximum still goes
				// to the lose screen.
				if (correctAnswers == 0)
				{
					minigameSceneCoordinator.GoToLose( correctAnswers, maximumCorrectAnswers);
				}
				else if (correctAnswers == maximumCorrectAnswers)
				{
					minigameSceneCoordinator.GoToWin( correctAnswers, maximumCorrectAnswers );
				}
				else
				{
					minigameSceneCoordinator.GoToPart( correctAnswers, maximumCorrectAnswers );
				}
			}
		}

		/// <summary>
		/// Each position i swaps with a random index from i to the end, since the upper bound of
		/// the int Range is exclusive. A count of 3 starts from 0,1,2 and can end in any order.
		/// </summary>
		private void ShuffleAnswers(int count)
		{
			if (indecies != null)
			{
				//init indices
				indecies = new int[count];
				for (int i = 0; i < indecies.Length; i++)
				{
					indecies[i] = i;
				}
				//shuffle indices
				for (int i = 0; i < indecies.Length; i++)
				{
					//save original
					int temp = indecies[i];
					//pick a random
					int rnd = UnityEngine.Random.Range(i, indecies.Length);
					//set to random
					indecies[i] = indecies[rnd];
					//set rnd to original
					indecies[rnd] = temp;
				}
			}
		}

		public void UnloadGame()
		{
			foreach (UITexture t in textures)
			{
				t.mainTexture = null;
			}
			if (wrongSFX)
			{
				wrongSFX.UnloadClip();
			}
			if (correctSFX)
			{
				correctSFX.UnloadClip();
			}
			foreach (AudioLoadModule alm in answerAudios)
			{
				alm.UnloadClip();
			}
		}
	}
}
