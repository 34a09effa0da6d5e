/*
 * Continues along outActionOn when the screen is fullscreen, otherwise along outActionOff. An
 * unset output is skipped.
 */
using UnityEngine;

namespace WelreNia
{
	public class ActionGetFullscreenModeScriptObject : ActionScriptObject
	{
		[Header("Out")]
		public ActionScriptObject outActionOn;
		public ActionScriptObject outActionOff;

		public override void ExecuteAction()
		{
			base.ExecuteAction();

			if(Screen.fullScreen)
			{
				if(outActionOn)
				{
					outActionOn.ExecuteAction();
				}
			}
			else
			{
				if(outActionOff)
				{
					outActionOff.ExecuteAction();
				}
			}
		}
	}
}
