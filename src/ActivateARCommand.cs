/*
 * Toggles AR on the reader's AR model when a reader is assigned, then completes successfully.
 */
using UnityEngine;

namespace WelreNia
{
	public class ActivateARCommand : Command
	{
		public bool activate = true;
		public MireVio reader;

		protected override void Execute(Parameter parameter)
		{
			base.Execute(parameter);
			if (reader)
			{
				reader.arModel.ToggleAR();
			}

			Complete(true);
		}
	}
}
