/*
 * On each toggle change, runs trueCommands or falseCommands through the ExecutorFiller; when there
 * are no false commands, a toggle that is off just completes the trigger.
 */
using TigerForge;

namespace WelreNia
{
	public class UIToggleTrigger : BaseTrigger 
	{
		public UnityEngine.GameObject trueCommands;
		public UnityEngine.GameObject falseCommands;
		public bool ignoreEnable;
		
		private UIToggle toggle;
		private float enabledTime;
		
		protected override void Init()
		{
			base.Init();
			toggle = GetComponent<UIToggle>();
			EventDelegate.Add(toggle.onChange, IgniteTrigger);
		}
		
		private void OnEnable()
		{
			enabledTime = UnityEngine.Time.time;
		}
		
		public void IgniteTrigger()
		{
			// With ignoreEnable set, a change that arrives in the same frame as OnEnable is
			// skipped.
			if(ignoreEnable && enabledTime == UnityEngine.Time.time)
			{
				return;
			}
			
			// Both the trigger and the executor use child components of the command object.
			fillMethod = ExecutionFillMethod.ChildComponent;
			
			var executor = gameObject.GetOrAddComponent<ExecutorFiller>();
			executor.fill = ExecutionFillMethod.ChildComponent;
			if(toggle.value)
			{
				executor.commandObject = trueCommands;
				Ignition();
			}
			else
			{
				if(falseCommands)
				{
					executor.commandObject = falseCommands;
					Ignition();
				}
				else
				{
					Complete();
				}
			}
		}
	}
}
