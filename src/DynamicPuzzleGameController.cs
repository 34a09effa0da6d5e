/*
 * Controls a puzzle of 6, 12 or 24 pieces whose picture comes from a switchable source: default
 * images, live front/back sources, photo or video. Overlays follow the model's flag, and the three
 * media players are muted together. A change of piece count or source runs PiecesAmountChanged.
 * That method clears the board, picks the button and BoardConfig, and asks source to load. When
 * source raises onSourceReady, OnPuzzleTextureReady copies the movie and flip flags to the factory
 * and builds the board. So each change builds in two steps: a null-config TryCreatingBoard first,
 * then a real one once the picture is ready.
 */
using RenderHeads.Media.AVProVideo;
using UnityEngine;

namespace WelreNia
{
    public class DynamicPuzzleGameController : TBBase
    {
        // *********************************  UI Elements ***********************
        [Header("NGUI UI Elements")]
        public ButtonViewPresenter pieces6Button;
        public ButtonViewPresenter pieces12Button;
        public ButtonViewPresenter pieces24Button;
        public ButtonViewPresenter closeButton;
        public ButtonViewPresenter overlayButton;
        public ButtonViewPresenter audioButton;

        public ButtonViewPresenter sourceButton;
        public ButtonViewPresenter liveFrontButton;
        public ButtonViewPresenter liveBackButton;
        public ButtonViewPresenter normalButton;
        public ButtonViewPresenter photoButton;
        public ButtonViewPresenter videoButton;
        public ButtonViewPresenter sourceCloseButton;

        // *********************************  Models ***********************
        [Header("Models")]
        public PuzzleGameModel puzzleGameModel;
        public BookModel bookModel;

        // *********************************  GameSpecific ***********************
        [Header("Gamespecific")]
        public PuzzleBoardDynamicFactory BoardFactor;
        /// <summary>
        /// One board config per piece count, chosen in PiecesAmountChanged.
        /// </summary>
        public BoardConfig Config6;
        public BoardConfig Config12;
        public BoardConfig Config24;

        public GameObject sourceSelector;

        /// <summary>
        /// One overlay per piece count; at most the one for the current count is shown.
        /// </summary>
        public UITexture overlay6, overlay12, overlay24;

        public PuzzleGraphicSource source;

        /// <summary>
        /// One media player per piece count. SoundToggled mutes or unmutes all three together.
        /// </summary>
        public MediaPlayer media6, media12, media24;

        protected override void Init()
        {
            base.Init();
            // *********************************  Init Property Changed *********************************

            puzzleGameModel.OnPiecesAmountChanged += PiecesAmountChanged;
            puzzleGameModel.OnGameLoaded += GameLoaded;
            puzzleGameModel.OnGameUnloaded += GameUnloaded;
            puzzleGameModel.OnOverlayToggled += OverlayToggled;
            puzzleGameModel.OnSoundToggled +=  SoundToggled;
            puzzleGameModel.OnSourceChanged += SourceChanged;

            // *********************************  Init Button actions *********************************
            pieces6Button.Clicked += puzzleGameModel.Toggle6Pieces;
            pieces12Button.Clicked += puzzleGameModel.Toggle12Pieces;
            pieces24Button.Clicked += puzzleGameModel.Toggle24Pieces;
            closeButton.Clicked += puzzleGameModel.CloseGame;
            overlayButton.Clicked += puzzleGameModel.ToggleOverlay;
            // The audio button is optional here.
            if (audioButton)
            {
                audioButton.Clicked += puzzleGameModel.ToggleSound;
            }
            sourceButton.Clicked += ToggleSourceSelector;
            sourceCloseButton.Clicked += ToggleSourceSelector;
            liveFrontButton.Clicked += puzzleGameModel.SetLiveFrontSource;
            liveBackButton.Clicked += puzzleGameModel.SetLiveBackSource;
            normalButton.Clicked += puzzleGameModel.SetNormalSource;
            photoButton.Clicked += puzzleGameModel.SetPhotoSource;
            videoButton.Clicked += puzzleGameModel.SetVideoSource;

            // onSourceReady is subscribed only when a source is assigned. Without it,
            // OnPuzzleTextureReady never runs and no board is built after a change.
            if (source)
            {
                source.onSourceReady += OnPuzzleTextureReady;
            }
        }

        /// <summary>
        /// Reads activeInHierarchy, so a selector under an inactive parent reads as hidden and this
        /// call activates it.
        /// </summary>
        public void ToggleSourceSelector()
        {
            sourceSelector.SetActive(!sourceSelector.activeInHierarchy);
        }

        #region UIUpdate

        /// <summary>
        /// Only the overlay matching the current piece count follows overlayActive; the other two
        /// are forced off. An unmatched count leaves all three unchanged.
        /// </summary>
        public void OverlayToggled()
        {
            switch (puzzleGameModel.GetCurrentPiecesAmount())
            {
                case PiecesAmountType.Pieces6:
                    overlay6.gameObject.SetActive(puzzleGameModel.overlayActive);
                    overlay12.gameObject.SetActive(false);
                    overlay24.gameObject.SetActive(false);
                    break;
                case PiecesAmountType.Pieces12:
                    overlay12.gameObject.SetActive(puzzleGameModel.overlayActive);
                    overlay6.gameObject.SetActive(false);
                    overlay24.gameObject.SetActive(false);
                    break;
                case PiecesAmountType.Pieces24:
                    overlay24.gameObject.SetActive(puzzleGameModel.overlayActive);
                    overlay12.gameObject.SetActive(false);
                    overlay6.gameObject.SetActive(false);
                    break;
            }
        }

        /// <summary>
        /// When sound plays, all players are unmuted and the audio button is shown unselected. When
        /// muted, it is shown selected. A player whose Control is still null is skipped.
        /// </summary>
        public void SoundToggled()
        {
            if (puzzleGameModel.soundPlaying)
            {
                if (media6.Control != null)
                    media6.Control.MuteAudio(false);
                if (media12.Control != null)
                    media12.Control.MuteAudio(false);
                if (media24.Control != null)
                    media24.Control.MuteAudio(false);
                if (audioButton)
                {
                    audioButton.UnSelect();
                }
            }
            else
            {

                if (media6.Control != null)
                    media6.Control.MuteAudio(true);
                if (media12.Control != null)
                    media12.Control.MuteAudio(true);
                if (media24.Control != null)
                    media24.Control.MuteAudio(true);
                if (audioButton)
                {
                    audioButton.Select();
                }
            }
        }

        /// <summary>
        /// A new source needs the same teardown and reload as a new piece count, so after hiding
        /// the selector this reuses that whole path.
        /// </summary>
        public void SourceChanged()
        {
            sourceSelector.SetActive(false);
            PiecesAmountChanged();
        }

        /// <summary>
        /// Order matters. Overlays are synced first. The old source is unloaded and unused assets
        /// are freed before anything new loads. The factory then gets a null config and
        /// TryCreatingBoard, the same call GameUnloaded uses to clear the board. The new config is
        /// only assigned below; the board is built later, in OnPuzzleTextureReady.
        /// </summary>
        void PiecesAmountChanged()
        {
            OverlayToggled();
            source.Unload();
            Resources.UnloadUnusedAssets();
            BoardFactor.Config = null;
            BoardFactor.TryCreatingBoard();

            switch (puzzleGameModel.GetCurrentPiecesAmount())
            {
                case PiecesAmountType.Pieces6:
                    pieces6Button.Select();
                    pieces12Button.UnSelect();
                    pieces24Button.UnSelect();
                    BoardFactor.Config = Config6;
                    break;
                case PiecesAmountType.Pieces12:
                    pieces6Button.UnSelect();
                    pieces12Button.Select();
                    pieces24Button.UnSelect();
                    BoardFactor.Config = Config12;
                    break;
                case PiecesAmountType.Pieces24:
                    pieces6Button.UnSelect();
                    pieces12Button.UnSelect();
                    pieces24Button.Select();
                    BoardFactor.Config = Config24;
                    break;
            }

            // Default image indices do not follow piece count: 12 pieces loads 0, 6 loads 1, 24
            // loads 2. Live sources disable the audio button first; OnPuzzleTextureReady may
            // enable it again. Photo and Video have no case here, so this method loads nothing for
            // them.
            switch (puzzleGameModel.GetCurrentSource())
            {
                case PuzzleSource.Normal:
                    switch (puzzleGameModel.GetCurrentPiecesAmount())
                    {
                        case PiecesAmountType.Pieces12:
                            source.LoadDefault(0);
                            break;
                        case PiecesAmountType.Pieces6:
                            source.LoadDefault(1);
                            break;
                        case PiecesAmountType.Pieces24:
                            source.LoadDefault(2);
                            break;
                    }
                    break;
                case PuzzleSource.LiveFront:
                    if (audioButton)
                        audioButton.Disable();
                    source.LoadLive(true);
                    break;
                case PuzzleSource.LiveBack:
                    if (audioButton)
                        audioButton.Disable();
                    source.LoadLive(false);
                    break;
            }


        }


        /// <summary>
        /// The audio button is enabled only when a movie is playing and has sound. Every other case
        /// disables it.
        /// </summary>
        void OnPuzzleTextureReady()
        {
            if (source.isMoviePlaying())
            {
                if (source.hasSound())
                {
                    if (audioButton)
                        audioButton.Enable();
                }
                else
                {
                    if (audioButton)
                        audioButton.Disable();
                }
            }
            else
            {
                if (audioButton)
                    audioButton.Disable();
            }

            // The movie and flip flags are copied before building, so the new board uses the
            // current source's settings.
            BoardFactor.usesMovie = source.isMoviePlaying();
            BoardFactor.textureFlipped = source.currentSource.isVerticalFlipped;

            BoardFactor.TryCreatingBoard();
        }


        /// <summary>
        /// The null-config build clears the board. The selector is hidden and the source is
        /// unloaded.
        /// </summary>
        void GameUnloaded()
        {
            BoardFactor.Config = null;
            BoardFactor.TryCreatingBoard();
            sourceSelector.SetActive(false);
            source.Unload();
        }

        void GameLoaded()
        {
            source.SetDefaultSources();
        }

        #endregion
    }
}
