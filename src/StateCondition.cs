/*
 * Grants while the machine's CurrentState is the assigned state.
 */
using UnityEngine;

namespace WelreNia {
public class StateCondition : Condition {

	public State state;

	public StateMachine machine;

	public override bool isGranted () {
		return machine.CurrentState == state;
	}
}
}
