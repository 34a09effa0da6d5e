/*
 * Three touch phases, Begin, Moved and Ended, numbered 0 to 2.
 */
namespace WelreNia
{
	public enum ScriptEventTouchType
	{
		Begin,
		Moved,
		Ended,
	}
}
