/*
 * Describes a simulated device by diagonal, pixel size and dpi. Entering it in the simulator
 * outside the editor resizes the window to the device's pixel size at the host's dpi and reloads
 * the active scene. GetVirtualSize computes a 9.7-inch-diagonal screen size once and caches it in
 * static fields.
 */
using UnityEngine;

namespace WelreNia {
	public class SimulatedDeviceState : State {
		#region variables for devices:
		public string DeviceName=string.Empty;
		public float Diameter=1;
		public int width=1024;
		public int height=768;
		public int dpi=10;

		#endregion

		public RegionCamera regionCamera;
		public BookModel bookModel;
public RuntimePlatform platform=RuntimePlatform.TizenPlayer;
		/// <summary>
		/// Negative means not computed yet; Enter overwrites both with the device's pixel size.
		/// </summary>
		public static int virtualWidth=-1;
		public static int virtualHeight=-1;

		public static Vector2 GetVirtualSize(bool portrait)
		{
			//virtualWidth is used to trigger a recalculation of the virtual screen size.
			if (virtualWidth<0)
			{
				if (portrait) {
					// Width from diagonal d and aspect a is sqrt(d^2 / (a^2 + 1)); portrait uses a
					// = 4/3, so height = width * 4/3, and landscape uses 3/4.
					virtualWidth = (int)Mathf.Sqrt ((Mathf.Pow (9.7f * Screen.dpi, 2)) / (Mathf.Pow (4f / 3f, 2) + 1));
					virtualHeight = (int)(virtualWidth * (4f / 3f));
				} else {
					virtualWidth = (int)Mathf.Sqrt ((Mathf.Pow (9.7f * Screen.dpi, 2)) / (Mathf.Pow (3f / 4f, 2) + 1));
					virtualHeight = (int)(virtualWidth * (3f / 4f));
				}
			}
			return new Vector2 (virtualWidth, virtualHeight);
		}
		//width in pixels
		public float DevicePixelWidth()
		{
			if(bookModel.IsBookLandscape ()){
			// Same formula with diagonal Diameter * Screen.dpi, using the host's dpi rather than
			// the dpi field.
			return Mathf.Sqrt ((Mathf.Pow (Diameter * Screen.dpi, 2)) / (Mathf.Pow ((float)height / (float)width, 2) + 1));
			}
			return Mathf.Sqrt ((Mathf.Pow (Diameter * Screen.dpi, 2)) / (Mathf.Pow ((float)width / (float)height, 2) + 1));
		}

		//height in pixels
		public float DevicePixelHeight()
		{
			if(bookModel.IsBookLandscape ()){
				return DevicePixelWidth() * ((float)height / (float)width);
			}
			return DevicePixelWidth() * ((float)width / (float)height);
		}

		public override void Enter()
		{
			base.Enter();
			if (ReaderUtils.IsTCSimulator () && !Application.isEditor)
			{
				// Resets the stored resize factor, sizes the window to the device in pixels, then
				// reloads the current scene.
				PlayerPrefs.SetFloat ("ResizeFactor", 1.0f);
				virtualWidth= (int)DevicePixelWidth();
				virtualHeight= (int)DevicePixelHeight();
				Screen.SetResolution (virtualWidth, virtualHeight,false);
				UnityEngine.SceneManagement.SceneManager.LoadScene(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
			}
		}

		public string GetDropDownName()
		{
			if(bookModel.IsBookLandscape()){
			return DeviceName + " " + Diameter + "'' " + width + "x" + height + " " + dpi + "dpi";
			}
			// Portrait books list the size as height x width.
			return DeviceName + " " + Diameter + "'' " + height + "x" + width + " " + dpi + "dpi";
		}

		public override void Leave()
		{
			base.Leave();
		}

	}
}
