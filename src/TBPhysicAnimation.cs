/*
 * Drives a physics anchor from a keyframed element so the body keeps moving the way the animation
 * was moving. While keys still play, UpdateValue records the visual position (converted to physics
 * coordinates), the rotation and the time. Once the last position or rotation keyframe is reached,
 * or playback finishes first, the anchor is switched to dynamic and SetVelocity hands it a
 * velocity computed from the motion since the last recorded pose. Pausing saves the anchor
 * velocities and resuming restores them. A drag start creates a cursor transform and activates the
 * anchor at the click point, scaled to the parent widget size.
 */
using UnityEngine;
namespace WelreNia
{
    public class TBPhysicAnimation : TBBaseAnimation
    {
        /// <summary>
        /// When set, Init registers this animation in its dragedAnimations list, and ActivatePhysic
        /// links the anchor back to this animation.
        /// </summary>
        public DragHelper dragHelper;
        public PhysicAnchor anchor;
        /// <summary>
        /// Mirrors the last value passed to anchor.ActivateDynamic; it is left unchanged when there
        /// is no anchor. Once true, UpdateValue stops recording poses.
        /// </summary>
        public bool isDynamicActive = false;
        /// <summary>
        /// Set once this play run has handed the body to physics; DeactivatePhysic clears it. It
        /// prevents a second handover and limits pause handling to runs that reached physics.
        /// </summary>
        public bool dynamicStarted = false;
        /// <summary>
        /// When true, neither UpdateValue nor OnFinished ever switches the body to dynamic.
        /// </summary>
        public bool staticCollider = false;

        /// <summary>
        /// Created on the first drag start as a child of the drag helper's object; DragUpdated and
        /// CurrentDragPosition use it, so a drag must have started first.
        /// </summary>
        private Transform cursorPosition;

        /// <summary>
        /// Pose and time from the last UpdateValue before handover; SetVelocity measures motion
        /// from these.
        /// </summary>
        private Vector3 lastPosition = Vector3.zero;
        private Quaternion lastRotation = Quaternion.identity;
        private float previousTime;

        private Vector3 pausedVelocity = Vector3.zero;
        private Vector3 pausedAngularVelocity = Vector3.zero;

        protected override void Init()
        {
            base.Init();

            if (dragHelper)
                dragHelper.dragedAnimations.Add(this);
        }

        public override void OnPause(bool paused)
        {
            base.OnPause(paused);

            if (dynamicStarted)
            {
                // Velocities are read while the body is still dynamic, and written back only after
                // dynamic is switched on again.
                if (paused)
                {
                    pausedVelocity = anchor.CurrentVelocity();
                    pausedAngularVelocity = anchor.CurrentAngularVelocity();
                }

                ActivateDynamic(!paused);

                if (!paused)
                    anchor.SetVelocity(pausedVelocity, pausedAngularVelocity);
            }
        }

        public override void OnPlay()
        {
            base.OnPlay();

            // Clears the previous run's flags before the recorded pose is reset to the current
            // visual state.
            DeactivatePhysic();

            lastPosition = PhysicsSceneCoordinator.Instance.ConvertNGUIToPhysics(anchor.VisualRepresentation.position);
            lastRotation = anchor.VisualRepresentation.rotation;

            ActivateDynamic(false);
            ActivatePhysic();

            // With no position or rotation keys there is no motion to carry over, so handover
            // happens at once and SetVelocity(0) sends zero linear and angular velocity.
            if (!AnimController.HasPositionOrRotationKeys())
            {
                ActivateDynamic(true);
                SetVelocity(0);
                dynamicStarted = true;
            }
        }

        public override void OnStop()
        {
            base.OnStop();
            DeactivatePhysic();
        }

        public override void OnFinished()
        {
            base.OnFinished();

            // Fallback for when playback ends before UpdateValue triggered handover. The divisor
            // is the time from the last recorded update to the total time; for example, 2.0 − 1.9
            // = 0.1.
            if (!staticCollider && !isDynamicActive)
            {
                ActivateDynamic(true);
                dynamicStarted = true;
                SetVelocity(AnimController.TotalTime() - previousTime);
            }
        }

        public override void UpdateValue(int currentFrame, float currentTime)
        {
            base.UpdateValue(currentFrame, currentTime);

            if (isDynamicActive)
            {
                return;
            }

            int lastPositionOrRotationFrame;
            // The divisor is the time of the last position or rotation keyframe minus the time of
            // the last recorded update.
            if (!staticCollider && AnimController.IsPlaying() && AnimController.HasReachedLastPositionOrRotationKeyframe(out lastPositionOrRotationFrame))
            {
                if (!dynamicStarted)
                {
                    ActivateDynamic(true);
                    dynamicStarted = true;
                    SetVelocity(TBAnimationHelper.ConvertFrameToTime(lastPositionOrRotationFrame, AnimController.fps) - previousTime);
                }
            }
            else
            {
                // Until handover, every update overwrites the pose and time, so the velocity
                // reflects only the most recent step.
                lastPosition = PhysicsSceneCoordinator.Instance.ConvertNGUIToPhysics(anchor.VisualRepresentation.position);
				lastRotation = anchor.VisualRepresentation.rotation;
                previousTime = currentTime;
            }
        }

        #region Public

        public override void DragStartStopped(bool dragStarted, Vector3 intialClickPosition)
        {
            base.DragStartStopped(dragStarted, intialClickPosition);

            if (dragStarted)
            {
                if (cursorPosition == null)
                    cursorPosition = dragHelper.gameObject.AddChild("ClickedPosition").transform;

                cursorPosition.position = intialClickPosition;

                anchor.ActivateAnchor(RelativeClickedPosition());
            }
            else
            {
                anchor.DeactivateAnchor();
            }
        }

        public override void DragUpdated(Vector3 clickedPosition)
        {
            base.DragUpdated(clickedPosition);

            cursorPosition.position = clickedPosition;
        }

        public Vector3 CurrentDragPosition()
        {
            return cursorPosition.position;
        }

        #endregion

        #region Private

        private Vector3 RelativeClickedPosition()
        {
            UIWidget widget = this.gameObject.GetComponentInParent<UIWidget>();

            Vector3 relativeClick = Vector3.zero;
            if (widget)
            {
                // Cursor local position divided by the scaled widget size; for example, local x
                // 50, width 200 and scale 1 give 0.25. With no UIWidget in the parents the result
                // is zero, and z is always 0.
                relativeClick = new Vector3(cursorPosition.localPosition.x / (widget.width * dragHelper.myTransform.localScale.x), cursorPosition.localPosition.y / (widget.height * dragHelper.myTransform.localScale.y), 0);
            }
            return relativeClick;
        }

        public bool IsDragging()
        {
            if (dragHelper)
                return dragHelper.IsDragging();

            return false;
        }

        private void ActivateDynamic(bool dynamicPhysicActive)
        {

            if (anchor)
            {
                anchor.ActivateDynamic(dynamicPhysicActive);
                isDynamicActive = dynamicPhysicActive;
            }
        }

        private void ActivatePhysic()
        {
            if (anchor)
            {
                if (dragHelper)
                    anchor.physicAnimation = this;

                anchor.ActivatePhysic();
            }
        }


        private void SetVelocity(float timeDelta)
        {
            // Has no effect unless dynamic was activated first, so callers switch to dynamic
            // before calling this.
            if (!isDynamicActive || anchor == null)
            {
                return;
            }

            Vector3 translationVelocity = Vector3.zero, rotationVelocity = Vector3.zero;
            if (timeDelta != 0)
            {
                Vector2 currentPosition = PhysicsSceneCoordinator.Instance.ConvertNGUIToPhysics(anchor.VisualRepresentation.position);

                // Direction times distance over time. For example, a move from (0,0) to (3,4) in
                // 0.5 gives speed 10 and velocity (6,8,0).
                Vector3 currentVector = (new Vector3(currentPosition.x, currentPosition.y, 0) - lastPosition).normalized;
                float currentDistance = Vector3.Distance(currentPosition, lastPosition);
                float currentPhysicsVelocity = currentDistance / timeDelta;
                translationVelocity = currentVector * currentPhysicsVelocity;

                // Euler angles of the rotation delta come in [0,360). Values above 180 are
                // wrapped, so 350 becomes −10 and a small backward turn is not read as a near-full
                // forward spin.
                Vector3 currentRotationDifference = (anchor.VisualRepresentation.rotation * Quaternion.Inverse(lastRotation)).eulerAngles;
                if (currentRotationDifference.x > 180)
                    currentRotationDifference.x -= 360f;
                if (currentRotationDifference.y > 180)
                    currentRotationDifference.y -= 360f;
                if (currentRotationDifference.z > 180)
                    currentRotationDifference.z -= 360f;

                rotationVelocity = currentRotationDifference / timeDelta;
            }
            anchor.SetVelocity(translationVelocity, rotationVelocity);
        }

        private void DeactivatePhysic()
        {
            // Cleared even when there is no anchor.
            dynamicStarted = false;

            if (anchor)
            {
                if (dragHelper && anchor)
                    anchor.physicAnimation = this;

                anchor.DeactivatePhysic();
                isDynamicActive = false;
            }
        }
        #endregion
    }
}
