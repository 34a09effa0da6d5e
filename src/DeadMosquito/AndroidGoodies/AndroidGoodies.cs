/*
 * Dialog theme, image format and result size choices; the Default theme is minus one.
 */
namespace DeadMosquito.AndroidGoodies
{
	public enum AGDialogTheme
	{
		Default = -1,
		Light,
		Dark,
	}

	public enum ImageFormat
	{
		PNG,
		JPEG,
	}

	public enum ImageResultSize
	{
		Original = 0,
		Max256 = 256,
		Max512 = 512,
		Max1024 = 1024,
		Max2048 = 2048,
	}
}
