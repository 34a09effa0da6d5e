/*
 * Grants the BoolVariable's Value; with no variable assigned it logs the GameObject's name and
 * refuses.
 */
using UnityEngine;

namespace WelreNia {
public class BoolVariableCondition : Condition {

	public BoolVariable Variable;
	
	public override bool isGranted () {
		if (Variable == null) {
			Debug.Log("There was a variable missing in " + gameObject.name + " Returning false");
			return false;
		}
		return Variable.Value;
	}
	
}
}
