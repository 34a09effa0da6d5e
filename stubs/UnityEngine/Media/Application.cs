// Stand-in for UnityEngine (engine not shipped): Application (an Android player; folders set by the start), SystemInfo.
using System;
using System.IO;
using UnityEngine.Rendering;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXPlayer = 1, WindowsPlayer = 2, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, TizenPlayer = 23
	}

	public enum SystemLanguage { English = 10 }
	public enum NetworkReachability { NotReachable = 0 }
	public enum UserAuthorization { WebCam = 1 }

	public static class Application
	{
		static string s_DataPath = Directory.GetCurrentDirectory();
		static string s_StreamingAssetsPath = Path.Combine(Directory.GetCurrentDirectory(), "StreamingAssets");
		static string s_PersistentDataPath = Path.Combine(Directory.GetCurrentDirectory(), "PersistentData");

		// The engine fixes these folders; here the start sets them.
		public static string dataPath { get { return s_DataPath; } set { s_DataPath = value; } }
		public static string streamingAssetsPath { get { return s_StreamingAssetsPath; } set { s_StreamingAssetsPath = value; } }
		public static string persistentDataPath { get { return s_PersistentDataPath; } set { s_PersistentDataPath = value; } }

		/// <summary>
		/// Always Android in this stub, whatever machine runs it; Unity reports the platform it
		/// runs on.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }
		public static string unityVersion { get { return "2019.4.40f1"; } }
		/// <summary>
		/// A fixed string here; Unity gives the version set in the player settings.
		/// </summary>
		public static string version { get { return "1.0"; } }
		public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
		/// <summary>
		/// Always NotReachable in this stub; Unity reports the device's connection.
		/// </summary>
		public static NetworkReachability internetReachability { get { return NetworkReachability.NotReachable; } }
		public static int targetFrameRate { get; set; } = -1;

		public static void Quit() { EngineLoop.Quit(); }

		/// <summary>
		/// Only prints the address in this stub; Unity opens it.
		/// </summary>
		public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }

		// Permissions are granted, as on a device after the user agrees.
		public static AsyncOperation RequestUserAuthorization(UserAuthorization mode) { return new AsyncOperation(); }
		public static bool HasUserAuthorization(UserAuthorization mode) { return true; }
	}

	public enum DeviceType { Handheld = 1 }
	public enum OperatingSystemFamily { Other = 0 }

	// Plain values describing the stand-in device (an Android tablet).
	public static class SystemInfo
	{
		public static string operatingSystem { get { return "Android OS 10 / API-29"; } }
		public static OperatingSystemFamily operatingSystemFamily { get { return OperatingSystemFamily.Other; } }
		public static DeviceType deviceType { get { return DeviceType.Handheld; } }
		public static string deviceModel { get { return "WelreNia stand-in tablet"; } }
		public static string processorType { get { return "ARM64 FP ASIMD AES"; } }
		public static int systemMemorySize { get { return 4096; } }
		public static int maxTextureSize { get { return 8192; } }
		public static string graphicsDeviceName { get { return "Stand-in renderer (draws nothing)"; } }
		public static GraphicsDeviceType graphicsDeviceType { get { return GraphicsDeviceType.OpenGLES3; } }
		public static int graphicsMemorySize { get { return 1024; } }
	}
}

namespace UnityEngine.Rendering
{
	public enum GraphicsDeviceType { OpenGLES3 = 11 }
}
