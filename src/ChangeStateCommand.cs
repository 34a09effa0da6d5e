/*
 * Moves stateMachine into state, then completes; both fields are hidden from the inspector.
 */
using UnityEngine;

namespace WelreNia
{
	public class ChangeStateCommand : Command
	{
		[HideInInspector()]
		public State state;

		[HideInInspector()]
		public StateMachine stateMachine;

		protected override void Execute(Parameter parameter)
		{
			base.Execute(parameter);
			stateMachine.ChangeState(state);
			Complete(true);
		}
	}
}
