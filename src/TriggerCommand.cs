/*
 * Fires a trigger with the incoming parameter and completes, either at once or, with
 * haltExecution, when the trigger raises IsTriggerComplete.
 */
using UnityEngine;

namespace WelreNia
{
	public class TriggerCommand : Command
	{
		public BaseTrigger trigger;

		protected override void Execute(Parameter parameter)
		{
			base.Execute(parameter);

			if(!haltExecution)
			{
				if(trigger)
				{
					trigger.Ignition(parameter);
				}
				Complete(true);
			}
			else
			{
				if(trigger)
				{
					// Removing before adding keeps a single subscription to Complete even when the
					// command runs repeatedly.
					trigger.IsTriggerComplete -= new BaseTrigger.CompleteTriggerDelegate(Complete);
					trigger.IsTriggerComplete += new BaseTrigger.CompleteTriggerDelegate(Complete);
					trigger.Ignition(parameter);
				}
				else
				{
					Complete(true);
				}
			}
		}

		private void TriggerComplete()
		{
			trigger.IsTriggerComplete -= new BaseTrigger.CompleteTriggerDelegate(Complete);
			Complete(true);
		}
	}
}
