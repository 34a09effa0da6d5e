/*
 * Two states where On, not Off, holds the zero default value.
 */
namespace WelreNia
{
	public enum OnOffState
	{
		On,
		Off,
	}
}
