/*
 * Activates or deactivates gObject per setActive when assigned; completes successfully either way.
 */
using UnityEngine;

namespace WelreNia
{
	public class SetActiveGameObjectCommand : Command
	{
		public bool setActive = true;
		public GameObject gObject;

		protected override void Execute(Parameter parameter)
		{
			base.Execute(parameter);
			if(gObject!=null)
			{
				gObject.SetActive(setActive);
			}
			
			Complete(true);
		}
	}
}
