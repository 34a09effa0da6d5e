/*
 * Eight page load animations; None is zero, the rest name transition styles.
 */
namespace WelreNia
{
	public enum LoadPageAnimationMode
	{
		None,
		PageFlip,
		Move,
		Fade,
		Overlap,
		Reveal,
		ScaleUp,
		ScaleDown
	}
}
