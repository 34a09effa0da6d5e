/*
 * Nine one-operand math modes, from Floor and Round to CubeRoot.
 */
namespace WelreNia
{
	public enum MathMode
	{
		Floor,
		Ceiling,
		Round,
		Abs,
		Invert,
		Square,
		Cube,
		SquareRoot,
		CubeRoot
	}
}
