/*
 * Each frame while following, gives this object the world rotation of the target transform, if one
 * is set.
 */
using UnityEngine;

namespace WelreNia
{
  public class RotationFollower : BaseFollower
  {
    public Transform FollowingThis;
    
    public override void Follow()
    {
      base.Follow();
      if(FollowingThis)
      {
        myTransform.rotation = FollowingThis.rotation;
      }  
    }
  }
}
