/*
 * Two-way choice, Current or Default; Current is the zero default.
 */
namespace WelreNia
{
	public enum CurrentDefaultMode
	{
		Current,
		Default
	}
}
