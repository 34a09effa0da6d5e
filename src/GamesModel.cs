/*
 * Keeps the list of available games, opens a game by scene number through the game scene
 * coordinator, and tracks the puzzle fade setting. Opening a game raises OnGameActivated(true) and
 * disables the textblade; ClosedGame raises it with false and restores the temporary fade flag.
 * Game types map to scene numbers in the same way in OpenGame and SetGameSceneAndNumber: 0 for
 * memory, 1 for puzzle and 2 for doodle. The puzzle fade value has a temporary part and a global
 * part.
 */
using System;
using System.Collections.Generic;
using WelreNia.API;
using UnityEngine;
using UnityEngine.UI;

namespace WelreNia
{
    public class GamesModel : TBBase
    {
        public Action<Boolean> OnGameActivated;
        public Action<int> OnGameCountChanged;

        [SerializeField]
        private List<GameData> games;

        [SerializeField]
        private Boolean gameInProgress;

        [Header("Doodle Game")]
        public bool paintBelow;

        [Header("Models")]
        public TextbladeModel bladeModel;
        public GameSceneCoordinator gameCoordinator;

        [Header("Puzzle Game")]
        public bool temporaryFadePuzzle = true;
        bool fadePuzzleLine_Global = true;
        /// <summary>
        /// When the two values differ the getter returns the temporary one, for example temporary
        /// false with global true gives false; when they are equal both are the same. The result
        /// therefore always equals temporaryFadePuzzle, and a value set here is read back only
        /// after ClosedGame copies the global into the temporary value.
        /// </summary>
        public bool fadePuzzleLine
        {
            get
            {
                if(temporaryFadePuzzle != fadePuzzleLine_Global)
                {
                    return temporaryFadePuzzle;
                } else
                {
                    return fadePuzzleLine_Global;
                }
            }
            set
            {
                fadePuzzleLine_Global = value;
            }
        }

        public void AddGame(GameData game)
        {
            games.Add(game);
            if (OnGameCountChanged != null)
            {
                OnGameCountChanged(games.Count);
            }
        }

        public GameData GetGame(int index)
        {
            // Indices out of range, including negative ones, return null instead of throwing.
            if(index >= 0 && index < games.Count)
            {
                return games[index];
            }

            return null;
        }

        public int GetGamesCount()
        {
            return games.Count;
        }

        public void OpenGame(GameType gametype, bool puzzleFadeOnFinish = false)
        {
            // Unknown game types keep the initial value and open scene 0, the memory scene.
            int gameScene = 0;
            switch (gametype)
            {
                case GameType.Memory:
                    gameScene = 0;
                    break;
                case GameType.Puzzle:
                    gameScene = 1;
                    break;
                case GameType.Doodle:
                    gameScene = 2;
                    break;
                default:
                    break;
            }

            OpenGame(gameScene);
        }

        public void OpenGame(string gameNumber)
        {
            // int.Parse throws FormatException for non-numeric text: "2" opens scene 2, but "two"
            // throws.
            OpenGame(int.Parse(gameNumber));
        }

        public void SetTemporaryData(bool fadePuzzle)
        {
            temporaryFadePuzzle = fadePuzzle;
        }

        public void OpenGame(int gameNumber, GameData gameData = null, TransitionVariable openTransition = null, TransitionVariable closeTransition = null)
        {
            if (OnGameActivated != null)
            {
                OnGameActivated(true);
            }

            // The textblade is disabled before the coordinator opens the game, and listeners are
            // notified before either step.
            bladeModel.EnableTextBlade(false);

            gameCoordinator.OpenGame(gameNumber, gameData, openTransition, closeTransition);
        }

        public void ClosedGame()
        {
            // Copying the global value back means a value set with SetTemporaryData lasts only
            // until the current game closes.
            temporaryFadePuzzle = fadePuzzleLine_Global;
            if (OnGameActivated != null)
            {
                OnGameActivated(false);
            }
        }

        public Boolean IsGameInProgress()
        {
            return gameInProgress;
        }

        public void ToggleGameInProgress()
        {
            gameInProgress = !gameInProgress;
        }

        public void SetGameSceneAndNumber(GameType gameType, out string spriteName, out int gameSceneNumber)
        {
            spriteName = string.Empty;
            // Unknown types leave an empty sprite name and scene number -1, so callers can tell
            // they were not mapped.
            gameSceneNumber = -1;

            switch (gameType)
            {
                case GameType.Memory:
                    spriteName = "Button_Memogame";
                    gameSceneNumber = 0;
                    break;
                case GameType.Puzzle:
                    spriteName = "Button_PuzzleGame";
                    gameSceneNumber = 1;
                    break;
                case GameType.Doodle:
                    spriteName = "Button_Doodlegame";
                    gameSceneNumber = 2;
                    break;
                default:
                    break;
            }
        }
    }
}
