/*
 * Sets the selectable's IsSelected to selected when one is assigned; completes either way.
 */
using UnityEngine;

namespace WelreNia
{
	public class SelectButtonCommand : Command
	{
		public bool selected = true;
		public ButtonSelectable selectable;

		protected override void Execute(Parameter parameter)
		{
			base.Execute(parameter);
			if(selectable)
			{
				selectable.IsSelected = selected;
			}
			Complete(true);
		}
	}
}
