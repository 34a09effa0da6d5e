/*
 * Base for game starters: holds the shared references, sets the asset folder for minigames, and in
 * LoadFinished refreshes the game panel, tells the model the game is loaded and raises
 * GameLoadFinished. Subclasses decide when LoadFinished may run.
 */
using System;
using System.IO;
using UnityEngine;

namespace WelreNia
{
    public class StartGameBase : TBBase
    {
        public int gameNumber = -1;

        public string folder = string.Empty;

        public MireVio Reader;

        public UIPanel GamePanel;

        public GameObject activationHelper;

        public GameType Game;

        public TransitionVariable openTransition;

        public TransitionVariable closeTransition;

        public BaseGameModel baseGameModel;

        public System.Action GameLoadFinished;

        public System.Action TexturesLoadedFinished;

        public virtual void LoadGame(GameData gameData = null)
        {
            if (Game == GameType.Minigame)
            {
                // For example, gameNumber 7 gives games/7 followed by the platform separator;
                // other game types keep the folder they already have.
                folder = "games/" + gameNumber.ToString() + Path.DirectorySeparatorChar;
            }
        }

        public virtual void UnloadGame()
        {
        }


        public virtual void TriggerGame()
        {
        }

        protected virtual void LoadFinished()
        {
            GamePanel.Refresh();

            baseGameModel.GameLoaded();

            if (GameLoadFinished != null)
            {
                GameLoadFinished();
            }
        }
    }
}
