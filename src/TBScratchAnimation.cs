/*
 * Drives a ScratchHelper from this animation's playback. Init registers the animation with the
 * helper. Playing pushes the three settings, clears earlier scratching and turns scratching on.
 * Stopping clears it and turns it off, and pausing only toggles scratching.
 */
using UnityEngine;

namespace WelreNia
{
    public class TBScratchAnimation : TBBaseAnimation
    {
        #region Properties

        /// <summary>
        /// The helper keeps a list of animations, so several can share it; whichever plays last
        /// sets the helper's brush and completion values.
        /// </summary>
        public ScratchHelper scratchHelper;

        public float brushPercent = 10f;
        public float completeUnit = 60f;
        public bool ignoreTouchesAfterCompleted = true;
        #endregion

        protected override void Init()
        {
            base.Init();

            // The Contains check keeps a repeated Init from registering the same animation twice.
            if (!scratchHelper.scratchAnimations.Contains(this))
                scratchHelper.scratchAnimations.Add(this);
        }

        public override void OnPlay()
        {
            base.OnPlay();

            scratchHelper.brushPercent = brushPercent;
            scratchHelper.completeUnit = completeUnit;
            // The settings are pushed to the helper and its progress is cleared on every play.
            scratchHelper.ResetScratchedPixels();
            scratchHelper.ignoreTouchesAfterCompleted = ignoreTouchesAfterCompleted;

            scratchHelper.ActivateScratching(true);
        }

        public override void OnStop()
        {
            base.OnStop();
            scratchHelper.ResetScratchedPixels();
            scratchHelper.ActivateScratching(false);
        }

        public override void OnPause(bool paused)
        {
            base.OnPause(paused);

            // Pausing leaves the scratched pixels as they are, so resuming continues where the
            // scratching stopped.
            if (paused)
                scratchHelper.ActivateScratching(false);
            else
                scratchHelper.ActivateScratching(true);
        }
    }
}
