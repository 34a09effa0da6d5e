/*
 * Minigame kinds, with Unknown placed last rather than as the zero default.
 */
namespace WelreNia
{
	public enum MinigameType
	{
		Quest,
		Quiz,
		Rhymes,
		Spell,
		Spot,
		SpotAR,
		Unknown
	}
}
