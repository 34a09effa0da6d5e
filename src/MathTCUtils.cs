/*
 * Static geometry helpers for Unity vectors: clamping a point onto a line segment in 2D and 3D,
 * projecting onto planes and infinite lines, a radial falloff curve, angle clamping across the
 * 0/360 wrap, and rounding to integer multiples. The methods share no state and can be called in
 * any order.
 */
using UnityEngine;

namespace WelreNia
{
	public class MathTCUtils
	{
		public MathTCUtils()
		{
		}

		/// <summary>
		/// Returns the point on segment lineStart–lineEnd closest to point; e.g. start (0,0,0), end
		/// (10,0,0), point (15,3,0) gives 15 along the line, clamped to 10, so (10,0,0).
		/// </summary>
		public static Vector3 NearestPointStrict(Vector3 lineStart, Vector3 lineEnd, Vector3 point)
		{
			var fullDirection = lineEnd - lineStart;
			var lineDirection = Vector3.Normalize(fullDirection);
			var closestPoint = Vector3.Dot(point - lineStart, lineDirection) / Vector3.Dot(lineDirection, lineDirection);
			return lineStart + (Mathf.Clamp(closestPoint, 0.0f, Vector3.Magnitude(fullDirection)) * lineDirection);
		}

		/// <summary>
		/// Expects normalizedDirection to be the unit direction from lineStart to lineEnd and
		/// fullDirectionMagnitude its length, precomputed so repeated queries on one segment skip
		/// the normalisation.
		/// </summary>
		public static Vector3 NearestPointStrictFromDirection(float fullDirectionMagnitude,Vector3 normalizedDirection, Vector3 lineStart, Vector3 lineEnd, Vector3 point)
		{
			var closestPoint = Vector3.Dot(point - lineStart, normalizedDirection);
			return lineStart + (Mathf.Clamp(closestPoint, 0.0f, fullDirectionMagnitude) * normalizedDirection);
		}

		public static Vector2 NearestPointStrict(Vector2 lineStart, Vector2 lineEnd, Vector2 point)
		{
			var fullDirection = lineEnd - lineStart;
			var lineDirection = fullDirection.normalized;
			var closestDistanceAlongDirection = Vector2.Dot(point - lineStart, lineDirection);
			return lineStart + (Mathf.Clamp(closestDistanceAlongDirection, 0.0f, fullDirection.magnitude) * lineDirection);
		}
		
		public static Vector2 NearestPointStrictFromDirection(float fullDirectionMagnitude,Vector2 normalizedDirection, Vector2 lineStart, Vector2 lineEnd, Vector2 point)
		{
			var closestDistanceAlongDirection = Vector2.Dot(point - lineStart, normalizedDirection);
			return lineStart + (Mathf.Clamp(closestDistanceAlongDirection, 0.0f, fullDirectionMagnitude) * normalizedDirection);
		}
		
		/// <summary>
		/// Gives 360^-((distance/inRadius)^2.5 + 0.01): about 0.943 at distance 0, about 0.0026 at
		/// distance equal to inRadius, then approaching 0.
		/// </summary>
		public static float GaussFalloff(float distance, float inRadius)
		{
			var percent = distance / inRadius;
			return Mathf.Clamp01( Mathf.Pow(360, -Mathf.Pow( percent , 2.5f) - 0.01f));
		}

		public static float ClampAngle(float angle, float min, float max)
		{
			// Angles are expected in 0..360; e.g. angle 350, min 340, max 20 become -10, -20, 20,
			// clamp keeps -10, and the final step returns 350.
			if (angle < 90.0f || angle > 270.0f)       // if angle in the critic region...
			{
				if (angle > 180.0f) angle -= 360.0f;  // convert all angles to -180..+180
				if (max > 180.0f) max -= 360.0f;
				if (min > 180.0f) min -= 360.0f;
			}
			angle = Mathf.Clamp(angle, min, max);
			if (angle < 0.0f) angle += 360.0f;  // if angle negative, convert to 0..360
			return angle;
		}

		public static int FloorToMultiple(float number, int multiple)
		{
			// Floors, so negatives move away from zero: FloorToMultiple(-2, 5) gives -5, and
			// (17.5, 5) gives 15.
			return Mathf.FloorToInt(number/multiple) * multiple;
		}

		public static int CeilToMultiple(float number, int multiple)
		{
			return Mathf.CeilToInt(number/multiple) * multiple;
		}
		//plane defined by normal and point
		public static Vector3 ProjectPointOnPlane(Vector3 planeNormal, Vector3 planePoint, Vector3 point)
		{
			// planeNormal should be unit length: the distance uses it as given while the offset
			// uses its normalised form, so a normal of length k moves the point k times the true
			// distance.
			float distance = Vector3.Dot(planeNormal, point-planePoint);
			distance *= -1.0f; 
			var translationVector = Vector3.Normalize(planeNormal) * distance; 

			return point + translationVector;
		}

		/// <summary>
		/// Unlike NearestPointStrict, the result is not clamped to the segment; A (0,0,0), B
		/// (2,0,0), P (5,1,0) gives a = 10/4 = 2.5 and the point (5,0,0).
		/// </summary>
		public static Vector3 ProjectPointOnLine(Vector3 lineA , Vector3 lineB, Vector3 point)
		{
			var AB = lineB - lineA;
			var AP = point - lineA;

			var denominator = AB.x * AB.x + AB.y * AB.y + AB.z * AB.z; 
			var numerator =  (AP.x * AB.x + AP.y * AB.y + AP.z * AB.z); 
			
			var a = numerator/denominator;

			var result = lineA + a*AB; 
			return result; 
		}
	}
}
