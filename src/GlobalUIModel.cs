/*
 * Holds the global UI state for landscape layout and invisibility, and announces its changes.
 * Orientation changes raise a parameterless event. Fades raise OnUIFading with true meaning
 * invisible, so FadeUIIn sends false and FadeUIOut sends true. The UI changer events carry true
 * for activation and false for deactivation. FinishedMainMenuMoving forwards to the scene
 * coordinator's UIFaded when a coordinator is set.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace WelreNia
{
    public class GlobalUIModel : TBBase
    {
        public Action<Boolean> OnUIFading;
        public Action<Boolean> OnUIChangerActivated;
        public Action OnUIOrientationChanged;

        /// <summary> 
        /// Don't assign this in the editor
        /// </summary>
        [Header("Don't assign this in the editor")]
        public TBSceneCoordinator sceneCoordinator;

        private Boolean landscapeUIActive;
        private Boolean isUIInvisible;

        public void ActivateOrientationUI(Boolean landscape)
        {
            landscapeUIActive = landscape;
            if (OnUIOrientationChanged != null)
            {
                OnUIOrientationChanged();
            }
        }

        public Boolean IsLandscapeUIActive()
        {
            return landscapeUIActive;
        }

        public void FadeUIIn()
        {
            isUIInvisible = false;
            if (OnUIFading != null)
            {
                OnUIFading(isUIInvisible);
            }
        }

        public void FadeUIOut()
        {
            isUIInvisible = true;
            if (OnUIFading != null)
            {
                OnUIFading(isUIInvisible);
            }
        }

        public void FinishedMainMenuMoving()
        {
            // Unity null check; the coordinator is not assigned in the editor, so this call does
            // nothing until it is set at runtime.
            if (sceneCoordinator)
            {
                sceneCoordinator.UIFaded();
            }
        }

        public void ActivateUIChanger()
        {
            if (OnUIChangerActivated != null)
            {
                OnUIChangerActivated(true);
            }
        }

        public void DeactivateUIChanger()
        {
            if (OnUIChangerActivated != null)
            {
                OnUIChangerActivated(false);
            }
        }
    }
}
