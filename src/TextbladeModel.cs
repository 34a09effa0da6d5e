/*
 * Holds the open and moving state of the textblade and its per-scene config, and signals changes
 * to listeners. ToggleTextblade flips the open state and marks the blade as moving until
 * TextbladeMovementFinished is called. PrepareTextblade takes the current scene's BladeConfig and
 * enables or disables the blade. When the user wanted it open but it is closed, the opening is
 * deferred to Update until the frame rate allows.
 */
using UnityEngine;
using System;

namespace WelreNia
{
    public class TextbladeModel : TBBase
    {
        public TextbladeConfig config;
        
        
        public Action<bool> OnTextbladeOpened;
        public Action<bool> OnTextbladeEnabled;
        public Action OnTextbladeMovingFinished; // event for when textblade movement is finished
        public Action OnUpdateTextblade; // event for when textblade requires change
       

        [SerializeField]
        private bool isTextbladeOpen;

        [SerializeField]
        private bool isTextbladeMoving;

        // userInput to controll when the blade should open up
        public bool isUserTextbladeOpen;

        public TBSceneCoordinator SceneCoordinator;

        private bool waitForBetterPerformance;
        private int startFrameSceneChange;

        public void UserToggleTextblade()
        {
            // Records the state the user asks for, the opposite of the current one, so
            // PrepareTextblade can reopen the blade on later scenes.
            isUserTextbladeOpen = !isTextbladeOpen;
            ToggleTextblade();
        }

        public void ToggleTextblade()
        {
            isTextbladeOpen = !isTextbladeOpen;
            isTextbladeMoving = true;
            OnTextbladeOpened?.Invoke(isTextbladeOpen);
        }
        public void TextbladeMovementFinished()
        {
            isTextbladeMoving = false;
            OnTextbladeMovingFinished?.Invoke();
        }

        public void PrepareTextblade()
        {
            // Without a scene or config the blade is disabled, and config keeps its previous
            // value.
            if(SceneCoordinator.currentTBScene != null && SceneCoordinator.currentTBScene.BladeConfig)
            {
                EnableTextBlade(true);
                config = SceneCoordinator.currentTBScene.BladeConfig;
                OnUpdateTextblade?.Invoke();
                if (isUserTextbladeOpen && ! isTextbladeOpen)
                {
                    startFrameSceneChange = Time.frameCount;
                    waitForBetterPerformance = true;
                }
            }
            else
            {
                EnableTextBlade(false);
            }
        }

        // delays opening the textblade automatically, if the framerate is too low
        private void Update()
        {
            if (waitForBetterPerformance)
            {
                // Fires above 30 fps, or after 10 frames at most. Waiting is started only while
                // the blade is closed.
                if (1.0f / Time.deltaTime > 30.0f || Time.frameCount > (startFrameSceneChange + 10))
                {
                    waitForBetterPerformance = false;
                    ToggleTextblade();
                }
            }
        }

        // returns if the blade is in open state (does not correlate with moving)
        public bool IsTextbladeOpen()
        {
            return isTextbladeOpen;
        }
        public bool IsTextbladeMoving()
        {
            return isTextbladeMoving;
        }

        public void EnableTextBlade(bool enabled)
        {
            OnTextbladeEnabled?.Invoke(enabled);
        }
    }
}
