/*
 * On entering, and on leaving only when leave commands are set, points an ExecutorFiller on this
 * object at the matching command object and fires a trigger whose parameter holds this state's
 * name.
 */
using UnityEngine;

namespace WelreNia {
	public class IgniteTriggerState : State {
		public GameObject enterCommands;
		public GameObject leaveCommands;
		public BaseTrigger trigger;

		public override void Enter()
		{
			base.Enter();
			if (enterCommands)
			{
				ExecutorFiller command = gameObject.GetOrAddComponent<ExecutorFiller>();
				command.commandObject = enterCommands;
			}
			// Fires even when no enter commands are set.
			Trigger();
		}

		public override void Leave()
		{
			base.Leave();
			if (leaveCommands)
			{
				ExecutorFiller command = gameObject.GetOrAddComponent<ExecutorFiller>();
				command.commandObject = leaveCommands;
				Trigger();
			}
		}

		private void Trigger()
		{
			if (trigger == null)
			{
				trigger = gameObject.GetOrAddComponent<BaseTrigger>();
			}
			Parameter param = new Parameter();
			param.variables.Add("State", stateName);
			trigger.Ignition(param);
		}
	}
}
