/*
 * Fires the trigger on one chosen Unity lifecycle message: Start, OnEnable, OnDisable or
 * OnDestroy. None never fires, and the default is Enable.
 */
namespace WelreNia
{
	/// <summary>
	/// Selects which lifecycle message in OrdinaryTrigger calls Ignition.
	/// </summary>
	public enum OrdinaryTriggerEvent {None, Enable, Disable, Start, Destroy}
	
	public class OrdinaryTrigger : BaseTrigger 
	{
		public OrdinaryTriggerEvent triggerEvent = OrdinaryTriggerEvent.Enable;
		
		private void Start()
		{
			if(triggerEvent == OrdinaryTriggerEvent.Start)
			{
				Ignition();
			}
		}
		
		private void OnEnable()
		{
			if(triggerEvent == OrdinaryTriggerEvent.Enable)
			{
				Ignition();
			}
		}
		
		private void OnDisable()
		{
			if(triggerEvent == OrdinaryTriggerEvent.Disable)
			{
				Ignition();
			}
		}
		
		private void OnDestroy()
		{
			if(triggerEvent == OrdinaryTriggerEvent.Destroy)
			{
				Ignition();
			}
		}
	}
}
