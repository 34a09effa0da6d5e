// Stand-in for Android Goodies' runtime permissions (DeadMosquito, not shipped). A permission is not
// granted until it is requested; a request is granted as a device does after the user agrees, and the
// callback gets GRANTED for each permission at once. The project holds the library's enums.
using System;
using System.Collections.Generic;

namespace DeadMosquito.AndroidGoodies
{
	public static class AGPermissions
	{
		public enum PermissionStatus
		{
			GRANTED
		}

		public class PermissionRequestResult
		{
			public PermissionStatus Status { get; private set; }

			public PermissionRequestResult(PermissionStatus status)
			{
				Status = status;
			}
		}

		static readonly HashSet<string> granted = new HashSet<string>();

		public static bool IsPermissionGranted(string permission)
		{
			return granted.Contains(permission);
		}

		public static bool RequestPermissions(string[] permissions, Action<PermissionRequestResult[]> onRequestPermissionsResults)
		{
			PermissionRequestResult[] results = new PermissionRequestResult[permissions.Length];
			for (int i = 0; i < permissions.Length; i++)
			{
				granted.Add(permissions[i]);
				results[i] = new PermissionRequestResult(PermissionStatus.GRANTED);
			}
			if (onRequestPermissionsResults != null)
			{
				onRequestPermissionsResults(results);
			}
			return true;
		}
	}
}
