/*
 * Two-way preference between native and managed; PreferNative is zero.
 */
namespace RuntimeAudioClipLoader
{
	public enum NativeOrManagerPreference { PreferNative, PreferManaged, }
}
