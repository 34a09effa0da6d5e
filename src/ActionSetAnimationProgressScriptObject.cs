using System;
using UnityEngine;

namespace WelreNia
{
	/// <summary>
	/// Action set animation progress. 
	/// Allow an action to be executed to set the progress of an animation.
	/// </summary>
	public class ActionSetAnimationProgressScriptObject: ActionScriptObject
	{
		[Header("In")]
		/// <summary>
		/// InAnimation to set progress.
		/// </summary>
		public ScriptObject inAnimation;

		/// <summary>
		/// InValue of the progress to set.
		/// </summary>
		public ScriptObject inValue;

		/// <summary>
		/// Animation Controller to be changed.
		/// </summary>
		private TBAnimationController animationController;

		/// <summary>
		/// In animation's Out values, used to fetch specific data from links.
		/// See ScriptObject GetString() for a better idea on how it works.
		/// </summary>
		public string inAnimationOut = string.Empty;

		/// <summary>
		/// In value's Out values, used to fetch specific data from links.
		/// See ScriptObject GetString() for a better idea on how it works.
		/// </summary>
		public string inValueOut = string.Empty;

		/// <summary>
		/// Mode of the progression.
		/// -TotalFrame: Behaviour depends on the animation. Based on a frame number out of the total amount of frames.
		/// -TotalTime: Behaviour depends on the animation. Based on a number of seconds.
		/// -TotalUnit: Behaviour depends on the animation. Based on the progression unit value.
		/// -LoopTime: Based on the time including the delays.
		/// -LoopUnit: Based on the animation duration (without delays).
		/// -LoopFrame: Based on the animation duration (without delays) given in a frame number.
		/// </summary>
		public AnimationProgress mode = AnimationProgress.TotalFrame;

		/// <summary>
		/// Execute this Action.
		/// Find the animation and set its progress time.
		/// </summary>
		public override void ExecuteAction()
		{
			base.ExecuteAction();

            // Cleared first so GetAnimation returns null if this run fails, never the animation
            // from an earlier run.
            animationController = null;
			if(inAnimation != null)
			{
				TBAnimationController animation = inAnimation.GetAnimation(inAnimationOut);

				if(inValue != null)
				{
					float value = inValue.GetNumber(inValueOut);

					// A null animation quietly ends the chain: no error is sent and
					// genericOutAction does not run.
					if (animation)
					{
                        animationController = animation;

                        //play animation to set it at setted progress once it pauses.
                        if (!animation.IsPlaying() && !animation.IsPaused())
                        {
                            // Play followed by Pause puts a stopped animation into a paused state,
                            // so it holds the progress set below instead of staying stopped.
                            animation.Play();
                            animation.Pause();
                        }
			
						//depending on mode, set the animation progression differently
						switch (mode)
						{
							case AnimationProgress.TotalTime:
							{
								animation.SetAnimationProgress(value, true);
								break;
							}
							case AnimationProgress.TotalUnit:
							{
								// For looping animations TotalUnit changes nothing, but
								// genericOutAction still runs.
								if(!animation.loop)
								{
									//in some cases, the value at this point is not between 0 and one
									if(value > 1.0f) { value = 1.0f; }
									else if(value < 0.0f) { value = 0.0f; }

									// Value is a fraction of delay plus total time. Example: delay
									// 1s, total 4s, value 0.5 gives 2.5s.
									float time = (animation.delay.delayTime + animation.TotalTime())*value;

                                    
                                    animation.SetAnimationProgress(time, true);
								}
								break;
							}
							case AnimationProgress.TotalFrame:
							{
								// The frame number is cut to a whole number, so 12.9 is treated as
								// frame 12.
								float time = TBAnimationHelper.ConvertFrameToTime((int)value, animation.fps);
								animation.SetAnimationProgress(time, true);
								break;
							}
							case AnimationProgress.LoopTime:
							{
								float time = value;
								// Value counts from the end of the delay. For a looping animation
								// any result past the end of one repetition is capped at the end
								// of that repetition.
								time += animation.delay.delayTime;
								if(animation.loop && time > animation.delay.delayTime + animation.repetitionTime)
								{
									time = animation.delay.delayTime + animation.repetitionTime;
								}

								animation.SetAnimationProgress(time, true);
								break;
							}
							case AnimationProgress.LoopUnit:
							{
								// Example: delay 0.5s, repetitionTime 2s, value 0.25 gives 1.0s.
								// For looping animations a value above 1 is capped at
								// delay plus repetitionTime.
								float time = animation.delay.delayTime + (animation.repetitionTime*value);
								if(animation.loop && value > 1.0f)
								{
									time = animation.delay.delayTime + animation.repetitionTime;
								}

								animation.SetAnimationProgress(time, true);
								break;
							}
							case AnimationProgress.LoopFrame:
							{
								float time = value;
								// The frame is cut to a whole number, turned into time and then
								// shifted past the delay.
								time = TBAnimationHelper.ConvertFrameToTime((int)time, animation.fps) + animation.delay.delayTime;

								animation.SetAnimationProgress(time, true);
								break;
							}
						}
						
						ExecuteGenericOutAction ();
					}
				}
				else
				{
					SendError("No Value found (ActionSetAnimationProgressScriptObject)");
				}
			}
			else 
			{
				SendError("No Animation found (ActionSetAnimationProgressScriptObject)");
			}
		}

        /// <summary>
        /// Get the animationController
        /// </summary>
        /// <param name="outValue">not used.</param>
        /// <returns>current animationController</returns>
        public override TBAnimationController GetAnimation(String outValue)
        {
            return animationController;
        }
    }
}
