/*
 * Checks the Condition components on direct children, stops at the first one that is false, then
 * runs ifCommands or elseCommands through a child-component ExecutorFiller. With no conditions the
 * result is true. On false with no elseCommands, the trigger completes without running anything.
 */
using UnityEngine;

namespace WelreNia
{
	public class ConditionTrigger : BaseTrigger
	{
		public GameObject ifCommands;

		public GameObject elseCommands;

		public override void Ignition(Parameter parameter)
		{
			Condition[] conditions = gameObject.GetComponentsInDirectChildren<Condition>();
			bool result = true;

			for (int i = 0; i < conditions.Length; i++)
			{
				result = conditions[i].isGranted();

				if(!result)
				{
					// Setting i to the length ends the loop early.
					i = conditions.Length;
				}
			}

			fillMethod = ExecutionFillMethod.ChildComponent;

			ExecutorFiller fill = gameObject.GetOrAddComponent<ExecutorFiller>();
			fill.fill = ExecutionFillMethod.ChildComponent;

			if (result)
			{
				if (ifCommands)
				{
					fill.commandObject = ifCommands;
				}

				Ignite(parameter);
			}
			else
			{
				if (elseCommands)
				{
					fill.commandObject = elseCommands;
					Ignite(parameter);
				}
				else
				{
					Complete();
				}
			}
		}
	}
}
