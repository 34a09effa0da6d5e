/*
 * Four directions, Left, Right, Top and Bottom, numbered 0 to 3.
 */
namespace WelreNia
{
	public enum AnimDirection
	{
		Left,
		Right,
		Top,
		Bottom
	}
}
