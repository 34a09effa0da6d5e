/*
 * Card counts sixteen and thirty, whose underlying values are 0 and 1.
 */
namespace WelreNia
{
	public enum CardAmountType
	{
		Cards16,
		Cards30,
	}
}
