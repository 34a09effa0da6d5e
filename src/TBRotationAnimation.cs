/*
 * Animates a transform's local rotation from keyframes. AddKeyFrame appends keys and keeps
 * firstIndex, lastIndex and lastValue describing the span, so keys are expected in ascending frame
 * order. Each UpdateValue samples GetAnimatedValue and writes localRotation, unless the controller
 * reports that dynamic physics is active. Sampling finds the keyframe segment that contains the
 * frame, turns the segment's ease type into a 0–1 ratio and blends the two key rotations with
 * TBSlerp.
 */
using System.Collections.Generic;
using UnityEngine;

namespace WelreNia
{
    public class TBRotationAnimation : TBBaseAnimation
    {
        public Transform animatedTransform;
        public List<TBQuaternionKeyFrame> keyFrames = new List<TBQuaternionKeyFrame>();
        /// <summary>
        /// −1 means no key has been added yet; the first AddKeyFrame sets it. lastIndex and
        /// lastValue are overwritten by every add.
        /// </summary>
        public int firstIndex = -1;
        public int lastIndex;
        public Quaternion lastValue = Quaternion.identity;

        /// <summary>
        /// Adds a QuaternionKeyFrame to the keyFrames.
        /// </summary>
        public void AddKeyFrame(TBQuaternionKeyFrame keyFrame)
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
            // Indexing the last element throws ArgumentOutOfRangeException when the list is empty.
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

            // While physics drives the body, keyframes must not overwrite its rotation.
            if (AnimController.IsDynamicPhysicActive())
                return;

            if (animatedTransform != null)
            {
                Quaternion value = GetAnimatedValue(animatedTransform.localRotation, currentFrame, currentTime);
                animatedTransform.localRotation = value;
            }
        }

        /// <summary>
        /// Gets the animated value.
        /// </summary>
        /// <returns>The animated value.</returns>
        /// <param name="currentValue">Current value.</param>
        /// <param name="currentFrame">Current frame.</param>
        /// <param name="currentTime">Current time.</param>
        private Quaternion GetAnimatedValue(Quaternion currentValue, int currentFrame, float currentTime)
        {
            if (firstIndex < 0)
            {
                return currentValue;
            }
            else
            {
                // Before the first key, the transform keeps its current rotation; from the last
                // key on, it holds lastValue.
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
                    // The segment starts at the key before the first key whose index exceeds the
                    // frame. For keys at 0, 10 and 20 and frame 12, key 20 is the first above 12,
                    // so the segment is 10–20.
                    int index = count - 2;
                    for (int i = 1; i < count; i++)
                    {
                        if (keyFrames[i].index > currentFrame)
                        {
                            index = i - 1;
                            break;
                        }
                    }
                    TBQuaternionKeyFrame start = keyFrames[index];
                    TBQuaternionKeyFrame end = keyFrames[index + 1];

                    if (start != null && end != null)
                    {
                        Quaternion startValue = start.value;
                        Quaternion endValue = end.value;

                        // Segment length and time elapsed since the segment's start key, both in
                        // time units, give the progress time/duration.
                        float duration = TBAnimationHelper.ConvertFrameToTime(end.index - start.index, AnimController.fps);
                        float time = currentTime - TBAnimationHelper.ConvertFrameToTime(start.index, AnimController.fps);

                        float changeRatio = 0;
                        // Maps progress x to a ratio. At x = 0.5, Linear gives 0.5, EaseIn
                        // (1−cos(πx/2)) about 0.293, EaseOut (sin(πx/2)) about 0.707 and EaseInOut
                        // 0.5. Any other ease type leaves the ratio at 0, which yields the start
                        // rotation.
                        switch (start.easeType)
                        {
                            case EaseType.Linear:
                                changeRatio = time / duration;
                                break;
                            case EaseType.EaseIn:
                                changeRatio = 1 - Mathf.Cos(time / duration * Mathf.PI * 0.5f);
                                break;
                            case EaseType.EaseOut:
                                changeRatio = Mathf.Sin(time / duration * Mathf.PI * 0.5f);
                                break;
                            case EaseType.EaseInOut:
                                changeRatio = -0.5f * (Mathf.Cos(Mathf.PI * (time / duration)) - 1);
                                break;
                            case EaseType.None:
                                // Uses frame indices rather than time, with 0 and 1 as the
                                // endpoints, so the result is a ratio.
                                changeRatio = TBAnimationHelper.NoneEase(currentFrame, start.index, end.index, 0, 1);
                                break;
                        }

                        return TBSlerp(startValue, endValue, changeRatio);
                    }
                }
            }
            return currentValue;
        }

        /// <summary>
        /// Spherical interpolation on raw components. A quaternion and its negation describe the
        /// same rotation, so when the dot product is negative qb is negated to take the shorter
        /// arc. The weights are sin((1−t)θ)/sinθ and sin(tθ)/sinθ; at θ = 90° and t = 0.5 both
        /// equal about 0.707.
        /// </summary>
        private Quaternion TBSlerp(Quaternion qa, Quaternion qb, float t)
        {
            float quaternionAx = 0, quaternionAy = 0, quaternionAz = 0, quaternionAw = 0;
            float quaternionBx = 0, quaternionBy = 0, quaternionBz = 0, quaternionBw = 0;
            quaternionAx = qa.x;
            quaternionAy = qa.y;
            quaternionAz = qa.z;
            quaternionAw = qa.w;
            quaternionBx = qb.x;
            quaternionBy = qb.y;
            quaternionBz = qb.z;
            quaternionBw = qb.w;

            // if negative this will cause acos to be nan
            if ((quaternionAw * quaternionBw + quaternionAx * quaternionBx + quaternionAy * quaternionBy + quaternionAz * quaternionBz) < 0.0f)
            {
                // reversed qB so animation will go in correct direction
                quaternionBw = -quaternionBw;
                quaternionBx = -quaternionBx;
                quaternionBy = -quaternionBy;
                quaternionBz = -quaternionBz;
            }

            // theta is the angle between two quaternion (easier to rotate in any direction)
            float theta = Mathf.Acos((quaternionAw * quaternionBw + quaternionAx * quaternionBx + quaternionAy * quaternionBy + quaternionAz * quaternionBz));

            float sinOverDenominator = 0.0f;
            if (float.IsNaN(theta) == false)
            {
                sinOverDenominator = Mathf.Sin(theta);
            }

            float reverseScaleFactor = 0.0f;
            float scaleFactor = 0.0f;
            // When the angle is nearly zero, or acos returned NaN because rounding pushed the dot
            // product past 1, plain linear weights are used, which avoids dividing by a near-zero
            // sine.
            if (float.IsNaN(theta) == false && theta > 0.000001 && sinOverDenominator != 0)
            {
                reverseScaleFactor = Mathf.Sin((1 - t) * theta) / sinOverDenominator;
                scaleFactor = Mathf.Sin(t * theta) / sinOverDenominator;
            }
            else
            {
                reverseScaleFactor = 1 - t;
                scaleFactor = t;
            }

            float resultQuaternionW = reverseScaleFactor * quaternionAw + scaleFactor * quaternionBw;
            float resultQuaternionX = reverseScaleFactor * quaternionAx + scaleFactor * quaternionBx;
            float resultQuaternionY = reverseScaleFactor * quaternionAy + scaleFactor * quaternionBy;
            float resultQuaternionZ = reverseScaleFactor * quaternionAz + scaleFactor * quaternionBz;

            return new Quaternion(resultQuaternionX, resultQuaternionY, resultQuaternionZ, resultQuaternionW);
        }
    }
}
