/*
 * Connects a doodle game's model events and buttons to NGUI widgets. Init routes most button
 * clicks straight to model toggles, and routes the close button through CloseGame. Asset loading
 * goes from LoadGameAssets through the texture loader to TextureLoaded or TextureLoadFailed, and
 * both report to gameStarter, so startup continues even when the texture does not load.
 * GameStarted and CloseGame animate tweenPicker, choosing its from/to by book orientation. Each
 * registers a one-shot callback on the color picker button's selectTween, held in the shared
 * finisher field. The model's CloseGame is reached only from that callback.
 */
using UnityEngine;

namespace WelreNia
{
    public class DoodleGameController : TBBase
    {
        // *********************************  UI Elements ***********************

        [Header("NGUI UI Elements")] 
        public ButtonViewPresenter smallBrushButton;
        public ButtonViewPresenter bigBrushButton;
        public ButtonViewPresenter fillButton;
        public ButtonViewPresenter eraserButton;
        public ButtonViewPresenter closeButton;
        public ButtonViewPresenter deleteButton;
        public ButtonViewPresenter overlayButton;
        public ButtonViewPresenter savePaintingButton;
        public ButtonViewPresenter openColorPickerButton;
        public ButtonViewPresenter closeColorPickerOverlayButton;

        public TweenPosition tweenPicker;

        public UIWidget colorPicker;
        public UIWidget colorPickerBackground;

        public TCAnchor colorPickerAnchor;
        public TCAnchorOrder doodleAnchors;

        public UITexture doodleTexture;
        public SingleTextureLoader textureLoader;
        public StartGame gameStarter;
        // *********************************  Models ***********************
        [Header("Models")]
        public DoodleGameModel doodleGameModel;
        public BookModel bookModel;

        /// <summary>
        /// Holds the delegate currently registered on openColorPickerButton.selectTween, so the
        /// callback can remove the same instance it was added as. GameStarted and CloseGame each
        /// overwrite it.
        /// </summary>
        private EventDelegate finisher;

        /// <summary>
        /// Every subscription below uses += with no matching -= in this class, so each call to Init
        /// adds one more handler per event.
        /// </summary>
        protected override void Init()
        {
            base.Init();

            // *********************************  Init Property Changed *********************************

            doodleGameModel.OnDoodleModeChanged += DoodleModeChanged;
            doodleGameModel.OnGameUnloaded += GameUnloaded;
            doodleGameModel.OnColorPickerOpened += ColorPickerOpened;
            doodleGameModel.OnGameStarted += GameStarted;

            doodleGameModel.OnGameLoaded += GameLoaded;
            doodleGameModel.OnLoadGameAssets += LoadGameAssets;

            // *********************************  Init Button actions *********************************
            smallBrushButton.Clicked += doodleGameModel.ToggleSmallBrush;
            bigBrushButton.Clicked += doodleGameModel.ToggleBigBrush;
            fillButton.Clicked += doodleGameModel.ToggleFill;
            eraserButton.Clicked += doodleGameModel.ToggleEraser;
            closeButton.Clicked += CloseGame;
            deleteButton.Clicked += doodleGameModel.DeletePainting;
            overlayButton.Clicked += doodleGameModel.ToggleOverlay;
            savePaintingButton.Clicked += doodleGameModel.SavePainting;
            openColorPickerButton.Clicked += doodleGameModel.ToggleOpenCloseColorPicker;
            // Both the open button and the overlay shown behind an open picker call the same
            // toggle, so tapping the overlay closes the picker.
            closeColorPickerOverlayButton.Clicked += doodleGameModel.ToggleOpenCloseColorPicker;
        }

        #region Asset Management

        private void LoadGameAssets()
        {
            // Removing before adding keeps exactly one subscription, even if LoadGameAssets runs
            // again before an earlier load has reported.
            textureLoader.onTextureReady -= TextureLoaded;
            textureLoader.onTextureReady += TextureLoaded;

            textureLoader.onFailed -= TextureLoadFailed;
            textureLoader.onFailed += TextureLoadFailed;

            textureLoader.LoadTexture();
        }

        /// <summary>
        /// Unsubscribes itself, so it fires once per load. onFailed stays hooked, but the next
        /// LoadGameAssets de-duplicates it.
        /// </summary>
        void TextureLoaded()
        {
            Debug.Log("Loading successful");
            textureLoader.onTextureReady -= TextureLoaded;
            doodleTexture.mainTexture = textureLoader.texture;

            // With the aspect ratio free, MakePixelPerfect sizes the widget to the texture's pixel
            // size. Switching back to BasedOnHeight then derives width from height, so the texture
            // keeps its proportions when anchoring changes the height.
            doodleTexture.keepAspectRatio = UIWidget.AspectRatioSource.Free;
            doodleTexture.MakePixelPerfect();
            doodleTexture.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
            doodleTexture.ForceUpdate();

            // Success and failure both end in GameAssetsLoaded, so the start sequence continues
            // whether or not the texture arrived.
            gameStarter.GameAssetsLoaded();
        }

        void TextureLoadFailed()
        {
            textureLoader.onFailed -= TextureLoadFailed;
            // On failure doodleTexture keeps whatever mainTexture it already had.
            gameStarter.GameAssetsLoaded();
        }

        #endregion
        #region UIUpdate

        void GameLoaded()
        {
            doodleAnchors.RePosition();
        }

        /// <summary>
        /// Leaves exactly one of the four tool buttons selected. A mode outside these four cases
        /// changes no button.
        /// </summary>
        void DoodleModeChanged()
        {
            switch (doodleGameModel.GetCurrentDoodleMode())
            {
                case DoodleMode.SmallBrush:
                    smallBrushButton.Select();
                    bigBrushButton.UnSelect();
                    fillButton.UnSelect();
                    eraserButton.UnSelect();
                    break;
                case DoodleMode.BigBrush:
                    smallBrushButton.UnSelect();
                    bigBrushButton.Select();
                    fillButton.UnSelect();
                    eraserButton.UnSelect();
                    break;
                case DoodleMode.Fill:
                    smallBrushButton.UnSelect();
                    bigBrushButton.UnSelect();
                    fillButton.Select();
                    eraserButton.UnSelect();
                    break;
                case DoodleMode.Eraser:
                    smallBrushButton.UnSelect();
                    bigBrushButton.UnSelect();
                    fillButton.UnSelect();
                    eraserButton.Select();
                    break;
            }
        }

        /// <summary>
        /// Runs for both opening and closing. It reads the model's current state, then selects the
        /// button and shows the closing overlay, or undoes both.
        /// </summary>
        void ColorPickerOpened()
        {
            if (doodleGameModel.IsColorPickerOpen())
            {
                openColorPickerButton.Select();
                closeColorPickerOverlayButton.gameObject.SetActive(true);
            }
            else
            {
                openColorPickerButton.UnSelect();
                closeColorPickerOverlayButton.gameObject.SetActive(false);
            }
        }


        // *********************************  Game start & close  *********************************
        void GameStarted()
        {
            // The button stays unclickable during the intro slide.
            // WaitForColorPickerAfterGameStart makes it clickable again.
            openColorPickerButton.UnClickable(true);

            colorPickerAnchor.RePosition();
            doodleAnchors.RePosition();

            // In portrait the picker slides up by its own scaled height: height 300 at scale 1
            // gives from (0,-300,0) to the origin. In landscape it comes in from the right by its
            // scaled width and keeps its current y.
            if (!bookModel.IsBookLandscape())
            {
                tweenPicker.from = new Vector3(0,
                    colorPicker.height*tweenPicker.transform.localScale.y*-1, 0);
                tweenPicker.to = Vector3.zero;
            }
            else
            {
                tweenPicker.from = new Vector3(colorPicker.width*tweenPicker.transform.localScale.x*1,
                    tweenPicker.transform.localPosition.y, 0);
                tweenPicker.to = new Vector3(0, tweenPicker.transform.localPosition.y, 0);
            }


            // The callback hangs on the button's selectTween, not on tweenPicker, so it fires when
            // that button tween finishes.
            finisher = new EventDelegate(WaitForColorPickerAfterGameStart);

            openColorPickerButton.selectTween.AddOnFinished(finisher);

            tweenPicker.PlayForward();
        }

        /// <summary>
        /// After the intro, tweenPicker is reused for opening and closing the picker. It now runs
        /// from zero to an offset of the background's scaled size: up in portrait, left in
        /// landscape (width 400 at scale 1 gives (-400,0,0)).
        /// </summary>
        void WaitForColorPickerAfterGameStart()
        {
            // Unity's object test is false for a missing or destroyed tween, so removal is
            // attempted only when it exists.
            if (openColorPickerButton.selectTween)
            {
                openColorPickerButton.selectTween.RemoveOnFinished(finisher);
            }

            if (!bookModel.IsBookLandscape())
            {
                tweenPicker.from = Vector3.zero;
                tweenPicker.to = new Vector3(0,
                    colorPickerBackground.height*tweenPicker.transform.localScale.y, 0);
            }
            else
            {
                tweenPicker.from = Vector3.zero;
                tweenPicker.to = new Vector3(colorPickerBackground.width*tweenPicker.transform.localScale.x*-1, 0,
                    0);
            }

            // Rewinds the tween so the new from/to apply from their start.
            tweenPicker.ResetToBeginning();
            openColorPickerButton.Clickable(true);
        }

        /// <summary>
        /// Runs the intro in reverse. to is the picker's current position and from is the offscreen
        /// start, so playing backwards moves the picker offscreen.
        /// </summary>
        void CloseGame()
        {
            openColorPickerButton.UnClickable(true);

            if (!bookModel.IsBookLandscape())
            {
                tweenPicker.to = tweenPicker.transform.localPosition;
                tweenPicker.from = new Vector3(0, colorPicker.height*tweenPicker.transform.localScale.y*-1, 0);
            }
            else
            {
                tweenPicker.to = tweenPicker.transform.localPosition;
                tweenPicker.from = new Vector3(colorPicker.width*tweenPicker.transform.localScale.x*1,
                    tweenPicker.transform.localPosition.y, 0);
            }

            finisher = new EventDelegate(WaitForClosingPicker);

            openColorPickerButton.selectTween.AddOnFinished(finisher);

            // An open picker is closed through the model, so the model's open state and the button
            // update. Otherwise the picker tween plays backwards directly.
            if (doodleGameModel.IsColorPickerOpen())
            {
                doodleGameModel.ToggleOpenCloseColorPicker();
            }
            else
            {
                tweenPicker.Play(false);
            }
        }

        /// <summary>
        /// The model's CloseGame is called only here, after the selectTween callback fires, so the
        /// game closes once the closing animation has been handed off.
        /// </summary>
        void WaitForClosingPicker()
        {
            if (openColorPickerButton.selectTween)
            {
                openColorPickerButton.selectTween.RemoveOnFinished(finisher);
            }
            doodleGameModel.CloseGame();
        }

        void GameUnloaded()
        {
            // Clears the widget's reference before the loader releases the texture.
            doodleTexture.mainTexture = null;
            textureLoader.UnloadTexture();
        }

        #endregion
    }
}
