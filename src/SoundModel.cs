/*
 * Keeps on/off flags for background and speaker sound. It applies them by muting the "Background"
 * and "Speaker" audio slots and then raising the matching event. Toggle methods flip the flag
 * before applying it, while Restore methods reapply the stored flag unchanged.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace WelreNia
{
    public class SoundModel : TBBase
    {
        public Action<bool> OnBackgroundChanged;
        public Action<bool> OnSpeakerChanged;

        public SpeechModel speechModel;
        public AudioRecorderModel recorderModel;

        [SerializeField]
        private bool backgroundSound = true;

        [SerializeField]
        private bool speakerSound = true;
        public bool IsBackgroundSoundOn()
        {
            return backgroundSound;
        }

        public void ToggleBackgroundSound()
        {
            backgroundSound = !backgroundSound;
            SetBackgroundSoundState();
        }

        private void SetBackgroundSoundState()
        {
            AudioSlot backgroundSlot = Singleton<AudioSlotManager>.Instance.GetAudioSlot("Background");
            // A missing slot only skips the mute; listeners are still told the state.
            if (backgroundSlot)
            {
                backgroundSlot.SetMute(!backgroundSound);
            }
            OnBackgroundChanged?.Invoke(backgroundSound);
        }

        public void RestoreBackgroundSound()
        {
            SetBackgroundSoundState();
        }

        public bool IsSpeakerSoundOn()
        {
            return speakerSound;
        }

        public void ToggleSpeakerSound()
        {
            speakerSound = !speakerSound;
            SetSpeakerSoundState();
        }

        private void SetSpeakerSoundState()
        {
            AudioSlot speakerSlot = Singleton<AudioSlotManager>.Instance.GetAudioSlot("Speaker");

            if (speakerSlot)
            {
                speakerSlot.SetMute(!speakerSound);
            }
            OnSpeakerChanged?.Invoke(speakerSound);

            // Speech is paused or resumed only when the recorder is not playing, so toggling the
            // speaker during recorder playback does not pause or restart speech.
            if (!recorderModel.IsPlaying())
            {
                speechModel.PauseSpeaker(!speakerSound);
            }
        }

        public void RestoreSpeakerSound() 
        { 
            SetSpeakerSoundState(); 
        }

    }

}
