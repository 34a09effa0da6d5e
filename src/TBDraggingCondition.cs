/*
 * Grants when the helper is active but not currently dragging; with no helper it refuses.
 */
using UnityEngine;

namespace WelreNia {
public class TBDraggingCondition : Condition {

	public DragHelper dragHelper;

	public override bool isGranted () {
		if (dragHelper) {
			return !dragHelper.IsDragging() && dragHelper.IsActive();
		} else {
			return false;
		}
	}
}
}
