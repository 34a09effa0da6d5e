/*
 * Connects a memory game's 16 and 30 card choices to its board. Buttons call model toggles. The
 * model's OnCardAmountChanged selects the matching button, picks a config by card count and book
 * orientation, and builds the board. Unloading gives the factory a null config and calls
 * TryCreatingBoard again.
 */
using UnityEngine;

namespace WelreNia
{
    public class MemoryGameController : TBBase
    {
        // *********************************  UI Elements ***********************
        [Header("NGUI UI Elements")] 
        public ButtonViewPresenter card16Button;
        public ButtonViewPresenter card30Button;
        public ButtonViewPresenter closeButton;
        // *********************************  Models ***********************
        [Header("Models")]
        public MemoryGameModel memoryGameModel;
        public BookModel bookModel;

        // *********************************  GameSpecific ***********************
        [Header("Gamespecific")]
        public BoardFactory BoardFactor;
	    /// <summary>
	    /// Four configs: 16 and 30 cards, each in a landscape and a portrait layout.
	    /// </summary>
	    public BoardConfig Config16;
	    public BoardConfig Config30;
	    public BoardConfig Config16Portrait;
	    public BoardConfig Config30Portrait;

        protected override void Init()
        {
            base.Init();

            // *********************************  Init Property Changed *********************************
	        memoryGameModel.OnCardAmountChanged += CardAmountChanged;
            memoryGameModel.OnGameUnloaded += GameUnloaded;

            // *********************************  Init Button actions *********************************
	        card16Button.Clicked += memoryGameModel.Toggle16Cards;
            card30Button.Clicked += memoryGameModel.Toggle30Cards;
            closeButton.Clicked += memoryGameModel.CloseGame;

        }

        #region UIUpdate

        /// <summary>
        /// Orientation is read when the amount changes: 30 cards in portrait uses Config30Portrait.
        /// A later rotation does not rebuild the board from here. An unmatched amount changes
        /// nothing.
        /// </summary>
        void CardAmountChanged()
        {
            switch (memoryGameModel.GetCurrentCardAmount())
            {
                case CardAmountType.Cards16:
                    card16Button.Select();
                    card30Button.UnSelect();
                    if (!bookModel.IsBookLandscape())
                    {
                        BoardFactor.Config = Config16Portrait;
                    }
                    else
                    {
                        BoardFactor.Config = Config16;
                    }
                    BoardFactor.TryCreatingBoard();
                    break;
                case CardAmountType.Cards30:
                    card16Button.UnSelect();
                    card30Button.Select();
                    if (!bookModel.IsBookLandscape())
                    {
                        BoardFactor.Config = Config30Portrait;
                    }
                    else
                    {
                        BoardFactor.Config = Config30;
                    }
                    BoardFactor.TryCreatingBoard();
                    break;
            }
        }

        /// <summary>
        /// The null config makes TryCreatingBoard run without a layout, the same pattern the other
        /// controllers use on unload.
        /// </summary>
        void GameUnloaded()
        {
            BoardFactor.Config = null;
            BoardFactor.TryCreatingBoard();
        }

        

        #endregion
    }
}
