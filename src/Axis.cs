/*
 * Six lowercase axis directions: up, down, left, right, forward, back.
 */
namespace WelreNia
{
	public enum Axis
	{
		up,
		down,
		left,
		right,
		forward,
		back,
	}
}
