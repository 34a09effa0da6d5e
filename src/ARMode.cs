/*
 * Three AR settings, None, Mix and Full, explicitly numbered 0 to 2.
 */
namespace WelreNia
{
	public enum ARMode
	{
		None = 0,
		Mix = 1,
		Full = 2,
	}
}
