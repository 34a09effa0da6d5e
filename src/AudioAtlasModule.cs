/*
 * Plays a time window of a larger audio clip. While playing and not paused, each frame adds the
 * BookTime slot's delta to a counter. When the counter reaches EndTime minus StartTime, a
 * non-looped controller is stopped, and a raw loop restarts at StartTime plus any overshoot.
 */
using UnityEngine;

namespace WelreNia
{
    public class AudioAtlasModule : TBBase
    {
        public float StartTime;
        public float EndTime;

        private TimeSlot timeSlot;

        private bool isPlaying = false;

        private AudioSourceController controller;

        private float currentTime;
        
        public bool IsPlaying()
        {
            return isPlaying;
        }

        public float GetDuration()
        {
            return EndTime - StartTime;
        }

        protected override void Init()
        {
            base.Init();

            if(controller == null)
            {
                controller = GetComponent<AudioSourceController>();
            }
            // Without an AudioSourceController, timeSlot stays unset, and CheckForEnd does nothing
            // because it tests controller first.
            if (controller)
            {
                timeSlot = controller.GetTimeSlot("BookTime");
            }
            SetStartingValues();
        }

        public void Play()
        {
            isPlaying = true;
            SetStartingValues();
        }

        public void Stop()
        {
            isPlaying = false;
            currentTime = 0;
        }

        void SetStartingValues()
        {
            currentTime = 0f;
        }

        void CheckForEnd()
        {
            EnsureInitialized();

            if (controller && isPlaying && !controller.IsPaused())
            {
                currentTime += timeSlot.deltaTime;

                float duration = GetDuration();
                // Example: StartTime 2 and EndTime 5 give a duration of 3. If the counter reaches
                // 3.1, the overtime is 0.1 and a raw loop resumes at 2.1, so the overshoot is not
                // lost. A looped controller that is not a raw loop only has its counter reset.
                if (currentTime >= duration)
                {
                    float overtime = currentTime - duration;
                    currentTime = 0;

                    if (!controller.IsLooped())
                    {
                        Stop();
                        controller.Stop(false);
                    }
                    else if (controller.IsRawLoop())
                    {
                        controller.Play(overtime + StartTime, true);
                    }
                }
            }
        }

        private void Update()
        {
            CheckForEnd();
        }
    }
}
