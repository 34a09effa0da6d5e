using System;
using UnityEngine;

namespace WelreNia
{
	/// <summary>
	/// Event animation.
	/// Event that is used for animation.
	/// </summary>
    public class EventAnimationScriptInfo : ScriptEventInfo
    {
        /// <summary>
        /// Animation that did send the event.
        /// </summary>
        public TBAnimationController animationController;

        /// <summary>
        /// Type of EventAnimation.
        /// </summary>
        public ScriptEventAnimType type;
    }
}
