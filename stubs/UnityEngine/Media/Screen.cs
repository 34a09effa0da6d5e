// Stand-in for UnityEngine (engine not shipped): Screen of the stand-in device (size from the start, rotation swaps it).
namespace UnityEngine
{
	public enum ScreenOrientation { Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5 }

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public struct Resolution
	{
		public int height { get; set; }
	}

	public static class Screen
	{
		static int s_Width = 2048, s_Height = 1536;
		static ScreenOrientation s_Orientation = ScreenOrientation.LandscapeLeft;

		public static int width { get { return s_Width; } }
		public static int height { get { return s_Height; } }
		public static float dpi { get; set; } = 264f;
		public static bool fullScreen { get; set; } = true;
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
		public static bool autorotateToPortrait { get; set; } = true;
		public static bool autorotateToPortraitUpsideDown { get; set; } = true;
		public static bool autorotateToLandscapeLeft { get; set; } = true;
		public static bool autorotateToLandscapeRight { get; set; } = true;

		public static Resolution currentResolution { get { return new Resolution { height = s_Height }; } }

		static bool IsLandscape(ScreenOrientation o) { return o == ScreenOrientation.LandscapeLeft || o == ScreenOrientation.LandscapeRight; }

		// The start sets the device's screen here; the orientation follows the shape.
		public static void SetResolution(int width, int height, bool fullscreen)
		{
			s_Width = width;
			s_Height = height;
			fullScreen = fullscreen;
			if (IsLandscape(s_Orientation) != (width > height))
				s_Orientation = width > height ? ScreenOrientation.LandscapeLeft : ScreenOrientation.Portrait;
		}

		// Reads the device's current orientation. Setting a fixed orientation turns the device, so
		// width and height swap when it changes between portrait and landscape; AutoRotation keeps
		// the current one (the stand-in device is not turned by hand).
		public static ScreenOrientation orientation
		{
			get { return s_Orientation; }
			set
			{
				if (value == ScreenOrientation.AutoRotation || value == s_Orientation) return;
				if (IsLandscape(value) != IsLandscape(s_Orientation))
				{
					int w = s_Width;
					s_Width = s_Height;
					s_Height = w;
				}
				s_Orientation = value;
			}
		}
	}
}
