/*
 * Each frame that following is switched on, copies another widget's final alpha onto the widget on
 * this same object.
 */
using UnityEngine;

namespace WelreNia
{
  public class AlphaFollower : BaseFollower
  {
    public UIWidget FollowingThis;
    UIWidget ownWidget;
    
    protected override void Init()
    {
      base.Init();
      ownWidget = this.GetComponent<UIWidget>();
    }

    public override void Follow()
    {
      base.Follow();
      EnsureInitialized();
      // Does nothing while either widget is missing.
      if(FollowingThis && ownWidget)
      {
        ownWidget.alpha = FollowingThis.finalAlpha;
      }
    }
  }
}
