/*
 * Tracks whether a popup message is shown and forwards confirm, cancel and deny presses to
 * callbacks that callers assign for each popup. Reset clears those callbacks and the active flag.
 */
using System;
using UnityEngine;

namespace WelreNia
{
    public class PopupMessageModel : TBBase
    {
        [SerializeField]
        private bool isPopupActive = false;

        public Action<PopupMessageButtonLayout> OnPopupActiveChanged;
        public Action ConfirmPopup;
        public Action CancelPopup;
        public Action DenyPopup;

        public string titleKey = string.Empty;
        public string explanationKey = string.Empty;
        public string confirmKey = string.Empty;

        public string cancelKey = string.Empty;
        public string denyKey = string.Empty;

        public GameObject AppLoadingScreenLandscape;
        public GameObject AppLoadingScreenPortrait;

        public bool IsRecorderActive()
        {
            return isPopupActive;
        }

        /// <summary>
        /// Both loading screens are hidden on every activation request. OnPopupActiveChanged fires
        /// only on a change from inactive to active, so a second activation while the popup is
        /// shown does not raise it again.
        /// </summary>
        public void SetPopupActive(bool active, PopupMessageButtonLayout layout)
        {
            if (active)
            {
                AppLoadingScreenLandscape.SetActive(false);
                AppLoadingScreenPortrait.SetActive(false);
            }
            if (active && !isPopupActive)
            {
                OnPopupActiveChanged?.Invoke(layout);
            }
            isPopupActive = active;
        }
        public void ConfirmAction()
        {
            ConfirmPopup?.Invoke();
        }
        public void CancelAction()
        {
            CancelPopup?.Invoke();

        }
        public void DenyAction()
        {
            DenyPopup?.Invoke();
        }
        /// <summary>
        /// Dropping the handlers keeps a later popup from triggering the previous popup's actions.
        /// No event is raised here.
        /// </summary>
        public void Reset()
        {
            isPopupActive = false;
            ConfirmPopup = null;
            CancelPopup = null;
            DenyPopup = null;
        }
    }
}
