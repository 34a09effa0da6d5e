/*
 * Coordinates a page change. SetupSceneChange records direction and animation mode,
 * StartSceneChange marks the change as running, and Update raises OnSceneChangeStarted once the
 * frame rate allows. Screenshots of the current and next scene are taken through screenshotCreator
 * and handed to listeners. SceneChangeFinished ends the process, cleans up the screenshots and
 * raises OnSceneChangeFinished. The started flag blocks a second start until the finish call, and
 * a finish without a start does nothing.
 */
using System;
using UnityEngine;
namespace WelreNia 
{
    public class SceneChangeModel : MonoBehaviour
    {
        public Action OnSceneChangeStarted;
        public Action<Texture> OnCurrentSceneScreenshotCreated;
        public Action<Texture> OnNextSceneScreenshotCreated;
        public Action PreparingForNextUICameraScreenshot;
        public Action OnSceneChangeFinished;
        public ScreenshotCreater screenshotCreator;

        [SerializeField]
        private bool sceneChangeProcessStarted;

        /// <summary>
        /// Set by StartSceneChange and cleared by Update once OnSceneChangeStarted has been raised.
        /// </summary>
        private bool waitForBetterPerformance;
        private int startFrameSceneChange;

        [Header("Dynamic")]
        [SerializeField]
        private bool forward = true;

        [SerializeField]
        private LoadPageAnimationMode localPreviousAnimation = LoadPageAnimationMode.PageFlip;

        [SerializeField]
        private LoadPageAnimationMode localNextAnimation = LoadPageAnimationMode.PageFlip;

        public bool IsForward()
        {
            return forward;
        }

        /// <summary>
        /// Each direction keeps its own mode, so going back reuses the last backward mode even
        /// after forward changes used a different one.
        /// </summary>
        public LoadPageAnimationMode UsedAnimMode()
        {
            if (forward)
            {
                return localNextAnimation;
            }
            else
            {
                return localPreviousAnimation;
            }
        }

        /// <summary>
        /// useUICamera selects TakeGameScreenshot instead of TakeSceneScreenshot. The texture goes
        /// straight to listeners and is not stored here.
        /// </summary>
        public void CreateCurrentSceneScreenshot(bool useUICamera = false)
        {
            if (useUICamera)
            {
                OnCurrentSceneScreenshotCreated?.Invoke(screenshotCreator.TakeGameScreenshot());
            }
            else
            {
                OnCurrentSceneScreenshotCreated?.Invoke(screenshotCreator.TakeSceneScreenshot());
            }
        }

        public void CreateNextSceneScreenshot(bool useUICamera = false)
        {
            if (useUICamera)
            {
                OnNextSceneScreenshotCreated?.Invoke(screenshotCreator.TakeGameScreenshot());
            }
            else
            {
                OnNextSceneScreenshotCreated?.Invoke(screenshotCreator.TakeSceneScreenshot());
            }
        }

        public void SetupSceneChange(bool forward, LoadPageAnimationMode animMode)
        {
            this.forward = forward;
            if (forward)
            {
                localNextAnimation = animMode;
            }
            else
            {
                localPreviousAnimation = animMode;
            }
        }

        public void StartSceneChange()
        {
            if (sceneChangeProcessStarted)
                return;

            sceneChangeProcessStarted = true;
            startFrameSceneChange = Time.frameCount;
            waitForBetterPerformance = true;
        }
        
        // only used delays the pagestart event automatically, if the framerate is too low
        private void Update()
        {
            if (waitForBetterPerformance)
            {
                // Fires when the last frame ran faster than 30 fps, or at the latest on the 11th
                // frame after the start. For example, a deltaTime of 0.05 s is 20 fps, so it keeps
                // waiting until frameCount passes startFrameSceneChange + 10.
                if (1.0f / Time.deltaTime > 30.0f || Time.frameCount > (startFrameSceneChange + 10))
                {
                    waitForBetterPerformance = false;
                    OnSceneChangeStarted?.Invoke();
                }
            }
        }

        public void SceneChangeFinished()
        {
            if (!sceneChangeProcessStarted)
                return;

            sceneChangeProcessStarted = false;
            screenshotCreator.Cleanup();

            OnSceneChangeFinished?.Invoke();
        }
    }
}
