/*
 * Places positionObject at localPosition, relative to its parent, then completes successfully.
 */
using UnityEngine;

namespace WelreNia
{
	public class PositionCommand : Command
	{
		public Transform positionObject;
		public Vector3 localPosition = Vector3.zero;

		protected override void Execute(Parameter parameter)
		{
			base.Execute(parameter);
			positionObject.localPosition = localPosition;
			Complete(true);
		}
	}
}
