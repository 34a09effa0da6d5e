/*
 * Puzzle sources: Normal, Photo, Video, LiveFront and LiveBack, numbered 0 to 4.
 */
namespace WelreNia
{
	public enum PuzzleSource
	{
		Normal,
		Photo,
		Video,
		LiveFront,
		LiveBack
	}
}
