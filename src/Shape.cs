/*
 * Two shapes, Rectangle and Circle; Rectangle is the zero default.
 */
namespace WelreNia
{
	public enum Shape
	{
		Rectangle,
		Circle
	}
}
