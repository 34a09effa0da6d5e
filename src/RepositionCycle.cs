/*
 * Reposition timing: on start only, on enable, every frame or manually.
 */
namespace WelreNia
{
	public enum RepositionCycle
	{
		OnStartOnly,
		OnEnable,
		EveryFrame,
		Manually,
	}
}
