/*
 * Fades an AudioSourceController's volume linearly toward a target over a given time, measured
 * with the named time slot's delta. Fade sets a per-second rate and starts playback, and Update
 * applies the rate only while the controller plays. A fade ends at the target, at 0 or at 1, and
 * reaching 0 also stops the sound.
 */
using UnityEngine;

namespace WelreNia
{
    public class AudioFadeModule : TBBase
    {
        public string timeSlotName = "Default";

        private AudioSourceController controller;
        private float volumeDelta = 0f;
        private float fadeTarget = 0f;

        private TimeSlot timeSlot;

        protected override void Init()
        {
            base.Init();
            controller = GetComponent<AudioSourceController>();
            volumeDelta = 0f;

            timeSlot = controller.GetTimeSlot(timeSlotName);
        }
        
        /// <summary>
        /// Example: volume 1, target 0 and time 2 give volumeDelta -0.5 per second. With a 0.1 s
        /// delta, each frame lowers the volume by 0.05, so it reaches 0 after 2 seconds. A time of
        /// zero is refused because it would divide by zero.
        /// </summary>
        public void Fade(float time, float targetVolume)
        {
            if(time == 0)
            {
                Debug.LogWarning("Fade of 0 Seconds is not allowed");
                return;
            }

            volumeDelta = (targetVolume - controller.GetVolume()) / time;
            fadeTarget = targetVolume;

            // Playback is started because Update fades only while the controller plays, so a
            // fade-in from silence would otherwise never advance.
            controller.Play(false);
        }

        public bool isFading()
        {
            return volumeDelta != 0;
        }

        void Fading()
        {
            if (volumeDelta != 0)
            {
                controller.SetVolume(controller.GetVolume() + (volumeDelta * timeSlot.deltaTime));

                float currentVolume = controller.GetVolume();
                // The fade ends when the volume reaches the target or either bound.
                if ((volumeDelta > 0 && currentVolume >= fadeTarget) || (volumeDelta < 0 && currentVolume <= fadeTarget))
                {
                    // Snapping to fadeTarget removes the overshoot left by the last step.
                    controller.SetVolume(fadeTarget);
                    currentVolume = controller.GetVolume();
                    volumeDelta = 0;
                }
                if (currentVolume <= 0)
                {
                    volumeDelta = 0;
                }
                if (currentVolume >= 1)
                {
                    volumeDelta = 0;
                }
                // Reaching silence stops the source, whether 0 was the target or just the lower
                // bound.
                if (currentVolume <= 0)
                {
                    controller.Stop(false);
                }
            }
        }

        private void Update()
        {
            if (!controller)
                return;

            if (controller.IsPlaying())
            {
                Fading();
            }
        }
    }
}
