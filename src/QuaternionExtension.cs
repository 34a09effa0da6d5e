/*
 * Reports whether any of a quaternion's four components is NaN, checking x, y, z and w in turn.
 */
using UnityEngine;

namespace WelreNia
{
  public static class QuaternionExtension
  {
    public static bool IsNan(this Quaternion quat)
    {
      if(float.IsNaN(quat.x))
      {
        return true;
      }
      if(float.IsNaN(quat.y))
      {
        return true;
      }
      if(float.IsNaN(quat.z))
      {
        return true;
      }
      if(float.IsNaN(quat.w))
      {
        return true;
      }
      return false;
    }
  }
}
