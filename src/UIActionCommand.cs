/*
 * Runs one interface action chosen by the integer uiAction, then always completes successfully.
 * Most codes set a state rather than flip it: the current state is checked first and the model's
 * toggle is called only when needed, so repeated runs are harmless. Codes 17 to 21 open games or
 * change screen mode unconditionally.
 */
using System;
using UnityEngine;

namespace WelreNia
{
	public class UIActionCommand : Command
	{
		public int uiAction = 0;

		public NavbarModel navbarModel;
		public SoundModel soundModel;
		public AudioRecorderModel recorderModel;
		public HintModel hintModel;
		public SpeechModel speechModel;
		public GamesModel gameModel;

		protected override void Execute(Parameter parameter)
		{
			base.Execute(parameter);
			switch (uiAction)
			{
				// Submenus open only when no submenu is already open.
				case 1:
					if (!navbarModel.IsSubmenuOpen())
					{
						navbarModel.OpenThumbnailMenu();
					}
					break;
				// Opens the main menu first when needed, then the submenu; codes 12 and 14 follow
				// the same pattern for the language and game menus.
				case 2:
					if (!navbarModel.IsMainmenuOpen())
					{
						navbarModel.OpenMainMenu();
					}

					if (!navbarModel.IsSubmenuOpen())
					{
						navbarModel.OpenThumbnailMenu();
					}
					break;
				// Codes 3 to 10 and 15 to 16 come in on/off pairs: the odd code sets the feature
				// on, the even code sets it off.
				case 3:
					if (!soundModel.IsSpeakerSoundOn())
					{
						soundModel.ToggleSpeakerSound();
					}
					break;
				case 4:
					if (soundModel.IsSpeakerSoundOn())
					{
						soundModel.ToggleSpeakerSound();
					}
					break;
				case 5:
					if (!soundModel.IsBackgroundSoundOn())
					{
						soundModel.ToggleBackgroundSound();
					}
					break;
				case 6:
					if (soundModel.IsBackgroundSoundOn())
					{
						soundModel.ToggleBackgroundSound();
					}
					break;
				case 7:
					if (!recorderModel.IsRecorderActive())
					{
						recorderModel.SetRecorderActive(true);
					}
					break;
				case 8:
					if (recorderModel.IsRecorderActive())
					{
						recorderModel.SetRecorderActive(false);
					}
					break;
				case 9:
					if (!hintModel.IsHintsActive())
					{
						hintModel.ToggleHintsActive();
					}
					break;
				case 10:
					if (hintModel.IsHintsActive())
					{
						hintModel.ToggleHintsActive();
					}
					break;
				case 11:
					if (!navbarModel.IsSubmenuOpen())
					{
						navbarModel.OpenLanguageMenu();
					}
					break;
				case 12:
					if (!navbarModel.IsMainmenuOpen())
					{
						navbarModel.OpenMainMenu();
					}

					if (!navbarModel.IsSubmenuOpen())
					{
						navbarModel.OpenLanguageMenu();
					}
					break;
				case 13:
					if (!navbarModel.IsSubmenuOpen())
					{
						navbarModel.OpenGameMenuOrGame();
					}
					break;
				case 14:
					if (!navbarModel.IsMainmenuOpen())
					{
						navbarModel.OpenMainMenu();
					}

					if (!navbarModel.IsSubmenuOpen())
					{
						navbarModel.OpenGameMenuOrGame();
					}
					break;
				case 15:
					if (!speechModel.IsWordHighlightingOn())
					{
						speechModel.ToggleWordHighlighting();
					}
					break;
				case 16:
					if (speechModel.IsWordHighlightingOn())
					{
						speechModel.ToggleWordHighlighting();
					}
					break;
				// These open games directly with a false flag and do not check navbar state.
				case 17:
					gameModel.OpenGame(GameType.Doodle, false);
					break;
				case 18:
					gameModel.OpenGame(GameType.Memory, false);
					break;
				case 19:
					gameModel.OpenGame(GameType.Puzzle, false);
					break;
				case 20:
					// True and false select the two directions of the shared OrientationChanger's
					// full-screen switch.
					Singleton<OrientationChanger>.Instance.ChangeToFullScreen(true);
					break;
				case 21:
					Singleton<OrientationChanger>.Instance.ChangeToFullScreen(false);
					break;
				// Code 22, like any unknown code, does nothing before completing.
				case 22:
					break;
				default:
					break;
			}

			Complete(true);
		}
	}
}
