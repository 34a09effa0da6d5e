/*
 * Grants while the controller reports paused; with no controller assigned it grants.
 */
using UnityEngine;

namespace WelreNia {
public class TBAnimationIsPausedCondition : Condition {

	public TBAnimationController anim;

	public override bool isGranted () {
		if (anim) {
			return anim.IsPaused ();
		}
		return true;
	}
}
}
