/*
 * Trigger moments at start, enable, disable and destroy; Never is zero.
 */
namespace WelreNia
{
	public enum OrdinaryTriggerEvent
	{
		Never,
		Start,
		Enable,
		Disable,
		Destroy,
	}
}
