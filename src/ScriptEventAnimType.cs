/*
 * Seven animation event kinds, from Started through loop and delay ends.
 */
namespace WelreNia
{
	public enum ScriptEventAnimType
	{
		Started,
		Stopped,
		Paused,
		Resumed,
		DidEndLoop,
		DidEndDelay,
		Ended
	}
}
