/*
 * Fires when the popup list value changes, passing the value and its index in items.
 * SetCurrentSelection changes the value from code without firing, by skipping the next change
 * event.
 */
using TigerForge;

namespace WelreNia
{
	//Reproduce an Invoke Notification, sending the PopupList ChangedValue as a parameter
	public class UIPopupListTrigger : BaseTrigger 
	{
		private UIPopupList popupList;
		
		private bool ignoreTriggerOnce = false;
		
		protected override void Init()
		{
			base.Init();
			popupList = GetComponent<UIPopupList>();
			EventDelegate.Add(popupList.onChange, IgniteTrigger);
		}
		
		public void SetCurrentSelection(string value)
		{
			ignoreTriggerOnce = true;
			popupList.value = value;
		}
		
		public void IgniteTrigger()
		{
			if (ignoreTriggerOnce)
			{
				ignoreTriggerOnce = false;
				return;
			}
			
			Parameter parameter = new Parameter();
			parameter["PopupListValue"] = popupList.value;
			// IndexOf gives -1 if the value is not among the items.
			parameter["PopupListIndex"] = popupList.items.IndexOf(popupList.value);
		
			Ignition(parameter);
		}
	}
}
