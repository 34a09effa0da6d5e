/*
 * Plays an NGUI tween forward or backward, optionally from its start. With haltExecution on an
 * active tween, completion waits for the tween's finish callback, and Update completes early if
 * the tween object goes inactive.
 */
using UnityEngine;

namespace WelreNia
{
	public class TweenCommand : Command
	{
		public UITweener tween;
		public bool playForward = true;
		public bool ForceFromBeginning = false;
		private EventDelegate finisher;

		protected override void Execute(Parameter parameter)
		{
			base.Execute(parameter);
			if (tween)
			{
				if(haltExecution && tween.gameObject.activeInHierarchy)
				{
					finisher = new EventDelegate(TweenFinished);
					tween.AddOnFinished(finisher);
				}

				// Resets to the end that matches the direction, so a reverse play from the
				// beginning starts at the ending.
				if(ForceFromBeginning)
				{
					if(playForward)
					{
						tween.ResetToBeginning();
					}
					else
					{
						tween.ResetToEnding();
					}
					tween.Play(playForward);
				}
				else
				{
					tween.Play(playForward);
				}

				if(!haltExecution || !tween.gameObject.activeInHierarchy)
				{
					Complete(true);
				}
			}
			else
			{
				Complete(true);
			}
		}

		private void TweenFinished()
		{
			if(tween)
			{
				// Unregisters so a later run does not also fire this handler.
				tween.RemoveOnFinished(finisher);
			}
			Complete(true);
		}

		void OnDisable()
		{
			Complete(true);
		}

		private void Update()
		{
			if(isExecuting)
			{
				if(!tween.gameObject.activeInHierarchy)
				{
					Complete(true);
				}
			}
		}
	}
}
