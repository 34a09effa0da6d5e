/*
 * Puts a parental gate in front of the trigger. Ignition stores the parameter, subscribes to the
 * gate's events and activates the gate. On success it runs ifCommands and on deactivation it runs
 * elseCommands, both as child components through the ExecutorFiller; a missing command object
 * completes the trigger at once.
 */
using TigerForge;

namespace WelreNia
{
	public class ParentalGateTrigger : BaseTrigger 
	{
		public ParentalGateModel parentalGateModel;
		
		private WelreNia.Parameter parameter;
		
		public UnityEngine.GameObject ifCommands;
		public UnityEngine.GameObject elseCommands;
		
		public override void Ignition(Parameter parameter)
		{
			this.parameter = parameter;
			// Each handler unsubscribes from both events first, so a gate result is handled only
			// once per Ignition.
			parentalGateModel.OnSuccessful += GateSuccess;
			parentalGateModel.OnDeactivated += GateDeactivated;
			parentalGateModel.ActivateGate();
		}
		
		private void GateSuccess()
		{
			parentalGateModel.OnSuccessful -= GateSuccess;
			parentalGateModel.OnDeactivated -= GateDeactivated;
			
			fillMethod = ExecutionFillMethod.ChildComponent;
			
			var executor = gameObject.GetOrAddComponent<ExecutorFiller>();
			executor.fill = ExecutionFillMethod.ChildComponent;
			if(ifCommands)
			{
				executor.commandObject = ifCommands;
				// Calls Ignite with the stored parameter rather than Ignition, because the
				// Ignition override would open the gate again.
				Ignite(parameter);
			}
			else
			{
				Complete();
			}
		}
		
		private void GateDeactivated()
		{
			parentalGateModel.OnSuccessful -= GateSuccess;
			parentalGateModel.OnDeactivated -= GateDeactivated;
			
			fillMethod = ExecutionFillMethod.ChildComponent;
			
			var executor = gameObject.GetOrAddComponent<ExecutorFiller>();
			executor.fill = ExecutionFillMethod.ChildComponent;
			if(elseCommands)
			{
				executor.commandObject = elseCommands;
				
				Ignite(parameter);
			}
			else
			{
				Complete();
			}
		}
	}
}
