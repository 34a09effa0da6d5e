/*
 * Each frame while following, copies the target's world position and rotation, and sets the local
 * scale so that the world scale matches the target's.
 */
using UnityEngine;

namespace WelreNia
{
  public class TransformFollower : BaseFollower
  {
    public Transform FollowingThis;

    public override void Follow()
    {
      base.Follow();
      if(FollowingThis)
      {
        myTransform.position = FollowingThis.position;
        myTransform.rotation = FollowingThis.rotation;
        // The parent's world scale divides the target's, so a target of 3 under a parent of 1.5
        // gives 2. With no parent the target's scale is used as is, and a zero axis gives 0.
        Vector3 diff = myTransform.parent != null ? myTransform.parent.lossyScale : Vector3.one;
        myTransform.localScale = new Vector3(diff.x != 0 ? FollowingThis.lossyScale.x/diff.x : 0, diff.y != 0 ? FollowingThis.lossyScale.y/diff.y : 0, diff.z != 0 ? FollowingThis.lossyScale.z/diff.z : 0);
      }  
    }
  }
}
