// Stand-in for Simple Disk Utils (native plugin, not shipped): free and total space, in MB, of the
// drive (mount) that holds Application.persistentDataPath, read from System.IO.DriveInfo.
using System.IO;
using UnityEngine;

namespace SimpleDiskUtils
{
	public static class DiskUtils
	{
		const long MegaByte = 1024 * 1024;

		// isExternalStorage chooses internal or external storage on a device; both are the one
		// drive of the data path here.
		public static int CheckAvailableSpace(bool isExternalStorage = true)
		{
			DriveInfo drive = Drive();
			return drive == null ? 0 : (int)(drive.AvailableFreeSpace / MegaByte);
		}

		public static int CheckTotalSpace(bool isExternalStorage = true)
		{
			DriveInfo drive = Drive();
			return drive == null ? 0 : (int)(drive.TotalSize / MegaByte);
		}

		static string drivePath;
		static DriveInfo driveOfPath;

		// The mounted drive with the longest root that contains the data path (looked up again
		// when the path changes).
		static DriveInfo Drive()
		{
			string path = Path.GetFullPath(string.IsNullOrEmpty(Application.persistentDataPath) ? "." : Application.persistentDataPath);
			path = path.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
			if (path == drivePath)
			{
				return driveOfPath;
			}
			DriveInfo best = null;
			int bestLength = -1;
			foreach (DriveInfo drive in DriveInfo.GetDrives())
			{
				string root = drive.RootDirectory.FullName.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
				if (root.Length > bestLength && path.StartsWith(root) && drive.IsReady)
				{
					best = drive;
					bestLength = root.Length;
				}
			}
			drivePath = path;
			driveOfPath = best;
			return best;
		}
	}
}
