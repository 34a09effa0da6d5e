/*
 * Tracks one round of the memory game: face-up cards, matches and misses, points, and the timer.
 * Cards call CardClicked when clicked and CardTurned when their reveal ends. The first turned card
 * is kept and the second is compared by CardName: a match destroys both, and a miss leaves them
 * face up until the next click turns them back. cardsCurrentlyProcessed and cardClickBlocker stop
 * further clicks while two cards are revealing. Reset runs before a board is built, and
 * MemoryBoardFactory then sets TotalPairs.
 */
using UnityEngine;
using WelreNia.API;

namespace WelreNia
{
    public class MemoryGameState : TBBase
    {
        public int TotalPairs;

        public int CorrectCards;
        public int WrongCards;

        public int PointsPerMatch = 100;

        public MemoryCard FirstCard;
        public MemoryCard SecondCard;

        public IntVariable PointsVariable;
        public TimeCounterManipulator Counter;
        public AudioSourceController PairFoundSound;
        public AudioSourceController FinishedSound;

        public GameObject cardClickBlocker;

        /// <summary>
        /// Clicks whose reveal has not finished yet; reset to 0 when the second card of a pair
        /// finishes turning.
        /// </summary>
        public int cardsCurrentlyProcessed;

        public void CardTurned(MemoryCard card)
        {
            if (FirstCard == null)
            {
                FirstCard = card;

                // The timer starts on the first reveal of the round and keeps running across
                // pairs.
                if(!Counter.IsCounting())
                {
                    Counter.StartStop(true);
                }
            }
            else
            {
                // The second reveal has finished, so clicks are unblocked again before the pair is
                // judged.
                cardClickBlocker.SetActive(false);
                cardsCurrentlyProcessed = 0;
                SecondCard = card;
                if (FirstCard.CardName == SecondCard.CardName)
                {
                    CardsMatch();
                }
                else
                {
                    CardsDontMatch();
                }
            }
        }

        public void CardClicked()
        {            
            // Example: clicking A sets this to 1. Clicking B sets it to 2, which is above 1, so
            // the blocker turns on until B's reveal reaches CardTurned.
            cardsCurrentlyProcessed++;

            if(cardsCurrentlyProcessed > 1)
            {
                cardClickBlocker.SetActive(true);
            }

            // Both cards are still set only after a mismatch, because CardsMatch clears them; the
            // next click turns that pair back.
            if (FirstCard != null && SecondCard != null)
            {
                FirstCard.TriggerTurnback();
                SecondCard.TriggerTurnback();
                FirstCard = null;
                SecondCard = null;
            }
        }

        void CardsMatch()
        {
            FirstCard.TriggerDestroy();
            SecondCard.TriggerDestroy();
            FirstCard = null;
            SecondCard = null;
            CorrectCards++;

            if (PointsVariable)
            {
                // Points are recomputed rather than added, e.g. a third match at 100 per match
                // gives 300.
                PointsVariable.SetValue(CorrectCards * PointsPerMatch);
            }

            // The round ends once the number of matches reaches the pair count set by the factory.
            if (CorrectCards >= TotalPairs)
            {
                FinishedSound.Play(false);
                
                // Notify the API with the achieved score (to be processed by bridge app)
                if (MireVioAPI.OnMemoryFinished != null) {
                    // Reports the final points as a float to OnMemoryFinished when a listener is
                    // attached.
                    MireVioAPI.OnMemoryFinished((float)PointsVariable.GetValue());
                }

                Counter.StartStop(false);
            }

            else
            {
                PairFoundSound.Play(false);
            }
        }

        void CardsDontMatch()
        {
            WrongCards++;
        }

        public void Reset()
        {
            if (PointsVariable)
            {
                PointsVariable.SetValue(0);
            }

            // Stops the timer; the extra argument is passed through as shown.
            Counter.StartStop(false, true);
            // Stays 0 until CreateBoard sets it from the config.
            TotalPairs = 0;
            CorrectCards = 0;
            WrongCards = 0;

            cardsCurrentlyProcessed = 0;

            FirstCard = null;
            SecondCard = null;
        }

    }
}
