/*
 * Animates the alpha of the nearest UIWidget above this object from a list of keyframes, each
 * holding a frame index, a value and an ease. AddKeyFrame expects the keyframes in frame order and
 * records the first frame, the last frame and the final value. On each controller update, the
 * alpha is left alone before the first keyframe. From the last keyframe on, it is held at the
 * final value. Otherwise it is eased between the two keyframes around the current frame.
 */
using UnityEngine;
using System.Collections.Generic;

namespace WelreNia
{
	public class TBOpacityAnimation : TBBaseAnimation
	{
		UIWidget myUIWidget;
		public List<TBFloatKeyFrame> keyFrames = new List<TBFloatKeyFrame>();
		public int firstIndex = -1;
		public int lastIndex = 0;
		public float lastValue = 0.0f;

		public TBOpacityAnimation() : base()
		{

		}

		/// <summary>
		/// Expects ascending frame order. firstIndex comes from the first keyframe added, while
		/// lastIndex and lastValue come from the most recent one.
		/// </summary>
		public void AddKeyFrame(TBFloatKeyFrame keyFrame)
		{
			if(firstIndex < 0)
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
		
		/// <summary>
		/// Needs at least one keyframe, and reads the last one added as the highest.
		/// </summary>
		public override int HighestKeyframeIndex()
		{
			return keyFrames[keyFrames.Count-1].index;
		}
		
		public override void UpdateValue (int currentFrame, float currentTime)
		{
			base.UpdateValue (currentFrame, currentTime);

			if (myUIWidget == null)
			{
				// The widget is searched for only until one is found; after that it is kept.
				myUIWidget = myTransform.GetComponentInParent<UIWidget>();
			}

			if (myUIWidget != null && keyFrames.Count > 0)
			{
				// The current alpha goes in so that frames before the first keyframe, and unlisted
				// eases, return it unchanged.
				float value = GetAnimatedValue (myUIWidget.alpha, currentFrame, currentTime);
				myUIWidget.alpha = value;
			}
		}

		private float GetAnimatedValue(float currentValue, int currentFrame, float currentTime)
		{
            if (firstIndex >= 0)
            {
                if (currentFrame < firstIndex)
                {
                    return currentValue;
                }
                else if (currentFrame >= lastIndex)
                {
                    return lastValue;
                }

                // A single keyframe has no segment to ease over, so its value is held.
                if (keyFrames.Count == 1)
                {
                    return lastValue;
                }

                int keyFramesCount = keyFrames.Count;
                int currentKeyFrameIndex = keyFramesCount - 2;
                // Finds the first keyframe later than the current frame and takes the one before
                // it as the segment start. For example, keyframes at 0, 10 and 20 with frame 12
                // give the segment from 10 to 20. If none is later, the last segment stays chosen.
                for (int i = 1; i < keyFramesCount; i++)
                {
                    if (keyFrames[i].index > currentFrame)
                    {
                        currentKeyFrameIndex = i - 1;
                        break;
                    }
                }
                TBFloatKeyFrame currentKeyFrame = keyFrames[currentKeyFrameIndex];
                TBFloatKeyFrame nextKeyFrame = keyFrames[currentKeyFrameIndex + 1];
                if (currentKeyFrame != null && nextKeyFrame != null)
                {
                    float startValue = currentKeyFrame.value;
                    float change = nextKeyFrame.value - startValue;
                    float nextValue = currentValue;
                    float duration = TBAnimationHelper.ConvertFrameToTime(nextKeyFrame.index - currentKeyFrame.index, AnimController.fps);
                    // Time is made local to the segment and duration is the segment's length, so
                    // the ease runs from the start keyframe's value to the next keyframe's value.
                    currentTime -= TBAnimationHelper.ConvertFrameToTime(currentKeyFrame.index, AnimController.fps);
                    // The start keyframe's ease shapes the whole segment. None is given frame
                    // numbers instead of times, and an unlisted ease leaves the alpha as it is.
                    switch (currentKeyFrame.easeType)
                    {
                        case EaseType.Linear:
                            nextValue = TBAnimationHelper.LinearEase(currentTime, startValue, change, duration);
                            break;
                        case EaseType.EaseIn:
                            nextValue = TBAnimationHelper.EaseInSine(currentTime, startValue, change, duration);
                            break;
                        case EaseType.EaseOut:
                            nextValue = TBAnimationHelper.EaseOutSine(currentTime, startValue, change, duration);
                            break;
                        case EaseType.EaseInOut:
                            nextValue = TBAnimationHelper.EaseInOutSine(currentTime, startValue, change, duration);
                            break;
                        case EaseType.None:
                            nextValue = TBAnimationHelper.NoneEase(currentFrame, currentKeyFrame.index, nextKeyFrame.index, currentKeyFrame.value, nextKeyFrame.value);
                            break;
                        default:
                            break;
                    }
                    return nextValue;
                }
            }
			return currentValue;
		}
	}
}
