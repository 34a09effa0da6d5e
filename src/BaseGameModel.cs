/*
 * Base class for the mini-game models. GameStarted, GameLoaded, GameUnloaded and LoadGameAssets
 * each raise their matching event, and CloseGame forwards to the game scene coordinator when one
 * is assigned. Subclasses override these methods and call the base so that the events still fire.
 */
using System;
using UnityEngine;

namespace WelreNia
{
    public class BaseGameModel : TBBase
    {
        public Action OnGameUnloaded;
        public Action OnGameStarted;
        public Action OnGameLoaded;
        public Action OnLoadGameAssets;
        public GameSceneCoordinator Coordinator;

        public virtual void GameStarted()
        {
            if(OnGameStarted != null)
            {
                OnGameStarted();
            }
        }

        public virtual void GameLoaded()
        {
            if(OnGameLoaded != null)
            {
                OnGameLoaded();
            }
        }

        public virtual void GameUnloaded()
        {
            if(OnGameUnloaded != null)
            {
                OnGameUnloaded();
            }
        }

        public virtual void CloseGame()
        {
            // Unity null check; with no coordinator assigned, closing the game does nothing here.
            if (Coordinator)
            {
                Coordinator.CloseGame();
            }
        }

        public virtual void LoadGameAssets()
        {
            Debug.Log("Doing basegame Asset Load");
            if (OnLoadGameAssets != null)
            {
                OnLoadGameAssets();
            }
        }
    }
}
