/*
 * Grants exactly the inspector-set flag, which defaults to refusing.
 */
using UnityEngine;

namespace WelreNia {
public class ConstantCondition : Condition {

	public bool granted = false;
	
	public override bool isGranted () {
		return granted;
	}
}
}
