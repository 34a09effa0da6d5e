using UnityEngine;

namespace WelreNia
{
	public class WaitCommand : Command
	{
		public float WaitTime = 1f;
		private bool waiting = false;
		private float waitedTime = 0f;

		/// <summary>
		/// Completion happens in Update, no sooner than one frame after Execute.
		/// </summary>
		protected override void Execute(Parameter parameter)
		{
			base.Execute(parameter);
			waitedTime = 0;
			waiting = true;
		}

		/// <summary>
		/// waiting is cleared before Complete, so Complete is called once per Execute.
		/// </summary>
		private void Update()
		{
			if(waiting)
			{
				waitedTime += Time.deltaTime;
				if(waitedTime >= WaitTime)
				{
					waiting = false;
					Complete(true);
				}
			}
		}
	}
}
