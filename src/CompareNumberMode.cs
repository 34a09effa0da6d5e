/*
 * Six A-versus-B comparisons, including not-equals, which CompareMode does not have.
 */
namespace WelreNia
{
	public enum CompareNumberMode
	{
		AEqualsB,
		ANotEqualsB,
		ABiggerB,
		ABiggerEqualsB,
		ASmallerB,
		ASmallerEqualsB,
	}
}
