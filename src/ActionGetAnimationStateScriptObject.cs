/*
 * Tests one state of an animation controller from another script node and continues along outTrue
 * or outFalse. mode chooses the state, which is built from the controller's playing, paused,
 * natural-end, reverse and delay queries. The controller is kept for GetAnimation.
 */
using UnityEngine;

namespace WelreNia
{
	public class ActionGetAnimationStateScriptObject : ActionScriptObject
	{
		
		[Header("In")]
		public AnimationState mode = AnimationState.IsPlayingPong;
		public ScriptObject inAnimation;
		public string inAnimationOut = string.Empty;


		[Header("Out")]
		public ActionScriptObject outTrue;
		public ActionScriptObject outFalse;

		TBAnimationController animationController;

		public override void ExecuteAction()
		{
			base.ExecuteAction();

			// Cleared on every run, so GetAnimation never returns a controller from an earlier
			// run.
			animationController = null;
			if(inAnimation != null)
			{
				TBAnimationController anim = inAnimation.GetAnimation(inAnimationOut);
				// When the lookup yields nothing, neither branch runs and no error is sent.
				if(anim)
				{
					animationController = anim;
					bool isTrue = false;
					switch(mode)
					{
					// Ended and Stopped both require not playing and not paused; only
					// EndedNaturally tells them apart.
					case AnimationState.Ended:
						isTrue = (!anim.IsPlaying() && !anim.IsPaused() && anim.EndedNaturally())?true:false;
						break;
					case AnimationState.Stopped:
						isTrue = (!anim.IsPlaying() && !anim.IsPaused() && !anim.EndedNaturally())?true:false;
						break;
					case AnimationState.Running:
						isTrue = (anim.IsPlaying())?true:false;
						break;
					case AnimationState.Paused:
						isTrue = (anim.IsPaused())?true:false;
						break;
					case AnimationState.IsPlayingPong:
						isTrue = (anim.IsPlaying() && anim.IsReversePlaying())?true:false;
						break;
					case AnimationState.InDelayPhase:
						isTrue = anim.delay.IsWaiting();break;
					}

					if(isTrue)
					{
						if(outTrue)
						{
							outTrue.ExecuteAction();
						}
					}
					else
					{
						if(outFalse)
						{
							outFalse.ExecuteAction();
						}
					}
				}

			}
			else
			{
				SendError("No Animation found (ActionGetAnimationStateScriptObject)");
			}
		}

		public override TBAnimationController GetAnimation(string outValue)
		{
			return animationController;
		}
	}
}
