using UnityEngine;

namespace WelreNia
{
	/// <summary>
	/// Event animation script object. 
	/// Send event that the animation registered.
	/// </summary>
    public class EventAnimationScriptObject: EventScriptObject
	{
        [Header("In")]
        /// <summary>
        /// Animation supposed to be receiving the event.
        /// </summary>
        public ScriptObject animationObject;

        [Header("Out")]
		/// <summary>
		/// Started action. 
		/// Will execute when this event is received and is the correct type of event.
		/// </summary>
        public ActionScriptObject started;

		/// <summary>
		/// Stopped action. 
		/// Will execute when this event is received and is the correct type of event.
		/// </summary>
        public ActionScriptObject stopped;

		/// <summary>
		/// Paused action. 
		/// Will execute when this event is received and is the correct type of event.
		/// </summary>
        public ActionScriptObject paused;

		/// <summary>
		/// Resumed action. 
		/// Will execute when this event is received and is the correct type of event.
		/// </summary>
        public ActionScriptObject resumed;

		/// <summary>
		/// Did End Loop action. 
		/// Will execute when this event is received and is the correct type of event.
		/// </summary>
        public ActionScriptObject didEndLoop;

		/// <summary>
		///  Did End Delay action. 
		///Will execute when this event is received and is the correct type of event.
		/// </summary>
        public ActionScriptObject didEndDelay;

		/// <summary>
		/// Ended action. 
		/// Will execute when this event is received and is the correct type of event.
		/// </summary>
        public ActionScriptObject ended;

        /// <summary>
        /// cached animation that was received from this event.
        /// </summary>
        TBAnimationController triggeredAnimation;

        /// <summary>
        /// cached node that was received from this event.
        /// </summary>
        TBNode triggeredObject;

        /// <summary>
        /// cached time value that was received from this event.
        /// </summary>
        float triggeredTime;

        /// <summary>
        /// In animation's Out values, used to fetch specific data from links.
        /// See ScriptObject GetString() for a better idea on how it works.
        /// </summary>
        public string animationObjectOut = string.Empty;

        /// <summary>
        /// Did receive event.
        /// Check if the event is supposed to be fired on this script.
        /// Does actions depending on event types.
        /// </summary>
        /// <param name="tigerEvent">event received.</param>
        public override void DidReceiveEvent(ScriptEventInfo tigerEvent)
        {
            // Every event reaches this block, so the type and animation checks below are what
            // filter out the ones that do not apply.
            base.DidReceiveEvent(tigerEvent);

			if (tigerEvent is EventAnimationScriptInfo)
			{
                //check if node valid
                if (animationObject != null)
                {
                    //call and check animation
                    TBAnimationController calledAnimation = animationObject.GetAnimation(animationObjectOut);


					// A linked input that gives no animation is ignored without an error. An error
					// is sent only when animationObject itself is missing.
					if (calledAnimation != null)
					{
						EventAnimationScriptInfo animationEvent = (EventAnimationScriptInfo)tigerEvent;

                        //check if correct animation is event animation
						if (animationEvent.animationController == calledAnimation)
						{
						    // Cached before the out action runs, so linked blocks read this
						    // animation, its node and its time from this event.
						    triggeredAnimation = calledAnimation;
						    triggeredObject = calledAnimation.GetComponentInParent<TBNode>();
						    // The time is read when the event arrives, not taken from the event
						    // info.
						    triggeredTime = triggeredAnimation.CurrentTime();

						    // An event type that is not listed here still updates the cached
						    // values but runs nothing.
						    switch (animationEvent.type)
						    {
                                case ScriptEventAnimType.Started:
                                    {
                                        ExecuteAction(started);
                                        break;
                                    }
                                case ScriptEventAnimType.Stopped:
                                    {
                                        ExecuteAction(stopped);
                                        break;
                                    }
						        case ScriptEventAnimType.Paused:
                                    {
                                        ExecuteAction(paused);
						            break;
                                    }
						        case ScriptEventAnimType.Resumed:
                                    {
                                        ExecuteAction(resumed);
						            break;
                                    }
						        case ScriptEventAnimType.DidEndLoop:
                                    {
                                        ExecuteAction(didEndLoop);
						            break;
                                    }
						        case ScriptEventAnimType.DidEndDelay:
                                    {
                                        ExecuteAction(didEndDelay);
						            break;
                                    }
						        case ScriptEventAnimType.Ended:
                                    {
                                        ExecuteAction(ended);
						            break;
                                    }
						    }
						}
					}
				}
                else
                {
                    SendError("No animation found (EventAnimationScriptObject)");
                }
			}
		}

        /// <summary>
        /// Get the value of the outValue.
        /// Using the triggeredTime cached value.
        /// </summary>
        /// <param name="outValue">not used.</param>
        /// <returns>Returns the event animation's currentTime value.</returns>
        public override float GetNumber(string outValue)
        {
            // Returns the time cached for the last matching event, and 0 before any event has
            // matched.
            return triggeredTime;
        }

        /// <summary>
        /// Get the value of the outValue.
        /// Using the triggeredAnimation cached value.
        /// </summary>
        /// <param name="outValue">not used.</param>
        /// <returns>Returns the animation that did send the event.</returns>
        public override TBAnimationController GetAnimation(string outValue)
        {
            return triggeredAnimation;
        }

        /// <summary>
        /// Get the value of the outValue.
        /// Using the node cached value.
        /// </summary>
        /// <param name="outValue">not used.</param>
        /// <returns>Returns the node that did send the event.</returns>
        public override TBNode GetObject(string outValue)
        {
            return triggeredObject;
        }
    }
}
