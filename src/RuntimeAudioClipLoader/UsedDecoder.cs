/*
 * Decoder actually used; it mirrors SelectDecoder, but None replaces AutoDetect.
 */
namespace RuntimeAudioClipLoader
{
	public enum UsedDecoder
	{
		None,
		WAV,
		MP3,
		AIFF,
		Ogg
	}
}
