/*
 * Models a chain of cubic Bézier segments built from BezierPoint handles, and evaluates positions,
 * tangents and arc length along it. Segment i runs from point i's main position and CtrlB handle
 * to point i+1's CtrlA handle and main position. When Closed is set, one more segment runs from
 * the last point back to the first. CalculateLength samples each segment as a polyline and caches
 * cumulative lengths in Lengths, which GetParameterized reads to turn an arc-length fraction into
 * a curve parameter. That cache is rebuilt only when Lengths is empty or CalculateLength runs, so
 * lookups keep old lengths after handles move.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace WelreNia
{
	public class BezierCurve : TBBase
	{
		/// <summary>
		/// Ordered handles; each pair of neighbours defines one segment, and the list order fixes
		/// the direction of travel.
		/// </summary>
		[SerializeField]
		private List<BezierPoint> points = new List<BezierPoint>();

		public bool Closed;

		public string BezierName = string.Empty;

		public int lengthPrecision;
		/// <summary>
		/// Cap on the doubling sample count; once doubling would pass it, refinement stops, so with
		/// 1000 the finest sampling is 512 steps.
		/// </summary>
		public int maximumLengthPrecision = 1000;
		/// <summary>
		/// Convergence threshold: a segment's refinement stops when two successive sample counts
		/// give totals differing by no more than this.
		/// </summary>
		public float precisionDelta = 0.001f;

		private struct ClosestPoint
		{
			public int leftBezier;
			public int rightBezier;
			public Vector3 position;
			public float time;
		}

		private struct SingleCurve
		{
			public Vector3 leftMain;
			public Vector3 leftControl;
			public Vector3 rightMain;
			public Vector3 rightControl;
		}

		/// <summary>
		/// One entry per segment, in GetSingleCurves order, each holding cumulative polyline
		/// lengths from 0 up to that segment's total.
		/// </summary>
		private List<CurveLength> Lengths = new List<CurveLength>();

		private struct CurveLength
		{
			public float[] lengths;
			public float totalLength;
		}
		public float TotalLength;

		public float debugLength = 0.1f;

		#region Acces methods

		public BezierPoint GetIndexedPoint(int index)
		{
			if (index >= 0 && index < points.Count)
			{
				return points[index];
			}
			else
			{
				return null;
			}
		}

		#endregion

		#region Curve calculations
		/// <summary>
		/// Negative indices become 0, and past-the-end indices wrap to 0 on a closed curve or stick
		/// to the last point on an open one; with four closed points, (3, 4) becomes (3, 0), the
		/// closing segment.
		/// </summary>
		public Vector3 PointOnCurve(int currentIndex, int nextIndex, float time)
		{
			if (currentIndex < 0)
			{
				currentIndex = 0;
			}

			if (currentIndex >= points.Count)
			{
				if (Closed)
				{
					currentIndex = 0;
				}
				else
				{
					currentIndex = points.Count - 1;
				}
			}

			if (nextIndex < 0)
			{
				nextIndex = 0;
			}

			if (nextIndex >= points.Count)
			{
				if (Closed)
				{
					nextIndex = 0;
				}
				else
				{
					nextIndex = points.Count - 1;
				}
			}

			return PointOnCurve(points[currentIndex], points[nextIndex], time);
		}

		public Vector3 PointOnCurve(BezierPoint current, BezierPoint next, float time)
		{
			return PointOnCurve(current.Main.position, current.GetControlB(), next.Main.position, next.GetControlA(), time);
		}

		/// <summary>
		/// Cubic Bernstein form (1-t)^3 leftMain + 3(1-t)^2 t leftControl + 3(1-t) t^2 rightControl
		/// + t^3 rightMain; at t = 0.5 the weights are 0.125, 0.375, 0.375, 0.125, and t is not
		/// clamped.
		/// </summary>
		public Vector3 PointOnCurve(Vector3 leftMain, Vector3 leftControl, Vector3 rightMain, Vector3 rightControl, float time)
		{
			float oneMinusT = 1f - time;
			float TTime = time * time;
			float oneMinusTTime = oneMinusT * oneMinusT;
			float cubeOneMinusT = oneMinusTTime * oneMinusT;
			float cubeT = TTime * time;

			Vector3 point = new Vector3(leftMain.x * cubeOneMinusT, leftMain.y * cubeOneMinusT, leftMain.z * cubeOneMinusT);

			point.x += 3f * oneMinusTTime * time * leftControl.x;
			point.y += 3f * oneMinusTTime * time * leftControl.y;
			point.z += 3f * oneMinusTTime * time * leftControl.z;

			point.x += 3f * oneMinusT * TTime * rightControl.x;
			point.y += 3f * oneMinusT * TTime * rightControl.y;
			point.z += 3f * oneMinusT * TTime * rightControl.z;

			point.x += cubeT * rightMain.x;
			point.y += cubeT * rightMain.y;
			point.z += cubeT * rightMain.z;

			return point;
		}

		public Vector3 TangentOnCurve(int currentIndex, int nextIndex, float time)
		{
			if (currentIndex < 0)
			{
				currentIndex = 0;
			}

			if (currentIndex >= points.Count)
			{
				if (Closed)
				{
					currentIndex = 0;
				}
				else
				{
					currentIndex = points.Count - 1;
				}
			}

			if (nextIndex < 0)
			{
				nextIndex = 0;
			}

			if (nextIndex >= points.Count)
			{
				if (Closed)
				{
					nextIndex = 0;
				}
				else
				{
					nextIndex = points.Count - 1;
				}
			}

			return TangentOnCurve(points[currentIndex], points[nextIndex], time);
		}

		public Vector3 TangentOnCurve(BezierPoint current, BezierPoint next, float time)
		{
			return TangentOnCurve(current.Main.position, current.GetControlB(), next.Main.position, next.GetControlA(), time);
		}

		/// <summary>
		/// Computes the derivative 3(1-t)^2(C1-P0) + 6(1-t)t(C2-C1) + 3t^2(P3-C2), then adds the
		/// curve point, so the result is a position one derivative vector ahead of the point.
		/// </summary>
		public Vector3 TangentOnCurve(Vector3 leftMain, Vector3 leftControl, Vector3 rightMain, Vector3 rightControl, float time)
		{
			float oneMinusT = 1f - time;
			float TTime = time * time;
			float oneMinusTTime = oneMinusT * oneMinusT;

			Vector3 tangent = new Vector3(3f * oneMinusTTime * (leftControl.x - leftMain.x), 3f * oneMinusTTime * (leftControl.y - leftMain.y), 3f * oneMinusTTime * (leftControl.z - leftMain.z));

			tangent.x += 6f * oneMinusT * time * (rightControl.x - leftControl.x);
			tangent.y += 6f * oneMinusT * time * (rightControl.y - leftControl.y);
			tangent.z += 6f * oneMinusT * time * (rightControl.z - leftControl.z);

			tangent.x += 3f * TTime * (rightMain.x - rightControl.x);
			tangent.y += 3f * TTime * (rightMain.y - rightControl.y);
			tangent.z += 3f * TTime * (rightMain.z - rightControl.z);

			return tangent + PointOnCurve(leftMain, leftControl, rightMain, rightControl, time);
		}

		/// <summary>
		/// Maps a fraction of one segment's arc length to the Bézier parameter that reaches it,
		/// building the cache on first use; an index with no cached segment returns time unchanged.
		/// Example with cumulative lengths [0, 1, 2.5, 3.5, 4] and time 0.5: the target is 2, the
		/// search settles on index 1 (length 1), the next sample is 2.5, so segment = 1/1.5 and the
		/// result is (1 + 0.667) / 4 ≈ 0.417.
		/// </summary>
		public float GetParameterized(int currentIndex, int nextIndex, float time)
		{
			float result = time;

			if (Lengths.Count == 0)
			{
				CalculateLength();
			}

			if (currentIndex < Lengths.Count)
			{
				CurveLength curveLength = Lengths[currentIndex];

				float targetLength = time * curveLength.totalLength;
				int index = 0;
				int start = 0;
				int end = curveLength.lengths.Length - 1;
				// Binary search over the sorted cumulative lengths; index then becomes the largest
				// sample at or below the target.
				while (start < end)
				{
					index = Mathf.FloorToInt((start + end) / 2);
					if (targetLength > curveLength.lengths[index])
					{
						start = index + 1;
					}
					else if (targetLength < curveLength.lengths[index])
					{
						end = index - 1;
					}
					else
					{
						start = index;
						end = index;
					}
				}
				index = Mathf.Min(start, end);
				// The search can end on a sample above the target; stepping back makes
				// lengths[index] the lower bound for interpolation.
				if (curveLength.lengths[index] > targetLength)
				{
					index--;
				}

				float minNow = curveLength.lengths[index];
				if (minNow == targetLength)
				{
					result = (float)index / (float)(curveLength.lengths.Length - 1);
				}
				else if (index + 1 < curveLength.lengths.Length)
				{
					float maxNow = curveLength.lengths[index + 1];
					float length = maxNow - minNow;
					float segment = (targetLength - minNow) / length;
					result = (index + segment) / (float)(curveLength.lengths.Length - 1);
				}
				else
				{
					result = (float)index / (float)(curveLength.lengths.Length - 1);
				}
			}

			return result;
		}

		/// <summary>
		/// Builds n-1 segments for n points, plus the closing last-to-first segment when Closed;
		/// absent handles fall back to the main position.
		/// </summary>
		private List<SingleCurve> GetSingleCurves()
		{
			List<SingleCurve> curves = new List<SingleCurve>();
			for (int i = 0; i < points.Count - 1; ++i)
			{
				SingleCurve newCurve;
				newCurve.leftMain = points[i].Main.position;
				newCurve.leftControl = points[i].GetControlB();
				newCurve.rightMain = points[i + 1].Main.position;
				newCurve.rightControl = points[i + 1].GetControlA();

				curves.Add(newCurve);
			}

			if (Closed)
			{
				SingleCurve newCurve;
				newCurve.leftMain = points[points.Count - 1].Main.position;
				newCurve.leftControl = points[points.Count - 1].GetControlB();
				newCurve.rightMain = points[0].Main.position;
				newCurve.rightControl = points[0].GetControlA();
				curves.Add(newCurve);
			}

			return curves;
		}

		#endregion

		#region Additional methods

		//We add an extra Bezier point to the curve, initialize it with the variables we pass in.
		public void AddBezierPoint(Vector3 main, bool hasCtrlA, Vector3 ctrlA, bool hasCtrlB, Vector3 ctrlB, float angle)
		{
			BezierPoint newPoint = new BezierPoint();
			points.Add(newPoint);

			GameObject mainObject = gameObject.AddChild("Main" + (points.Count).ToString());
			mainObject.transform.localPosition = main;
			newPoint.Main = mainObject.transform;
			newPoint.angle = angle;

			if (hasCtrlA)
			{
				GameObject ctrlAObject = gameObject.AddChild("CtrlA");
				ctrlAObject.transform.localPosition = ctrlA;
				// The local position is assigned before reparenting under the main object, and
				// setting Transform.parent keeps world position, so the control values are not
				// taken as offsets from main.
				ctrlAObject.transform.parent = mainObject.transform;
				newPoint.CtrlA = ctrlAObject.transform;
			}

			if (hasCtrlB)
			{
				GameObject ctrlBObject = gameObject.AddChild("CtrlB");
				ctrlBObject.transform.localPosition = ctrlB;
				ctrlBObject.transform.parent = mainObject.transform;
				newPoint.CtrlB = ctrlBObject.transform;
			}
		}

		//Method used to calculate the length of the whole curve
		[ContextMenu("Recalculate")]
		public void CalculateLength()
		{
			lengthPrecision = 0;
			TotalLength = 0;
			Lengths.Clear();
			List<SingleCurve> curves = GetSingleCurves();
			for (int i = 0; i < curves.Count; ++i)
			{
				// Seeding currentLength one delta above the empty total forces at least one pass
				// of the loop.
				float currentLength = precisionDelta + 1f;
				int div = 2;
				CurveLength tempCurve = new CurveLength();
				// Doubles the sample count (2, 4, 8, ...) until the polyline total changes by no
				// more than precisionDelta between passes.
				while (Mathf.Abs(tempCurve.totalLength - currentLength) > precisionDelta)
				{
					currentLength = tempCurve.totalLength;
					tempCurve = new CurveLength();
					SingleCurve curve = curves[i];
					tempCurve.lengths = new float[div + 1];
					tempCurve.lengths[0] = 0;
					tempCurve.totalLength = 0;
					Vector3 last = curve.leftMain;
					for (int j = 1; j <= div; ++j)
					{
						float singleLength = 0;
						Vector3 now = PointOnCurve(curve.leftMain, curve.leftControl, curve.rightMain, curve.rightControl, 1f * j * (1f / (div)));
						singleLength = Vector3.Distance(last, now);
						last = now;
						tempCurve.totalLength += singleLength;

						// Stores the running sum, so lengths never decreases, which the binary
						// search in GetParameterized relies on.
						tempCurve.lengths[j] = tempCurve.totalLength;
					}

					if (div > lengthPrecision)
					{
						lengthPrecision = div;
					}

					div *= 2;
					// Passing the cap copies the current total into currentLength, so the loop
					// test fails and refinement ends at the last power of two below the cap.
					if (div > maximumLengthPrecision)
					{
						currentLength = tempCurve.totalLength;
						div = maximumLengthPrecision;
					}
				}
				Lengths.Add(tempCurve);
			}

			foreach (CurveLength singleLength in Lengths)
			{
				TotalLength += singleLength.totalLength;
			}
		}

		#endregion
	}
}
