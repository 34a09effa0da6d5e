/*
 * Animates a transform's local scale from keyframes appended in frame order. AddKeyFrame maintains
 * firstIndex, lastIndex and lastValue as the span of the keys. UpdateValue samples
 * GetAnimatedValue and writes localScale. It has no check for dynamic physics, so scale keeps
 * following the keys after a physics handover. Sampling picks the segment that contains the frame
 * and passes start value, change and duration to the easing helper.
 */
using System.Collections.Generic;
using UnityEngine;

namespace WelreNia
{
    public class TBScaleAnimation : TBBaseAnimation
    {
        public Transform animatedTransform;
        public List<TBVector3KeyFrame> keyFrames = new List<TBVector3KeyFrame>();
        /// <summary>
        /// −1 marks no keys; the first AddKeyFrame sets it, and every add overwrites lastIndex and
        /// lastValue.
        /// </summary>
        public int firstIndex = -1;
        public int lastIndex;
        public Vector3 lastValue = Vector3.one;

        /// <summary>
        /// Adds a Vector3KeyFrame to the keyFrames.
        /// </summary>
        public void AddKeyFrame(TBVector3KeyFrame keyFrame)
        {
            if (firstIndex < 0)
            {
                firstIndex = keyFrame.index;
            }

            lastIndex = keyFrame.index;
            lastValue = keyFrame.value;
            keyFrames.Add(keyFrame);
        }

        /// <summary>
        /// <para>Returns the number of key frames in the animation </para>
        /// </summary>
        public override int KeyFrameCount()
        {
            return this.keyFrames.Count;
        }

        /// <summary>
        /// Retrieve the highest keyframe index in the animation.
        /// </summary>
        public override int HighestKeyframeIndex()
        {
            // Throws ArgumentOutOfRangeException when no key has been added.
            return keyFrames[keyFrames.Count - 1].index;
        }

        /// <summary>
        /// <para>Gets the value of the current property at a specific frame and sets it.</para>
        /// </summary>
        /// <param name="currentFrame">The selected frame relative to the current animation</param>
        /// <param name="currentTime">The selected time relative to the current animation</param>
        public override void UpdateValue(int currentFrame, float currentTime)
        {
            base.UpdateValue(currentFrame, currentTime);

            if (animatedTransform != null)
            {
                Vector3 value = GetAnimatedValue(animatedTransform.localScale, currentFrame, currentTime);
                animatedTransform.localScale = value;
            }
        }

        /// <summary>
        /// Gets the animated value.
        /// </summary>
        /// <returns>The animated value.</returns>
        /// <param name="currentValue">Current value.</param>
        /// <param name="currentFrame">Current frame.</param>
        /// <param name="currentTime">Current time.</param>
        private Vector3 GetAnimatedValue(Vector3 currentValue, int currentFrame, float currentTime)
        {
            if (firstIndex < 0)
            {
                return currentValue;
            }
            else
            {
                // Before the first key the current scale is kept; at or after the last key the
                // last key's value holds.
                if (currentFrame < firstIndex)
                {
                    return currentValue;
                }
                if (currentFrame >= lastIndex)
                {
                    return lastValue;
                }
                else
                {
                    if (keyFrames.Count == 1)
                    {
                        return lastValue;
                    }
                    int count = keyFrames.Count;
                    // Defaults to the final segment, then takes the key before the first key whose
                    // index exceeds the frame. For keys at 0, 5 and 15 and frame 7, the segment is
                    // 5–15.
                    int index = count - 2;
                    for (int i = 1; i < count; i++)
                    {
                        if (keyFrames[i].index > currentFrame)
                        {
                            index = i - 1;
                            break;
                        }
                    }
                    TBVector3KeyFrame start = keyFrames[index];
                    TBVector3KeyFrame end = keyFrames[index + 1];

                    if (start != null && end != null)
                    {
                        Vector3 startValue = start.value;
                        // For a start of (1,1,1) and an end of (2,2,3), the change is (1,1,2),
                        // which the ease adds in proportion to progress.
                        Vector3 change = end.value - startValue;

                        Vector3 calculatedValue = currentValue;
                        float duration = TBAnimationHelper.ConvertFrameToTime(end.index - start.index, AnimController.fps);
                        // Time is rebased to the segment's start key so the ease functions see
                        // elapsed time from 0 up to duration.
                        currentTime -= TBAnimationHelper.ConvertFrameToTime(start.index, AnimController.fps);

                        // An ease type not listed here returns the current scale unchanged.
                        switch (start.easeType)
                        {
                            case EaseType.Linear:
                                calculatedValue = TBAnimationHelper.LinearEase(currentTime, startValue, change, duration);
                                break;
                            case EaseType.EaseIn:
                                calculatedValue = TBAnimationHelper.EaseInSine(currentTime, startValue, change, duration);
                                break;
                            case EaseType.EaseOut:
                                calculatedValue = TBAnimationHelper.EaseOutSine(currentTime, startValue, change, duration);
                                break;
                            case EaseType.EaseInOut:
                                calculatedValue = TBAnimationHelper.EaseInOutSine(currentTime, startValue, change, duration);
                                break;
                            case EaseType.None:
                                // Steps by frame indices instead of time, taking start and end
                                // values directly.
                                calculatedValue = TBAnimationHelper.NoneEase(currentFrame, start.index, end.index, start.value, end.value);
                                break;
                        }
                        return calculatedValue;
                    }
                }
            }
            return currentValue;
        }
    }
}
