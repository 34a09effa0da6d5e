/*
 * Three lowercase font scale steps, normal, bigger and biggest, 0 to 2.
 */
namespace WelreNia
{
	public enum FontScaling
	{
		normal,
		bigger,
		biggest
	}
}
