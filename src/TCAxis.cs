/*
 * Three axes, XAxis, YAxis and ZAxis, numbered 0 to 2.
 */
namespace WelreNia
{
	public enum TCAxis
	{
		XAxis,
		YAxis,
		ZAxis
	}
}
