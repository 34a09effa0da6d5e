/*
 * Fires the trigger each time the assigned tween finishes, hooked up in Start; with no tween,
 * nothing fires.
 */
namespace WelreNia
{
	public class TweenTrigger : BaseTrigger 
	{
		public UITweener tween;
		
		#region Tween Finisher
		private EventDelegate finisher;		
		#endregion
		
		private void Start()
		{
			if(tween)
			{
				finisher = new EventDelegate(TweenFinished);				
				tween.AddOnFinished(finisher);
			}
		}
		
		private void TweenFinished()
		{
			Ignition();
		}
	}
}
