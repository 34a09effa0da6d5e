/*
 * Modifier keys with explicit values; None is zero and CmdKey is four.
 */
namespace TBNativeMenu
{
	public enum NativeMenuKeys
	{
		None = 0,
		ShiftKey = 1,
		CtrlKey = 2,
		AltKey = 3,
		CmdKey = 4,
	}
}
