/*
 * Flags the grid to reposition its children, then completes without waiting for that.
 */
using UnityEngine;

namespace WelreNia
{
	public class RepositionGridCommand : Command
	{
		public UIGrid grid;

		protected override void Execute(Parameter parameter)
		{
			base.Execute(parameter);
			grid.repositionNow = true;
			Complete(true);
		}
	}
}
