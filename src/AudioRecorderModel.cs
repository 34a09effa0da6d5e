/*
 * Coordinates recording and playback of an audio clip for the current scene, and the UI state
 * around it. Init links the load module back to this model and listens for the end of playback.
 * ToggleRecording starts or stops recording. It detours through popups when permission is missing,
 * when no microphone is ready, or when an existing clip would be overwritten; a confirmed
 * overwrite deletes the clip and calls ToggleRecording again. TogglePlay stops speaker speech
 * before playing the recorded clip. Most state is read back from the recorder and the audio
 * controller rather than stored here.
 */
using System;
using UnityEngine;

namespace WelreNia
{
    public class AudioRecorderModel : TBBase
    {
        public Action<Boolean> OnRecorderActiveChanged;
        public Action OnRecordingChanged;
        public Action OnPlayingChanged;
        public Action OnDeleteAudio;
        public Action OnSoundLoaded;

        [SerializeField]
        private Boolean isRecorderActive;

        public AudioRecorder audioRecorder;
        public AudioLoadModule loadModule;

        public AudioSourceController audioController;

        public PopupMessageModel popupModel;
        public NavbarModel navbarModel;

        public SoundModel soundModel;
        public SpeechModel speechModel;

        [SerializeField]
        private Boolean isRecording;

        protected override void Init()
        {
            base.Init();

            // The load module is looked up on the same GameObject, which replaces any value
            // assigned in the inspector, and it is given a back-reference to this model.
            loadModule = gameObject.GetComponent<AudioLoadModule>();
            if (loadModule)
            {
                loadModule.recorderModel = this;
            }
            // The end of playback raises OnPlayingChanged, so listeners can read IsPlaying again.
            audioController.OnFinishedPlaying += SoundFinishedPlaying;
            }

        void SoundFinishedPlaying()
        {
            if (OnPlayingChanged != null)
            {
                OnPlayingChanged();
            }
        }

        public void SoundLoaded()
        {
            if (OnSoundLoaded != null)
            {
                OnSoundLoaded();
            }
        }

        public bool IsRecorderActive()
        {
            return isRecorderActive;
        }

        public void SetRecorderActive(Boolean active)
        {
            isRecorderActive = active;
            // Activating requests record permission up front and closes the main menu;
            // deactivating only clears the flag and notifies listeners.
            if (active)
            {
                audioRecorder.RequestRecordPermission();
                navbarModel.CloseMainMenu();
            }
            if (OnRecorderActiveChanged != null)
            {
                OnRecorderActiveChanged(isRecorderActive);
            }
        }

        public void ToggleRecording()
        {
            if (!isRecording)
            {
                // The checks run in a fixed order: permission first, then an existing clip (which
                // asks before overwriting), then whether the recorder is ready.
                if (audioRecorder.HasRecordPermission())
                {
                    if (HasAudioRecord())
                    {
                        popupModel.titleKey = "POPUP_AUDIORECORDER_OVERWRITE_TITLE";
                        popupModel.explanationKey = "POPUP_AUDIORECORDER_OVERWRITE_TEXT";
                        popupModel.confirmKey = "POPUP_DEFAULT_CONFIRMATION_TEXT";
                        popupModel.cancelKey = "POPUP_DEFAULT_REJECTION_TEXT";
                        // The confirm handler is attached only for this popup and removes itself
                        // in OverwriteConfirmed.
                        popupModel.ConfirmPopup += OverwriteConfirmed;
                        popupModel.SetPopupActive(true, PopupMessageButtonLayout.TwoButtons);
                    }
                    else if (audioRecorder.ReadyForRecording())
                    {
                        isRecording = true;
                        audioRecorder.StartRecording();
                    }
                    else
                    {
                        Debug.Log("Has no microphone");
                        popupModel.titleKey = "POPUP_NOMICROPHONE_TITLE";
                        popupModel.explanationKey = "POPUP_NOMICROPHONE_TEXT";
                        popupModel.confirmKey = "POPUP_DEFAULT_CONFIRMATION_TEXT";
                        popupModel.SetPopupActive(true, PopupMessageButtonLayout.OneButton);
                    }
                }
                else
                {
                    popupModel.titleKey = "POPUP_AUDIORECORDER_RECORD_PERMISSION_DENIED_TITLE";
                    popupModel.explanationKey = "POPUP_AUDIORECORDER_RECORD_PERMISSION_DENIED_TEXT";
                    popupModel.confirmKey = "POPUP_DEFAULT_CONFIRMATION_TEXT";
                    popupModel.SetPopupActive(true, PopupMessageButtonLayout.OneButton);
                }
            }
            else
            {
                audioRecorder.StopRecording();
                isRecording = false;
            }
            // OnRecordingChanged fires on every call, including calls that only showed a popup and
            // left isRecording unchanged.
            if (OnRecordingChanged != null)
            {
                OnRecordingChanged();
            }
        }

        public void OverwriteConfirmed()
        {
            popupModel.ConfirmPopup -= OverwriteConfirmed;
            audioController.Stop();
            loadModule.DeleteClip();
            // Clearing the flag makes the re-entrant ToggleRecording take the start branch, where
            // permission, clip and microphone are checked again.
            isRecording = false;

            ToggleRecording();
        }

        public Boolean IsRecording()
        {
            return isRecording;
        }

        public void TogglePlay()
        {
            if (!IsPlaying())
            {
                if (soundModel.IsSpeakerSoundOn())
                {
                    // Take over the speaker clip
                    speechModel.StopSpeaker();
                }

                // Playing does not check HasAudioRecord first; the controller decides what happens
                // without a clip.
                audioController.Play();
                if (OnPlayingChanged != null)
                {
                    OnPlayingChanged();
                }

            }
            else
            {
                audioController.Stop();
                if (OnPlayingChanged != null)
                {
                    OnPlayingChanged();
                }

            }
        }

        public Boolean IsPlaying()
        {
            return audioController.IsPlaying();
        }

        public Boolean HasAudioRecord()
        {
            // Unity null check: with no controller assigned, there is no record.
            if (audioController)
            {
                return audioController.HasClip();
            }

            return false;
        }

        public void DeleteAudioRecord()
        {
            audioController.Stop();
            loadModule.DeleteClip();
            // Also removes this scene's PlayerPrefs entry, whose key is uniqueSceneID + "/" +
            // sceneName; for example, ID "ab12" and scene "Intro" give the key "ab12/Intro".
            TBScene scene = audioRecorder.sceneCoordinator.currentTBScene;
            PlayerPrefs.DeleteKey(scene.uniqueSceneID + "/" + scene.sceneName);
            if (OnDeleteAudio != null)
            {
                OnDeleteAudio();
            }
        }
    }
}
