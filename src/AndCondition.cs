/*
 * Grants only if every Condition on a direct child grants; with no such children it grants.
 */
using UnityEngine;

namespace WelreNia {
public class AndCondition : Condition {

	public override bool isGranted () {
		Condition[] conditions = gameObject.GetComponentsInDirectChildren<Condition>();
		if (conditions.Length == 0) {
			return true;
		}
		bool result = true;
		for (int i = 0; i < conditions.Length; i++) {
			result = conditions[i].isGranted();
			if (result == false) {
				// Pushing i past the end stops the loop at the first refusal.
				i = conditions.Length;
			}
		}
		return result;
	}
}
}
