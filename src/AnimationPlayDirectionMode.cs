/*
 * Two play directions, Once and Reverse; Once is the zero default.
 */
namespace WelreNia
{
	public enum AnimationPlayDirectionMode
	{
		Once,
		Reverse,
	}
}
