/*
 * Drives a device simulator from editor context menus and UI. It toggles debug overlays for click
 * areas, physics shapes and the AR target, switches simulated devices through a state machine, and
 * rescales the window. Before a device switch or zoom, the static arWasActive and lastScene record
 * the AR state and scene number; because they are static, they outlive the scene reload that Zoom
 * performs. Zoom stores its factor in PlayerPrefs under "ResizeFactor", and GetCurrentZoom reads
 * it back with 1 as the default.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace WelreNia
{
    public class SimulatorViewModel : TBBase
    {
        public static bool arWasActive = false;
        public static int lastScene = -1;

        public Action<int> OnZoomChanged;
        public Action<bool> OnMenusClickable;

        public Action OnDeviceChanged;
        public TBSceneCoordinator sceneCoordinator;
        public ARViewerCoordinator viewerCoordinator;
        public TiltPhysics tilt;
        public GameObject physicCamera;

        public StateMachine deviceStateMachine;
        public SimulatedDeviceState defaultState;
        public ARModel arModel;
        public TBSceneModel sceneModel;

        [SerializeField]
        private bool showClickAreas = false;
        [SerializeField]
        private bool showPhysicShapes = false;
        [SerializeField]
        private bool showARTarget = true;

        [ContextMenu("Reset ARCamera")]
        public void ResetARCamera()
        {
            viewerCoordinator.Reset();
        }
        [ContextMenu("Reset Tilt")]
        public void ResetTilt()
        {
            tilt.Reset();
        }

        public bool IsClickAreaShown()
        {
            return showClickAreas;
        }
        public bool IsPhysicShapeShown()
        {
            return showPhysicShapes;
        }
        public bool IsARTargetShown()
        {
            return showARTarget;
        }

        [ContextMenu("Show Click Areas")]
        private void ShowClicks()
        {
            ShowClickArea(true);
        }

        /// <summary>
        /// The flag is kept even when there is no current scene or click visualiser; in that case
        /// only the overlay call is skipped.
        /// </summary>
        public void ShowClickArea(bool show)
        {
            showClickAreas = show;
            if (sceneCoordinator.currentTBScene != null && sceneCoordinator.currentTBScene.clickVisualizar) { sceneCoordinator.currentTBScene.clickVisualizar.ShowClickAreas(show); };
        }

        public void ShowPhysicShapes(bool show)
        {
            showPhysicShapes = show;
            physicCamera.SetActive(show);
        }

        public void ShowARTarget(bool show)
        {
            showARTarget = show;
            if (sceneCoordinator.currentTBScene != null && sceneCoordinator.currentTBScene.arBackgroundTexture != null) { sceneCoordinator.currentTBScene.arBackgroundTexture.gameObject.SetActive(show); };
        }

        public void ShowInstructions()
        {
        }

        /// <summary>
        /// Captures the AR state and scene before switching, then reports a zoom of 1 through
        /// OnZoomChanged.
        /// </summary>
        public void ChangeDevice(string deviceName)
        {
            arWasActive = arModel.IsARActive();
            lastScene = sceneModel.CurrentSceneNumber();

            deviceStateMachine.ChangeState(deviceName);

            OnZoomChanged?.Invoke(1);
        }

        /// <summary>
        /// Compares by stateName. Returns false when the machine still has no current state after
        /// EnsureInitialized.
        /// </summary>
        public bool IsDevice(string deviceName)
        {
            deviceStateMachine.EnsureInitialized();
            if (deviceStateMachine.CurrentState != null)
            {
                return deviceStateMachine.CurrentState.stateName == deviceName;
            }
            return false;
        }
        /// <summary>
        /// Reads the platform from the SimulatedDeviceState component on the current state. Returns
        /// false when there is no current state.
        /// </summary>
        public bool IsRunning(RuntimePlatform platform)
        {
            if (deviceStateMachine.CurrentState != null)
            {
                SimulatedDeviceState state = deviceStateMachine.CurrentState.GetComponent<SimulatedDeviceState>();
                return state.platform == platform;
            }
            return false;
        }
        public float GetCurrentZoom()
        {
            return PlayerPrefs.GetFloat("ResizeFactor", 1.0f);
        }

        /// <summary>
        /// Falls back to defaultState when no state is current. Only in the simulator is the
        /// resolution changed: the device pixel size is multiplied by factor and truncated, so 1080
        /// × 1920 at 0.5 gives 540 × 960. The active scene is then reloaded.
        /// </summary>
        public void Zoom(float factor)
        {
            arWasActive = arModel.IsARActive();
            lastScene = sceneModel.CurrentSceneNumber();

            PlayerPrefs.SetFloat("ResizeFactor", factor);
            State currentState = deviceStateMachine.CurrentState;
            if (currentState == null)
            {
                currentState = defaultState;
            }
            if (ReaderUtils.IsTCSimulator())
            {
                SimulatedDeviceState state = currentState.GetComponent<SimulatedDeviceState>();
                int newWidth = (int)(state.DevicePixelWidth() * factor);
                int newHeight = (int)(state.DevicePixelHeight() * factor);
                Screen.SetResolution(newWidth, newHeight, false);
                SceneManager.LoadScene(SceneManager.GetActiveScene().name);
            }
        }

        public void MakeAllMenusClickable(bool clickable)
        {
            OnMenusClickable?.Invoke(clickable);
        }
    }
}
