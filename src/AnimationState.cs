/*
 * Six animation states; Ended comes first, so it is the default.
 */
namespace WelreNia
{
	public enum AnimationState
	{
		Ended,
		Stopped,
		Running,
		Paused,
		IsPlayingPong,
		InDelayPhase,
	}
}
