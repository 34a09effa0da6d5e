/*
 * Fires the trigger when a drag starts or ends. It first points the ExecutorFiller on this object
 * at the matching command object; if that event has no command object, nothing fires.
 */
using TigerForge;

namespace WelreNia
{
	public class DragDropTrigger : BaseTrigger 
	{
		public UnityEngine.GameObject OnDragStartCommands;
		public UnityEngine.GameObject OnDragEndCommands;
		
		private void OnDragStart()
		{
			if(OnDragStartCommands)
			{
				ExecutorFiller commandExecutor;
				commandExecutor = gameObject.GetOrAddComponent<ExecutorFiller>();
				commandExecutor.commandObject = OnDragStartCommands;
				Ignition(new Parameter());
			}
		}
		
		private void OnDragEnd()
		{
			if(OnDragEndCommands)
			{
				ExecutorFiller commandExecutor;
				commandExecutor = gameObject.GetOrAddComponent<ExecutorFiller>();
				commandExecutor.commandObject = OnDragEndCommands;
				Ignition(new Parameter());
			}
		}
	}
}
