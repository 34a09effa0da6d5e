/*
 * Keeps an NGUI widget (the visual) and a separate physics object in step; the physics object
 * carries a Rigidbody or a Rigidbody2D, and positions are converted through
 * PhysicsSceneCoordinator relative to sceneAnchor. Update does nothing until Initialize has
 * recorded the visual's starting pose and the physics object is active. ActivatePhysic places,
 * sizes and shows the physics object. Until dynamics are first switched on, Update drives the body
 * from the visual; afterwards the visual copies the body until DeactivatePhysic resets it.
 * ActivateAnchor and DeactivateAnchor add and remove a joint that pulls the body toward a mover
 * object tracking the drag position.
 */
using UnityEngine;

namespace WelreNia
{
    public class PhysicAnchor : TBBase
    {
        /// <summary>
        /// When set, ActivateDynamic does nothing, and DeactivateAnchor snaps the physics body back
        /// to the visual's pose.
        /// </summary>
        public bool staticCollider;
        public Transform VisualRepresentation;
        public Vector3 clickedPosition = Vector3.zero;
        public GameObject PhysicObject;
        public TBPhysicAnimation physicAnimation;
        public GameObject moverPrefab;
        public GameObject mover2DPrefab;
        public Transform sceneAnchor;
        /// <summary>
        /// True between ActivateAnchor and DeactivateAnchor; while set, Update moves the mover to
        /// the current drag position each frame.
        /// </summary>
        private bool FollowPhysic;
        [SerializeField] private bool initialized;

        /// <summary>
        /// Filled lazily by GetComponent the first time a method needs them, and looked up again
        /// while still null; ActivateAnchor reads them without a lookup.
        /// </summary>
        private Rigidbody physicObject3DRigidbody;
        private Rigidbody2D physicObject2DRigidbody;

        /// <summary>
        /// Pose of the visual captured by Initialize; Reset converts it back into physics space
        /// when the physics is deactivated.
        /// </summary>
        [SerializeField] private Vector3 originalPosition = Vector3.one;
        [SerializeField] private Quaternion originalRotation = Quaternion.identity;
        [SerializeField] private UIWidget widget;
        private Transform mover;
        private bool dynamicActive;
        private TBScene myScene;
        /// <summary>
        /// Stays true from the first ActivateDynamic(true) until DeactivatePhysic, so the visual
        /// keeps following the body even after dynamics are turned off again.
        /// </summary>
        private bool dynamicWasActivated = false;
        private ConfigurableJoint configJoint;
        private TargetJoint2D targetJoint;
        private Vector3 lastPosition = Vector3.one;
        private Quaternion lastRotation = Quaternion.identity;
        /// <summary>
        /// Spring, damper and distance of the soft linear limit on the 3D joint; with the defaults
        /// the body may stray 0.1 units from the mover before a spring of 100 pulls it back.
        /// </summary>
        public float linearLimitSpringspring = 100f;
        public float linearLimitSpringdamper = 100f;
        public float linearLimitSpringLimit = 0.1f;

        /// <summary>
        /// Must run before Update does anything; VisualRepresentation must already be assigned and
        /// carry the UIWidget that ActivatePhysic takes its size from.
        /// </summary>
        public void Initialize()
        {
            originalPosition = VisualRepresentation.position;
            originalRotation = VisualRepresentation.rotation;
            widget = VisualRepresentation.GetComponent<UIWidget>();
            initialized = true;
        }

        /// <summary>
        /// Returns the 3D body's velocity if there is one, otherwise the 2D body's velocity with a
        /// z of zero, otherwise zero.
        /// </summary>
        public Vector3 CurrentVelocity()
        {
            if (physicObject3DRigidbody == null) physicObject3DRigidbody = PhysicObject.GetComponent<Rigidbody>();
            if (physicObject3DRigidbody)
            {
                return physicObject3DRigidbody.velocity;
            }

            if (physicObject2DRigidbody == null) physicObject2DRigidbody = PhysicObject.GetComponent<Rigidbody2D>();
            if (physicObject2DRigidbody)
            {
                return physicObject2DRigidbody.velocity;
            }

            return Vector3.zero;
        }

        public Vector3 CurrentAngularVelocity()
        {
            if (physicObject3DRigidbody == null) physicObject3DRigidbody = PhysicObject.GetComponent<Rigidbody>();
            if (physicObject3DRigidbody)
            {
                return physicObject3DRigidbody.angularVelocity;
            }

            if (physicObject2DRigidbody == null) physicObject2DRigidbody = PhysicObject.GetComponent<Rigidbody2D>();
            if (physicObject2DRigidbody)
            {
                // A Rigidbody2D has a single angular speed, reported here on the z axis so callers
                // can treat both kinds alike.
                return new Vector3(0, 0, physicObject2DRigidbody.angularVelocity);
            }
            return Vector3.zero;
        }
        /// <summary>
        /// Both bodies are written when both exist; for the 2D body only x and y of velocity and
        /// the z of angularVelocity are used.
        /// </summary>
        public void SetVelocity(Vector3 velocity, Vector3 angularVelocity)
        {
            if (physicObject3DRigidbody == null) physicObject3DRigidbody = PhysicObject.GetComponent<Rigidbody>();
            if (physicObject3DRigidbody)
            {
                physicObject3DRigidbody.velocity = velocity;
                physicObject3DRigidbody.angularVelocity = angularVelocity;
            }

            if (physicObject2DRigidbody == null) physicObject2DRigidbody = PhysicObject.GetComponent<Rigidbody2D>();
            if (physicObject2DRigidbody)
            {
                physicObject2DRigidbody.velocity = velocity;
                physicObject2DRigidbody.angularVelocity = angularVelocity.z;
            }
        }


        public void ActivatePhysic()
        {
            // Only an inactive physics object is placed and shown; calling again while it is
            // active leaves it untouched.
            if (!PhysicObject.activeInHierarchy)
            {
                PhysicObject.transform.position = PhysicsSceneCoordinator.Instance.ConvertNGUIToPhysics(VisualRepresentation.position - sceneAnchor.position);
                PhysicObject.transform.rotation = VisualRepresentation.rotation;

                lastPosition = PhysicObject.transform.position;
                lastRotation = PhysicObject.transform.rotation;

                myScene = gameObject.GetComponentInParent<TBScene>();
                // Widget size in the scene's units: the widget's width and height scaled by its
                // lossy scale relative to the scene's. A 200 by 100 widget with lossy scale 0.5
                // under a scene with lossy scale 0.25 gives 400 by 200.
                var sizRect = new Vector2(widget.width * (widget.transform.lossyScale.x / myScene.transform.lossyScale.x),
                    widget.height * (widget.transform.lossyScale.y / myScene.transform.lossyScale.y));
                var tcPhysicNode = PhysicObject.GetComponent<TCPhysicNode>();
                tcPhysicNode.UpdateScale(sizRect);
                // The pose is set again after UpdateScale, so the pose the object has at
                // activation is the one taken after scaling.
                PhysicObject.transform.position = PhysicsSceneCoordinator.Instance.ConvertNGUIToPhysics(VisualRepresentation.position - sceneAnchor.position);
                PhysicObject.transform.rotation = VisualRepresentation.rotation;

                lastPosition = PhysicObject.transform.position;
                lastRotation = PhysicObject.transform.rotation;
                // Activation comes last, after pose and size are in place; from then on Update
                // starts syncing.
                PhysicObject.SetActive(true);

            }
        }

        public void ActivateDynamic(bool dynamicActive)
        {
            if (staticCollider) return;

            if (physicObject3DRigidbody == null) physicObject3DRigidbody = PhysicObject.GetComponent<Rigidbody>();
            if (physicObject3DRigidbody)
            {
                physicObject3DRigidbody.isKinematic = !dynamicActive;
            }
            if (physicObject2DRigidbody == null) physicObject2DRigidbody = PhysicObject.GetComponent<Rigidbody2D>();
            if (physicObject2DRigidbody)
            {
                physicObject2DRigidbody.isKinematic = !dynamicActive;
            }
            // Switching to kinematic also clears any motion, so the body starts from rest if
            // dynamics are turned on again.
            if (!dynamicActive)
            {
                SetVelocity(Vector3.zero, Vector3.zero);
            }
            if (dynamicActive)
            {
                dynamicWasActivated = true;
            }
            // The parameter shadows the field, so the field is set through this.
            this.dynamicActive = dynamicActive;
        }

        public void DeactivatePhysic()
        {
            dynamicWasActivated = false;

            if (PhysicObject != null)
                PhysicObject.SetActive(false);

            // Puts the hidden body back at the pose recorded by Initialize.
            Reset();
        }

        /// <summary>
        /// Moves the body through MovePosition and MoveRotation rather than through the transform;
        /// the 2D body gets only the z Euler angle of the rotation.
        /// </summary>
        private void SetPositionAndRotation(Vector3 pos, Quaternion rot)
        {
            if (physicObject3DRigidbody == null) physicObject3DRigidbody = PhysicObject.GetComponent<Rigidbody>();
            if (physicObject3DRigidbody)
            {
                physicObject3DRigidbody.MovePosition(pos);
                physicObject3DRigidbody.MoveRotation(rot);
            }
            if (physicObject2DRigidbody == null) physicObject2DRigidbody = PhysicObject.GetComponent<Rigidbody2D>();
            if (physicObject2DRigidbody)
            {
                physicObject2DRigidbody.MovePosition(pos);
                physicObject2DRigidbody.MoveRotation(rot.eulerAngles.z);
            }
        }

        private void Reset()
        {
            PhysicObject.transform.position = PhysicsSceneCoordinator.Instance.ConvertNGUIToPhysics(originalPosition - sceneAnchor.position);
            PhysicObject.transform.rotation = originalRotation;

            lastPosition = PhysicObject.transform.position;
            lastRotation = PhysicObject.transform.rotation;

        }

        public void ActivateAnchor(Vector3 relativeClickPosition)
        {
            // The mover is created once and reused by later anchors; if both bodies exist, the 2D
            // mover replaces the 3D one.
            if (mover == null)
            {
                // Only rigidbody fields already cached by an earlier call are checked here, so a
                // lookup such as the one in SetPositionAndRotation must have run first; the mover
                // must exist for the line after these branches.
                if (physicObject3DRigidbody)
                {
                    var tmpgame = GameObjectExtension.AddChild(PhysicObject.transform.parent.gameObject, moverPrefab, PhysicObject.gameObject.name + "_Mover", true);
                    mover = tmpgame.transform;
                }
                if (physicObject2DRigidbody)
                {
                    var tmpgame = GameObjectExtension.AddChild(PhysicObject.transform.parent.gameObject, mover2DPrefab, PhysicObject.gameObject.name + "_Mover", true);
                    mover = tmpgame.transform;
                }
                // Starts the mover at the current drag point, so the joint's target begins where
                // the drag is.
                mover.transform.position = PhysicsSceneCoordinator.Instance.ConvertNGUIToPhysics(physicAnimation.CurrentDragPosition() - sceneAnchor.position);
            }

            // Joints are only added when none exists, so repeated calls without DeactivateAnchor
            // keep the first joint and its anchor.
            if (physicObject3DRigidbody != null && configJoint == null)
            {
                CreateConfigJoint3D(relativeClickPosition);
            }

            if (physicObject2DRigidbody != null && targetJoint == null)
            {
                CreateConfigJoint2D(relativeClickPosition);
            }
            FollowPhysic = true;
        }

        public void DeactivateAnchor()
        {
            FollowPhysic = false;
            if (configJoint)
            {
                // Destroying the joint frees the body; the mover object is kept for the next
                // anchor.
                Destroy(configJoint);
            }
            if (targetJoint)
            {
                Destroy(targetJoint);
            }
            // A static collider is moved back under the visual once the drag ends.
            if (staticCollider)
            {
                SetPositionAndRotation(PhysicsSceneCoordinator.Instance.ConvertNGUIToPhysics(VisualRepresentation.position - sceneAnchor.position), VisualRepresentation.rotation);
            }
        }

        private void CreateConfigJoint3D(Vector3 relativeClickPosition)
        {
            // The joint ties the clicked point of the body, given in the body's local space, to
            // the origin of the mover's body.
            configJoint = PhysicObject.AddComponent<ConfigurableJoint>();
            configJoint.autoConfigureConnectedAnchor = false;
            configJoint.anchor = relativeClickPosition;
            configJoint.connectedAnchor = new Vector3(0, 0, 0);
            // Joint axes are laid out in world space, so the x and y limits stay in the drag plane
            // however the body is rotated.
            configJoint.configuredInWorldSpace = true;

            SoftJointLimit sjlimit = new SoftJointLimit();
            sjlimit.bounciness = 0;
            sjlimit.limit = linearLimitSpringLimit;

            SoftJointLimitSpring sjlspring = new SoftJointLimitSpring();
            sjlspring.spring = linearLimitSpringspring;
            sjlspring.damper = linearLimitSpringdamper;

            configJoint.linearLimitSpring = sjlspring;
            configJoint.linearLimit = sjlimit;

            //Move X/Y limited, Z locked
            configJoint.xMotion = ConfigurableJointMotion.Limited;
            configJoint.yMotion = ConfigurableJointMotion.Limited;
            configJoint.zMotion = ConfigurableJointMotion.Locked;
            //Rotate Locked (except 2/Z-Axis direction)
            configJoint.angularXMotion = ConfigurableJointMotion.Locked;
            configJoint.angularYMotion = ConfigurableJointMotion.Locked;
            configJoint.angularZMotion = ConfigurableJointMotion.Free;
            configJoint.connectedBody = mover.GetComponent<Rigidbody>();
        }

        private void CreateConfigJoint2D(Vector3 relativeClickPosition)
        {
            targetJoint = PhysicObject.AddComponent<TargetJoint2D>();
            targetJoint.anchor = relativeClickPosition;
            // With auto-configuration off, the target is not derived from the anchor; Update
            // supplies it from the mover each frame.
            targetJoint.autoConfigureTarget = false;
        }
        private void FollowPhysicObject()
        {
            lastPosition = PhysicObject.transform.position;
            lastRotation = PhysicObject.transform.rotation;

            // Converts the physics position back to NGUI space and shifts it by the scene anchor,
            // the inverse of the conversion used to place the body; the visual keeps its own z.
            Vector3 posR = PhysicsSceneCoordinator.Instance.ConverPhysicsToNGUI(lastPosition);
            posR += sceneAnchor.position;
            VisualRepresentation.position = new Vector3(posR.x, posR.y, VisualRepresentation.position.z);
            VisualRepresentation.rotation = lastRotation;
        }

        private void FollowVisualRepresentation()
        {
            // While dynamics have not been switched on, the body is driven to the visual's pose
            // through the rigidbody move calls.
            SetPositionAndRotation(PhysicsSceneCoordinator.Instance.ConvertNGUIToPhysics(VisualRepresentation.position - sceneAnchor.position), VisualRepresentation.rotation);
            lastPosition = PhysicObject.transform.position;
            lastRotation = PhysicObject.transform.rotation;
        }

        void Update()
        {
            if (initialized && PhysicObject.activeInHierarchy)
            {
                if (FollowPhysic)
                {
                    // The mover exists here because FollowPhysic is only set by ActivateAnchor
                    // after the mover is created.
                    mover.transform.position = PhysicsSceneCoordinator.Instance.ConvertNGUIToPhysics(physicAnimation.CurrentDragPosition() - sceneAnchor.position);

                    // Only the 2D joint needs its target pushed; the 3D joint follows the mover
                    // through its connected body.
                    if (targetJoint)
                        targetJoint.target = mover.transform.position;
                }
                if (dynamicActive || dynamicWasActivated)
                {
                    FollowPhysicObject();
                }
                else
                {
                    FollowVisualRepresentation();
                }
            }
        }
    }
}
