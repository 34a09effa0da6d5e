/*
 * Sets rotateObject's local Euler angles to eulerAngle, replacing its rotation, then completes.
 */
using UnityEngine;

namespace WelreNia
{
	public class RotateCommand : Command
	{
		public Transform rotateObject;
		public Vector3 eulerAngle = Vector3.zero;

		protected override void Execute(Parameter parameter)
		{
			base.Execute(parameter);
			rotateObject.localEulerAngles = eulerAngle;
			Complete(true);
		}
	}
}
