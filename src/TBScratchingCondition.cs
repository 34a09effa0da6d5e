/*
 * Grants when the helper is active but not currently scratching; with no helper it refuses.
 */
using UnityEngine;

namespace WelreNia {
public class TBScratchingCondition : Condition {

	public ScratchHelper scratchHelper;

	public override bool isGranted () {
		if (scratchHelper) {
			return !scratchHelper.IsScratching() && scratchHelper.IsActive();
		} else {
			return false;
		}
	}
}
}
