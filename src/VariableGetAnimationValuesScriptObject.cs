/*
 * Exposes an animation controller supplied by inAnimation, along with its name and numeric state.
 * GetAnimation passes the controller through, GetString returns its animationName, and GetNumber
 * maps an output key to either a live playback value or a configuration value. Each call asks
 * inAnimation again, so results follow whatever controller it currently resolves to.
 */
using UnityEngine;

namespace WelreNia
{
    public class VariableGetAnimationValuesScriptObject : VariableScriptObject
    {
        /*__________________________________________________________
                                        CymeVex Plugin Inspector
        ___________________________________________________________*/	
        [Header ("In")]
        public ScriptObject inAnimation;
        public string inAnimationOut = string.Empty;
        /*___________________________________________________________*/
        private TBAnimationController animationController;


        public VariableGetAnimationValuesScriptObject ()
        {

        }

        /*____________________________
        GET ANIMATION
        ____________________________*/
        public override TBAnimationController GetAnimation (string outValue)
        {
            if (inAnimation != null) 
            {
                // The input is queried with inAnimationOut; the key requested here does not affect
                // the lookup.
                return inAnimation.GetAnimation(inAnimationOut);
            }
            else 
            {
                SendError("No Animation found (VariableGetAnimationValuesScriptObject)");
            }

            return base.GetAnimation(outValue);
        }

        /*____________________________
        GET STRING
        ____________________________*/
        public override string GetString (string outValue)
        {
            if (inAnimation != null) 
            {
                // A null animation from the input is reported as an error.
                TBAnimationController animation = inAnimation.GetAnimation(inAnimationOut);
                // A missing controller returns an empty string after the error, the same result an
                // absent input gives.
                if (animation == null)
                {
                    SendError("No Animation found (VariableGetAnimationValuesScriptObject)");
                    return base.GetString(outValue);
                }
                return (animation.animationName);
            }
            else 
            {
                SendError("No Animation found (VariableGetAnimationValuesScriptObject)");
            }

            return base.GetString(outValue);
        }

        /*____________________________
        GET NUMBER
        ____________________________*/
        public override float GetNumber (string outValue)
        {
            if (inAnimation == null) 
            {
                SendError("No Animation found (VariableGetAnimationValuesScriptObject)");
                return base.GetNumber(outValue);
            }

            // This goes through the class's own GetAnimation, so overriding that method changes
            // the controller read here; the empty key plays no part in the lookup.
            TBAnimationController animation = GetAnimation(string.Empty);
            if (animation == null)
            {
                SendError("No Animation found (VariableGetAnimationValuesScriptObject)");
                return base.GetNumber(outValue);
            }

            switch (outValue) 
            {
                // Keys from out_currentLoopTime to out_isPong read the current playback position;
                // the keys after them read the controller's configured settings.
                case "out_currentLoopTime" :
                    return (animation.CurrentTime());
                case "out_currentTotalTime" :
                return animation.CurrentTotalTime();
                case "out_currentLoopFrame" :
                return animation.CurrentFrame();
                case "out_currentTotalFrame" :
                return animation.CurrentTotalFrame();
                case "out_currentLoop" :
                return animation.CurrentLoop();
                case "out_currentLoopUnit" :
                return animation.CurrentLoopUnit();
                case "out_currentTotalUnit" :
                return animation.CurrentTotalUnit();
                case "out_isPong" :					
                // Flags come back as numbers, 1 for true and 0 for false, here and for
                // out_isPingPong.
                return (animation.IsInPong()? 1 : 0);

                case "out_framesCount" :
                return animation.totalFrames;
                case "out_loopTime" :
                return animation.repetitionTime;
                case "out_delayTime" :
                return animation.delay.delayTime;
                case "out_loopsCount" :
                return animation.repetitions;
                case "out_isPingPong" :
                return (animation.pingpong? 1 : 0);
                case "out_totalTime" :
                // The total includes the start delay; for example, a TotalTime of 3 and a
                // delayTime of 0.5 give 3.5.
                return (animation.TotalTime() + animation.delay.delayTime);
            }

            // An unknown key returns 0, which cannot be told apart from a real zero value.
            return 0;
        }
    }
}
