/*
 * Static helpers for key-frame animation: easing curves that blend a start value by a change
 * amount over a duration, the same curves applied per component to Vector3 and Quaternion, a
 * stepped "none" ease, frame and time conversion, and a search for the key frames around a frame.
 * The controller uses the time-to-frame conversion; the rest is for the animated values.
 */
using UnityEngine;
using System.Collections.Generic;


namespace WelreNia
{
	public class TBAnimationHelper 
    {
        #region Transitions
        /// <summary>
        /// Eases each quaternion component on its own with the float version; a zero duration
        /// returns the start value.
        /// </summary>
        public static Quaternion LinearEase(float currentTime, Quaternion startValue, Quaternion nextValue, float totalTime)
        {
            if (totalTime == 0)
            {
                return startValue;
            }

            float x = LinearEase(currentTime, startValue.x, nextValue.x, totalTime);
            float y = LinearEase(currentTime, startValue.y, nextValue.y, totalTime);
            float z = LinearEase(currentTime, startValue.z, nextValue.z, totalTime);
            float w = LinearEase(currentTime, startValue.w, nextValue.w, totalTime);

            return new Quaternion(x, y, z, w);
        }
        public static Vector3 LinearEase(float currentTime, Vector3 startValue, Vector3 nextValue, float totalTime)
        {
            if (totalTime == 0)
            {
                return startValue;
            }

            float x = LinearEase(currentTime, startValue.x, nextValue.x, totalTime);
            float y = LinearEase(currentTime, startValue.y, nextValue.y, totalTime);
            float z = LinearEase(currentTime, startValue.z, nextValue.z, totalTime);

            return new Vector3(x, y, z);
        }
        /// <summary>
        /// nextValue is the change added to startValue, not a target; start 2, change 6, half of
        /// the duration gives 6 × 0.5 + 2 = 5.
        /// </summary>
        public static float LinearEase(float currentTime, float startValue, float nextValue, float totalTime)
		{
		    if (totalTime == 0)
		    {
		        return startValue;
		    }
		    return nextValue * currentTime / totalTime + startValue;
		}

        public static Quaternion EaseInSine(float currentTime, Quaternion startValue, Quaternion nextValue, float totalTime)
        {
            if (totalTime == 0)
            {
                return startValue;
            }

            float x = EaseInSine(currentTime, startValue.x, nextValue.x, totalTime);
            float y = EaseInSine(currentTime, startValue.y, nextValue.y, totalTime);
            float z = EaseInSine(currentTime, startValue.z, nextValue.z, totalTime);
            float w = EaseInSine(currentTime, startValue.w, nextValue.w, totalTime);

            return new Quaternion(x, y, z, w);
        }
        public static Vector3 EaseInSine(float currentTime, Vector3 startValue, Vector3 nextValue, float totalTime)
        {
            if (totalTime == 0)
            {
                return startValue;
            }

            float x = EaseInSine(currentTime, startValue.x, nextValue.x, totalTime);
            float y = EaseInSine(currentTime, startValue.y, nextValue.y, totalTime);
            float z = EaseInSine(currentTime, startValue.z, nextValue.z, totalTime);

            return new Vector3(x, y, z);
        }
        public static float EaseInSine(float currentTime, float startValue, float nextValue, float totalTime)
		{
		    if (totalTime == 0)
		    {
		        return startValue;
		    }
		    // Slow start: at the full duration cos(π/2) is 0, so the result is start plus the
		    // whole change.
		    return -nextValue * Mathf.Cos(currentTime / totalTime * (Mathf.PI / 2)) + nextValue + startValue;
		}

        public static Quaternion EaseOutSine(float currentTime, Quaternion startValue, Quaternion nextValue, float totalTime)
        {
            if (totalTime == 0)
            {
                return startValue;
            }

            float x = EaseOutSine(currentTime, startValue.x, nextValue.x, totalTime);
            float y = EaseOutSine(currentTime, startValue.y, nextValue.y, totalTime);
            float z = EaseOutSine(currentTime, startValue.z, nextValue.z, totalTime);
            float w = EaseOutSine(currentTime, startValue.w, nextValue.w, totalTime);

            return new Quaternion(x, y, z, w);
        }
        public static Vector3 EaseOutSine(float currentTime, Vector3 startValue, Vector3 nextValue, float totalTime)
        {
            if (totalTime == 0)
            {
                return startValue;
            }

            float x = EaseOutSine(currentTime, startValue.x, nextValue.x, totalTime);
            float y = EaseOutSine(currentTime, startValue.y, nextValue.y, totalTime);
            float z = EaseOutSine(currentTime, startValue.z, nextValue.z, totalTime);

            return new Vector3(x, y, z);
        }
        public static float EaseOutSine(float currentTime, float startValue, float nextValue, float totalTime)
		{
		    if (totalTime == 0)
		    {
		        return startValue;
		    }
		    // Fast start: halfway gives sin(π/4) ≈ 0.707 of the change.
		    return nextValue * Mathf.Sin(currentTime / totalTime * (Mathf.PI / 2)) + startValue;
		}

        public static Quaternion EaseInOutSine(float currentTime, Quaternion startValue, Quaternion nextValue, float totalTime)
        {
            if (totalTime == 0)
            {
                return startValue;
            }

            float x = EaseInOutSine(currentTime, startValue.x, nextValue.x, totalTime);
            float y = EaseInOutSine(currentTime, startValue.y, nextValue.y, totalTime);
            float z = EaseInOutSine(currentTime, startValue.z, nextValue.z, totalTime);
            float w = EaseInOutSine(currentTime, startValue.w, nextValue.w, totalTime);

            return new Quaternion(x, y, z, w);
        }
        public static Vector3 EaseInOutSine(float currentTime, Vector3 startValue, Vector3 nextValue, float totalTime)
        {
            if (totalTime == 0)
            {
                return startValue;
            }

            float x = EaseInOutSine(currentTime, startValue.x, nextValue.x, totalTime);
            float y = EaseInOutSine(currentTime, startValue.y, nextValue.y, totalTime);
            float z = EaseInOutSine(currentTime, startValue.z, nextValue.z, totalTime);

            return new Vector3(x, y, z);
        }
        public static float EaseInOutSine(float currentTime, float startValue, float nextValue, float totalTime)
		{
		    if (totalTime == 0)
		    {
		        return startValue;
		    }
		    // Slow at both ends; halfway cos(π/2) is 0, so the result is start plus half the
		    // change.
		    return -nextValue / 2 * (Mathf.Cos(Mathf.PI * currentTime / totalTime) - 1) + startValue;
		}

		public static Quaternion NoneEase(int currentFrame, int previousFrame, int nextFrame, Quaternion startValue, Quaternion nextValue)
		{
			float x = NoneEase(currentFrame, previousFrame, nextFrame, startValue.x, nextValue.x);
			float y = NoneEase(currentFrame, previousFrame, nextFrame, startValue.y, nextValue.y);
			float z = NoneEase(currentFrame, previousFrame, nextFrame, startValue.z, nextValue.z);
			float w = NoneEase(currentFrame, previousFrame, nextFrame, startValue.w, nextValue.w);

			return new Quaternion(x, y, z, w);
		}
		public static Vector3 NoneEase(int currentFrame, int previousFrame, int nextFrame, Vector3 startValue, Vector3 nextValue)
		{
			float x = NoneEase(currentFrame, previousFrame, nextFrame, startValue.x, nextValue.x);
			float y = NoneEase(currentFrame, previousFrame, nextFrame, startValue.y, nextValue.y);
			float z = NoneEase(currentFrame, previousFrame, nextFrame, startValue.z, nextValue.z);

			return new Vector3(x, y, z);
		}
		/// <summary>
		/// Stepped: the start value holds until currentFrame reaches nextFrame, which jumps to
		/// nextValue; previousFrame is not used.
		/// </summary>
		public static float NoneEase(int currentFrame, int previousFrame, int nextFrame, float startValue, float nextValue)
		{
			if (currentFrame == nextFrame)
			{
				return nextValue;
			}
			return startValue;
		}
		#endregion

		#region Helper Functions
		public static float ConvertFrameToTime(int frame, float fps)
		{
			return frame * (1f / fps);
		}

		public static int ConvertTimeToFrame(float time, float fps)
		{
			// The cast truncates toward zero: 0.999s at 30 fps is 29.97 and gives frame 29, and
			// -0.02s also gives frame 0.
			return (int)(time * fps);
		}
		
		/// <summary>
		/// Moves currentKey forward while the key after it starts at or before currentFrame, and
		/// returns the index of the first key past currentFrame. When currentKey ends up equal to
		/// that index, it is stepped back one so it stays before the returned key.
		/// </summary>
		public static int NextKey(List<TBKeyFrame> keys, ref int currentKey, int currentFrame)
		{
			int nextKeyFrameIndex = keys.Count - 1;
			
			bool found = true;
			while(found)
			{
				if (keys.NextElement(currentKey, out nextKeyFrameIndex) == true)
				{
					if (keys[nextKeyFrameIndex].index <= currentFrame)
					{
						currentKey = nextKeyFrameIndex;
					}
					else
					{
						found = false;
					}
				}
				else
				{
					found = false;
				}
			}
			
			if (currentKey == nextKeyFrameIndex)
			{
				currentKey = nextKeyFrameIndex - 1;
			}
			
			return nextKeyFrameIndex;
		}
		#endregion
	}
}
