/*
 * Writes Value into the bool variable directly through its Value property, then completes.
 */
using UnityEngine;

namespace WelreNia
{
	public class SetBoolVariableCommand : Command
	{
		public BoolVariable Variable;
		public bool Value = false;

		protected override void Execute(Parameter parameter)
		{
			base.Execute(parameter);

			Variable.Value = Value;

			Complete(true);
		}
	}
}
