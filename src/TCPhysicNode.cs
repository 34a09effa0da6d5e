/*
 * Scales this node to a pixel size converted to physics units. Shape 0 is scaled as a circle from
 * the smaller side times radiusUnits, and shape 1 as a box scaled per axis; z is always 5. Any
 * other shape type leaves the scale unchanged. PhysicsSceneCoordinator.Instance has to be set
 * before this runs.
 */
using UnityEngine;
using WelreNia;

namespace WelreNia
{
    public class TCPhysicNode : TBBase
    {
        public int shapeType;
        public float radiusUnits;
        public float widthUnits;
        public float heightUnits;

        public void UpdateScale(Vector2 size)
        {
            EnsureInitialized();
            Vector2 convertedSize = PhysicsSceneCoordinator.Instance.ConvertPixelSizeToPhysics(size);

            if(shapeType == 0)
            {
                // E.g. 64x32 px converts to 2x1 units, so the circle uses 1 times radiusUnits on
                // both axes.
                if(convertedSize.x > convertedSize.y)
                {
                    myTransform.localScale = new Vector3(convertedSize.y * radiusUnits, convertedSize.y * radiusUnits, 5);
                }
                else
                {
                    myTransform.localScale = new Vector3(convertedSize.x * radiusUnits, convertedSize.x * radiusUnits, 5);
                }
            }
            else if(shapeType == 1)
            {
                myTransform.localScale = new Vector3(convertedSize.x * widthUnits, convertedSize.y * heightUnits, 5);
            }
        }
    }
}
