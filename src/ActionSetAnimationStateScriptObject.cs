using System;
using UnityEngine;

namespace WelreNia
{
	/// <summary>
	/// Action set animation state script object. 
	/// Allow an action to be executed to set the state of an animation.
	/// </summary>
	public class ActionSetAnimationStateScriptObject: ActionScriptObject
	{
		[Header("In")]
		/// <summary>
		/// InAnimation to set state.
		/// </summary>
		public ScriptObject inAnimation;

		/// <summary>
		/// Mode of the state.
		/// -Play: Start the animation.
		/// -Stop: Stop the animation.
		/// -Pause: Pause the animation.
		/// -Resume: Resume the animation (unpause).
		/// </summary>
		public AnimationMode mode;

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
        /// Execute this Action.
        /// Find the animation and set its state.
        /// </summary>
		public override void ExecuteAction()
		{
			// Marks this block as fired before the input is checked.
			base.ExecuteAction();

			if (inAnimation != null)
			{
                TBAnimationController animation = inAnimation.GetAnimation(inAnimationOut);
                // Saved before the mode is applied so later blocks can read this animation. A null
                // animation here is reported as an error before the switch below.
                animationController = animation;
                if (animation == null)
                {
                    SendError("No Animation found (ActionSetAnimationStateScriptObject)");
                    return;
                }
                switch (mode)
				{
					case AnimationMode.Play:
					{
						animation.Play();
						break;
					}
					case AnimationMode.Stop:
					{
						// Both flags are passed straight to Stop; what they mean is decided by the
						// animation controller.
						animation.Stop(true, true);
						break;
					}
					case AnimationMode.Pause:
					{
						animation.Pause();
						break;
					}
					case AnimationMode.Resume:
					{
						animation.Unpause();
						break;
					}
				}

				// Also runs when mode matches none of the cases.
				ExecuteGenericOutAction ();
			}
			else
			{
				SendError("No Animation found (ActionSetAnimationStateScriptObject)");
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
