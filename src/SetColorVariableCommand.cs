/*
 * Passes Value to the color variable's SetValue, then completes successfully.
 */
using UnityEngine;

namespace WelreNia
{
	public class SetColorVariableCommand : Command
	{
		public ColorVariable Variable;
		public Color Value = Color.black;

		protected override void Execute(Parameter parameter)
		{
			base.Execute(parameter);

			Variable.SetValue(Value);

			Complete(true);
		}
	}
}
