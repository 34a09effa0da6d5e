using UnityEngine;

namespace WelreNia
{
	/// <summary>
	/// Event enter frame script object. 
	/// Executes action every frame.
	/// </summary>
	public class EventEnterFrameScriptObject : EventScriptObject
	{
		[Header("Out")]
        /// <summary>
        /// out action. 
        /// Will execute every frame.
        /// </summary>
		public ActionScriptObject outAction;

		/// <summary>
		/// start time of the scene. cached.
		/// </summary>
		private float startTime = 0;

		/// <summary>
		/// previous time. cached.
		/// </summary>
		private float previousTime = 0;

		/// <summary>
		/// currnet time. cached.
		/// </summary>
		private float currentTime = 0;

		/// <summary>
		/// Did enter frame.
		/// Compute time calculations and execute the outAction of the script.
		/// </summary>
		/// <param name="deltaTime">delta time from the scene between previous frame and current frame.</param>
		public override void DidEnterFrame(float deltaTime)
		{
			// currentTime builds up the deltas from this block's first frame onward. startTime
			// stays 0, so out_timeFromStart equals out_currentTime.
			base.DidEnterFrame(deltaTime);

			// previousTime must be saved before the add so out_delta equals the latest deltaTime.
			// Example: times 1.0 then 1.016 give 0.016.
			previousTime = currentTime;
			currentTime += deltaTime;

			// Runs every frame even if outAction is not linked; in that case wasFired is still
			// set.
			ExecuteAction (outAction);
		}

		/// <summary>
		/// Get the value of the specific out values of the script.
		/// </summary>
		/// <param name="outValue">value of the out value needed.</param>
		/// <returns>value of the outValue</returns>
		public override float GetNumber(string outValue)
		{
			switch (outValue) 
			{
				//delta from current time to previous time. can be different from setted framerate.
				case "out_delta":
					return currentTime - previousTime;

				//time from start of the scene until current frame.
				case "out_timeFromStart":
					return currentTime - startTime;

				//start time of the scene.
				case "out_startTime":
					return startTime;

				//current time of the scene.
				case "out_currentTime":
					return currentTime;

				//previous time of the scene.
				case "out_previousTime":
					return previousTime;

				default:
					// Any unknown out value falls back to the base ScriptObject result.
					return base.GetNumber (outValue);
			}
		}
	}
}
