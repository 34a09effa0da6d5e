/*
 * Supplies a live camera feed as the texture. LoadTexture reuses a camera that is already playing,
 * or enables the camera recorder and, outside the simulator, waits for its permission event before
 * starting a WebCamTexture. A denial shows a popup instead. After the camera starts, Update waits
 * for the first updated frame, records its real size and then signals onTextureReady.
 */
using UnityEngine;

namespace WelreNia
{
    public class SingleWebTextureLoader : BaseSingleAssetLoader
    {
        public PopupMessageModel popupModel;

        public CameraRecorder cameraRecorder;

        /// <summary>
        /// When true, a front-facing device is chosen; when false, a rear-facing one.
        /// </summary>
        public bool frontLoading;

        /// <summary>
        /// Set from the camera once its first frame has arrived, which is why Update waits for
        /// didUpdateThisFrame before reading the size.
        /// </summary>
        public int actualWidth;
        public int actualHeight;

        private WebCamTexture webTexture;
        private bool cameraWasActivated = false;

        public override UnityEngine.Texture texture
        {
            get { return base.texture; }
        }

        /// <summary>
        /// Flip and rotation come from the camera while a WebCamTexture exists, and fall back to
        /// the base fields otherwise.
        /// </summary>
        public override bool isVerticalFlipped
        {
            get
            {
                if (webTexture != null)
                {
                    return webTexture.videoVerticallyMirrored;
                }

                return base.isVerticalFlipped;
            }
        }

        public override int textureRotation
        {
            get
            {
                if (webTexture != null)
                {
                    return webTexture.videoRotationAngle; 
                }

                return base.textureRotation;
            }
        }

        public override void LoadTexture()
        {     
            // If the camera is already running, ready is signalled at once and no new camera is
            // opened.
            if (webTexture != null && webTexture.isPlaying)
            {
                if(onTextureReady != null)
                {
                    onTextureReady.Invoke();
                }

                return;
            }

            cameraRecorder.gameObject.SetActive(true);

            cameraRecorder.EnsureInitialized();

            if (ReaderUtils.IsTCSimulator())
            {
                ActivateCamera();
            }
            else
            {
                // The handler is subscribed before the request, so an immediate answer is not
                // missed, and it unsubscribes itself, so each request is handled once.
                cameraRecorder.PermissionGranted += CameraPermissionReceived;
                cameraRecorder.RequestPermission();
            }
        }

        public override void UnloadTexture()
        {
            // Clearing cameraWasActivated stops Update from signalling ready for a camera that is
            // being shut down.
            cameraWasActivated = false;

            if(webTexture != null)
            {
                webTexture.Stop();
            }

            loadedTexture = null;
        }

        private void CameraPermissionReceived(bool permissionGranted)
        {
            cameraRecorder.PermissionGranted -= CameraPermissionReceived;

            if (permissionGranted)
            {
                ActivateCamera();
            }
            else
            {
                popupModel.titleKey = "POPUP_CAMERARECORDER_RECORD_PERMISSION_DENIED_TITLE";
                popupModel.explanationKey = "POPUP_CAMERARECORDER_RECORD_PERMISSION_DENIED_TEXT";
                popupModel.confirmKey = "POPUP_DEFAULT_CONFIRMATION_TEXT";

                popupModel.SetPopupActive(true, PopupMessageButtonLayout.OneButton);
            }
        }

        private void ActivateCamera()
        {
            // The first device whose facing matches frontLoading wins. If none matches and
            // webTexture is still null, the default device is used when any camera exists.
            foreach (var vr in WebCamTexture.devices)
            {
                if (vr.isFrontFacing == frontLoading)
                {
                    webTexture = new WebCamTexture(vr.name);
                    break;
                }
            }

            if (webTexture == null)
            {
                if (WebCamTexture.devices.Length > 0)
                {
                    webTexture = new WebCamTexture();
                }
            }

            loadedTexture = webTexture;

            cameraWasActivated = true;

            if (webTexture != null)
            {
                webTexture.Play();
            }
        }

        private void Update()
        {
            if (cameraWasActivated && webTexture != null)
            {
                // Waiting for didUpdateThisFrame means width and height are read from a captured
                // frame rather than from the texture before capture starts.
                if (webTexture.didUpdateThisFrame)
                {
                    cameraWasActivated = false;

                    actualWidth = webTexture.width;
                    actualHeight = webTexture.height;
                    if (onTextureReady != null)
                    {
                        onTextureReady();
                    }
                }
            }
        }
    }
}
