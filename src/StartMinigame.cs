/*
 * Loads a minigame from the language-specific JSON in its folder, fills the intro, game and outro
 * UI with its texts, sounds and background images, and sets up the matching BaseMinigame.
 * Completion needs two things: every requested texture reported back, as success or error, and a
 * call to LoadGameFinished. LoadFinished waits for both flags before repositioning the anchor
 * order and passing on to the base. TriggerGame later shows the audio toggles hidden during
 * loading, and UnloadGame unloads the minigame and clears every texture and clip it set.
 */
using UnityEngine;

namespace WelreNia
{
    public class StartMinigame : StartGameBase
    {
        [Header("Models")]
        public LanguageModel languageModel;
        public MinigameSceneCoordinator minigameSceneCoordinator;

        [Header("NGUI UI Elements")]
        public UILabel IntroTitle;
        public UILabel IntroDescription;
        public UITexture helpBackground;
        public ButtonViewPresenter goButton;


        public UILabel GameTitle;
        public UITexture gameBackground;
        public GameObject helpIconGameObject;
        public UITexture helpIcon;

        public UITexture winBackground;
        public UILabel winTitle;
        public UILabel winDescription;
        
        public UITexture partBackground;
        public UILabel partTitle;
        public UILabel partDescription;
        
        public UITexture loseBackground;
        public UILabel loseTitle;
        public UILabel loseDescription;

        [Header("Audio Elements")]
        public AudioLoadModule helpAudio;
        public GameObject helpAudioButton;

        public AudioLoadModule helpGameAudio;
        public GameObject helpGameAudioButton;

        public AudioLoadModule winAudio;
        public AudioLoadModule partAudio;
        public AudioLoadModule lostAudio;

        public AudioToggle[] allAudioToggles;

        public BaseMinigame currentMinigame;
        public BaseMinigame[] allGames;

        [Header("Anchoring")]
        // Anchers and Streches
        public TCAnchor[] anchors;
        public TCStretch[] stretches;
        public TCAnchorOrder anchorOrder;

        public BaseMinigame[] needModifyForPortrait;


        public override void LoadGame(GameData gameData = null)
        {
            base.LoadGame(gameData);
            // Flags and counters are reset before any texture request, so callbacks from this load
            // start from zero.
            gameLoaded = texturesLoaded = false;
            texturesLoadedCount = texturesLoadedErrorCount = 0;

            ReaderUtils.PrintTimeNeeded("Load MinigameData");

            // For example, folder games/3/ and short code de give PathToCymevex +
            // games/3/data-de.json.
            string path = Reader.PathToCymevex + folder + "data-" + languageModel.CurrentLanguage().ConvertToShortLocaString() + ".json";
            MinigameData minigameData;
            // On iPhone, when IsSingleApp holds, the JSON is first copied into persistent data as
            // Minigames/minigame.json and read from the returned path; otherwise it is read in
            // place.
            if (ReaderUtils.IsRunning(RuntimePlatform.IPhonePlayer) && ReaderUtils.IsSingleApp())
            {
                ReaderUtils.PrintTimeNeeded("Copy MinigameData");

                bool copied;
                string Fileurl = AssetLoader.Instance.CopyToPersistenData(path, "Minigames/", "minigame.json", out copied);

                ReaderUtils.PrintTimeNeeded("Deserialize MinigameData");
                // Daten für die Hintergründe betoehem wir aus der json datei
                MinigameDataDeserializer jsonDeserializer = new MinigameDataDeserializer();
                minigameData = jsonDeserializer.Deserialize(Fileurl);
            }
            else
            {
                ReaderUtils.PrintTimeNeeded("Deserialize MinigameData");
                // Daten für die Hintergründe betoehem wir aus der json datei
                MinigameDataDeserializer jsonDeserializer = new MinigameDataDeserializer();
                minigameData = jsonDeserializer.Deserialize(path);
            }

            ReaderUtils.PrintTimeNeeded("Opening Minigame " + minigameData.gameType);

            // The count is fixed before any LoadTexture call, so a callback can never meet a
            // smaller target and finish early.
            DetermineTextureCount(minigameData);


            // allGames must contain a game of this type; otherwise currentMinigame is null when
            // Setup is called.
            currentMinigame = GetCurrentMinigame(minigameData.gameType);

           

            if (!minigameData.icon.NullOrEmptyOrWhiteSpaceOnly())
            {
                // den icon sollen die minigames als bild laden
                minigameData.game.images.Add(minigameData.icon);
            }

            // Setup receives the images list with the icon already appended, and a base path that
            // ends in the game folder.
            currentMinigame.Setup(minigameData.game, Reader.PathToCymevex + folder);



            // Toggles stay hidden until TriggerGame reactivates them.
            foreach (AudioToggle toggle in allAudioToggles)
            {
                toggle.gameObject.SetActive(false);
            }


            // helpText
            IntroTitle.text = minigameData.headline;
            IntroDescription.text = minigameData.intro.text1;
            goButton.Text = minigameData.intro.text2;
			// The path is set even when soundfile is empty; in that case the player and its button
			// are then disabled instead.
			helpAudio.pathToFile = Reader.PathToCymevex + folder + minigameData.intro.soundfile;
            if (string.IsNullOrEmpty(minigameData.intro.soundfile))
            {
                helpAudio.gameObject.SetActive(false);
                helpAudioButton.SetActive(false);
            }
            // Each LoadTexture call here matches one check in DetermineTextureCount; keeping the
            // six in step keeps the finish count right.
            LoadTexture(helpBackground, minigameData.intro.backgroundImage);


            // Text im Spiel
            GameTitle.text = minigameData.headline;
			helpGameAudio.pathToFile = Reader.PathToCymevex + folder + minigameData.game.introAudio;
            if (string.IsNullOrEmpty(minigameData.game.introAudio))
            {
                helpGameAudio.gameObject.SetActive(false);
                helpGameAudioButton.SetActive(false);
            }
            LoadTexture(gameBackground, minigameData.game.backgroundImage);


            //help Icon
            LoadTexture(helpIcon, minigameData.helpIcon);

            // gewonnen
            winTitle.text = minigameData.headline;
            partTitle.text = minigameData.headline;
            loseTitle.text = minigameData.headline;

            winDescription.text = minigameData.outro.win.text;
            partDescription.text = minigameData.outro.part.text;
            loseDescription.text = minigameData.outro.lost.text;
			winAudio.pathToFile = Reader.PathToCymevex + folder + minigameData.outro.win.soundfile;
			partAudio.pathToFile = Reader.PathToCymevex + folder + minigameData.outro.part.soundfile;
			lostAudio.pathToFile = Reader.PathToCymevex + folder + minigameData.outro.lost.soundfile;
            // Outro players with no soundfile are disabled; unlike the help sounds, there is no
            // separate button to hide.
            if (string.IsNullOrEmpty(minigameData.outro.win.soundfile))
            {
                winAudio.gameObject.SetActive(false);
            }
            if(string.IsNullOrEmpty(minigameData.outro.part.soundfile))
            {
                partAudio.gameObject.SetActive(false);
            }
            if (string.IsNullOrEmpty(minigameData.outro.lost.soundfile))
            {
                lostAudio.gameObject.SetActive(false);
            }
            LoadTexture(winBackground, minigameData.outro.win.backgroundImage);
			LoadTexture(partBackground, minigameData.outro.part.backgroundImage);
			LoadTexture(loseBackground, minigameData.outro.lost.backgroundImage);


			GameObject container = VirtualScreen.Instance.gameObject;

            // anker müssen aktiv sein um zu zugreifen
            activationHelper.SetActive(true);

            foreach (var mStretch in stretches)
            {
                mStretch.container = container;
                mStretch.RePosition();
            }

            foreach (var mAnchor in anchors)
            {
                mAnchor.container = container;
                mAnchor.RePosition();
            }
            helpIconGameObject.SetActive(minigameData.showHelpIcon);


            // The coordinator gets the current game before the first screen, intro or game, is
            // chosen from showIntroOnStart.
            minigameSceneCoordinator.currentGame = currentMinigame;
            if (minigameData.showIntroOnStart)
            {
                minigameSceneCoordinator.GoToHelp();
            }
            else
            {
                minigameSceneCoordinator.GoToGame();
            }

            NGUITools.ImmediatelyCreateDrawCalls(activationHelper);

            // With no textures requested no callback will arrive, so the check runs here: 0 + 0 >=
            // 0 marks textures loaded at once.
            if (texturesCount == 0)
            {
                CheckTexturesFinished();
            }
        }


        /// <summary>
        /// Linear search that returns the first game whose type matches.
        /// </summary>
        private BaseMinigame GetCurrentMinigame(MinigameType gameType)
        {
            foreach (BaseMinigame minigame in allGames)
            {
                if (minigame.gameType == gameType)
                {
                    return minigame;
                }
            }
            return null;
        }

        /// <summary>
        /// Counts the non-empty image names among helpIcon, the intro background, the three outro
        /// backgrounds and the game background; for example, only helpIcon and game.backgroundImage
        /// set gives 2.
        /// </summary>
        private void DetermineTextureCount(MinigameData data)
        {
            texturesCount = 0;
            if (!string.IsNullOrEmpty(data.helpIcon))
            {
                texturesCount++;
            }
            if (!string.IsNullOrEmpty(data.intro.backgroundImage))
            {
                texturesCount++;
            }
            if (!string.IsNullOrEmpty(data.outro.lost.backgroundImage))
            {
                texturesCount++;
            }
            if (!string.IsNullOrEmpty(data.outro.win.backgroundImage))
            {
                texturesCount++;
            }
            if (!string.IsNullOrEmpty(data.outro.part.backgroundImage))
            {
                texturesCount++;
            }
            if (!string.IsNullOrEmpty(data.game.backgroundImage))
            {
                texturesCount++;
            }
        }


        /// <summary>
        /// Empty names request nothing, matching the same empty check in DetermineTextureCount. The
        /// target widget travels in the parameter under the Texture key, which TextureFinished
        /// reads back.
        /// </summary>
        private void LoadTexture(UITexture nguiTexture, string fileName)
        {
            if (!string.IsNullOrEmpty(fileName))
            {
                Parameter parameter = new Parameter();
                parameter.variables.Add("Texture", nguiTexture);

                AssetLoader.Instance.LoadTexture(Reader.PathToCymevex + folder + fileName, TextureFinished, TextureError, FilterMode.Point, parameter);

            }
        }

		private void TextureFinished(Texture2D content, Parameter parameter)
        {
            // The key must match the one LoadTexture stored the widget under.
            UITexture nguiTexture = (UITexture)parameter.variables["Texture"];
            nguiTexture.mainTexture = content;

        	// The aspect ratio is freed so MakePixelPerfect can size the widget to the texture's
        	// own width and height; the previous setting is then restored.
        	UIWidget.AspectRatioSource oldAspect = nguiTexture.keepAspectRatio;
        	nguiTexture.keepAspectRatio = UIWidget.AspectRatioSource.Free;
        	nguiTexture.MakePixelPerfect();
        	nguiTexture.ForceUpdate();
            nguiTexture.keepAspectRatio = oldAspect;

            texturesLoadedCount++;

            CheckTexturesFinished();
        }

        // Counts successes and failures, so every requested texture moves loading forward.
        private void CheckTexturesFinished()
        {
            // For example, with 3 textures, two loads and one error give 3 >= 3 and mark textures
            // done.
            if (texturesLoadedCount + texturesLoadedErrorCount >= texturesCount)
            {
                if (TexturesLoadedFinished != null)
                {
                    // Listeners hear about textures before the gameLoaded check in LoadFinished.
                    TexturesLoadedFinished();
                }

                texturesLoaded = true;
                LoadFinished();
            }
        }


        /// <summary>
        /// Marks the game half done; whichever of this and the texture check comes last completes
        /// the load.
        /// </summary>
        public void LoadGameFinished()
        {
            gameLoaded = true;
            LoadFinished();
        }

        protected override void LoadFinished()
        {
            // wir warten, bis alle Texturen und das SPiel fertig ist
            if (!gameLoaded || !texturesLoaded)
            {
                return;
            }

            // The anchor order is repositioned before the base refreshes the panel and tells the
            // model.
            if (anchorOrder)
            {
                anchorOrder.RePosition();
            }

            base.LoadFinished();
        }


        /// <summary>
        /// Set only by LoadGameFinished and reset at each LoadGame.
        /// </summary>
        private bool gameLoaded;

        /// <summary>
        /// Successful and failed texture callbacks are counted separately but summed against
        /// texturesCount.
        /// </summary>
        private int texturesLoadedCount;

        private int texturesLoadedErrorCount;

        /// <summary>
        /// Number of images requested in the current load, from DetermineTextureCount.
        /// </summary>
        private int texturesCount;

        private bool texturesLoaded;

        /// <summary>
        /// Errors are logged and counted; they count towards the finish check.
        /// </summary>
        private void TextureError(string error)
        {
            Debug.Log(error);
            texturesLoadedErrorCount++;
            CheckTexturesFinished();
        }


        public override void TriggerGame()
        {
            base.TriggerGame();

            foreach (AudioToggle toggle in allAudioToggles)
            {
                toggle.gameObject.SetActive(true);
            }
        }

        public override void UnloadGame()
        {
            base.UnloadGame();
            // Unity's null check skips each reference that is unassigned or destroyed.
            if (currentMinigame)
            {
                currentMinigame.UnloadGame();
                currentMinigame.gameObject.SetActive(false);
            }

            if (helpBackground)
            {
                helpBackground.mainTexture = null;
            }
            if (gameBackground)
            {
                gameBackground.mainTexture = null;
            }

            if (helpIcon)
            {
                helpIcon.mainTexture = null;
            }

            if (winBackground)
            {
                winBackground.mainTexture = null;
            }

            if (partBackground)
            {
                partBackground.mainTexture = null;
            }

            if (loseBackground)
            {
                loseBackground.mainTexture = null;
            }

            // Clips are unloaded for every player, including those disabled because their
            // soundfile was empty.
            if (helpAudio)
            {
                helpAudio.UnloadClip();
            }

            if (helpGameAudio)
            {
                helpGameAudio.UnloadClip();
            }

            if (winAudio)
            {
                winAudio.UnloadClip();
            }

            if (partAudio)
            {
                partAudio.UnloadClip();
            }

            if (lostAudio)
            {
                lostAudio.UnloadClip();
            }
        }
    }
}
