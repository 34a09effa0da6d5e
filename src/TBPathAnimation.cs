/*
 * Moves a node along a Bezier curve that has one point per keyframe; the keyframes set when the
 * node reaches each point and how it eases between them. GetAnimatedValue turns a frame into a
 * segment and an eased progress from 0 to 1, and the curve maps that progress to a point.
 * UpdateValue places the node there and, with orientOnPath, turns it to face along its motion.
 * PositionAtTime, TangentAtTime and ClampToPerpendicular answer queries for other times without
 * moving the node, which a drag animation can use to scrub along the path.
 */
using UnityEngine;
using System.Collections.Generic;

namespace WelreNia
{
    public class TBPathAnimation : TBBaseAnimation
    {
        public TBNode animatedNode;
        public BezierCurve bezierCurve;
        public List<TBKeyFrame> keyFrames = new List<TBKeyFrame>();
        public int firstIndex = -1;
        public int lastIndex = 0;
        public bool orientOnPath;
		/// <summary>
		/// The three flip flags matter only while the controller plays in reverse; GetReverseQuat
		/// reads them.
		/// </summary>
		public bool orientAlongPathFlipXAtEnd;
		public bool orientAlongPathFlipYAtEnd;
		public bool orientAlongPathFlipZAtEnd;
        /// <summary>
        /// The rotation the node should have at the start of the path; UpdateValue applies the
        /// path's turns on top of it.
        /// </summary>
        public Quaternion nodeRotation = Quaternion.identity;

        /// <summary>
        /// startRotation holds the path heading at the start and firstPosition holds the curve's
        /// first point. justStarted makes the first update take its direction from that point.
        /// </summary>
        Quaternion startRotation = Quaternion.identity;
        Vector3 firstPosition = Vector3.zero;
        private bool justStarted;

        public TBPathAnimation()
            : base()
        {

        }
		
		public override void OnPlay()
		{
			base.OnPlay ();
			if(orientOnPath)
			{
				justStarted = true;
	            int currIndex=0;
	            int finalIndex=0;
	            if (bezierCurve)
	            {
	                // The curve has one point per keyframe, so the first segment runs from point 0
	                // to point 1.
	                firstPosition = bezierCurve.PointOnCurve(0, 1, 0.0f);

	                int deltaFrame = TBAnimationHelper.ConvertTimeToFrame(1.0f / AnimController.fps, AnimController.fps);
	                // Samples one frame into the path, which starts at firstIndex, so the direction
	                // from the start point to that sample gives the starting heading.
	                float currentVal = GetAnimatedValue(firstIndex + deltaFrame, TBAnimationHelper.ConvertFrameToTime(firstIndex + deltaFrame, AnimController.fps), out currIndex, out finalIndex);
	                float paramVal = bezierCurve.GetParameterized(currIndex, finalIndex, Mathf.Clamp01(currentVal));
	                Vector3 addVector = bezierCurve.PointOnCurve(currIndex, finalIndex, Mathf.Clamp01(paramVal));
					if(bezierCurve.GetIndexedPoint(currIndex) != null && bezierCurve.GetIndexedPoint (finalIndex) != null)
					{
	               		// The roll around the direction of travel is blended between the angles of
	               		// the segment's two curve points by progress. For example, angles of 0 and
	               		// 90 at progress 0.25 give 22.5 degrees.
	               		float myAngle = (1 - currentVal) * bezierCurve.GetIndexedPoint(currIndex).angle + bezierCurve.GetIndexedPoint(finalIndex).angle * currentVal;
	
	                	Vector3 dir = addVector - firstPosition;
	                	Quaternion axis = Quaternion.AngleAxis(myAngle, dir);
	                	Vector3 orientationUp = axis * Vector3.up;
	                	Quaternion wantedRotation = Quaternion.LookRotation(dir, orientationUp);
	                	// Computed the same way as in UpdateValue, so at the first update
	                	// wantedRotation equals startRotation and the node gets exactly
	                	// nodeRotation.
	                	startRotation = wantedRotation;
	            	}
				}
			}
		}

        /// <summary>
        /// Keyframes must be added in ascending frame order, since firstIndex and lastIndex are
        /// taken from the first and the latest ones added.
        /// </summary>
        public void AddKeyFrame(TBKeyFrame keyFrame)
        {
            if (firstIndex < 0)
            {
                firstIndex = keyFrame.index;
            }
            lastIndex = keyFrame.index;
            keyFrames.Add(keyFrame);
        }

        public override Vector3 PositionAtFrame(int frame)
        {
            float time = TBAnimationHelper.ConvertFrameToTime(frame, AnimController.fps);
            return PositionAtTime(time);
        }

        public override int KeyFrameCount()
        {
            return keyFrames.Count;
        }

        /// <summary>
        /// Needs at least one keyframe, and takes the last one added as the highest.
        /// </summary>
        public override int HighestKeyframeIndex()
        {
            return keyFrames[keyFrames.Count - 1].index;
        }

        public override Vector3 PositionAtTime(float time)
        {
            int frame = TBAnimationHelper.ConvertTimeToFrame(time, AnimController.fps);
            // A frame outside 0 to totalFrames, or a missing first keyframe, gives a vector of
            // positive infinities as an out-of-range marker instead of a position.
            if (frame > AnimController.totalFrames || frame < 0)
            {
                return new Vector3(float.PositiveInfinity, float.PositiveInfinity, 0);
            }
            if (firstIndex >= 0)
            {
                int currIndex, finalIndex;
                float currentVal = GetAnimatedValue(frame, time, out currIndex, out finalIndex);
                Vector3 addVector = Vector3.zero;
                float paramVal = bezierCurve.GetParameterized(currIndex, finalIndex, Mathf.Clamp01(currentVal));
                if (bezierCurve)
                {
                    addVector = bezierCurve.PointOnCurve(currIndex, finalIndex, Mathf.Clamp01(paramVal));
                }
                Vector3 saveLocal;
                // The curve point is in world space, while the result is local to the node's
                // parent; GlobalPositionAtTime converts it back.
                saveLocal = animatedNode.myTransform.parent.InverseTransformPoint(addVector);
                return saveLocal;
            }
            return new Vector3(float.PositiveInfinity, float.PositiveInfinity, 0);
        }


        public override Vector3 GlobalPositionAtTime(float time)
        {
            // Applies the parent transform to PositionAtTime's local result to give a world point.
            return animatedNode.myTransform.parent.TransformPoint(PositionAtTime(time));
        }

        /// <summary>
        /// Returns a time between currentTime and targetTime at which the node should stop, so a
        /// drag does not carry it past the point where the path runs across the touch on screen.
        /// Each end gets the sign of the dot between its on-screen tangent and the direction to the
        /// touch, positive when the touch lies ahead. If both ends share a sign, the target is
        /// kept. Otherwise the sign changes in between, and the interval is halved until it is
        /// shorter than 0.00001 seconds.
        /// </summary>
        public override float ClampToPerpendicular(Vector3 touchDirection, float currentTime, float targetTime)
        {
            float beginTime = currentTime;
            float endTime = targetTime;
            Vector3 beginTangent = TangentAtTime(beginTime);
            Vector3 endTangent = TangentAtTime(endTime);
            Vector3 currentPos = animatedNode.myTransform.position;
            Vector3 endPos = GlobalPositionAtTime(endTime);
            Camera cam = MireVio.Instance.ReaderCamera;

            Vector3 middlePosition;
            float middleTime = 0;

            Vector3 screenDirection = cam.WorldToScreenPoint(touchDirection);


            Vector3 screenPos = cam.WorldToScreenPoint(currentPos);
            Vector3 screenTangentTest = screenPos - cam.WorldToScreenPoint(beginTangent.normalized + currentPos);

            float screenTangentDotBeginTagent = Vector3.Dot (screenTangentTest.normalized, (screenPos - screenDirection).normalized);



            Vector3 screenEndPos = cam.WorldToScreenPoint(endPos);
            Vector3 screenEndTangentTest = screenEndPos - cam.WorldToScreenPoint(endTangent.normalized + endPos);

            float screenTangentDotendTagent = Vector3.Dot (screenEndTangentTest.normalized, (screenEndPos - screenDirection).normalized);

            if ((screenTangentDotendTagent > 0 && screenTangentDotBeginTagent > 0) || (screenTangentDotendTagent < 0 && screenTangentDotBeginTagent < 0)) 
            {
                middleTime = targetTime;
            }
            else
            {
                // Each pass keeps the half whose ends still differ in sign. For a current time of
                // 1.0 and a target of 1.04, the first midpoint is 1.02; if its sign matches the
                // start, the search goes on between 1.02 and 1.04. Twelve halvings take the
                // 0.04-second gap under the tolerance, and the last midpoint is returned.
                while (Mathf.Abs (beginTime - endTime) > 0.00001f)
                {

                    middleTime = Mathf.Lerp (endTime, beginTime, 0.5f);

                    Vector3 middleTangent = TangentAtTime (middleTime);
                    middlePosition = GlobalPositionAtTime (middleTime);
                    Vector3 screenMiddlePos = cam.WorldToScreenPoint (middlePosition);
                    Vector3 screenMiddleTest = screenMiddlePos - cam.WorldToScreenPoint(middleTangent.normalized + middlePosition);
                    float screenMiddleDot = Vector3.Dot (screenMiddleTest.normalized, (screenMiddlePos - screenDirection).normalized);

                    if ((screenMiddleDot > 0 && screenTangentDotBeginTagent > 0) || (screenMiddleDot < 0 && screenTangentDotBeginTagent < 0))
                    {
                        screenTangentDotBeginTagent = screenMiddleDot;
                        beginTime = middleTime;
                    }
                    else
                    {
                        screenTangentDotendTagent = screenMiddleDot;
                        endTime = middleTime;
                    }
                }
            }
            return middleTime;
        }
        
        /// <summary>
        /// Returns the path's direction at the given time in the node's parent space, with the same
        /// infinite out-of-range marker as PositionAtTime.
        /// </summary>
        public override Vector3 TangentAtTime(float time)
        {
            int frame = TBAnimationHelper.ConvertTimeToFrame(time, AnimController.fps);
            if (frame > AnimController.totalFrames || frame < 0)
            {
                return new Vector3(float.PositiveInfinity, float.PositiveInfinity, 0);
            }
            if (firstIndex >= 0)
            {
                // The local position is passed as the value GetAnimatedTangent returns when the
                // list is empty.
                Vector3 addVector = GetAnimatedTangent(animatedNode.myTransform.localPosition, frame, time);

                // The curve gives a world point one derivative ahead of the curve point, so the
                // point is taken off and the rest turned into a local direction.
                Vector3 saveLocal = animatedNode.myTransform.parent.InverseTransformDirection(addVector - GlobalPositionAtTime(time));
                return saveLocal;
            }
            return new Vector3(float.PositiveInfinity, float.PositiveInfinity, 0);
        }

        public override void UpdateValue(int currentFrame, float currentTime)
        {
            base.UpdateValue(currentFrame, currentTime);
            // While physics drives the node, the path neither moves nor turns it.
            if (AnimController.IsDynamicPhysicActive())
            {
                return;
            }

            if (firstIndex >= 0)
            {
                // Before the first keyframe, the node keeps whatever position and rotation it
                // already has.
                if (currentFrame < firstIndex)
                {
                    return;
                }
            }
            int currIndex, finalIndex;
            float currentVal = GetAnimatedValue(currentFrame, currentTime, out currIndex, out finalIndex);
            if(bezierCurve)
            {
                var paramVal = bezierCurve.GetParameterized(currIndex, finalIndex, Mathf.Clamp01(currentVal));
                Vector3 addVector = bezierCurve.PointOnCurve( currIndex, finalIndex, Mathf.Clamp01(paramVal));
                if (orientOnPath && bezierCurve.GetIndexedPoint(currIndex) != null && bezierCurve.GetIndexedPoint(finalIndex) != null)
                {
                    float myAngle = (1 - currentVal) * bezierCurve.GetIndexedPoint(currIndex).angle + bezierCurve.GetIndexedPoint(finalIndex).angle * currentVal;
                    // dir is the move from the node's current position to its new point, so the
                    // position is set only after the rotation is worked out. On the first update
                    // after play, dir runs from the curve's first point instead.
                    Vector3 dir = addVector - animatedNode.myTransform.position;
                    if(justStarted)
                    {
                        justStarted = false;
                        dir = addVector - firstPosition;
                    }
                    Quaternion axis = Quaternion.AngleAxis(myAngle, dir);
                    Vector3 orientationUp = axis * Vector3.up;
                    Quaternion wantedRotation = Quaternion.LookRotation(dir, orientationUp);
                    // Taking startRotation out and putting nodeRotation in keeps the node's
                    // rotation relative to the path's starting heading. When wantedRotation equals
                    // startRotation, the result is nodeRotation.
                    Quaternion relRotation = Quaternion.Inverse(startRotation) * nodeRotation;
                    Quaternion newRotation = wantedRotation * relRotation;
                    // Adds the reverse-play turn, which is identity when playing forward.
                    newRotation *= GetReverseQuat();
                    animatedNode.myTransform.rotation = newRotation;
                }
                
                animatedNode.SetGlobalPosition(addVector);
            }
        }

		/// <summary>
		/// Builds the extra rotation for reverse play from Euler angles. X and Z get 180 degrees
		/// when their flags are set, while Y gets 180 degrees unless orientAlongPathFlipYAtEnd is
		/// set.
		/// </summary>
		private Quaternion GetReverseQuat()
		{
			Quaternion quat = Quaternion.identity;
			if (AnimController.IsReversePlaying ())
			{
				float x = 0, y = 0, z = 0;
				if (orientAlongPathFlipXAtEnd)
				{
					x = 180f;
				}
				if (orientAlongPathFlipYAtEnd)
				{
					y = 0;
				}
				else
				{
					y = 180f;
				}
				if (orientAlongPathFlipZAtEnd)
				{
					z = 180f;
				}
				quat.eulerAngles = new Vector3(x,y,z);
			}
			return quat;
		}

        /// <summary>
        /// Returns progress from 0 to 1 within the keyframe segment that holds currentFrame, since
        /// every segment eases from 0 by a change of 1, and gives the segment's two positions
        /// through the out values. Example: keyframes at frames 0, 30 and 60 with frame 45 select
        /// positions 1 and 2. The time is made local to frame 30 before easing over the 30-frame
        /// span.
        /// </summary>
        private float GetAnimatedValue(int currentFrame, float currentTime, out int currentIndex, out int nextIndex)
        {
            currentIndex = 0;
            nextIndex = 0;

            if (firstIndex >= 0)
            {
                if (currentFrame < firstIndex)
                {
                    // Before the range, as inside it, these outputs are list positions, which
                    // the callers use as curve point indices.
                    currentIndex = 0;
                    nextIndex = 1;
                    return 0;
                }
                else if (currentFrame >= lastIndex)
                {
                    // Needs at least two keyframes. After the range these outputs are keyframe
                    // index values: the curve clamps them to its last point, and a point missing
                    // there keeps the node's heading once the path has ended.
                    currentIndex = keyFrames[keyFrames.Count - 2].index;
                    nextIndex = lastIndex;
                    return 1;
                }
            }

            if (firstIndex >= 0)
            {
                float startValue = 0;
                float change = 1;
                int keyFramesCount = keyFrames.Count;
                int currentKeyFrameIndex = keyFramesCount - 2;
                // The first keyframe later than currentFrame ends the segment, and the last
                // segment is used when none is later.
                for (int i = 1; i < keyFramesCount; i++)
                {
                    if (keyFrames[i].index > currentFrame)
                    {
                        currentKeyFrameIndex = i - 1;
                        break;
                    }
                }
                int nextKeyFrameIndex = currentKeyFrameIndex + 1;
                TBKeyFrame currentKeyFrame = keyFrames[currentKeyFrameIndex];
                TBKeyFrame nextKeyFrame = keyFrames[nextKeyFrameIndex];
                if (currentKeyFrame != null && nextKeyFrame != null)
                {
                    float nextValue = 0.0f;
                    float duration = TBAnimationHelper.ConvertFrameToTime(nextKeyFrame.index - currentKeyFrame.index, AnimController.fps);
                    currentTime -= TBAnimationHelper.ConvertFrameToTime(currentKeyFrame.index, AnimController.fps);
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
                            // With no ease the progress stays 0, so the node waits at the
                            // segment's start point until the next keyframe is reached.
                            nextValue = startValue;
                            break;
                        default:
                            break;
                    }
                    currentIndex = currentKeyFrameIndex;
                    nextIndex = nextKeyFrameIndex;
                    return nextValue;
                }
            }
            // Also the result when a keyframe in the segment is null, with both indices left at 0.
            return 0;
        }

        /// <summary>
        /// Works like GetAnimatedValue but without its range checks, so frames before or after the
        /// keyframes use the first or last segment. It returns the curve's tangent at the eased,
        /// clamped progress.
        /// </summary>
        private Vector3 GetAnimatedTangent(Vector3 currentValue, int currentFrame, float currentTime)
        {
            if (keyFrames.Count > 0)
            {
                float startValue = 0;
                float change = 1;
                int keyFramesCount = keyFrames.Count;

                int currentKeyFrameIndex = keyFramesCount - 2;
                for (int i = 1; i < keyFramesCount; i++)
                {
                    if (keyFrames[i].index > currentFrame)
                    {
                        currentKeyFrameIndex = i - 1;
                        break;
                    }
                }
                int nextKeyFrameIndex = currentKeyFrameIndex + 1;

                TBKeyFrame currentKeyFrame = keyFrames[currentKeyFrameIndex];
                TBKeyFrame nextKeyFrame = keyFrames[nextKeyFrameIndex];
                if (currentKeyFrame != null && nextKeyFrame != null)
                {
                    float nextValue = 0.0f;
                    float duration = TBAnimationHelper.ConvertFrameToTime((nextKeyFrame.index - currentKeyFrame.index), AnimController.fps);
                    currentTime -= TBAnimationHelper.ConvertFrameToTime(currentKeyFrame.index, AnimController.fps);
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
                            nextValue = startValue;
                            break;
                        default:
                            break;
                    }
                    Vector3 tangentAddVector = Vector3.zero;
                    // Uses the same curve mapping from progress to position as UpdateValue, so the
                    // tangent matches the point the node is placed on.
                    float paramVal = bezierCurve.GetParameterized(currentKeyFrameIndex, nextKeyFrameIndex, Mathf.Clamp01(nextValue));
                    if (bezierCurve)
                    {
                        tangentAddVector = bezierCurve.TangentOnCurve(currentKeyFrameIndex, nextKeyFrameIndex, Mathf.Clamp01(paramVal));
                    }
                    return tangentAddVector;
                }
            }
            // Reached when there are no keyframes, or when the chosen segment holds a null
            // keyframe.
            return currentValue;
        }
    }
}
