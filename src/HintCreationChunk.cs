/*
 * Hands one hint setup step to the hint factory, forwarding the object, anchor flag, 3D flag and
 * touch-event condition unchanged.
 */
using UnityEngine;

namespace WelreNia
{
    public class HintCreationChunk : BaseConstructionChunk
    {
        public HintFactory hintFactory;
        public GameObject gameObjectNeedingHint;
        public Transform touchEventCondition;
        public bool hintAtAnchor;
        public bool is3DScene;

        public override void ProcessTask()
        {
            hintFactory.AddHintToTouchEvent(gameObjectNeedingHint, hintAtAnchor, is3DScene, touchEventCondition);
        }
    }
}
