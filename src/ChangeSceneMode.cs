/*
 * Ten scene change modes: relative, specific, AR, reload and parameter variants.
 */
namespace WelreNia
{
	public enum ChangeSceneMode
	{
		Next,
		Previous,
		Specific,
		SpecificAnimated,
		NextAR,
		PreviousAR,
		Reload,
		SpecificFromParameter,
		SpecificARFromParameter,
		SpecificAnimatedTransition
	}
}
