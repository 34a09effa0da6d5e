/*
 * Grants the opposite of the Condition found on a direct child; with no such child it grants.
 */
using UnityEngine;

namespace WelreNia {
public class InvertCondition : Condition {

	public override bool isGranted () {
		Condition condition = gameObject.GetComponentInDirectChildren<Condition>();
		if (condition == null) {
			return true;
		}
		return !condition.isGranted();
	}
}
}
