using UnityEngine;

namespace AnimationOrTween
{
	/// <summary>
	/// What to do if the animation ends in a way that would have disabled it?
	/// </summary>

	public enum DisableCondition { DisableAfterReverse = -1, DoNotDisable = 0, DisableAfterForward = 1, }
}
