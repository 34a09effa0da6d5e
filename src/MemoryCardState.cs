/*
 * Six memory card states; Hidden is zero, so it is the default.
 */
namespace WelreNia
{
	public enum MemoryCardState
	{
		Hidden,
		Shown,
		TurningBack,
		Revealing,
		Initiating,
		Destroying
	}
}
