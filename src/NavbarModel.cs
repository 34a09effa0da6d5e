/*
 * Holds the open, moving and sub-menu state of a navigation bar and announces each change through
 * its Action fields, so views react to events instead of polling. Opening or closing the main menu
 * sets a moving flag that stays set until FinishedMainMenuMoving is called, and IsAnyMenuMoving
 * reports it. A sub-menu is chosen by setting subMenuActive before the shared private OpenSubmenu
 * runs, and CloseSubmenu resets it to Closed so another sub-menu can open. InitUI copies button
 * visibility from project options and then raises OnInitialUI.
 */
using System;
using UnityEngine;

namespace WelreNia
{
    public class NavbarModel : TBBase
    {
        public Action OnMainMenuMovingFinished;
        public Action<bool> OnMainMenuChanged;
        public Action<bool> OnSubMenuChanged;
        public Action OnInitialUI;
        public Action OnPrepareOnlyOpenSubmenu;

        public bool showHintsButton = true;
        public bool showSoundEffectsButton = true;
        public bool showNarratorButton = true;
        public bool showGamesButton = true;
        public bool showMenuIcon = true;
        public bool showThumbnailsButton = true;
        public bool showLanguagesButton = true;
        public bool showAudioRecorderButton = true;

        public TBSceneCoordinator sceneCoordinator;

        [SerializeField]
        private SubMenuType subMenuActive;

        [SerializeField]
        private bool mainmenuOpen = false;
        
        [SerializeField]
        private bool submenuOpen = false;
        
        [SerializeField]
        private bool mainMenuMoving = false;

        [SerializeField]
        private bool subMenuMoving = false;
        
        public bool hideARButton;
        public MireVio reader;
        public GamesModel gamesModel;

        public bool IsMainmenuOpen()
        {
            return mainmenuOpen;
        }
        public SubMenuType CurrentActiveSubMenu()
        {
            return subMenuActive;
        }
        public bool IsSubmenuOpen()
        {
            return submenuOpen;
        }
        /// <summary>
        /// True from an open or close request until the matching movement is reported as finished.
        /// </summary>
        public bool IsAnyMenuMoving()
        {
            return mainMenuMoving || subMenuMoving;
        }
        public bool IsAnyMenuOpen()
        {
            return submenuOpen || mainmenuOpen;
        }

        /// <summary>
        /// Does nothing when the menu is already open, so no duplicate event or moving flag is
        /// raised.
        /// </summary>
        public void OpenMainMenu()
        {
            if (!mainmenuOpen)
            {
                mainmenuOpen = true;
                mainMenuMoving = true;
                OnMainMenuChanged?.Invoke(mainmenuOpen);
            }
        }
        public void CloseMainMenu()
        {
            if (mainmenuOpen)
            {
                mainmenuOpen = false;
                mainMenuMoving = true;
                OnMainMenuChanged?.Invoke(mainmenuOpen);
            }
        }

        /// <summary>
        /// The sub-menu is closed first, so its listeners see that change before the main menu
        /// closes.
        /// </summary>
        public void CloseAllMenu()
        {
            CloseSubmenu();
            CloseMainMenu();
        }

        public void FinishedMainMenuMoving()
        {
            mainMenuMoving = false;
            OnMainMenuMovingFinished?.Invoke();
        }

        /// <summary>
        /// Hints, sound effects and narrator buttons show only when the menu options enable them
        /// and the project has matching content. For example, showHintsButton true with hasHints
        /// false gives false. With null options the current flags stay as they are, yet OnInitialUI
        /// is still raised.
        /// </summary>
        public void InitUI(ProjectData options) 
        {
            if (options != null)
            {
                showHintsButton = options.menuOptions.showHintsButton && options.hasHints;
                showSoundEffectsButton = options.menuOptions.showSoundEffectsButton && options.hasSound;
                showNarratorButton = options.menuOptions.showNarratorButton && options.hasSpeech;
                showGamesButton = options.menuOptions.showGamesButton;
                showMenuIcon = options.menuOptions.showMenuIcon;
                showThumbnailsButton = options.menuOptions.showThumbnailsButton;
                showLanguagesButton = options.menuOptions.showLanguagesButton;
                showAudioRecorderButton = options.menuOptions.showAudioRecorderButton;
            }

            OnInitialUI?.Invoke();
        }

        public void OpenThumbnailMenu()
        {
            // Ignored while another sub-menu is active, so an open sub-menu is not replaced until
            // CloseSubmenu has run.
            if (subMenuActive == SubMenuType.Closed)
            {
                subMenuActive = SubMenuType.Thumbnail;
                OpenSubmenu();
            }
        }
        public void OpenLanguageMenu()
        {
            if (subMenuActive == SubMenuType.Closed)
            {
                subMenuActive = SubMenuType.Language;
                OpenSubmenu();
            }
        }

        /// <summary>
        /// With more than one game, for example 3, the games sub-menu opens. Otherwise the first
        /// game is opened directly, using the number that SetGameSceneAndNumber returns for its
        /// type.
        /// </summary>
        public void OpenGameMenuOrGame()
        {
            if(gamesModel.GetGamesCount() > 1)
            {
                if (subMenuActive == SubMenuType.Closed)
                {
                    subMenuActive = SubMenuType.Games;
                    OpenSubmenu();
                }
            }else
            {
                string sceneName = string.Empty;
                int gameNumber = 0;
                gamesModel.SetGameSceneAndNumber(gamesModel.GetGame(0).gameType, out sceneName, out gameNumber);
                gamesModel.OpenGame(gameNumber);
            }
            
        }

        private void OpenSubmenu()
        {
            if (!submenuOpen)
            {
                submenuOpen = true;
                subMenuMoving = true;
                OnSubMenuChanged?.Invoke(submenuOpen);
            }
        }

        /// <summary>
        /// Unlike OpenSubmenu, this clears the moving flag at once and also resets subMenuActive,
        /// which lets the Open*Menu methods work again.
        /// </summary>
        public void CloseSubmenu()
        {
            if (submenuOpen)
            {
                subMenuMoving = false;
                submenuOpen = false;
                subMenuActive = SubMenuType.Closed;
                OnSubMenuChanged?.Invoke(submenuOpen);
            }
        }
    }
}
