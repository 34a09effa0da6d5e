/*
 * Grants while the assigned object is active in the hierarchy; unassigned refuses.
 */
using UnityEngine;

namespace WelreNia {
public class GameObjectActiveCondition : Condition {

	public GameObject gObj;

	public override bool isGranted () {
		return gObj != null ? gObj.activeInHierarchy : false;
	}
}
}
