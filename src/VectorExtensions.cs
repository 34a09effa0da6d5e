/*
 * Tests whether two vectors are perpendicular or parallel from the dot product of their unit
 * vectors. Both tests use one shared tolerance, perpendicularPrecision, so changing it changes
 * both.
 */
using UnityEngine;

namespace WelreNia
{
  public static class VectorExtensions
  {
    public static float perpendicularPrecision = 0.00001f;

    public static bool IsPerpendicular(this Vector3 lhs, Vector3 rhs)
    {
      float dotValue = Vector3.Dot(lhs.normalized, rhs.normalized);
      // Perpendicular means a cosine within the tolerance of 0, so with 0.00001 a dot of 0.000005
      // passes. A zero vector normalizes to zero and therefore counts as perpendicular to
      // anything.
      return (dotValue < perpendicularPrecision && dotValue > -perpendicularPrecision);
    }

    public static bool IsPerpendicular(this Vector2 lhs, Vector2 rhs)
    {
      float dotValue = Vector2.Dot(lhs.normalized, rhs.normalized);
      return (dotValue < perpendicularPrecision && dotValue > -perpendicularPrecision);
    }

    public static bool IsParallel(this Vector3 lhs, Vector3 rhs)
    {
      // Normalized first so the tolerance applies to the cosine of the angle, not to the vector lengths.
      float dotValue = Vector3.Dot(lhs.normalized, rhs.normalized);
      return IsParallel(dotValue);
    }

    public static bool IsParallel(this Vector2 lhs, Vector2 rhs)
    {
      float dotValue = Vector2.Dot(lhs.normalized, rhs.normalized);
      return IsParallel(dotValue);
    }

    public static bool IsParallel(float dotValue)
    {
      // Abs accepts both the same and the opposite direction, so a cosine within the tolerance of
      // 1 or of -1 passes.
      return (Mathf.Abs(dotValue) > 1f - perpendicularPrecision);
    }
  }
}
