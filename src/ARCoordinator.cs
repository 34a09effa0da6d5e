/*
 * Starts and stops the Vuforia-based AR mode and moves the app between it and the normal scene
 * view. StartAR hides the normal scene, locks orientation and shows a visual blocker. It then
 * either triggers first initialization through InitializeAR or, when Vuforia is already set up,
 * restarts the object tracker directly. Vuforia calls back into OnVuforiaInitialization, which
 * loads and activates the dataset and marks AR active; OnARStarted and VideoBackgroundChanged each
 * run once per start to finish the camera setup and remove the blocker. StopAR and Deinitialize
 * undo this, and the arStarted and vuforiaInitialized flags decide which path the next StartAR
 * takes.
 */
using System;
using UnityEngine;
using Vuforia;

namespace WelreNia
{
    public class ARCoordinator : TBBase
    {
        // AR
        public Camera ARCamera;
        /// <summary>
        /// Toggled off so Vuforia reloads the dataset and on again to run AR; Update also forces it
        /// off while the vuforia component is disabled.
        /// </summary>
        public GameObject ARLogic;        
        /// <summary>
        /// Shown while AR starts or stops; hidden once the video background texture changes, on an
        /// init error, or on an unsupported device.
        /// </summary>
        public GameObject VisualBlocker;
        public MeshRenderer videoRenderer;

        //Manual Connection becaus ARCoordinator is not a child of MireVio
        public TBSceneCoordinator SceneCoordinator;

        //AppLoadingScreens
        public GameObject landscapeAppLoadingScreen;
        public GameObject portraitAppLoadingScreen;

        public GameObject CameraPermissionController;
        /// <summary>
        /// Filled in Init from children, inactive ones included, when not assigned in the
        /// inspector; Update re-enables it.
        /// </summary>
        public MonoBehaviour vuforia;

        [Header("Models")]
        public ARModel arModel;
        public TBSceneModel sceneModel;
        public PopupMessageModel popupModel;
        public GlobalUIModel globalModel;
        public TextbladeModel bladeModel;

        /// <summary>
        /// Set true only after the dataset has loaded and been activated. Deinitialize clears it
        /// but StopAR does not, so a stop followed by a start reuses the loaded dataset.
        /// </summary>
        private bool vuforiaInitialized = false;
        /// <summary>
        /// Guards StartAR and StopAR against running twice in a row.
        /// </summary>
        private bool arStarted = false;
        private DataSet dataSet = null;
        public string RuntimeDataSetName = "ar";
        /// <summary>
        /// Base path for the dataset files, stored by StartAR before initialization reads it.
        /// </summary>
        private string pathToCymevex = String.Empty;

        protected override void Init()
        {
            base.Init();

            if (vuforia == null)
                vuforia = GetComponentInChildren<VuforiaBehaviour>(true);
            
            // Registered here and removed in OnDestroy so Vuforia does not call into a destroyed
            // object.
            VuforiaARController.Instance.RegisterVuforiaInitializedCallback(OnVuforiaInitialization);
            VuforiaRuntime.Instance.RegisterVuforiaInitErrorCallback(OnVuforiaInitializationError);

        }

        private void OnDestroy()
        {
            VuforiaARController.Instance.UnregisterVuforiaInitializedCallback(OnVuforiaInitialization);
            VuforiaRuntime.Instance.UnregisterVuforiaInitErrorCallback(OnVuforiaInitializationError);
        }

        public void OnVuforiaInitialization()
        {
            // The tracker is stopped while the dataset loads and started again once it is active.
            var tracker = TrackerManager.Instance.GetTracker<ObjectTracker>();
            if (tracker != null)
                tracker.Stop();
            else
                Debug.LogWarning("There were no imageTrackers so far");
            
            if (Application.platform == RuntimePlatform.Android)
            {
                // For a single app the .xml and .dat files are copied into persistent data and the
                // copied .xml path is loaded; a Vuforia dataset needs its .dat next to the .xml,
                // so both are copied.
                if (ReaderUtils.IsSingleApp())
                {
                    bool newFile = false;
                    //xml
                    string source = pathToCymevex + "ar/" + RuntimeDataSetName + ".xml";
                    var path1 = Singleton<AssetLoader>.Instance.CopyToPersistenData(source, "ar", RuntimeDataSetName + ".xml", out newFile);

                    //dat file
                    string source2 = pathToCymevex + "ar/" + RuntimeDataSetName + ".dat";
                    Singleton<AssetLoader>.Instance.CopyToPersistenData(source2, "ar", RuntimeDataSetName + ".dat", out newFile);

                    dataSet = DataSetHelper.LoadDataSet(path1, VuforiaUnity.StorageType.STORAGE_ABSOLUTE);
                }
                else
                {
                    dataSet = DataSetHelper.LoadDataSet(pathToCymevex + "ar/" + RuntimeDataSetName + ".xml", VuforiaUnity.StorageType.STORAGE_ABSOLUTE);
                }
            }
            else
            {
                // Off Android a slash is inserted between pathToCymevex and "ar/", while the
                // Android paths append "ar/" directly.
                dataSet = DataSetHelper.LoadDataSet(pathToCymevex +"/ar/" + RuntimeDataSetName + ".xml", VuforiaUnity.StorageType.STORAGE_ABSOLUTE);
            }

            // A failed load returns before vuforiaInitialized is set, so AR is not marked active
            // and the tracker stays stopped.
            if (dataSet == null)
            {
                Debug.LogError("Dataset was null");
                return ;
            }

            // Targets are parented under this transform before activation so their handlers can
            // find an ARSceneCoordinator on this object or its parents.
            DataSetHelper.PrepareImageTargets(dataSet, transform);

            DataSetHelper.ActivateDataSet(dataSet);

            if (tracker != null)
                tracker.Start();
            else
                Debug.LogWarning("There were no imageTracker");

            vuforiaInitialized = true;
            ContinueStartProcessAfterVuforiaInit();

        }

        /// <summary>
        /// Any init error hides both loading screens and the blocker, shows a one-button popup
        /// containing the configured license key, and logs the error.
        /// </summary>
        public void OnVuforiaInitializationError(VuforiaUnity.InitError error)
        {
            landscapeAppLoadingScreen.SetActive(false);
            portraitAppLoadingScreen.SetActive(false);
            VisualBlocker.SetActive(false);

            popupModel.titleKey = "Initialization Failed";
            popupModel.explanationKey = "The app retrieved a wrong License key. Retrieved License key:\n" + VuforiaConfiguration.Instance.Vuforia.LicenseKey;
            popupModel.confirmKey = "POPUP_DEFAULT_CONFIRMATION_TEXT";
            popupModel.SetPopupActive(true, PopupMessageButtonLayout.OneButton);

            Debug.LogError("Initerror: " + error);
        }

        /// <summary>
        /// On resume on mobile or in the editor, AR that the model still reports active is
        /// initialized again; InitializeAR returns at once if Vuforia is already initialized.
        /// </summary>
        private void OnApplicationPause(bool pause)
        {
            if (ReaderUtils.IsMobileAndEditor())
            {
                if (!pause && arModel != null)
                {
                    if (arModel.IsARActive())
                    {
                        InitializeAR();
                    }
                }
            }
        }

        /// <summary>
        /// Unlike StopAR this does not restore the normal scene, but it clears vuforiaInitialized
        /// so the next StartAR goes through InitializeAR again.
        /// </summary>
        public void Deinitialize()
        {
            VisualBlocker.SetActive(true);

            arStarted = false;

            var tracker = TrackerManager.Instance.GetTracker<ObjectTracker>();
            if (tracker != null)
                tracker.Stop();

            ARLogic.SetActive(false);
            arModel.SetARActive(false);
            vuforiaInitialized = false;
        }

        private void InitializeAR()
        {
            if (vuforiaInitialized)
                return;

            Debug.Log("Activating Logic");
            // Placeholder key; in a single app ARLogic stays off while the model's key still
            // equals it, so AR does not start without a key.
            string licenseKey = "Error 42";

            if (ReaderUtils.IsSingleApp())
            {
                licenseKey = arModel.licenseKey;
                VuforiaConfiguration.Instance.Vuforia.LicenseKey = licenseKey;
                if (licenseKey != "Error 42")
                    ARLogic.SetActive(true);
            }
            else
            {
                // Outside a single app the license key already in the Vuforia configuration is
                // kept.
                ARLogic.SetActive(true);
            }
        }

        /// <summary>
        /// Returns false and shows the unsupported-device popup when AR is not supported; StartAR
        /// then skips InitializeAR.
        /// </summary>
        private bool CheckUnsupportedDevices()
        {
            bool support = ReaderUtils.IsDeviceARSupported();
            if (!support)
            {
                landscapeAppLoadingScreen.SetActive(false);
                portraitAppLoadingScreen.SetActive(false);
                VisualBlocker.SetActive(false);

                popupModel.titleKey = "POPUP_UNSUPPORTED_AR_TITLE";
                popupModel.explanationKey = "POPUP_UNSUPPORTED_AR_TEXT";
                popupModel.confirmKey = "POPUP_DEFAULT_CONFIRMATION_TEXT";
                popupModel.SetPopupActive(true, PopupMessageButtonLayout.OneButton);
            }

            return support;
        }

        public void FreezeAR(bool freeze)
        {
            // Acts only on mobile or in the editor while AR is active; the else belongs to the
            // inner if and picks start or stop by freeze.
            if (ReaderUtils.IsMobileAndEditor() && arModel.IsARActive())
                if (!freeze)
                {
                    // The model's frozen flag changes only when the camera start or stop succeeds,
                    // so it follows the real camera state.
                    if (CameraDevice.Instance.Start())
                    {
                        arModel.SetCameraFrozen(false);
                    }
                }
                else
                {
                    if (CameraDevice.Instance.Stop()) //unstable with capture of quickly flipping pages!
                    {
                        arModel.SetCameraFrozen(true);
                    }
                }
        }

        void OnARStarted()
        {
            // Requesting trigger-auto focus tells whether the device supports focusing; that
            // result goes to the model before switching to continuous autofocus.
            arModel.SetFocusSupported(CameraDevice.Instance.SetFocusMode(CameraDevice.FocusMode.FOCUS_MODE_TRIGGERAUTO));
            CameraDevice.Instance.SetFocusMode(CameraDevice.FocusMode.FOCUS_MODE_CONTINUOUSAUTO);

            videoRenderer.enabled = true;

            // Registered by each StartAR and removed here, so the handler runs once per start.
            VuforiaARController.Instance.UnregisterVuforiaStartedCallback(OnARStarted);

            MireVio.Instance.BookLoadingFinished(0);
        }

        public void VideoBackgroundChanged()
        {
            // Same one-shot pattern: the blocker raised in StartAR is cleared by the first
            // background texture change.
            VuforiaARController.Instance.UnregisterBackgroundTextureChangedCallback(VideoBackgroundChanged);
            VisualBlocker.SetActive(false);
        }

        public void StartAR(string pathToCymevex)
        {
            bool connected = Application.internetReachability != NetworkReachability.NotReachable;

            if (VuforiaConfiguration.Instance.Vuforia.DelayedInitialization && !VuforiaRuntime.Instance.HasInitialized)
            {
                VuforiaRuntime.Instance.InitVuforia();
            }

            // Path and permission controller are updated even when AR is already started and the
            // call returns early.
            this.pathToCymevex = pathToCymevex;

            CameraPermissionController.SetActive(true);

            if (arStarted)
                return;

            arStarted = true;

            sceneModel.SetSceneButtonState(SceneButtonState.Disabled);

            // On an unsupported device the normal scene is still unloaded and orientation locked;
            // only InitializeAR is skipped.
            bool success = CheckUnsupportedDevices(); //if not supported logic will not be init ever

            SceneCoordinator.regionCamera.gameObject.SetActive(false);
            SceneCoordinator.UnloadCurrentScene();
            bladeModel.EnableTextBlade(false);

            arModel.SetCameraFrozen(false);

            ARLogic.SetActive(false); //needed to deactive AR-Logic for Vuforia to re-init DataSet

            OrientationChanger.Instance.LockOrientation(true);

            VisualBlocker.SetActive(true);
            VuforiaARController.Instance.RegisterVuforiaStartedCallback(OnARStarted);
            VuforiaARController.Instance.RegisterBackgroundTextureChangedCallback(VideoBackgroundChanged);
            // A first start goes through InitializeAR and waits for OnVuforiaInitialization; later
            // starts with Vuforia still initialized reactivate ARLogic and the tracker and mark AR
            // active at once.
            if (!vuforiaInitialized)
            { 
                if (success) //only when supported is true
                {
                    InitializeAR();
                }
            }
            else
            {       
                ARLogic.SetActive(true);
                var tracker = TrackerManager.Instance.GetTracker<ObjectTracker>();
                tracker.Start();
                ContinueStartProcessAfterVuforiaInit();
            }

            if (globalModel)
                globalModel.ActivateUIChanger();
        }

        /// <summary>
        /// Shared ending of both start paths: the model learns AR is active and the AR camera
        /// renders.
        /// </summary>
        private void ContinueStartProcessAfterVuforiaInit()
        {
            arModel.SetARActive(true);
            ARCamera.enabled = true;
        }

        /// <summary>
        /// Reverses StartAR: tracker stopped, AR camera off, the scene at lastNormalSceneNumber
        /// reloaded, region camera shown, orientation unlocked. Vuforia stays initialized.
        /// </summary>
        public void StopAR()
        {
            if (!arStarted)
                return;
            
            arStarted = false;
            
            VisualBlocker.SetActive(true);

            var tracker = TrackerManager.Instance.GetTracker<ObjectTracker>();
            if (tracker != null)
                tracker.Stop();

            ARCamera.enabled = false;
            arModel.SetARActive(false);
            SceneCoordinator.LoadSpecificScene(sceneModel.lastNormalSceneNumber);
            SceneCoordinator.regionCamera.gameObject.SetActive(true);
            arModel.SetCameraFrozen(false);
            OrientationChanger.Instance.LockOrientation(false);

            if (globalModel)
                globalModel.DeactivateUIChanger();
        }

        /// <summary>
        /// Requests trigger-auto focus on demand; OnARStarted had left continuous autofocus on.
        /// </summary>
        public void Focus()
        {
            CameraDevice.Instance.SetFocusMode(CameraDevice.FocusMode.FOCUS_MODE_TRIGGERAUTO);
        }

        void Update()
        {
            // From the first frame on, whenever the vuforia component is disabled, ARLogic is
            // turned off and the component is switched back on.
            if (Time.frameCount >= 1 && vuforia.enabled != true)
            {
                ARLogic.SetActive(false);
                vuforia.enabled = true;
            }
        }
    }
}
