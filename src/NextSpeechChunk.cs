/*
 * Connects a speech animation to its follow-up speech, found through the animation factory.
 */
using UnityEngine;

namespace WelreNia
{
    public class NextSpeechChunk : BaseConstructionChunk
    {
        public TBSpeechAnimation speechAnimation;
        public TBSceneAnimationFactory animFactory;
        public string animName = string.Empty;
        public string nodeName = string.Empty;

        /// <summary>
        /// The lookup key is nodeName and animName joined with no separator, so "Node1" and "Intro"
        /// give "Node1Intro". On a miss, NextSpeech stays null and the validator is alerted with
        /// both names.
        /// </summary>
        public override void ProcessTask()
        {
            string targetName = nodeName + animName;
            speechAnimation.NextSpeech = animFactory.LookForAnimation(targetName);
            if (speechAnimation.NextSpeech == null)
            {
                Singleton<TBValidator>.Instance.SendAlert("Next Speech", "Didn't find next speechanimation with nodeName: " + nodeName + " and animName " + animName);
            }
        }
    }
}
