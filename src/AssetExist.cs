using System;
using UnityEngine;

namespace WelreNia
{
    public class AssetExist : Singleton<AssetExist>
    {
        private AndroidJavaClass _class;
        private AndroidJavaObject instance { get { return _class.GetStatic<AndroidJavaObject>("instance"); } }

        private void Setup ()
        {
            _class = new AndroidJavaClass ("filechecker.rensania.com.filechecklib.FileExist");
			_class.CallStatic ("start", new object[] { this.gameObject.name });
        }

		public bool FileExists(string pathToFile)
		{
			var filePath = pathToFile;
			var splittedPath = filePath.Split('/');
			filePath = filePath.Replace("/"+splittedPath[splittedPath.Length-1],string.Empty);
			return FileExists(filePath,splittedPath[splittedPath.Length-1]);
		}
		
		/// <param name="pathToFile">Path in APK's assets folder</param>
		/// <param name="fileName">File name</param>
        public bool FileExists(string pathToFile, string fileName)
        {
			string path = pathToFile.Replace(MireVio.Instance.PathToCymevex, "cymevex/");
			
			Setup ();
			object [] args = { path, fileName };
			bool exists = instance.Call<bool>("FileExists", args);
#if UNITY_EDITOR
			Debug.Log("FileExist (Android) --> " + pathToFile + " (" + path + ")" + ": " + exists);
#endif
			return exists;
        }
    }
}
