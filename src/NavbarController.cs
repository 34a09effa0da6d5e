using UnityEngine;

namespace WelreNia
{
	public class NavbarController : TBBase
	{
		[Header("NGUI UI Elements")]
		public ButtonViewPresenter navbarButton;
		public ButtonViewPresenter thumbNailButton;
		public ButtonViewPresenter audioRecorderButton;
		public ButtonViewPresenter backgroundSoundButton;
		public ButtonViewPresenter speakerSoundButton;
		public ButtonViewPresenter hintsButton;
		public ButtonViewPresenter languageButton;
		public ButtonViewPresenter gamesButton;
		public ButtonViewPresenter arButton;
		public ButtonViewPresenter closeBookButton;
		public ButtonViewPresenter closeNavbarButton;
		public TCAnchor submenuAnchor;
		public TCAnchor mainMenuAnchor;
		
		[Header("Models")]
		public NavbarModel navbarModel;
		public AudioRecorderModel recorderModel;
		public SoundModel soundModel;
		public HintModel hintModel;
		public ARModel arModel;
		public GamesModel gameModel;
		public TBSceneModel sceneModel;
		public LanguageModel languageModel;

		[Header("Others")]
		public UITweener submenuTween;
		public Collider submenuCollider;
		public UITweener mainmenuTween;
		public UIGrid grid;
		public CloseBookController closeBookController;

		public SubMenuTransformer languageSubmenuSetup;
		public SubMenuTransformer thumbnailSubmenuSetup;
		public SubMenuTransformer gameSubmenuSetup;

		protected override void Init()
		{
			base.Init();

			navbarModel.OnSubMenuChanged += SubmenuChanged;
			soundModel.OnBackgroundChanged += BackgroundSoundChanged;
			soundModel.OnSpeakerChanged += SpeakerSoundChanged;
			hintModel.OnHintsActiveChanged += HintActiveChanged;
			arModel.OnARActivChanged += ARActiveChanged;
			gameModel.OnGameActivated += GameActiveChanged;

			navbarModel.OnInitialUI += Setup;
			sceneModel.OnARPageChanged += OnARPageLoaded;
			sceneModel.OnNormalPageChanged += OnNormalPageLoaded;
			navbarModel.OnMainMenuChanged += MainMenuChanged;
			languageModel.OnLanguageChanged += LanguageChanged;

			navbarButton.Clicked += navbarModel.OpenMainMenu;
			closeNavbarButton.Clicked += navbarModel.CloseAllMenu;

			thumbNailButton.Clicked += ClickedThumbNailButton;
			audioRecorderButton.Clicked += OpenRecordClicked;
			backgroundSoundButton.Clicked += soundModel.ToggleBackgroundSound;
			speakerSoundButton.Clicked += soundModel.ToggleSpeakerSound;
			hintsButton.Clicked += hintModel.ToggleHintsActive;
			languageButton.Clicked += ClickedLanguageButton;
			gamesButton.Clicked += ClickedGameButton;
			arButton.Clicked += arModel.ToggleAR;
			closeBookButton.Clicked += ClosingReader;
		}

		private void ClickedThumbNailButton()
		{
			if (!navbarModel.IsSubmenuOpen())
			{
				navbarModel.OpenThumbnailMenu();
			}
			else
			{
				navbarModel.CloseSubmenu();
			}
		}

		private void ClickedLanguageButton()
		{
			if (!navbarModel.IsSubmenuOpen())
			{
				navbarModel.OpenLanguageMenu();
			}
			else
			{
				navbarModel.CloseSubmenu();
			}
		}

		private void ClickedGameButton()
		{
			if (!navbarModel.IsSubmenuOpen())
			{
				navbarModel.OpenGameMenuOrGame();
			}
			else
			{
				navbarModel.CloseSubmenu();
			}
		}

		private void ClosingReader()
		{
			if (ReaderUtils.IsSingleApp())
			{
				#if UNITY_ANDROID || UNITY_IOS || UNITY_WSA
				Application.Quit();
				#endif
			}
			else
			{
				closeBookController.CloseBook();
			}
		}

		private void Setup()
		{
			closeNavbarButton.UnClickable(true);

			if (!navbarModel.showHintsButton || !hintModel.hintsExists)
			{
				hintsButton.Disable();
			}

			if (!navbarModel.showGamesButton || gameModel.GetGamesCount() <= 0)
			{
				gamesButton.Disable();
			}

			if (!navbarModel.showLanguagesButton || languageModel.languageCount <= 1)
			{
				languageButton.Disable();
			}

			if (!navbarModel.showThumbnailsButton || languageModel.CurrentScreenshots().sceneNameToScreenshots.Count <= 0)
			{
				thumbNailButton.Disable();
			}

			if (!arModel.IsARMode(ARMode.Mix) || navbarModel.hideARButton)
			{
				arButton.Disable();
			}

			if (!ReaderUtils.IsStandaloneOrEditor() || ReaderUtils.IsTCSimulator())
			{
				if (ReaderUtils.IsSingleApp())
				{
					closeBookButton.Disable();
				}
			}
			else
			{
				arButton.Disable();
			}

			if (!navbarModel.showSoundEffectsButton)
			{
				backgroundSoundButton.Disable();
			}

			if (!navbarModel.showNarratorButton)
			{
				speakerSoundButton.Disable();
			}

			if (!navbarModel.showAudioRecorderButton)
			{
				audioRecorderButton.Disable();
			}

			grid.repositionNow = true;
		}

		private void LanguageChanged(string languageCode)
		{
			if (languageModel.CurrentScreenshots().sceneNameToScreenshots.Count == 0 
				|| !navbarModel.showThumbnailsButton || arModel.IsARActive())
			{
				thumbNailButton.Disable();
			}
			else
			{
				thumbNailButton.Enable();
			}

			grid.repositionNow = true;
		}

		private void MainMenuChanged(bool open)
		{
			if (open)
			{
				closeNavbarButton.Clickable(false);
				navbarButton.UnClickable(false);

				mainmenuTween.Play(true);
			}
			else
			{
				navbarButton.Clickable(false);

				finisherMainMenu = new EventDelegate(CloseMainmenuTweenFinished);
				mainmenuTween.AddOnFinished(finisherMainMenu);

				mainmenuTween.Play(false);

				closeNavbarButton.UnClickable(false);
			}
		}

		EventDelegate finisherMainMenu;
		private void CloseMainmenuTweenFinished()
		{
			if (mainmenuTween)
			{
				mainmenuTween.RemoveOnFinished(finisherMainMenu);
			}

			AllMenusClosedFinished();
		}

		private void AllMenusClosedFinished()
		{
			if (mainmenuTween.onFinished.Count == 0 && submenuTween.onFinished.Count == 0)
			{
				navbarModel.FinishedMainMenuMoving();
			}
		}

		private void SubmenuChanged(bool open)
		{
			#region updateUI
			if (open)
			{
				closeNavbarButton.Clickable(false);
				navbarButton.UnClickable(false);
				speakerSoundButton.UnClickable(false);
				backgroundSoundButton.UnClickable(false);
				audioRecorderButton.UnClickable(false);
				hintsButton.UnClickable(false);
				arButton.UnClickable(false);
				closeBookButton.UnClickable(false);

				submenuTween.gameObject.SetActive(true);

				if (navbarModel.CurrentActiveSubMenu() != SubMenuType.Language)
				{
					languageButton.UnClickable(false);
				}
				else
				{
					languageSubmenuSetup.SetupSubMenu();
				}

				if (navbarModel.CurrentActiveSubMenu() != SubMenuType.Thumbnail)
				{
					thumbNailButton.UnClickable(false);
				}
				else
				{
					thumbnailSubmenuSetup.SetupSubMenu();
				}

				if (navbarModel.CurrentActiveSubMenu() != SubMenuType.Games)
				{
					gamesButton.UnClickable(false);
				}
				else
				{
					gameSubmenuSetup.SetupSubMenu();
				}

				submenuTween.Play(true);
				submenuCollider.enabled = true;
			}
			else
			{
				if (!navbarModel.IsMainmenuOpen())
				{
					navbarButton.Clickable(false);
				}

				speakerSoundButton.Clickable(false);
				backgroundSoundButton.Clickable(false);
				audioRecorderButton.Clickable(false);
				hintsButton.Clickable(false);
				arButton.Clickable(false);
				closeBookButton.Clickable(false);
				languageButton.Clickable(false);
				thumbNailButton.Clickable(false);
				gamesButton.Clickable(false);

				finisherSubmenu = new EventDelegate(CloseSubmenuTweenFinished);
				submenuTween.AddOnFinished(finisherSubmenu);

				submenuTween.Play(false);

				if (!navbarModel.IsMainmenuOpen())
				{
					closeNavbarButton.UnClickable(false);
				}
			}
			#endregion
		}

		#region menu open close
		EventDelegate finisherSubmenu;
		private void CloseSubmenuTweenFinished()
		{
			if (submenuTween)
			{
				submenuTween.RemoveOnFinished(finisherSubmenu);
			}

			if (!navbarModel.IsSubmenuOpen())
			{
				submenuTween.gameObject.SetActive(false);
				submenuCollider.enabled = false;

				AllMenusClosedFinished();
			}
		}
		#endregion

		private void GameActiveChanged(bool gameIsActive)
		{
			if (gameIsActive)
			{
				navbarButton.Disable();
			}
			else if (arModel.IsARActive())
			{
				ARActiveChanged(true);
			}
			else if (sceneModel.menuButtonVisible)
			{
				if (navbarModel.showMenuIcon || !ReaderUtils.IsSingleApp())
				{
					navbarButton.Enable();
				}
			}

			recorderModel.SetRecorderActive(false);
			grid.repositionNow = true;
			navbarModel.CloseAllMenu();
		}

		private void ARActiveChanged(bool arIsActive)
		{
			if (arIsActive)
			{
				arButton.Select();
				thumbNailButton.Disable();
				if (!navbarModel.showLanguagesButton || languageModel.languageCount <= 1)
				{
					languageButton.Disable();
				}
				gamesButton.Disable();
				audioRecorderButton.Disable();
			}
			else
			{
				arButton.UnSelect();
				if (languageModel.CurrentScreenshots().sceneNameToScreenshots.Count > 0 && navbarModel.showThumbnailsButton)
				{
					thumbNailButton.Enable();
				}
				if (gameModel.GetGamesCount() > 0 && navbarModel.showGamesButton)
				{
					gamesButton.Enable();
				}
				if (navbarModel.showAudioRecorderButton)
				{
					audioRecorderButton.Enable();
				}
			}

			recorderModel.SetRecorderActive(false);
			grid.repositionNow = true;
			navbarModel.CloseAllMenu();
		}

		private void HintActiveChanged(bool hintsActive)
		{
			if (!hintsActive)
			{
				hintsButton.Select();
			}
			else
			{
				hintsButton.UnSelect();
			}
		}

		private void BackgroundSoundChanged(bool soundActive)
		{
			if (!soundActive)
			{
				backgroundSoundButton.Select();
			}
			else
			{
				backgroundSoundButton.UnSelect();
			}
		}

		private void SpeakerSoundChanged(bool soundActive)
		{
			if (!soundActive)
			{
				speakerSoundButton.Select();
			}
			else
			{
				speakerSoundButton.UnSelect();
			}
		}

		private void OpenRecordClicked()
		{
			recorderModel.SetRecorderActive(true);
		}

		#region Page Changes
		private void OnARPageLoaded(int pageNumber)
		{
			if (sceneModel.menuButtonVisible && (navbarModel.showMenuIcon || !ReaderUtils.IsSingleApp()))
			{
				navbarButton.Enable();
			}
			else
			{
				navbarButton.Disable();
			}

			if (navbarModel.showAudioRecorderButton)
			{
				audioRecorderButton.Enable();
			}

			if (navbarModel.showLanguagesButton && languageModel.languageCount > 1)
			{
				languageButton.Enable();
			}

			grid.repositionNow = true;
		}

		private void OnNormalPageLoaded(int pageNumber)
		{
			if (sceneModel.menuButtonVisible && (navbarModel.showMenuIcon || !ReaderUtils.IsSingleApp()))
			{
				navbarButton.Enable();
			}
			else
			{
				navbarButton.Disable();
			}
		}
		#endregion
	}
}
