/*
 * Holds the augmented-reality state for the reader and starts or stops AR through a
 * platform-specific coordinator. ToggleAR is the entry point. It prepares the camera recorder and
 * closes an open textblade. It shows a popup when there are no AR scenes, and otherwise either
 * stops AR or asks for camera permission before starting it. The permission answer arrives through
 * a one-shot handler that unsubscribes itself. ActivateAR picks the simulator viewer, a warning on
 * standalone or editor builds, or the device coordinator. The private flags change only through
 * their setters, and the setters for mode, active state and frozen camera raise change events.
 */
using System;
using WelreNia.API;
using UnityEngine;

namespace WelreNia
{

    public class ARModel : TBBase
    {
        public Action<ARMode> OnARModeChanged;
        public Action<Boolean> OnARActivChanged;
        public Action<Boolean> OnCameraFrozenChanged;

        /// <summary>
        /// Number of AR scenes; while it is 0, ToggleAR shows the no-scenes popup instead of
        /// starting or stopping AR.
        /// </summary>
        public int arSceneCount = 0;

        [SerializeField]
        private bool cameraFrozen;
        [SerializeField]
        private bool isARActive;
        [SerializeField]
        private bool isTrackingFound;
        [SerializeField]
        private bool isFocusSupported;
        [SerializeField]
        private ARMode arMode;

        public MireVio reader;
        public ARCoordinator arCoordinator;
        public ARViewerCoordinator viewerCoordinator;
        public CameraRecorder cameraRecorder;
        public PopupMessageModel popupModel;
        public TBSceneModel sceneModel;
        public TextbladeModel textbladeModel;

        [Multiline]
        public string licenseKey = string.Empty;
        public string currentARImage = string.Empty;

        public bool IsARMode(ARMode armode)
        {
            return arMode == armode;
        }

        public void SetARMode(ARMode armode)
        {
            arMode = armode;
            if (OnARModeChanged != null)
            {
                OnARModeChanged(armode);
            }
        }

        public void ToggleAR()
        {
            // The recorder is activated and initialised before any branch, so it is ready even
            // when the call ends in the popup or a stop.
            cameraRecorder.gameObject.SetActive(true);
            cameraRecorder.EnsureInitialized();

            if (textbladeModel.IsTextbladeOpen())
            {
                textbladeModel.ToggleTextblade();
            }

            if (arSceneCount == 0)
            {
                popupModel.titleKey = "POPUP_NO_ARSCENES_TITLE";
                popupModel.explanationKey = "POPUP_NO_ARSCENES_TEXT";
                popupModel.confirmKey = "POPUP_DEFAULT_CONFIRMATION_TEXT";
                popupModel.SetPopupActive(true, PopupMessageButtonLayout.OneButton);

                return;
            }

            // isARActive is changed only by SetARActive, never by ToggleAR or ActivateAR, so this
            // branch reflects whatever that setter last received.
            if (isARActive)
            {
                ActivateAR(false);
            }
            else
            {
                // In the simulator no permission is requested and AR starts directly.
                if (ReaderUtils.IsTCSimulator())
                {
                    ActivateAR(true);
                }
                else
                {
                    // Launch camera after question dialog
                    cameraRecorder.PermissionGranted += CameraPermissionReceived;
                    // The handler is subscribed before the request so that it is already in place
                    // whenever the answer is raised.
                    cameraRecorder.RequestPermission();
                }
            }
        }

        void CameraPermissionReceived(Boolean permissionGranted)
        {
            // Unsubscribing first keeps exactly one pending handler per ToggleAR call; otherwise a
            // later permission answer would run this handler again and restart AR.
            cameraRecorder.PermissionGranted -= CameraPermissionReceived;
            if (permissionGranted)
            {
                ActivateAR(true);
            }
            else
            {
                popupModel.titleKey = "POPUP_CAMERARECORDER_RECORD_PERMISSION_DENIED_TITLE";
                popupModel.explanationKey = "POPUP_CAMERARECORDER_RECORD_PERMISSION_DENIED_TEXT";
                popupModel.confirmKey = "POPUP_DEFAULT_CONFIRMATION_TEXT";
                popupModel.SetPopupActive(true, PopupMessageButtonLayout.OneButton);
            }
        }

        public void ActivateAR(bool activate)
        {
            if (activate)
            {
                // On activation, the current scene is recorded as the last scene before any
                // platform branch, so it is recorded even on standalone builds where AR does not
                // start.
                sceneModel.ForceLastSceneNumber(sceneModel.CurrentSceneNumber());
            }

            if (ReaderUtils.IsTCSimulator())
            {
                // This uses Unity's object truthiness: if no viewer is assigned or it was
                // destroyed, the simulator path does nothing.
                if (viewerCoordinator)
                {
                    if (activate)
                    {
                        viewerCoordinator.StartAR(reader.PathToCymevex);
                    }
                    else
                    {
                        viewerCoordinator.StopAR();
                    }
                }
            }
            else if (ReaderUtils.IsStandaloneOrEditor())
            {
                Debug.LogWarning("AR not supported on this platform");
            }
            else
            {
                if (arCoordinator)
                {
                    if (activate)
                    {
                        // On devices, the current scene number is also saved in PlayerPrefs under
                        // the API's last-page key, and only then does AR start.
                        PlayerPrefs.SetInt(MireVioAPI.lastPagePlayerprefKey, sceneModel.CurrentSceneNumber());
                        arCoordinator.StartAR(reader.PathToCymevex);
                    }
                    else
                    {
                        arCoordinator.StopAR();
                    }
                }
            }
        }

        public Boolean IsARActive()
        {
            return isARActive;
        }

        public void SetARActive(Boolean active)
        {
            isARActive = active;

            if (OnARActivChanged != null)
            {
                OnARActivChanged(isARActive);
            }
        }

        public Boolean IsTrackingFound()
        {
            return isTrackingFound;
        }

        public void SetTrackingFound(Boolean trackingFound)
        {
            isTrackingFound = trackingFound;;
        }

        public Boolean IsCameraFrozen()
        {
            return cameraFrozen;
        }

        public void SetCameraFrozen(Boolean isFrozen)
        {
            cameraFrozen = isFrozen;
            if (OnCameraFrozenChanged != null)
            {
                OnCameraFrozenChanged(cameraFrozen);
            }
        }

        public Boolean IsFocusSupported()
        {
            return isFocusSupported;
        }

        public void SetFocusSupported(Boolean supported)
        {
            isFocusSupported = supported;
        }

        /// <summary>
        /// Forwards to the device AR coordinator; the simulator viewer is not involved in focus or
        /// freeze.
        /// </summary>
        public void TriggerAutoFocus()
        {
            arCoordinator.Focus();
        }

        public void TriggerFreeze(Boolean freeze)
        {
            arCoordinator.FreezeAR(freeze);
        }
    }
}
