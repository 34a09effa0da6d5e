/*
 * Ten animation commands, including toggles, play-once and a stop-then-restart mode.
 */
namespace WelreNia
{
	public enum PlayAnimationMode
	{
		Play,
		Stop,
		Pause,
		Unpause,
		ToggleStop,
		TogglePause,
		TogglePlayPause,
		PlayOnce,
		StartSceneAnimation,
		StopAndStartAgain
	}
}
