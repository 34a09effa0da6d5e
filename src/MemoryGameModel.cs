/*
 * Tracks the memory game's card count, 16 or 30, and saves the choice in PlayerPrefs under
 * "MemorySize". GameStarted restores the saved size through the toggle methods, so
 * OnCardAmountChanged fires; GameUnloaded resets the count to 16 without notifying listeners.
 */
using System;
using UnityEngine;

namespace WelreNia
{
    public class MemoryGameModel : BaseGameModel
    {
        public Action OnCardAmountChanged;

        [SerializeField]
        private CardAmountType cardAmount;

        public CardAmountType GetCurrentCardAmount()
        {
            return cardAmount;
        }

        public void Toggle16Cards()
        {
            PlayerPrefs.SetInt("MemorySize", 16);
            cardAmount = CardAmountType.Cards16;
            if (OnCardAmountChanged != null)
            {
                OnCardAmountChanged();
            }
        }

        public void Toggle30Cards()
        {
            PlayerPrefs.SetInt("MemorySize", 30);
            cardAmount = CardAmountType.Cards30;
            if (OnCardAmountChanged != null)
            {
                OnCardAmountChanged();
            }
        }

        public override void GameStarted()
        {
            base.GameStarted();

            // With nothing saved the default is 16. A stored value other than 16 or 30 leaves
            // cardAmount unchanged and raises no event.
            switch (PlayerPrefs.GetInt("MemorySize", 16))
            {
                case 16:
                    Toggle16Cards();
                    break;
                case 30:
                    Toggle30Cards();
                    break;

                default:
                    break;
            }
        }

        public override void GameUnloaded()
        {
            base.GameUnloaded();
            // The reset comes after the base unload event, so listeners of OnGameUnloaded still
            // see the previous card count.
            cardAmount = CardAmountType.Cards16;
        }
    }
}
