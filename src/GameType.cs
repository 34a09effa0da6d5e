/*
 * Game kinds, plus a Has choice between matching Any or All.
 */
namespace WelreNia
{
	public enum GameType
	{
		Memory,
		Puzzle,
		Doodle,
		Minigame
	}

	public enum Has
	{
		Any,
		All
	}
}
