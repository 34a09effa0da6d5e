/*
 * Direction of an angle conversion, degrees to radians or back again.
 */
namespace WelreNia
{
	public enum AngleConversionMode
	{
		DegreeToRadians,
		RadiansToDegree
	}
}
