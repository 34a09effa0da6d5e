// Stand-in for the Java plugin filechecker.rensania.com.filechecklib.FileExist (not shipped), reached
// through AndroidJavaClass: start(gameObjectName) creates the instance; FileExists(path, fileName)
// tells whether the app's assets hold path/fileName, the assets being Application.streamingAssetsPath.
using System.IO;
using UnityEngine;

namespace AndroidPlugins
{
	public class FileExist
	{
		public static FileExist instance;

		public static void start(string gameObjectName)
		{
			instance = new FileExist();
		}

		public bool FileExists(string path, string fileName)
		{
			return File.Exists(Path.Combine(Application.streamingAssetsPath, path, fileName));
		}
	}
}
