/*
 * Four doodle tools: small brush, big brush, fill and eraser.
 */
namespace WelreNia
{
	public enum DoodleMode
	{
		SmallBrush,
		BigBrush,
		Fill,
		Eraser
	}
}
