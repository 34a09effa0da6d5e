/*
 * Adds no behaviour of its own to BaseTrigger.
 */
using TigerForge;

namespace WelreNia
{
	public class TBAnimationFinishedTrigger : BaseTrigger
	{
	}
}
