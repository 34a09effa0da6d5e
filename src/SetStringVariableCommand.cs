/*
 * Passes Value to the string variable's SetValue, then completes successfully.
 */
using UnityEngine;

namespace WelreNia
{
	public class SetStringVariableCommand : Command
	{
		public StringVariable Variable;
		public string Value = string.Empty;

		protected override void Execute(Parameter parameter)
		{
			base.Execute(parameter);

			Variable.SetValue(Value);

			Complete(true);
		}
	}
}
