/*
 * Runs the generic out action repeatedly while a counter climbs from start toward end by step,
 * then fires ended. The loop body reads the counter through GetNumber. A positive inBreak value is
 * checked before the loop and before each pass; it stops the loop and still fires ended.
 */
using UnityEngine;

namespace WelreNia
{
	public class ActionForLoopScriptObject : ActionScriptObject
	{
		[Header("In")]
		public ScriptObject inStart;
		public string inStartOut;
		public ScriptObject inEnd;
		public string inEndOut;
		public ScriptObject inStep;
		public string inStepOut;
		public ScriptObject inBreak;
		public string inBreakOut;

		[Header("Out")]
		public ActionScriptObject ended;

		private float index;

		private bool ShouldBreak()
		{
			if(inBreak)
			{
				float inputBreak = inBreak.GetNumber(inBreakOut);
				return (inputBreak > 0) ? true : false;
			}
			return false;
		}

		public override void ExecuteAction()
		{
			base.ExecuteAction();

			if(inStart == null)
			{
				SendError("No Start Value (ActionForLoopScriptObject)");
				return;
			}
			float start = inStart.GetNumber(inStartOut);
			if(inEnd == null)
			{
				SendError("No End Value (ActionForLoopScriptObject)");
				return;
			}
			float end = inEnd.GetNumber(inEndOut);
			if(inStep == null)
			{
				SendError("No Step Value (ActionForLoopScriptObject)");
				return;
			}
			float step = inStep.GetNumber(inStepOut);

			// Returns without firing ended.
			if(start > end)
			{
				Debug.LogWarning("Start value cannot be bigger then End value.");
				return;
			}

			if(!ShouldBreak())
			{
				index = start;
				bool doOneLoop = false;
				// start never exceeds end here, so a step of zero or less makes the condition
				// false at once and the body never runs. For example, start 0, end 3 and step 1
				// give passes with index 0, 1 and 2.
				for(float i = start; (step > 0)? i < end : i > end; i+= step)
				{
					index = i;
					doOneLoop = true;
					if(!ShouldBreak())
					{
						ExecuteGenericOutAction();
					}
					else
					{
						if(ended)
						{
							ended.ExecuteAction();
						}
						return;
					}
				}
				// After a full run, index ends one step past the last pass, 3 in that example.
				// With no pass it stays at start.
				if(doOneLoop)
				{
					index += step;
				}
			}

			if(ended)
			{
				ended.ExecuteAction();
			}
		}

		public override float GetNumber(string outValue)
		{
			return index;
		}
	}
}
