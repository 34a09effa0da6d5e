using UnityEngine;

namespace WelreNia
{
    /// <summary>	A swipe input. </summary>
    public class SwipeInput : TBBase
    {
        /// <summary>	The book model. </summary>
        public BookModel bookModel;

        /// <summary>	The scene model. </summary>
        public TBSceneModel sceneModel;

        /// <summary>	The recorder model. </summary>
        public AudioRecorderModel recorderModel;

        /// <summary>	The navbar model. </summary>
        public NavbarModel navbarModel;

        /// <summary>	The games model. </summary>
        public GamesModel gamesModel;

        /// <summary>	True to dragging. </summary>
        public static bool dragging = false;

        /// <summary>	Executes the swipe action. </summary>
        /// <param name="gesture">	The gesture. </param>
        private void OnSwipe(SwipeGesture gesture)
        {
            // On desktop and in the editor, swipes are ignored unless running under the simulator.
            if (ReaderUtils.IsStandaloneOrEditor() && !ReaderUtils.IsTCSimulator())
            {
                return;
            }
            
            // Swiping left goes to the next page and swiping right to the previous one. This
            // happens only when the book allows it, nothing is blocking, and no drag has been
            // flagged.
            if (ReaderUtils.IsSingleApp() && bookModel.allowSwiping && CheckExternalCondition() && !dragging)
            {
                if (gesture.Direction == FingerGestures.SwipeDirection.Left)
                {
                    sceneModel.LoadNextScene();
                }
                if (gesture.Direction == FingerGestures.SwipeDirection.Right)
                {
                    sceneModel.LoadPreviousScene();
                }
            }
        }

        /// <summary>	Check if other factor allow for swiping. </summary>
        /// <remarks>	2016-04-26. </remarks>
        /// <returns>	True if external condition is allowed, false if not. </returns>
        bool CheckExternalCondition()
        {
            // Swiping is blocked while recording, while scene interaction is locked, while a game
            // is running, or while any navbar menu is open.
            if (recorderModel.IsRecorderActive())
            {
                return false;
            }
            if (!sceneModel.IsInteractionAllowed())
            {
                return false;
            }
            if (gamesModel.IsGameInProgress())
            {
                return false;
            }
            if (navbarModel.IsAnyMenuOpen())
            {
                return false;
            }

            return true;
        }

        private void Update()
        {
            // The dragging flag is reset at the start of every click or single touch. Other code
            // is expected to set it during a gesture so the swipe is suppressed.
            if (ReaderUtils.IsStandaloneOrEditor())
            {
                if (Input.GetMouseButtonDown(0))
                {
                    dragging = false;
                }
            }
            else if (Input.touchCount == 1)
            {
                if (Input.GetTouch(0).phase == TouchPhase.Began)
                {
                    dragging = false;
                }
            }
        }
    }

}
