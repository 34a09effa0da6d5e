/*
 * Converts between NGUI pixel values and physics units at 32 pixels per unit, and sets up the
 * physics area, its chamber and gravity. SetupPhysicScene computes Size, which SetupChamber then
 * passes to the chamber, so that order is needed. Init publishes the coordinator through the
 * static Instance, which other components use for conversions. GetOrCreateNewScene keeps one child
 * object per name under SceneRoot.
 */
using UnityEngine;
using System.Collections.Generic;

namespace WelreNia
{
    public class PhysicsSceneCoordinator : TBBase
    {
        /// <summary>
        /// 32 pixels make one physics unit; every conversion below multiplies or divides by this.
        /// </summary>
        private const float meterToPixel = 32;
        public UIRoot UiRoot;
        public PhysicsChamber Chamber;
        public Transform SceneRoot;
        public Vector2 Size = Vector2.one;
        public TiltPhysics tilt;
        public RegionCamera region;
        public BookModel bookModel;
        private Dictionary<string, GameObject> sceneDic = new Dictionary<string, GameObject>();
        /// <summary>
        /// SetupPhysicScene resets this field, while SetupChamber configures the separate tilt
        /// field.
        /// </summary>
        public TiltPhysics Tilt;

        protected override void Init ()
        {
            base.Init ();
            // Instance is assigned only when Init runs; the last coordinator to initialize wins.
            Instance = this;
        }

        public static PhysicsSceneCoordinator Instance = null;

        public void SetupPhysicScene(Vector2 sceneSize)
        {
            Tilt.currentTilt = 0;

            if(bookModel.IsBookLandscape())
            {
                // Landscape fixes the width from the scene's pixels and derives the height from
                // the virtual screen aspect, e.g. 1024 px gives 32 units, and a 1024x768 virtual
                // screen gives 24 units high.
                Size.x = sceneSize.x / meterToPixel;
                Size.y = Size.x * (VirtualScreen.Instance.virtualScreenSize.y / VirtualScreen.Instance.virtualScreenSize.x);
                // Shifting by half the size left and up puts SceneRoot's origin at the top-left
                // corner of an area centred on its parent's origin.
                SceneRoot.localPosition = new Vector3(Size.x * -0.5f, Size.y * 0.5f, 0);
            }
            else
            {
                // Portrait mirrors the landscape case: the height comes from pixels and the width
                // from the aspect.
                Size.y = sceneSize.y / meterToPixel;
                Size.x = Size.y * (VirtualScreen.Instance.virtualScreenSize.x / VirtualScreen.Instance.virtualScreenSize.y);
                SceneRoot.localPosition = new Vector3(Size.x * -0.5f, Size.y * 0.5f, 0);
            }
        }

        public void SetupChamber(PhysicSceneConfig config)
        {
            Chamber.Setup(Size, config.BottomCollisionBorder, config.TopCollisionBorder, config.RightCollisionBorder, config.LeftCollisionBorder);

            tilt.enabled = config.useTilt;
            tilt.tiltPhysics = new Vector3 (0, -config.GravityForce, 0);
            // Both 3D and 2D gravity start straight down at GravityForce; TiltPhysics changes them
            // each physics step while it is enabled.
            Physics2D.gravity = Physics.gravity = tilt.tiltPhysics;
        }

        public GameObject GetOrCreateNewScene(string sceneName)
        {
            // A name seen before returns its cached object, so repeated calls never add duplicate
            // children.
            if(sceneDic.ContainsKey(sceneName))
            {
                return sceneDic[sceneName];
            }
            else
            {
                GameObject newScene = SceneRoot.gameObject.AddChild(sceneName);
                sceneDic.Add(sceneName, newScene);
                return newScene;
            }
        }

        public Vector2 ConvertPixelSizeToPhysics(Vector2 size)
        {
            return size / meterToPixel;
        }

        public float ConvertPixelSizeToPhysics(float size)
        {
            return size / meterToPixel;
        }

        public Vector2 ConvertNGUIToPhysics(Vector2 position)
        {
            Vector2 convertPosition = position;

            // The UI root's x scale serves as the pixel-to-world factor; dividing by it undoes
            // that scale before converting pixels to units.
            float aspect = UiRoot.transform.localScale.x;

            convertPosition = convertPosition / aspect / meterToPixel;

            return convertPosition;
        }

        public Vector2 ConverPhysicsToNGUI(Vector2 position)
        {
            float aspect = UiRoot.transform.localScale.x;

            // Inverse of ConvertNGUIToPhysics: units to pixels, then the UI root scale is applied.
            Vector2 convertPosition = position * meterToPixel * aspect;           

            return convertPosition;
        }
    }
}
