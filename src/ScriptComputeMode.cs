/*
 * Four arithmetic operations, add, subtract, multiply and divide, numbered 0 to 3.
 */
namespace WelreNia
{
	public enum ScriptComputeMode
	{
		Add,
		Subtract,
		Multiply,
		Divide,
	}
}
