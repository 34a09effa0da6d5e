/*
 * Sets the game menu buttons' look from the number of games, and keeps a list of per-game buttons
 * while the submenu is open. A GamesModel count change picks either the single game's own sprite
 * or the generic one. Each game button added is routed to GamesModel.OpenGame, and closing the
 * submenu empties the list.
 */
using System.Collections.Generic;
using UnityEngine;

namespace WelreNia
{
    public class GameMenuController : TBBase
    {
        [Header("NGUI UI Elements")]
        public ButtonViewPresenter landscapeGameMenuButton;
        public ButtonViewPresenter portraitGameMenuButton;

        [Header("Models")]
        public GamesModel gamesModel;
        public NavbarModel navbarModel;

        List<ButtonViewPresenter> gameButtons = new List<ButtonViewPresenter>();

        protected override void Init()
        {
            base.Init();
            gamesModel.OnGameCountChanged += GameCountChanged;
            navbarModel.OnSubMenuChanged += SubmenuChanged;
        }

        private void GameCountChanged(int count)
        {
            // With exactly one game, both orientation buttons take its type as their id and its
            // scene name as their sprite; the scene number is not used here.
            if(count == 1)
            {
                string sceneName = string.Empty;
                int sceneNumber = 0;
                gamesModel.SetGameSceneAndNumber(gamesModel.GetGame(0).gameType, out sceneName, out sceneNumber);
                landscapeGameMenuButton.iD = gamesModel.GetGame(0).gameType.ToString();
                landscapeGameMenuButton.ImageSpriteName = sceneName;
                portraitGameMenuButton.iD = gamesModel.GetGame(0).gameType.ToString();
                portraitGameMenuButton.ImageSpriteName = sceneName;
            }
            else
            {
                // Zero or several games fall back to the generic sprite, while the ids keep their
                // last value.
                landscapeGameMenuButton.ImageSpriteName = "Button_Games";
                portraitGameMenuButton.ImageSpriteName = "Button_Games";
            }
        }

        public void AddGameButton(ButtonViewPresenter presenter)
        {
            gameButtons.Add(presenter);
            // Clicks on this presenter pass its id straight to GamesModel.OpenGame.
            presenter.ClickedWithID += gamesModel.OpenGame;
        }

        private void SubmenuChanged(bool open)
        {
            if(!open)
            {
                gameButtons.Clear();
            }
        }
    }
}
