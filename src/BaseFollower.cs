/*
 * Calls the overridable Follow every frame while startFollowing is true; the base Follow does
 * nothing.
 */
using UnityEngine;

namespace WelreNia
{
  public class BaseFollower : TBBase
  {
    public bool startFollowing = false;

    public virtual void Follow()
    {
      
    }

    void Update()
    {
      if(startFollowing)
      {
        Follow();
      }
    }
  }
}
