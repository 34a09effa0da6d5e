/*
 * Keeps a hint in front of or behind its plane while its animation plays, and registers each
 * duplicated copy with the parent scene's hint coordinator.
 */
using UnityEngine;

namespace WelreNia
{
    public class Hint : TBBase
    {
        public TBAnimationController hintAnimation;
        public Condition condition;


        public Transform sceneCamera;

        public float cross;

        public float dot;

        void Update()
        {
            if (hintAnimation.IsPlaying())
            {
                // A positive dot product means the camera and the hint face the same way (both
                // along +Z gives 1), which puts the hint at local Z -1; zero or less puts it at
                // +1.
                dot = Vector3.Dot(sceneCamera.forward, myTransform.forward);

                if (dot > 0)
                {
                    myTransform.SetLocalPositionZ(-1);
                }
                else
                {
                    myTransform.SetLocalPositionZ(1);
                }
            }
        }

        public override void OnDuplicate()
        {
            base.OnDuplicate();
            TBScene scene = GetComponentInParent<TBScene>();
            scene.hintCoordinator.allHintAnims.Add(this);
        }
    }
}
