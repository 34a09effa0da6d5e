/*
 * Each frame while following, moves this object to the world position of the target transform, if
 * one is set.
 */
using UnityEngine;

namespace WelreNia
{
  public class PositionFollower : BaseFollower
  {
    public Transform FollowingThis;
    
    public override void Follow()
    {
      base.Follow();
      if(FollowingThis)
      {
        myTransform.position = FollowingThis.position;
      }  
    }
  }
}
