/*
 * Popup layouts with one, two or three buttons, valued 0 to 2.
 */
namespace WelreNia
{
	public enum PopupMessageButtonLayout
	{
		OneButton,
		TwoButtons,
		ThreeButtons
	}
}
