/*
 * Attaches a physics-driven animation to an animation controller and creates the matching 2D
 * physics body through the physics factory. The step runs only when the controller sits under a
 * UIWidget, because that widget supplies the body size and pivot.
 */
using Cymevex.EPUB.Util;
using UnityEngine;

namespace WelreNia
{
    public class PhysicCreationChunk : BaseConstructionChunk
    {
        public TBScenePhysicsFactory physicFactory;
        public TBAnimationController anim;
        public SceneData.PhysicObject physicData;
        public TBScene tBScene;
        public GameObject physicAnimationPrefab;

        public override void ProcessTask()
        {
            UIWidget widget = anim.gameObject.GetComponentInParent<UIWidget>();
            if (widget != null)
            {
                // The new child is registered among the controller's animated values, and the
                // controller's usePhysic flag is set. A bodyType of 0 makes the collider static.
                GameObject newComponent = anim.gameObject.AddChild(physicAnimationPrefab, "PhysicAnimation", false);
                TBPhysicAnimation physicAnimationComponent = newComponent.GetComponent<TBPhysicAnimation>();

                physicAnimationComponent.staticCollider = physicData.bodyType == 0;
                physicAnimationComponent.AnimController = anim;
                anim.animatedValues.Add(physicAnimationComponent);
                anim.usePhysic = true;

                physicAnimationComponent.dragHelper = newComponent.GetComponentInParent<DragHelper>();

                newComponent.SetActive(true);

                // Widget size is scaled by the ratio of the widget's world scale to the scene's
                // world scale. For example, width 200, widget scale.x 0.02 and scene scale.x 0.01
                // give 200 × 2 = 400.
                Vector2 size = new Vector2(widget.width * (widget.transform.lossyScale.x / tBScene.transform.lossyScale.x), widget.height * (widget.transform.lossyScale.y / tBScene.transform.lossyScale.y));
                // The body is built on the controller's parent object, not on the new child.
                physicFactory.CreatePhysic2DObject(physicData, anim.transform.parent.gameObject, physicAnimationComponent, size, widget.customPivotOffset, tBScene.sceneName);
            }
        }
    }
}
