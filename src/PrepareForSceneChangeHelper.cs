/*
 * Raises OnSceneIsReadyForChange once the textblade and every navbar menu are closed and still.
 * PrepareScene closes whatever is open and raises the event at once only if nothing was open or
 * moving. Otherwise the two finished-moving handlers raise it when their panel stops and the other
 * one is idle. Init must run before those model events fire, because it subscribes the handlers.
 */
using UnityEngine;
namespace WelreNia
{
    public class PrepareForSceneChangeHelper : TBBase
    {
        public System.Action OnSceneIsReadyForChange;

        [Header("Models")]
        public NavbarModel navbarModel;
        public TextbladeModel textbladeModel;


        protected override void Init()
        {
            base.Init();


            textbladeModel.OnTextbladeMovingFinished += TextbladeFinishedMoving;
            navbarModel.OnMainMenuMovingFinished += MainMenuFinishedMoving;

        }

        public void PrepareScene()
        {
            bool canChange = true;

            // A moving textblade is not toggled, only waited for; toggling an open one starts a
            // move whose end reaches TextbladeFinishedMoving.
            if (textbladeModel.IsTextbladeOpen() || textbladeModel.IsTextbladeMoving())
            {
                canChange = false;
                if (textbladeModel.IsTextbladeOpen())
                {
                    textbladeModel.ToggleTextblade();
                }
            }
            if (navbarModel.IsAnyMenuOpen() || navbarModel.IsAnyMenuMoving())
            {
                canChange = false;
                navbarModel.CloseAllMenu();
            }
            Debug.Log("Can loading start? " +  canChange);
            if (canChange)
            {
                if (OnSceneIsReadyForChange != null)
                {
                    OnSceneIsReadyForChange();
                }
            }
        }


        /// <summary>
        /// Subscribed for the component's lifetime, so it raises the event after any textblade move
        /// that ends while the menus are idle, not only after PrepareScene.
        /// </summary>
        private void TextbladeFinishedMoving()
        {
            if (!navbarModel.IsAnyMenuOpen() && !navbarModel.IsAnyMenuMoving())
            {
                if (OnSceneIsReadyForChange != null)
                {
                    OnSceneIsReadyForChange();
                }
            }
        }

        private void MainMenuFinishedMoving()
        {
            if (!textbladeModel.IsTextbladeOpen() && !textbladeModel.IsTextbladeMoving())
            {
                if (OnSceneIsReadyForChange != null)
                {
                    OnSceneIsReadyForChange();
                }
            }
        }
    }
}
