/*
 * Holds serialized per-scene physics settings: which of the four edge collision borders are on,
 * whether tilt is used, and a gravity force.
 */
using UnityEngine;


namespace WelreNia
{
    public class PhysicSceneConfig : TBBase
    {
        public bool BottomCollisionBorder = false;
        public bool TopCollisionBorder = false;
        public bool RightCollisionBorder = false;
        public bool LeftCollisionBorder = false;
        public bool useTilt = false;
        public float GravityForce = 0f;
    }
}
