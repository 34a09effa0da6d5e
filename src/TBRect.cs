/*
 * Four-int struct with public fields x, y, w and h, zeroed by default.
 */
namespace WelreNia
{
	public struct TBRect
	{
		public int x;
		public int y;
		public int w;
		public int h;
	};
}
