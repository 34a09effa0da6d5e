// The AR part of the reader's scene: the Vuforia camera, the AR coordinator that starts Vuforia with
// the book's arKey (ARModel.licenseKey), the scene coordinator for recognised targets, the camera
// permission and the AR buttons. The Vuforia stand-in refuses every licence, so a start ends in the
// coordinator's "Initialization Failed" popup.
using UnityEngine;

namespace WelreNia.Start
{
	public static partial class ReaderScene
	{
		static partial void BuildAR(GameObject ui)
		{
			Reader.VuforiaCamera = Add<Camera>(scene, "ARCamera");
			Reader.VuforiaCamera.enabled = false;
			GameObject vuforia = Reader.VuforiaCamera.gameObject;
			vuforia.AddComponent<Vuforia.VuforiaBehaviour>().enabled = false;
			Child(vuforia, "ARLogic");

			ARCoordinator ar = Get<ARCoordinator>();
			ar.ARCamera = Reader.VuforiaCamera;
			ar.vuforia = vuforia.GetComponent<Vuforia.VuforiaBehaviour>();
			ar.ARLogic = vuforia.transform.Find("ARLogic").gameObject;
			ar.videoRenderer = Add<MeshRenderer>(vuforia, "Video");
			ar.videoRenderer.enabled = false;
			ar.VisualBlocker = Child(ui, "ARVisualBlocker");
			ar.VisualBlocker.SetActive(false);
			ar.CameraPermissionController = Child(ui, "CameraPermission");
			ar.CameraPermissionController.SetActive(false);
			ar.landscapeAppLoadingScreen = Reader.AppLoadingScreenLandscape;
			ar.portraitAppLoadingScreen = Reader.AppLoadingScreenPortrait;

			// A found target's page is shown through the AR camera.
			ARSceneCoordinator targets = Get<ARSceneCoordinator>();
			targets.arCamera = Reader.VuforiaCamera;
			targets.visibleMask = -1;
			targets.hiddenMask = 0;

			// ToggleAR switches the permission asker on and asks it for the camera first.
			ARModel model = Get<ARModel>();
			model.cameraRecorder = Add<CameraRecorder>(scene, "CameraRecorder");
			model.cameraRecorder.gameObject.SetActive(false);

			// Focus and freeze buttons, hidden until an AR session runs. The menu-button and recorder
			// anchors it swaps serve only a started session, which the licence check never allows.
			ARUIController arUI = Add<ARUIController>(ui, "ARUI");
			arUI.autoFocusButton = Button(arUI.gameObject, "AutoFocus", new Vector3(944, -520, 0));
			arUI.autoFocusButton.gameObject.SetActive(false);
			arUI.freezeCameraButton = Button(arUI.gameObject, "FreezeCamera", new Vector3(944, -352, 0));
			arUI.freezeCameraButton.gameObject.SetActive(false);
		}
	}
}
