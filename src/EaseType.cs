/*
 * Five easing modes; None is last, so Linear is the default.
 */
namespace WelreNia
{
	public enum EaseType
	{
		Linear,
		EaseIn,
		EaseOut,
		EaseInOut,
		None
	}
}
