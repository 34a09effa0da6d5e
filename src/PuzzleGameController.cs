/*
 * Connects a puzzle with 12 or 24 pieces to its board. The model's OnPiecesAmountChanged selects
 * the matching button and builds the board at once with that count's config; there is no source or
 * texture step and no orientation check. Unloading gives the factory a null config and calls
 * TryCreatingBoard again.
 */
using UnityEngine;

namespace WelreNia
{
    public class PuzzleGameController : TBBase
    {
        // *********************************  UI Elements ***********************
        [Header("NGUI UI Elements")]
        public ButtonViewPresenter pieces12Button;
        public ButtonViewPresenter pieces24Button;
        public ButtonViewPresenter closeButton;

        // *********************************  Models ***********************
        [Header("Models")]
        public PuzzleGameModel puzzleGameModel;
        public BookModel bookModel;

        // *********************************  GameSpecific ***********************
        [Header("Gamespecific")]
        public BoardFactory BoardFactor;
        public BoardConfig Config12;
        public BoardConfig Config24;

        protected override void Init()
        {
            base.Init();

            // *********************************  Init Property Changed *********************************

            puzzleGameModel.OnPiecesAmountChanged += PiecesAmountChanged;
            puzzleGameModel.OnGameUnloaded += GameUnloaded;

            // *********************************  Init Button actions *********************************

            pieces12Button.Clicked += puzzleGameModel.Toggle12Pieces;
            pieces24Button.Clicked += puzzleGameModel.Toggle24Pieces;
            closeButton.Clicked += puzzleGameModel.CloseGame;
        }

        #region UIUpdate

        /// <summary>
        /// Selects one button and builds right away with its config. Any other piece count,
        /// including 6, leaves buttons and board unchanged.
        /// </summary>
        void PiecesAmountChanged()
        {
            switch (puzzleGameModel.GetCurrentPiecesAmount())
            {
                case PiecesAmountType.Pieces12:
                    pieces12Button.Select();
                    pieces24Button.UnSelect();
                    BoardFactor.Config = Config12;
                    BoardFactor.TryCreatingBoard();
                    break;
                case PiecesAmountType.Pieces24:
                    pieces12Button.UnSelect();
                    pieces24Button.Select();
                    BoardFactor.Config = Config24;
                    BoardFactor.TryCreatingBoard();
                    break;
            }
        }

        /// <summary>
        /// Setting the config to null before TryCreatingBoard runs the factory without a layout.
        /// </summary>
        void GameUnloaded()
        {
            BoardFactor.Config = null;
            BoardFactor.TryCreatingBoard();
        }

        #endregion
    }
}
