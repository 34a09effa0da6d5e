/*
 * Quits the application, then reports completion; Unity ignores Quit in the editor.
 */
using UnityEngine;

namespace WelreNia
{
	public class QuitCommand : Command
	{
		protected override void Execute(Parameter parameter)
		{
			base.Execute(parameter);
			Application.Quit();
			Complete(true);
		}
	}
}
