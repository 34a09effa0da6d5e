/*
 * Three audio slots, Background, Speaker and Custom, numbered 0 to 2.
 */
namespace WelreNia
{
	public enum AudioSlots
	{
		Background,
		Speaker,
		Custom,
	}
}
