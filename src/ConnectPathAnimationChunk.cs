/*
 * Links a path animation to the Bezier curve of its scene whose BezierName equals pathName, then
 * has that curve compute its length.
 */
using UnityEngine;

namespace WelreNia
{
    public class ConnectPathAnimationChunk : BaseConstructionChunk
    {
        public TBPathAnimation pathAnimation;
        public string pathName = string.Empty;

        /// <summary>
        /// The search covers inactive children of the enclosing scene and stops at the first name
        /// match. If no scene is found or no name matches, the curve already assigned stays in
        /// place and its length is still recalculated.
        /// </summary>
        public override void ProcessTask()
        {
            TBScene scene = pathAnimation.gameObject.GetComponentInParent<TBScene>();
            if (scene != null)
            {
                BezierCurve[] bezierCurves = scene.GetComponentsInChildren<BezierCurve>(true);
                foreach (BezierCurve bezierCurve in bezierCurves)
                {
                    if (bezierCurve.BezierName == pathName)
                    {
                        pathAnimation.bezierCurve = bezierCurve;
                        break;
                    }
                }
            }
            pathAnimation.bezierCurve.CalculateLength();
        }
    }

}
