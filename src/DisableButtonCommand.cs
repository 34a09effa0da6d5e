/*
 * Enables or disables a button's collider per SetActive and shows the matching Normal or Disabled
 * state, instantly when immediatly is set.
 */
using UnityEngine;

namespace WelreNia
{
	public class DisableButtonCommand : Command
	{
		public UIButton button;
		public bool SetActive = false;
		public bool immediatly = false;

		protected override void Execute(Parameter parameter)
		{
			base.Execute(parameter);
			button.GetComponent<Collider>().enabled = SetActive;

			if (SetActive)
			{
				button.SetState(UIButtonColor.State.Normal, immediatly);
			}
			else
			{
				button.SetState(UIButtonColor.State.Disabled, immediatly);
			}
			Complete(true);
		}
	}
}
