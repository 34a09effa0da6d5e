/*
 * Four animation commands, Play, Stop, Pause and Resume, numbered 0 to 3.
 */
namespace WelreNia
{
	public enum AnimationMode
	{
		Play,
		Stop,
		Pause,
		Resume
	}
}
