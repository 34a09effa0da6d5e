/*
 * Float comparisons with a tolerance: equality within a relative bound, plus greater-or-equal and
 * lesser-or-equal tests that check that equality before the strict comparison.
 */
using UnityEngine;

namespace WelreNia
{
  public static class FloatExtension
  {
    public static bool IsApproximatlyEqual(this float left, float right)
    {
      // A difference within a millionth of the larger value passes, so rounding errors do; near
      // zero the bound is eight times the smallest positive float.
      return Mathf.Abs(left - right) < Mathf.Max(1E-06f * Mathf.Max(Mathf.Abs(left), Mathf.Abs(right)), Mathf.Epsilon * 8);
    }

    public static bool IsApproximatlyEqualIgnoreSign(this float left, float right)
    {
      return (left - right) < Mathf.Epsilon;
    }

    public static bool IsApproximatlyGreaterEqual(this float left, float right)
    {
      // Near-equal values count as greater-or-equal: left 0.9999999 against 1 passes, since the
      // gap is under a millionth of 1.
      if(left.IsApproximatlyEqual(right))
      {
        return true;
      }
      return left > right;
    }

    public static bool IsApproximatlyGreaterEqualIgnoreSign(this float left, float right)
    {
      if(left.IsApproximatlyEqualIgnoreSign(right))
      {
        return true;
      }
      return left > right;
    }

    public static bool IsApproximatlyLesserEqual(this float left, float right)
    {
      // Mirrors the greater-or-equal test, so 1.0000001 against 1 passes here as well.
      if(left.IsApproximatlyEqual(right))
      {
        return true;
      }
      return left < right;
    }

    public static bool IsApproximatlyLesserEqualIgnoreSign(this float left, float right)
    {
      if(left.IsApproximatlyEqualIgnoreSign(right))
      {
        return true;
      }
      return left < right;
    }
  }
}
