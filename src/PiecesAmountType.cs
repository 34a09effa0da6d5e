/*
 * Puzzle piece counts 6, 12 and 24, whose underlying values are 0, 1 and 2.
 */
namespace WelreNia
{
	public enum PiecesAmountType
	{
		Pieces6,
		Pieces12,
		Pieces24,
	}
}
