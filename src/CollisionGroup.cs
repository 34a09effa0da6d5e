using UnityEngine;

namespace WelreNia
{
    public class CollisionGroup : TBBase
    {
        public int Group;
        public Collider Col;

        public CollisionGroup()
        {
            //Called only once when isntances are created
            //Use Init in place of constructor
        }
        protected override void Init()
        {
            base.Init();
            Col = GetComponent<Collider>();
        }
        void OnEnable()
        {
            // OnEnable can run before Init, so Col must be set before registering.
            EnsureInitialized();
            // A CollisionGroupTracker must exist on this object or an ancestor, or the next line
            // throws.
            CollisionGroupTracker trackerr = gameObject.GetComponentInParent<CollisionGroupTracker>();
            trackerr.RegisterGroup(this);
        }
    }
}
