/*
 * Logs the configured text with the current frame count, then completes successfully.
 */
using UnityEngine;

namespace WelreNia
{
	public class DebugLogCommand : Command
	{
		public string text = "I'm a debug Command";

		protected override void Execute(Parameter parameter)
		{
			base.Execute(parameter);
			Debug.Log(text + " Time: " + Time.frameCount);
			Complete(true);
		}
	}
}
