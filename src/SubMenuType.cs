/*
 * Submenu kinds; Closed is zero, followed by Thumbnail, Language and Games.
 */
namespace WelreNia
{
	public enum SubMenuType
	{
		Closed,
		Thumbnail,
		Language,
		Games
	}
}
