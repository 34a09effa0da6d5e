/*
 * Applies project game data to scene components. SetupGames walks the games list, registers each
 * game with the games model, attaches open and close transitions to its start object, and then
 * adjusts settings for the game's type. CreateGameTransitionVariable builds each transition from a
 * prefab, maps numeric type and direction codes to enums, and hands over the scene controllers.
 * The puzzle and memory tweaks write to single components, so when several games share a type, the
 * last one processed sets the final values.
 */
using UnityEngine;

namespace WelreNia
{
    public class TBGameFactory : TBBase
    {
		// puzzle
        [Header("Puzzle")]
		public AudioLoadModule	puzzleClickSound;
		public AudioLoadModule	puzzleFinishSound;
		/// <summary>
		/// puzzleGame needs at least three entries in both TexturesNames and MoviesNames, because
		/// ModifyPuzzleGame writes indices 0 to 2.
		/// </summary>
		public StartGame        puzzleGame;

		// memory
        [Header("Memory")]
		public StartGame		memoGame;

        [Header("Models")]
        public GamesModel		gamesModel;

		[Header("Transitions")]
		public GameObject       transitionPrefab;


        /// <summary>
        /// These controller fields are passed as they are to every transition that
        /// CreateGameTransitionVariable creates.
        /// </summary>
        public StaticSceneLoader      staticLoader;
        public PageFlipSetup          pageSetup;
        public SceneFadeController    fadeController;
        public SceneMoveController    moveController;
        public SceneOverlapController overlapController;
        public SceneRevealController  revealController;
        public SceneScaleUpController scaleUpController;
        public SceneScaleDownController scaleDownController;

        public void SetupGames(ProjectData data)
        {
			// Games are handled in list order, and the index i names the transition children; for
			// example, game 2 gets GameOpenTransition2 and GameCloseTransition2.
			for (int i = 0; i < data.games.Count; ++i)
			{
                gamesModel.AddGame(data.games[i]);

                string sceneFolder;
                int game_number = i;
                // The start game is looked up by the number that SetGameSceneAndNumber writes out
                // for the game type, not by i. The initial value i is replaced, since an out
                // parameter is always assigned by the call.
                gamesModel.SetGameSceneAndNumber(gamesModel.GetGame(i).gameType, out sceneFolder, out game_number);

                StartGameBase startGame = gamesModel.gameCoordinator.GetStartGameByNumber(game_number);

                TransitionVariable openTransition = CreateGameTransitionVariable(startGame.gameObject, data.games[i].gameOpenTransition, "GameOpenTransition" + i);
                // A null result means this game has no transition data, so the start game keeps
                // the transition it already had.
                if (openTransition != null)
                {
                    startGame.openTransition = openTransition;
                }

                TransitionVariable closeTransition = CreateGameTransitionVariable(startGame.gameObject, data.games[i].gameCloseTransition, "GameCloseTransition" + i);
                if (closeTransition != null)
                {
                    startGame.closeTransition = closeTransition;
                }

                if (data.games[i].gameType == GameType.Memory)
                {
                    ModifyMemoGame();
                }

                if (data.games[i].gameType == GameType.Puzzle)
                {
                    ModifyPuzzleGame(data.games[i]);
                }

                if (data.games[i].gameType == GameType.Doodle)
                {
                    // Only the exact strings "Below" and "Will Stay Visible" set paintBelow to
                    // true; any other text, or null or empty, gives false. Because this is one
                    // field on the model, a later doodle game overwrites an earlier one's value.
                    if (!string.IsNullOrEmpty(data.games[i].doodleBackgroundOrder))
                    {
                        gamesModel.paintBelow = (data.games[i].doodleBackgroundOrder == "Below" || data.games[i].doodleBackgroundOrder == "Will Stay Visible");
                    }
                    else
                    {
                        gamesModel.paintBelow = false;
                    }
                }
			}
        }

        public void ModifyMemoGame()
        {
            // The renames run only when this memory JSON file exists under PathToCymevex;
            // otherwise the memory game keeps its configured names.
            if (AssetExist.Instance.FileExists(MireVio.Instance.PathToCymevex + "games/memory/Memory_001_hd.json"))
            {
                // Each chain turns every "memo" into "memory" and leaves "memory" unchanged. For
                // example, "games/memo/" becomes "games/memory/", while "games/memory/" becomes
                // "games/memo/" after the first Replace and goes back after the second.
                memoGame.folder = memoGame.folder.Replace("memory", "memo").Replace("memo", "memory");

                foreach (AudioLoadModule module in memoGame.AudioLoadModules)
                {
                    module.fileName = module.fileName.Replace("Memory", "Memo").Replace("Memo", "Memory");
                }

                memoGame.AtlasName = memoGame.AtlasName.Replace("Memory", "Memo").Replace("Memo", "Memory");
            }
        }
        public void ModifyPuzzleGame(GameData gameData)
        {
            gamesModel.fadePuzzleLine = gameData.puzzleFadeOnFinish;

            // click sound
            if (gameData.puzzleClick.NullOrEmptyOrWhiteSpaceOnly())
            {
                puzzleClickSound.fileName = "Puzzle.mp3";
            }
            else
            {
                puzzleClickSound.fileName = gameData.puzzleClick;
            }

            // finish sound
            if (gameData.puzzleFinish.NullOrEmptyOrWhiteSpaceOnly())
            {
                puzzleFinishSound.fileName = "Finished.mp3";
            }
            else
            {
                puzzleFinishSound.fileName = gameData.puzzleFinish;
            }

            // puzzle
            if (gameData.puzzleEasy.NullOrEmptyOrWhiteSpaceOnly())
            {
                puzzleGame.TexturesNames[0] = "Puzzle6.png";
                puzzleGame.MoviesNames[0] = "Puzzle6.mp4";
            }
            else
            {
                if (gameData.puzzleEasy.Contains(".png"))
                {
                    puzzleGame.TexturesNames[0] = gameData.puzzleEasy;
                    puzzleGame.MoviesNames[0] = "Puzzle6.mp4";
                }
                else
                {
                    puzzleGame.TexturesNames[0] = "Puzzle6.png";
                    puzzleGame.MoviesNames[0] = gameData.puzzleEasy;
                }
               
            }
            if (gameData.puzzleMedium.NullOrEmptyOrWhiteSpaceOnly())
            {
                puzzleGame.TexturesNames[1] = "Puzzle12.png";
                puzzleGame.MoviesNames[1] = "Puzzle12.mp4";
            }
            else
            {
                if (gameData.puzzleMedium.Contains(".png"))
                {
                    puzzleGame.TexturesNames[1] = gameData.puzzleMedium;
                    puzzleGame.MoviesNames[1] = "Puzzle12.mp4";
                }
                else
                {
                    puzzleGame.TexturesNames[1] = "Puzzle12.png";
                    puzzleGame.MoviesNames[1] = gameData.puzzleMedium;
                }
                
            }
            if (gameData.puzzleHard.NullOrEmptyOrWhiteSpaceOnly())
            {
                puzzleGame.TexturesNames[2] = "Puzzle24.png";
                puzzleGame.MoviesNames[2] = "Puzzle24.mp4";
            }
            else
            {
                if (gameData.puzzleHard.Contains(".png"))
                {
                    puzzleGame.TexturesNames[2] = gameData.puzzleHard;
                    puzzleGame.MoviesNames[2] = "Puzzle24.mp4";
                }
                else
                {
                    puzzleGame.TexturesNames[2] = "Puzzle24.png";
                    puzzleGame.MoviesNames[2] = gameData.puzzleHard;
                }               
            }
        }

        /// <summary>
        /// When transitionData is null, this returns null and creates nothing. Otherwise it adds a
        /// child named by name from transitionPrefab under parentObject and fills in its
        /// TransitionVariable. The prefab must carry that component, because GetComponent returns
        /// null otherwise and the next assignment throws.
        /// </summary>
        public TransitionVariable CreateGameTransitionVariable(GameObject parentObject, BaseData.Transition transitionData, string name)
        {
            TransitionVariable transitionVariable = null;

            if (transitionData != null)
            {
                GameObject newTransition = parentObject.AddChild(transitionPrefab, name, true);
                transitionVariable = newTransition.GetComponent<TransitionVariable>();
                // Type codes 0 to 4 map to Move, Fade, PageFlip, Overlap and Reveal; any other
                // code, such as -1 or 5, turns the animation off with None.
                switch (transitionData.type)
                {
                    case 0:
                        {
                            transitionVariable.animMode = LoadPageAnimationMode.Move;
                        }
                        break;
                    case 1:
                        {
                            transitionVariable.animMode = LoadPageAnimationMode.Fade;
                        }
                        break;
                    case 2:
                        {
                            transitionVariable.animMode = LoadPageAnimationMode.PageFlip;
                        }
                        break;
                    case 3:
                        {
                            transitionVariable.animMode = LoadPageAnimationMode.Overlap;
                        }
                        break;
                    case 4:
                        {
                            transitionVariable.animMode = LoadPageAnimationMode.Reveal;
                        }
                        break;
                    default:
                        {
                            transitionVariable.animMode = LoadPageAnimationMode.None;
                        }
                        break;
                }

                // Direction codes 0 to 3 map to Left, Right, Top and Bottom; unknown codes fall
                // back to Top, the same result as code 2.
                switch (transitionData.direction)
                {
                    case 0:
                        {
                            transitionVariable.direction = AnimDirection.Left;
                        }
                        break;
                    case 1:
                        {
                            transitionVariable.direction = AnimDirection.Right;
                        }
                        break;
                    case 2:
                        {
                            transitionVariable.direction = AnimDirection.Top;
                        }
                        break;
                    case 3:
                        {
                            transitionVariable.direction = AnimDirection.Bottom;
                        }
                        break;
                    default:
                        {
                            transitionVariable.direction = AnimDirection.Top;
                        }
                        break;
                }

                // Timing, background and sound settings are copied field by field from the project
                // data without any checks.
                transitionVariable.time = transitionData.time;
                transitionVariable.pageBackground = transitionData.pageBackground;
                transitionVariable.sound = transitionData.sound;
                transitionVariable.useRandomPitch = transitionData.useRandomPitch;

                transitionVariable.staticLoader = staticLoader;
                transitionVariable.pageFlipSetup = pageSetup;
                transitionVariable.fadeController = fadeController;
                transitionVariable.moveController = moveController;
                transitionVariable.overlapController = overlapController;
                transitionVariable.revealController = revealController;
                transitionVariable.scaleUpController = scaleUpController;
                transitionVariable.scaleDownController = scaleDownController;
            }

            return transitionVariable;
        }
    }
}
