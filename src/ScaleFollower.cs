/*
 * Each frame while following, sets this object's local scale so that its world scale matches the
 * target's.
 */
using UnityEngine;

namespace WelreNia
{
  public class ScaleFollower : BaseFollower
  {
    public Transform FollowingThis;
    public Vector3 scale = Vector3.one;
    
    public override void Follow()
    {
      base.Follow();
      if(FollowingThis)
      {
        Vector3 diff = myTransform.parent != null ? myTransform.parent.lossyScale : Vector3.one;
        // Dividing by the parent's world scale gives that local scale: a target of 4 under a
        // parent of 2 gives 2. A zero parent axis yields 0.
        Vector3 lossyScale = new Vector3(diff.x != 0 ? FollowingThis.lossyScale.x/diff.x : 0, diff.y != 0 ? FollowingThis.lossyScale.y/diff.y : 0, diff.z != 0 ? FollowingThis.lossyScale.z/diff.z : 0);
        myTransform.localScale = lossyScale;
      }  
    }
  }
}
