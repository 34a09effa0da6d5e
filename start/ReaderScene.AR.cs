// The AR part of the reader's scene: the Vuforia camera and the AR coordinator.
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
			ar.VisualBlocker = Child(ui, "ARVisualBlocker");
			ar.CameraPermissionController = Child(ui, "CameraPermission");
			ar.CameraPermissionController.SetActive(false);
			ar.landscapeAppLoadingScreen = Reader.AppLoadingScreenLandscape;
			ar.portraitAppLoadingScreen = Reader.AppLoadingScreenPortrait;
		}
	}
}
