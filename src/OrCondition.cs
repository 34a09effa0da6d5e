/*
 * Grants if any Condition on a direct child grants, and also when there are none.
 */
using UnityEngine;

namespace WelreNia {
public class OrCondition : Condition {

	public override bool isGranted () {
		Condition[] conditions = gameObject.GetComponentsInDirectChildren<Condition>();
		if (conditions.Length == 0) {
			return true;
		}
		bool result = false;
		for (int i = 0; i < conditions.Length; i++) {
			result = conditions[i].isGranted();
			if (result == true) {
				// Later children are not evaluated once one grants.
				return result;
			}
		}
		return result;
	}
}
}
