/*
 * Builds and rebuilds the memory game's card grid from a MemoryBoardConfig. TryCreatingBoard
 * resets the game state; if old cards remain, it starts their destroy animations and sets a flag.
 * Update then polls until the grid has no children and only then calls CreateBoard, so new cards
 * never mix with dying ones. CreateBoard adds every card name twice, shuffles the list and creates
 * one card per entry.
 */
using System.Collections.Generic;
using UnityEngine;

namespace WelreNia
{
    public class MemoryBoardFactory : BoardFactory
    {
        public GameObject MemoryCardPrefab;
        public UIGrid Grid;
        public MemoryGameState GameState;
        public AudioSourceController ClickSound;

        /// <summary>
        /// True between starting to destroy an old board and building the new one once the grid is
        /// empty.
        /// </summary>
        private bool waitingForOldBoardDestroyed;

        public override void CreateBoard()
        {
            base.CreateBoard();

            // The template is deactivated so each copy is created inactive and configured before
            // SetActive(true).
            MemoryCardPrefab.SetActive(false);

            List<string> shuffledCardNames = new List<string>();

            MemoryBoardConfig config = Config as MemoryBoardConfig;
            // With a config of any other type, only the base board is created.
            if (config)
            {
                shuffledCardNames.AddRange(config.CardNames);
                shuffledCardNames.AddRange(config.CardNames);

                shuffledCardNames.Shuffle();

                // The round ends when this many pairs have been matched.
                GameState.TotalPairs = config.CardNames.Length;
                Grid.maxPerLine = config.Columns;
                Grid.cellWidth = config.CardWidth;
                Grid.cellHeight = config.CardHeight;
                
                // The list holds each name twice, so its length equals TotalCards and every index
                // i is valid.
                for (int i = 0; i < config.TotalCards; i++)
                {
                    GameObject cardObject = Grid.gameObject.AddChild(MemoryCardPrefab, false);

                    cardObject.name = "Card_" + i;

                    MemoryCard card = cardObject.GetComponent<MemoryCard>();
                    card.SetAtlas(Atlas);
                    card.CardName = shuffledCardNames[i];
                    card.SetCardSize(config.CardWidth, config.CardHeight, config.CardGraphicWidth, config.CardGraphicHeight);
                    card.audioController = ClickSound;
                    cardObject.SetActive(true);
                    // Starts the intro animation; the card becomes clickable when it ends.
                    card.TriggerInstantiate();
                }

                Grid.Reposition();
            }
        }

        /// <summary>
        /// Includes inactive cards; each card removes its own object, after its tween or directly
        /// when it is inactive.
        /// </summary>
        void DestroyBoard()
        {
            MemoryCard[] cards = Grid.GetComponentsInChildren<MemoryCard>(true);
            foreach (var card in cards)
            {
                card.TriggerDestroy();
            }
        }

        public override void TryCreatingBoard()
        {
            base.TryCreatingBoard();

            GameState.Reset();

            // Rebuilding waits for Update whenever old cards are still attached.
            if (Grid.transform.childCount > 0)
            {
                DestroyBoard();
                waitingForOldBoardDestroyed = true;
            }
            else
            {
                CreateBoard();
            }
        }

        private void OnDisable()
        {
            // Clearing the flag means re-enabling does not rebuild on its own; TryCreatingBoard
            // must be called again.
            DestroyBoard();
            waitingForOldBoardDestroyed = false;
        }

        void Update()
        {
            if (waitingForOldBoardDestroyed && Grid.transform.childCount <= 0)
            {
                waitingForOldBoardDestroyed = false;
                CreateBoard();
            }
        }
    }
}
