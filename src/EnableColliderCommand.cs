/*
 * Sets the collider's enabled flag to Enable, then completes successfully.
 */
using UnityEngine;

namespace WelreNia
{
	public class EnableColliderCommand : Command
	{
		public Collider Col;
		public bool Enable = false;

		protected override void Execute(Parameter parameter)
		{
			base.Execute(parameter);
			Col.enabled = Enable;
			Complete(true);
		}
	}
}
