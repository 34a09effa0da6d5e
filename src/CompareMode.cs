/*
 * Five comparison operators, Equals through LessOrEquals, with no not-equals member.
 */
namespace WelreNia
{
	public enum CompareMode
	{
		Equals,
		Greater,
		GreaterOrEquals,
		Less,
		LessOrEquals
	}
}
