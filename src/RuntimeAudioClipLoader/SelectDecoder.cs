/*
 * Decoder choice: AutoDetect, or a fixed WAV, MP3, AIFF or Ogg decoder.
 */
namespace RuntimeAudioClipLoader
{
	public enum SelectDecoder
	{
		AutoDetect,
		WAV,
		MP3,
		AIFF,
		Ogg
	}
}
