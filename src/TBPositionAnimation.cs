using System.Collections.Generic;
using UnityEngine;
namespace WelreNia
{
    /// <summary>
    /// Moves a node through Vector3 keyframes. Keyframes must be added in ascending frame order:
    /// firstIndex, lastIndex and the segment search all assume this.
    /// </summary>
    public class TBPositionAnimation : TBBaseAnimation
    {
        public TBNode animatedNode;
        public RegionNode animatedRegion;
        public List<TBVector3KeyFrame> keyFrames = new List<TBVector3KeyFrame>();
        public int firstIndex = -1;
        public int lastIndex;
        public Vector3 lastValue = Vector3.one;
        public List<float> lengths = new List<float>();

        /// <summary>
        /// Adds a Vector3KeyFrame to the keyFrames.
        /// </summary>
        public void AddKeyFrame(TBVector3KeyFrame keyFrame)
        {
            // The first keyframe added fixes firstIndex. Every later add overwrites lastIndex and
            // lastValue.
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
        /// <returns></returns>
        public override int KeyFrameCount()
        {
            return this.keyFrames.Count;
        }

        /// <summary>
        /// Retrieve the highest keyframe index in the animation.
        /// </summary>
        public override int HighestKeyframeIndex()
        {
            // Throws when there are no keyframes.
            return keyFrames[keyFrames.Count - 1].index;
        }

        /// <summary>
        /// <para>Get the position the animation passes at the given frame.</para>
        /// </summary>
        /// <param name="frame">The frame in the current animation</param>
        /// <returns>The position along the animation at the given frame.</returns>
        public override Vector3 PositionAtFrame(int frame)
        {
            float time = TBAnimationHelper.ConvertFrameToTime(frame, this.AnimController.fps);
            return PositionAtTime(time);
        }

        /// <summary>
        /// <para>Get the position the animation passes at the given time.</para>
        /// </summary>
        /// <param name="time">The time in the current animation</param>
        /// <returns>The position along the animation at the given time</returns>
        public override Vector3 PositionAtTime(float time)
        {
            int frame = TBAnimationHelper.ConvertTimeToFrame(time, this.AnimController.fps);
            // Out-of-range frames and animations without keys return infinity, which marks the
            // point as out of view.
            if (frame > this.AnimController.totalFrames || frame < 0)
            {
                return new Vector3(float.PositiveInfinity, float.PositiveInfinity, 0); // Out of bounds view
            }

            if (keyFrames.Count > 0)
            {
				// A frame before the first key returns the node's current local position, not a
				// keyed value.
				return GetAnimatedValue(animatedNode.myTransform.localPosition, frame,time);
            }
            else
            {
                return new Vector3(float.PositiveInfinity, float.PositiveInfinity, 0); // Out of bounds view
            }
        }

        /// <summary>
        /// <para>Get the global position the animation passes at the given time.</para>
        /// </summary>
        /// <param name="time">The time in the current animation</param>
        /// <returns>The position along the animation at the given time</returns>
        public override Vector3 GlobalPositionAtTime(float time)
        {
            Vector3 globalPosition = PositionAtTime(time);
            // Keyframe values are in the parent's local space, so the parent transform turns them
            // into world space.
            Vector3 localGlobalPosition = animatedNode.myTransform.parent.TransformPoint(globalPosition);
            return localGlobalPosition;
        }

        /// <summary>
        /// <para>Get the optimal targetTime to achieve the lowest perpendicular tangent-touchDirection angle at currentTime.</para>
        /// </summary>
        /// <param name="touchDirection">The touch direction</param>
        /// <param name="currentTime">The current time in the current animation</param>
        /// <param name="targetTime">The target time in the current animation</param>
        /// <returns> The time that should be targeted to achieve the lowest perpendicular tangent-touchDirection angle</returns>
        public override float ClampToPerpendicular(Vector3 touchDirection, float currentTime, float targetTime)
        {
            // initialize a bounding region for binary search
            float maxTime = currentTime;
            // Despite the names, maxTime starts at currentTime and minTime at targetTime. The
            // bisection below does not depend on which one is larger.
            float minTime = targetTime;

            Vector3 currentPathTangent = TangentAtTime(maxTime);
            Vector3 targetPathTangent = TangentAtTime(minTime);

            Vector3 currentPathPosition = animatedNode.myTransform.position;
            Vector3 targetPathPosition = GlobalPositionAtTime(minTime);

            // initialize binary search result
            float adjustedTime = 0;

            Camera readerCamera = MireVio.Instance.ReaderCamera;

            Vector3 touchDirection2D = readerCamera.WorldToScreenPoint(touchDirection);

            Vector3 currentPosition2D = readerCamera.WorldToScreenPoint(currentPathPosition);
            Vector3 currentPositionTangent = currentPosition2D - readerCamera.WorldToScreenPoint(currentPathTangent.normalized + currentPathPosition);
            // The sign of the dot product tells which side of the screen-space tangent the touch
            // falls on.
            float currentDotProduct = Vector3.Dot(currentPositionTangent.normalized, (currentPosition2D - touchDirection2D).normalized);

            Vector3 targetPositionPosition2D = readerCamera.WorldToScreenPoint(targetPathPosition);
            Vector3 targetPositionTangent = targetPositionPosition2D - readerCamera.WorldToScreenPoint(targetPathTangent.normalized + targetPathPosition);
            float targetDotProduct = Vector3.Dot(targetPositionTangent.normalized, (targetPositionPosition2D - touchDirection2D).normalized);

            // If the target is on the same side as the current point, no crossing lies between
            // them and the target is returned unchanged.
            if (targetDotProduct > 0 && currentDotProduct > 0 || targetDotProduct < 0 && currentDotProduct < 0)
            {
                adjustedTime = targetTime;
            }
            else
            {
                // Bisection keeps the current side at maxTime and the opposite side at minTime
                // until the gap is 0.00001 s, which converges on the point where the tangent is
                // perpendicular to the touch.
                while (Mathf.Abs(maxTime - minTime) > 0.00001f)
                {
                    adjustedTime = Mathf.Lerp(minTime, maxTime, 0.5f);
                    Vector3 startPathTangent = TangentAtTime(adjustedTime);
                    Vector3 startPathPosition = GlobalPositionAtTime(adjustedTime);

                    Vector3 startPathPosition2D = readerCamera.WorldToScreenPoint(startPathPosition);
                    Vector3 startPathTangent2D = startPathPosition2D - readerCamera.WorldToScreenPoint(startPathTangent.normalized + startPathPosition);
                    float startDotProduct = Vector3.Dot(startPathTangent2D.normalized, (startPathPosition2D - touchDirection2D).normalized);

                    if (startDotProduct > 0 && currentDotProduct > 0 || startDotProduct < 0 && currentDotProduct < 0)
                    {
                        currentDotProduct = startDotProduct;
                        maxTime = adjustedTime;
                    }
                    else
                    {
                        targetDotProduct = startDotProduct;
                        minTime = adjustedTime;
                    }
                }
            }
            return adjustedTime;
        }

        /// <summary>
        /// <para>Get the path tangent at the given frame.</para>
        /// </summary>
        /// <param name="frame">The frame in the current animation</param>
        /// <returns>The tangent to the path along the curve</returns>
        public override Vector3 TangentAtFrame(int frame)
        {
            float time = TBAnimationHelper.ConvertFrameToTime(frame, this.AnimController.fps);
            return TangentAtTime(time);
        }

        /// <summary>
        /// <para>Get the path tangent at the given time.</para>
        /// </summary>
        /// <param name="time">The time in the current animation</param>
        /// <returns>The tangent to the path along the curve</returns>
        public override Vector3 TangentAtTime(float time)
        {
            int frame = TBAnimationHelper.ConvertTimeToFrame(time, this.AnimController.fps);
            if (frame > this.AnimController.totalFrames || frame < 0)
            {
                return new Vector3(float.PositiveInfinity, float.PositiveInfinity, 0); // Out of bounds view
            }

            if (keyFrames.Count > 0)
            {
                // Maps the frame to the key before it. A frame equal to a key index belongs to the
                // previous segment, because the comparison is strict.
                if (keyFrames.Count == 1)
                {
                    // a single keyframe has no segment, so the path has no direction
                    return Vector3.zero;
                }
                frame = GetIndexToFrame(frame);
                if (frame >= keyFrames.Count - 1)
                {
                    // the tangent needs the keyframe at the index and the one after it, so stay in bounds
                    frame = keyFrames.Count - 2;
                }

                // Needs at least two keys, otherwise the index becomes -1 and the lookup throws.
                Vector3 frameAValue = keyFrames[frame].value;
                Vector3 frameBValue = keyFrames[frame + 1].value;
                // The tangent is the whole segment's chord, not a derivative at the given time, so
                // every frame within one segment returns the same tangent.
                Vector3 currentValue = frameBValue - frameAValue;

                return currentValue;
            }
            else
            {
                return new Vector3(float.PositiveInfinity, float.PositiveInfinity, 0); // Out of bounds view
            }
        }

        /// <summary>
        /// <para>Gets the value of the current property at a specific frame and sets it.</para>
        /// </summary>
        /// <param name="currentFrame">The selected frame relative to the current animation</param>
        /// <param name="currentTime">The selected time relative to the current animation</param>
        public override void UpdateValue(int currentFrame, float currentTime)
        {
            base.UpdateValue(currentFrame, currentTime);

            // While physics drives the object, keyframes must not overwrite its position.
            if (AnimController.IsDynamicPhysicActive())
                return;

            Vector3 value = GetAnimatedValue(animatedNode.myTransform.localPosition, currentFrame, currentTime);
            animatedNode.SetLocalPosition(value);

            if (animatedRegion)
            {
                // The region is moved along with the node so that it stays aligned.
                animatedRegion.PositionRegion(value);
            }
        }

        /// <summary>
        /// Calculates the lengths of the current animation.
        /// </summary>
        public void CalculateLength()
        {
            this.lengths.Clear();
            // lengths[i] is the world-space path length from key 0 up to key i. For example, keys
            // 3 and then 4 units apart give [0, 3, 7].
            this.lengths.Add(0);
            for (int i = 0; i < this.keyFrames.Count - 1; i++)
            {
                Vector3 valueA = animatedNode.myTransform.parent.TransformPoint(this.keyFrames[i].value);
                Vector3 valueB = animatedNode.myTransform.parent.TransformPoint(this.keyFrames[i + 1].value);
                this.lengths.Add(this.lengths[i] + Vector3.Distance(valueA, valueB));
            }
        }

        /// <summary>
        /// Returns the index based on the frame.
        /// </summary>
        /// <param name="frame">Frame.</param>
        private int GetIndexToFrame(int frame)
        {
            // Returns 0 when the frame is at or before the first key.
            int index = 0;
            for (int i = 0; i < keyFrames.Count; i++)
                if (frame > keyFrames[i].index)
                    index = i;

            return index;
        }

        private Vector3 GetAnimatedValue(Vector3 currentValue, int currentFrame, float currentTime)
        {
            if (firstIndex < 0)
            {
                return currentValue;
            }
            else
            {
                // Before the first key the current value is left alone. At or after the last key
                // the value holds at lastValue.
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
                    // If no later key is found, the last segment is used as the default.
                    int index = count - 2;
                    for (int i = 1; i < count; i++)
                    {
                        // Finds the first key past the current frame; the segment starts one key
                        // before it.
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
                        Vector3 change = end.value - startValue;

                        Vector3 calculatedValue = currentValue;
                        float duration = TBAnimationHelper.ConvertFrameToTime(end.index - start.index, AnimController.fps);
                        // The time is made relative to the segment start, so the easing runs from
                        // 0 to duration.
                        currentTime -= TBAnimationHelper.ConvertFrameToTime(start.index, AnimController.fps);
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
                                // EaseType.None is interpolated by frame, not by time.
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
