/*
 * Opens Link through Application.OpenURL, then completes successfully.
 */
using UnityEngine;

namespace WelreNia
{
	public class OpenLinkCommand : Command
	{
		public string Link = string.Empty;

		protected override void Execute(Parameter parameter)
		{
			base.Execute(parameter);
			Application.OpenURL(Link);
			Complete(true);
		}
	}
}
