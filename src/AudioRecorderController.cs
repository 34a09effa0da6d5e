/*
 * Keeps the audio recorder panel and its buttons in step with AudioRecorderModel. Init routes the
 * recorder events (activation, deletion, recording, playback, sound loaded) to handlers. It wires
 * button clicks straight to model toggles, so the buttons send commands and the model's events
 * drive the visuals back. UpdateButtons recomputes every button from two model queries: whether a
 * record exists and whether recording or playing is running. Deleting goes through a two-button
 * confirmation popup, and an active game disables the play button outside the panel.
 */
using UnityEngine;

namespace WelreNia
{
    public class AudioRecorderController : TBBase
    {
        [Header("NGUI UI Elements")]
        public ButtonViewPresenter closeRecorderButton;
        public ButtonViewPresenter recordButton;
        public ButtonViewPresenter playButton;
        public ButtonViewPresenter outsidePlayButton;
        public ButtonViewPresenter deleteButton;

        [Header("Models")]
        public AudioRecorderModel recorderModel;
        public PopupMessageModel popupModel;
        public GamesModel gamesModel;
        public GameObject recorderUI;

        protected override void Init()
        {
            base.Init();
            recorderModel.OnRecorderActiveChanged += RecorderActivated;
            recorderModel.OnDeleteAudio += UpdateButtons;
            recorderModel.OnRecordingChanged += UpdateButtons;
            recorderModel.OnPlayingChanged += UpdateButtons;
            recorderModel.OnSoundLoaded += UpdateButtons;

            gamesModel.OnGameActivated += GameActiveChanged;

            closeRecorderButton.Clicked += CloseRecordClicked;
            recordButton.Clicked += recorderModel.ToggleRecording;
            playButton.Clicked += recorderModel.TogglePlay;
            outsidePlayButton.Clicked += recorderModel.TogglePlay;
            deleteButton.Clicked += DeleteClicked;
        }

        private void DeleteClicked() 
        {
            // Without a popup model the click does nothing, so a record is only deleted after
            // confirmation.
            if (popupModel != null)
            {
                popupModel.titleKey = "POPUP_AUDIORECORDER_DELETE_TITLE";
                popupModel.explanationKey = "POPUP_AUDIORECORDER_DELETE_TEXT";
                popupModel.cancelKey = "POPUP_DEFAULT_REJECTION_TEXT";
                popupModel.confirmKey = "POPUP_DEFAULT_CONFIRMATION_TEXT";
                // Subscribes for this one confirmation. DeleteConfirmed removes itself again, so a
                // later popup's confirm does not delete the record.
                popupModel.ConfirmPopup += DeleteConfirmed;
                popupModel.SetPopupActive(true, PopupMessageButtonLayout.TwoButtons);
            }
        }

        private void DeleteConfirmed()
        {
            popupModel.ConfirmPopup -= DeleteConfirmed;
            recorderModel.DeleteAudioRecord();
        }

        private void CloseRecordClicked()
        {
            recorderModel.SetRecorderActive(false);
        }

        private void RecorderActivated(bool activated)
        {
            if(activated)
            {
                UpdateButtons();
            }
            else 
            {
                // Closing the panel first stops an active recording by toggling it off.
                if(recorderModel.IsRecording())
                {
                    recorderModel.ToggleRecording();
                }
                // Resets the panel's local position before hiding it, so it reopens at its
                // parent's origin.
                recorderUI.transform.localPosition = Vector3.zero;
            }
            // On activation UpdateButtons has already run before the panel is shown, so it never
            // appears with stale button states.
            recorderUI.SetActive(activated);
        }

        private void GameActiveChanged(bool gameIsActive)
        {
            if(gameIsActive)
            {
                outsidePlayButton.Disable();
            }
            else if(recorderModel.HasAudioRecord())
            {
                outsidePlayButton.Enable();
            }
        }

        /// <summary>
        /// While recording, only the record button (selected) stays usable and closing is blocked.
        /// When idle with a record, play, delete and close are usable, and both play buttons show
        /// selected during playback. When idle without a record, only record and close are usable.
        /// </summary>
        private void UpdateButtons()
        {
            if(recorderModel.HasAudioRecord())
            {
                // This recording branch sets exactly the same states as the recording branch in
                // the no-record case below.
                if(recorderModel.IsRecording())
                {
                    recordButton.Select();
                    playButton.UnSelect();
                    playButton.UnClickable();
                    outsidePlayButton.UnSelect();
                    outsidePlayButton.Disable();
                    deleteButton.UnClickable();
                    closeRecorderButton.UnClickable();
                }
                else
                {
                    if (recorderModel.IsPlaying())
                    {
                        playButton.Select();
                        outsidePlayButton.Select();
                    }
                    else
                    {
                        playButton.UnSelect();
                        outsidePlayButton.UnSelect();
                    }
                    recordButton.UnSelect();
                    playButton.Clickable();
                    outsidePlayButton.Enable();
                    deleteButton.Clickable();
                    closeRecorderButton.Clickable();
                }
            }
            else
            {
                if(recorderModel.IsRecording())
                {
                    recordButton.Select();
                    playButton.UnSelect();
                    playButton.UnClickable();
                    outsidePlayButton.UnSelect();
                    outsidePlayButton.Disable();
                    deleteButton.UnClickable();
                    closeRecorderButton.UnClickable();
                }
                else
                {
                    recordButton.UnSelect();
                    playButton.UnSelect();
                    playButton.UnClickable();
                    outsidePlayButton.UnSelect();
                    outsidePlayButton.Disable();
                    deleteButton.UnClickable();
                    closeRecorderButton.Clickable();
                }
            }
        }
    }
}
