/*
 * Drives an AudioSourceController's volume from float keyframes. AddKeyFrame appends keys and
 * tracks the first and last frame and the last value. UpdateValue reads the current volume, asks
 * GetAnimatedValue for the value at the current frame and time, and writes the result back.
 * Between two keys, the value is eased according to the earlier key's ease type, moving from its
 * value toward the next key's value.
 */
using System.Collections.Generic;
using UnityEngine;

namespace WelreNia
{
    public class TBVolumeAnimation : TBBaseAnimation
    {
        public AudioSourceController controller;
        public List<TBFloatKeyFrame> keyFrames = new List<TBFloatKeyFrame>();
        /// <summary>
        /// firstIndex -1 marks an empty track, in which case the current volume is written back
        /// unchanged.
        /// </summary>
        public int firstIndex = -1, lastIndex = 0;
        public float lastValue;

        public TBVolumeAnimation()
        {
        }

        public void AddKeyFrame(TBFloatKeyFrame keyFrame)
        {
            // Keys must arrive in ascending frame order. The first call fixes firstIndex, and
            // every call overwrites lastIndex and lastValue.
            if (firstIndex < 0)
            {
                firstIndex = keyFrame.index;
            }
            lastIndex = keyFrame.index;
            lastValue = keyFrame.value;
            keyFrames.Add(keyFrame);
        }
        
        public override int KeyFrameCount()
        {
            return keyFrames.Count;
        }

        public override int HighestKeyframeIndex() {
            return keyFrames[keyFrames.Count - 1].index;
        }
        
        public override void UpdateValue(int currentFrame, float currentTime)
        {
            base.UpdateValue(currentFrame, currentTime);

            // The volume is written on every update, even when the value has not changed.
            float newValue = GetAnimatedValue(controller.GetVolume(), currentFrame, currentTime);
            controller.SetVolume(newValue);
        }

        private float GetAnimatedValue(float currentValue, int currentFrame, float currentTime)
        {
            if (firstIndex >= 0)
            {
                // Full volume if we are before the first frame
                if (currentFrame < firstIndex)
                {
                    return 1.0f;
                }
                else
                {
                    // If we are at the last frame, set to value of last frame
                    if (currentFrame >= lastIndex)
                    {
                        return lastValue;
                    }
                    else
                    {
                        // If there is only one keyframe, then set value of it
                        if (keyFrames.Count == 1)
                        {
                            return lastValue;
                        }
                        else
                        {
                            // If we are somewhere in time, then we need to find the two keys we are interested in
                            int keyCount = keyFrames.Count;
                            int keyIndex = keyCount - 2;
                            // This is the same pair search as for sprites. With keys at frames 0,
                            // 15 and 45 and frame 20, keyIndex becomes 1, pairing the keys at 15
                            // and 45.
                            for (int i = 1; i < keyCount; i++)
                            {
                                if (keyFrames[i].index > currentFrame)
                                {
                                    keyIndex = i - 1;
                                    break;
                                }
                            }
                            TBFloatKeyFrame prevKey = keyFrames[keyIndex];
                            TBFloatKeyFrame nextKey = keyFrames[keyIndex + 1];
                            if (prevKey != null && nextKey != null) {
                                float prevValue = prevKey.value;
                                // The ease inputs are the start value, the change, the key span in
                                // seconds and the time since the earlier key. For example, keys
                                // valued 1.0 and 0.2 give a change of -0.8.
                                float diffValue = nextKey.value - prevValue;
                                float newValue = currentValue;
                                // Both the span and the elapsed time are converted with the
                                // controller's fps, so the ease works in seconds while keys are
                                // stored in frames.
                                float duration = TBAnimationHelper.ConvertFrameToTime(nextKey.index - prevKey.index, AnimController.fps);
                                currentTime -= TBAnimationHelper.ConvertFrameToTime(prevKey.index, AnimController.fps);
                                switch (prevKey.easeType)
                                {
                                    case EaseType.Linear:
                                        newValue = TBAnimationHelper.LinearEase(currentTime, prevValue, diffValue, duration);
                                        break;
                                    case EaseType.EaseIn:
                                        newValue = TBAnimationHelper.EaseInSine(currentTime, prevValue, diffValue, duration);
                                        break;
                                    case EaseType.EaseOut:
                                        newValue = TBAnimationHelper.EaseOutSine(currentTime, prevValue, diffValue, duration);
                                        break;
                                    case EaseType.EaseInOut:
                                        newValue = TBAnimationHelper.EaseInOutSine(currentTime, prevValue, diffValue, duration);
                                        break;
                                    case EaseType.None:
                                        // The None ease is computed from frame numbers and both
                                        // key values instead of from elapsed time.
                                        newValue = TBAnimationHelper.NoneEase(currentFrame, prevKey.index, nextKey.index, prevKey.value, nextKey.value);
                                        break;
                                }

                                // An ease type outside these cases returns the current volume
                                // unchanged.
                                return newValue;

                            }
                        }
                    }
                }
            }
            return currentValue;
        }
    }
}
