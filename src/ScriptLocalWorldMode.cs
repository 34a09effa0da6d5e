/*
 * Local or World choice; Local is zero, so it is the default.
 */
namespace WelreNia
{
	public enum ScriptLocalWorldMode
	{
		Local,
		World
	}
}
