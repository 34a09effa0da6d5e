/*
 * Switches the reader between a book scene and a full-screen game, then back again. OpenGame picks
 * the game, fits the UI root to the book's orientation, pauses book time and waits for
 * sceneChangePreparer. ProcessLoad then stores the current scene's name in lastScene, unloads that
 * scene and loads the game. OnGameFinishedLoading starts the transition, and GameOpeningFinished
 * re-enables interaction and triggers the game. CloseGame reverses this: it unloads currentGame
 * and rebuilds the scene named lastScene, and OnSceneFinishedLoading and GameClosingFinished
 * resume book time. Each callback unsubscribes itself, so every subscription fires once per open
 * or close.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using WelreNia.API;

namespace WelreNia
{
    public class GameSceneCoordinator : TBBase
    {
        [Header("PortraitModification")]
        public UIRoot gameRoot;

        [Header("Models")]
        public TBSceneModel sceneModel;
        public BookModel bookModel;
        public GamesModel gamesModel;
        public ARModel arModel;
        public SceneChangeModel sceneChangeModel;

        public TBSceneCoordinator SceneCoordinator;
        public StartMinigame miniGame;

		public UIPanel ReaderPanel;
        public UIPanel ReaderUIPanel;
                
        /// <summary>
        /// Looked up once in Init; OpenGame sets its timeScale to 0 and GameClosingFinished sets it
        /// back to 1.
        /// </summary>
        private TimeSlot timeSlotBook;
        /// <summary>
        /// Indexed by game number; an entry in GamesPortrait at the same index replaces the Games
        /// entry while the book is in portrait.
        /// </summary>
        public List<StartGameBase> Games = new List<StartGameBase>();
        public List<StartGameBase> GamesPortrait = new List<StartGameBase>();

        /// <summary>
        /// Set by OpenGame and read by every later callback and by CloseGame, so CloseGame needs a
        /// preceding OpenGame to have set it.
        /// </summary>
        public StartGameBase currentGame;
        /// <summary>
        /// Whatever OpenGame received, possibly null; ProcessLoad passes it on to LoadGame.
        /// </summary>
        public GameData gameData;
        
        public AudioRecorder recorder;

        public TCActivityIndicator activityIndicator;
        public PrepareForSceneChangeHelper sceneChangePreparer;

        /// <summary>
        /// sceneName of the book scene that ProcessLoad unloaded; CloseGame rebuilds the scene
        /// under this name.
        /// </summary>
        string lastScene = string.Empty;

        // workaround to override the close transition of what is triggered when the closing animation has been finished
        TransitionVariable tempCloseTransition;

        protected override void Init()
        {
            base.Init();

            // Only the first Init performs the lookup; later calls keep the slot already found.
            if (timeSlotBook == null)
            {
                timeSlotBook = TimeSettings.Instance.GetTimeSlot("BookTime");
            }
        }

        /// <summary>
        /// Close the current Game and load the last Scene.
        /// </summary>
        public void CloseGame()
        {
            // Stopped again in OnSceneFinishedLoading once the book scene has loaded.
            activityIndicator.StartActivity();

            // unfreeze AR
            if (arModel.IsARActive())
            {
                // Undoes the freeze that OpenGame applied while AR was active.
                arModel.TriggerFreeze(false);
            }

            ReaderUtils.PrintTimeNeeded("Unload Game");


            // set out transition animation
            if (tempCloseTransition != null)
            {
                // A closeTransition passed to OpenGame takes precedence over the game's own and is
                // consumed here, because the field is cleared right after it is used.
                tempCloseTransition.Setup();
                sceneChangeModel.SetupSceneChange(true, tempCloseTransition.animMode);
                tempCloseTransition = null;
            }
            else
            {
                currentGame.closeTransition.Setup();
                sceneChangeModel.SetupSceneChange(true, currentGame.closeTransition.animMode);
            }
            // Captures the game view while it is still on screen, before it is unloaded.
            sceneChangeModel.CreateCurrentSceneScreenshot(true);

            if (sceneModel.IsInteractionAllowed())
            {
                // Toggled only when currently allowed, so the result is always "blocked" rather
                // than an unconditional flip.
                sceneModel.ToggleInteractionAllowed();
            }

            // For doodle games, the static OnDoodleFinished hook runs before unloading, and only
            // when a listener is attached.
            if (currentGame.Game == GameType.Doodle && MireVioAPI.OnDoodleFinished != null)
            {
                MireVioAPI.OnDoodleFinished();
            }

            // unload the game
            currentGame.UnloadGame();
            currentGame.activationHelper.SetActive(false);

            ReaderUtils.PrintTimeNeeded("Load Scene");

            // Takes the constructed scene under the name stored by ProcessLoad.
            TBScene scene = SceneCoordinator.GetConstructedScene(lastScene);

            // Adds an instance of that scene under the coordinator with an "_ACTIVE" suffix and
            // makes it currentTBScene. The scale is copied from the source, and the load-finished
            // handler is attached before Load so the event cannot be missed.
            SceneCoordinator.currentTBScene = SceneCoordinator.gameObject.AddChild(scene.gameObject, scene.gameObject.name + "_ACTIVE", true).GetComponent<TBScene>();
            SceneCoordinator.currentTBScene.myTransform.localScale = scene.gameObject.transform.localScale;
            SceneCoordinator.currentTBScene.tBSceneLoadingDidFinish += OnSceneFinishedLoading;
            SceneCoordinator.currentTBScene.Load();            
			ReaderUIPanel.Refresh ();

            // Clears the in-progress flag only when it is set, mirroring the guarded set in
            // OpenGame.
            if (gamesModel.IsGameInProgress())
            {
                gamesModel.ToggleGameInProgress();
            }
        }

        /// <summary>
        /// Returns Games[gameNumber], swapped for GamesPortrait[gameNumber] in portrait when the
        /// portrait list is long enough. Example: with 5 games and 3 portrait games, number 4 in
        /// portrait still returns Games[4]. An index outside Games throws, so callers check the
        /// range first, as OpenGame does.
        /// </summary>
        public StartGameBase GetStartGameByNumber(int gameNumber)
        {
            StartGameBase result = Games[gameNumber];

            if (!bookModel.IsBookLandscape() && gameNumber < GamesPortrait.Count)
            {
                result = GamesPortrait[gameNumber];
            }

            return result;
        } 

        /// <summary>
        /// Opens the game.
        /// </summary>
        /// <param name="gameNumber">Game number.</param>
        /// <param name="gameData">Game data.</param>
        /// <param name="openTransition">Open transition.</param>
        /// <param name="closeTransition">Close transition.</param>
        public void OpenGame(int gameNumber, GameData gameData = null, TransitionVariable openTransition = null, TransitionVariable closeTransition = null)
        {
            // Stopped in OnGameFinishedLoading after the game has loaded.
            activityIndicator.StartActivity();

            // freeze AR
            if (arModel.IsARActive())
			{
				// CloseGame unfreezes AR again.
				arModel.TriggerFreeze(true); 
			}            

            // A minigame passes even with a gameNumber outside Games, because for it the number is
            // an id and not an index into the list. Anything else out of range only reaches the
            // warning below.
            if ((gameNumber < Games.Count && gameNumber >= 0) ||
                (gameData != null && gameData.gameType == GameType.Minigame))
            {
                // for minigames, gamenumber param is minigame id
                if (gameData != null && gameData.gameType == GameType.Minigame)
                {
                    currentGame = miniGame;
                    miniGame.gameNumber = gameNumber;
                }
                else
                {
                    currentGame = GetStartGameByNumber(gameNumber);
                }

                // Runs after currentGame is chosen, because the portrait path reads a
                // BaseGameModifier from the current game.
                if (!bookModel.IsBookLandscape())
                {
                    ModifyGamesForPortrait();
                }
                else
                {
                    ModifyGamesForLandscape();
                }

                // An explicit openTransition overrides the game's own; both paths set up the scene
                // change model in the same way.
                if (openTransition != null)
                {
                    openTransition.Setup();
                    sceneChangeModel.SetupSceneChange(true, openTransition.animMode);
                }
                else
                {
                    currentGame.openTransition.Setup();
                    sceneChangeModel.SetupSceneChange(true, currentGame.openTransition.animMode);
                }

                // Stored even when null, so an override from an earlier OpenGame never carries
                // over to the next close.
                tempCloseTransition = closeTransition;

                // Kept for ProcessLoad, which hands it to LoadGame.
                this.gameData = gameData;

                if (sceneModel.IsInteractionAllowed())
                {
                    sceneModel.ToggleInteractionAllowed();
                }

                sceneModel.SetSceneButtonState(SceneButtonState.Disabled);

                // Freezes book time while the game is open; GameClosingFinished restores it to 1.
                timeSlotBook.timeScale = 0;

                if (!gamesModel.IsGameInProgress())
                {
                    gamesModel.ToggleGameInProgress();
                }

                // Subscribed before PrepareScene so the ready event cannot be missed; ProcessLoad
                // removes the subscription itself.
                sceneChangePreparer.OnSceneIsReadyForChange += ProcessLoad;
                sceneChangePreparer.PrepareScene();
            }
            else
            {
                Debug.LogWarning("There's no Game " + gameNumber);
            }
        }

        /// <summary>
        /// Fixes the game root's width at 1536 and takes its height from the virtual screen's root
        /// width, which swaps the landscape dimensions. An optional BaseGameModifier on the current
        /// game then adapts the game itself.
        /// </summary>
        private void ModifyGamesForPortrait()
        {
            gameRoot.manualWidth = 1536;
            gameRoot.manualHeight = VirtualScreen.Instance.rootCalculator.manualWidth;

            // Applies the new manual size straight away, before the game is loaded.
            gameRoot.UpdateScale(true);

            BaseGameModifier modifier = currentGame.GetComponent<BaseGameModifier>();
            if (modifier)
            {
                modifier.ModifyGame();
            }
        }

        /// <summary>
        /// Landscape counterpart of the method above, without calling any game modifier.
        /// </summary>
        private void ModifyGamesForLandscape()
        {
            gameRoot.manualWidth = VirtualScreen.Instance.rootCalculator.manualWidth;
            gameRoot.manualHeight = 1536;
            gameRoot.UpdateScale(true);
        }


        private void ProcessLoad()
        {
            // Unsubscribes first, so a later OpenGame adds a fresh handler instead of triggering
            // this one twice.
            sceneChangePreparer.OnSceneIsReadyForChange -= ProcessLoad;

            // Captures the book scene while it is still on screen, before it is unloaded.
            sceneChangeModel.CreateCurrentSceneScreenshot(false);

            // unload the current scene
            ReaderUtils.PrintTimeNeeded("Unload Scene");            
            // The name must be read before unloading, because CloseGame later rebuilds the scene
            // from it.
            lastScene = SceneCoordinator.currentTBScene.sceneName;
            SceneCoordinator.UnloadCurrentScene();

            ReaderUtils.PrintTimeNeeded("Load Game " + currentGame.gameObject.name);
            // Subscribed before LoadGame so a load that finishes at once still reaches
            // OnGameFinishedLoading.
            currentGame.GameLoadFinished += OnGameFinishedLoading;
            currentGame.LoadGame(gameData);
        }

        // callback
        void GameOpeningFinished()
        {
            // Runs after the opening animation; unsubscribing keeps the later closing transition
            // from triggering the game again.
            sceneChangeModel.OnSceneChangeFinished -= GameOpeningFinished;

            if(!sceneModel.IsInteractionAllowed())
            {
                sceneModel.ToggleInteractionAllowed();
            }
            
            // The game starts only after the transition has ended and interaction is allowed
            // again.
            currentGame.TriggerGame();
        }

        // callback
        void GameClosingFinished()
        {
            // Runs once after the closing animation; it is unsubscribed so the next opening does
            // not repeat it.
            sceneChangeModel.OnSceneChangeFinished -= GameClosingFinished;

            // restart book
            timeSlotBook.timeScale = 1;
            // Reported after book time resumes, so the scene continues at normal speed.
            SceneCoordinator.SceneOrPageFlipFinished();

            // hack
            gamesModel.ClosedGame();
        }


        void OnGameFinishedLoading()
        {
            // Removed first so the game's next load does not call this handler twice.
            currentGame.GameLoadFinished -= OnGameFinishedLoading;
			ReaderUIPanel.Refresh ();
			currentGame.GamePanel.Refresh ();

            // Captures the loaded game as the target image of the transition, after the panels
            // have been refreshed so it shows up to date.
            sceneChangeModel.CreateNextSceneScreenshot(true);

            ReaderUtils.PrintTimeNeeded("");

            activityIndicator.StopActivity();            
            // GameOpeningFinished is attached before StartSceneChange, so the end of the animation
            // always reaches it.
            sceneChangeModel.OnSceneChangeFinished += GameOpeningFinished;
            sceneChangeModel.StartSceneChange();
        }

        void OnSceneFinishedLoading(TBScene finishedScene)
        {
            // ReaderPanel is optional here, unlike ReaderUIPanel, which is refreshed without a
            // check.
            if (ReaderPanel != null)
            {
                ReaderPanel.Refresh();
            }

            sceneChangeModel.CreateNextSceneScreenshot(false);

            ReaderUtils.PrintTimeNeeded("");

            finishedScene.tBSceneLoadingDidFinish -= OnSceneFinishedLoading;
            // Passes the rebuilt scene's recorded audio to the recorder.
            recorder.SceneLoaded(finishedScene.GetRecordedAudio());

            activityIndicator.StopActivity();
            // Same order as in OnGameFinishedLoading: attach the finish handler, then start the
            // transition.
            sceneChangeModel.OnSceneChangeFinished += GameClosingFinished;
            sceneChangeModel.StartSceneChange();
        }
    }
}
