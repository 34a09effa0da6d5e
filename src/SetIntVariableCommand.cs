/*
 * Passes Value to the int variable's SetValue, then completes successfully.
 */
using UnityEngine;

namespace WelreNia
{
	public class SetIntVariableCommand : Command
	{
		public IntVariable Variable;
		public int Value = 0;

		protected override void Execute(Parameter parameter)
		{
			base.Execute(parameter);

			Variable.SetValue(Value);

			Complete(true);
		}
	}
}
