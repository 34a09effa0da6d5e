/*
 * Asks for camera access and reports the outcome through the PermissionGranted callback.
 * RequestPermission answers true at once when the Android camera permission is already granted.
 * Otherwise it starts a request whose result arrives in Finished. AskPermission does the same
 * through Unity's webcam authorization as a coroutine.
 */
using System;
using UnityEngine;
using System.Collections;
using DeadMosquito.AndroidGoodies;
using System.Collections.Generic;
using UnityEngine.UI;

namespace WelreNia
{
    public class CameraRecorder : TBBase
    {
        /// <summary>
        /// Every report checks for null first, so having no subscriber is allowed.
        /// </summary>
        public Action<bool> PermissionGranted;

        public void RequestPermission()
        {
            EnsureInitialized();
            if (!DeadMosquito.AndroidGoodies.AGPermissions.IsPermissionGranted("android.permission.CAMERA"))
            {
                // If the request cannot be started, false is reported at once instead of waiting
                // for Finished.
                if (!DeadMosquito.AndroidGoodies.AGPermissions.RequestPermissions(new[] { "android.permission.CAMERA" }, Finished)) //default state
                {
                    if (PermissionGranted != null) PermissionGranted(false);
                }
            }
            else
            {
                if (PermissionGranted != null) PermissionGranted(true);
            }
        }

        private IEnumerator AskPermission()
		{
			yield return Application.RequestUserAuthorization(UserAuthorization.WebCam);
			if (Application.HasUserAuthorization(UserAuthorization.WebCam))
			{
				if (PermissionGranted != null) PermissionGranted(true);
			}
			else
			{
				if (PermissionGranted != null) PermissionGranted(false);
			}
			yield return null;
		}

        private void Finished(AGPermissions.PermissionRequestResult[] result)
        {
            // Only the first result is checked, as the camera is the only permission requested.
            if (result[0].Status == AGPermissions.PermissionStatus.GRANTED)
            {
                if (PermissionGranted != null) PermissionGranted(true);
            }
            else
            {
                if (PermissionGranted != null) PermissionGranted(false);
            }
        }

        private void OnApplicationPause(bool paused)
        {
            if (!paused)
            {
            }
        }
    }
}
