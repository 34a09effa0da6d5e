using UnityEngine;

namespace AnimationOrTween
{
	/// <summary>
	/// Direction of the tweening animation.
	/// </summary>

	public enum Direction { Reverse = -1, Toggle = 0, Forward = 1, }
}
