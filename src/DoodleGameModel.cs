/*
 * Holds the drawing-game state: the current tool mode, whether the colour picker is open, and
 * whether the overlay object is shown. Each tool method sets its mode and raises
 * OnDoodleModeChanged, so these methods select a tool rather than switch one on and off. Deleting
 * and saving go through a two-button popup whose confirm handler unsubscribes itself before it
 * clears or saves the Painter texture. GameStarted selects the small brush. GameUnloaded restores
 * the small brush, a visible overlay and a closed picker before raising the base unload event.
 */
using System;
using UnityEngine;

namespace WelreNia
{
    public class DoodleGameModel : BaseGameModel
    {
        public Action OnDoodleModeChanged;
        public Action OnColorPickerOpened;

        [SerializeField]
        private DoodleMode doodleMode;

        [Header("Models")]
        public PopupMessageModel popupModel;

        [Header("Gamespecific")]
        public Painter doodleTexture;
        public GameObject doodleOverlay;

        /// <summary>
        /// Not serialized, so it starts false and is reset to false on unload.
        /// </summary>
        private Boolean pickerOpen;

        public DoodleMode GetCurrentDoodleMode()
        {
            return doodleMode;
        }

        public void ToggleSmallBrush()
        {
            doodleMode = DoodleMode.SmallBrush;
            if (OnDoodleModeChanged != null)
            {
                OnDoodleModeChanged();
            }
        }

        public void ToggleBigBrush()
        {
            doodleMode = DoodleMode.BigBrush;
            if (OnDoodleModeChanged != null)
            {
                OnDoodleModeChanged();
            }
        }

        public void ToggleFill()
        {
            doodleMode = DoodleMode.Fill;
            if (OnDoodleModeChanged != null)
            {
                OnDoodleModeChanged();
            }
        }

        public void ToggleEraser()
        {
            doodleMode = DoodleMode.Eraser;
            if (OnDoodleModeChanged != null)
            {
                OnDoodleModeChanged();
            }
        }

        public void ToggleOverlay()
        {
            // Flips the overlay's own active flag; activeSelf ignores whether the overlay's
            // parents are active.
            doodleOverlay.SetActive(!doodleOverlay.activeSelf);
        }

        public Boolean IsColorPickerOpen()
        {
            return pickerOpen;
        }

        public void ToggleOpenCloseColorPicker()
        {
            // Listeners receive no argument and read IsColorPickerOpen to learn the new state.
            pickerOpen = !pickerOpen;
            if (OnColorPickerOpened != null)
            {
                OnColorPickerOpened();
            }
        }

        public void DeletePainting()
        {
            // Without a popup model nothing happens, so the canvas is cleared only after a
            // confirmation.
            if (popupModel)
            {
                popupModel.titleKey = "POPUP_PAINT_DELETE_TITLE";
                popupModel.explanationKey = "POPUP_PAINT_DELETE_TEXT";
                popupModel.confirmKey = "POPUP_DEFAULT_CONFIRMATION_TEXT";
                popupModel.cancelKey = "POPUP_DEFAULT_REJECTION_TEXT";
                popupModel.ConfirmPopup += ConfirmedDeletePainting;
                popupModel.SetPopupActive(true, PopupMessageButtonLayout.TwoButtons);
            }
        }

        void ConfirmedDeletePainting()
        {
            popupModel.ConfirmPopup -= ConfirmedDeletePainting;
            doodleTexture.ClearCanvas();
        }


        public void SavePainting()
        {
            if (popupModel)
            {
                popupModel.titleKey = "POPUP_PAINT_SAVE_TITLE";
                popupModel.explanationKey = "POPUP_PAINT_SAVE_TEXT";
                popupModel.confirmKey = "POPUP_DEFAULT_CONFIRMATION_TEXT";
                popupModel.cancelKey = "POPUP_DEFAULT_REJECTION_TEXT";
                popupModel.ConfirmPopup += ConfirmSaveAsNewPainting;
                popupModel.SetPopupActive(true, PopupMessageButtonLayout.TwoButtons);
            }
        }

        public void ConfirmSaveAsNewPainting()
        {
            // The popup model is checked here because this method is public and can be called
            // directly; in that case it simply saves.
            if (popupModel)
            {
                popupModel.ConfirmPopup -= ConfirmSaveAsNewPainting;
            }
            doodleTexture.SaveTexture();
        }

        public override void CloseGame()
        {
            base.CloseGame();
        }

        public override void GameStarted()
        {
            base.GameStarted();
            // Going through ToggleSmallBrush instead of setting the field also raises
            // OnDoodleModeChanged, so the tool UI shows the default brush.
            ToggleSmallBrush();
        }

        public override void GameUnloaded()
        {
            // The mode is set directly, so OnDoodleModeChanged is not raised; only the base unload
            // event fires.
            doodleMode = DoodleMode.SmallBrush;
            doodleOverlay.SetActive(true);
            pickerOpen = false;
            base.GameUnloaded();
        }
    }
}
