/*
 * Eight audio commands, matching the first eight PlayAnimationMode names and values.
 */
namespace WelreNia
{
	public enum PlayAudioMode
	{
		Play,
		Stop,
		Pause,
		Unpause,
		ToggleStop,
		TogglePause,
		TogglePlayPause,
		PlayOnce,
	}
}
