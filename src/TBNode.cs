/*
 * Scene node component that keeps the original layout, colour and sprite of its object and
 * restores them on reset or deactivation. It turns presses on its object into trigger ignitions
 * and Begin/Moved/Ended touch events for the script manager, with positions measured in the node's
 * own space. Positions can be set directly in Unity space, or in responsive mode mapped through
 * the scene size onto the reader camera's visible rect. Init registers the node with the depth
 * sorter and caches the scene and the region camera, which the responsive positioning depends on.
 * Activate and Deactivate start scene animations, or reset variables, animations, audio and child
 * nodes.
 */
using System;
using System.Collections.Generic;
using WelreNia;
using UnityEngine;

namespace WelreNia
{
    public class TBNode : TBBase
    {
        /// <summary>
        /// Fields prefixed "original" hold the values the Reset methods write back.
        /// </summary>
        public UIAtlas originalAtlas;
        public string originalSpriteName = string.Empty;
        public Vector3 originalLocalPosition = Vector3.zero;
        public Quaternion originalLocalRotation = Quaternion.identity;
        public Vector3 originalLocalScale = Vector3.one;
        public Vector3 originalAnchor = Vector3.one;
        public Color originalColor = Color.white;
        public IntVector2 originalSize = new IntVector2(0, 0);

        /// <summary>
        /// Key of this node in its scene's node dictionary; OnDuplicate replaces it.
        /// </summary>
        public string uuid = string.Empty;
        public ObjectVariableDictionary variables = new ObjectVariableDictionary();
        public List<string> tags = new List<string>();
        public List<UIWidget> correspondingWidgets = new List<UIWidget>();

        /// <summary>
        /// depth is the primary key in SorterCompareFunc.
        /// </summary>
        public int zOrder;
        public int depth;

        public KeepCenteredInParent center;
        public TCAnchor anchor;
        public RegionNode regionNode;
        public string tcType = string.Empty;
        public bool responsivePosition;
        public Transform sceneRoot;

        public UIWidget widget;
        public UISprite sprite;
        public SpriteRenderer spriteRenderer;
        public TBAnimationController sceneStartAnimController;
        public List<TBAnimationController> itsAnimations = new List<TBAnimationController>();
        public BaseTrigger trigger;
        public TigerScriptManager scriptManager;

        public GameObject variableParent;
        public DelayedDepthSorter delayedSorter;
        private TBScene myScene;
        private RegionCamera region;


        /// <summary>
        /// Press state for touch handling; wasDragging is set by OnDragStart and cleared when a
        /// press ends.
        /// </summary>
        private bool wasDragging;
        private bool isPressed;
        /// <summary>
        /// Frame of the last press start, so Update sends no Moved event in the same frame as
        /// Begin.
        /// </summary>
        private int startedFrame;

        /// <summary>
        /// Orders nodes by ascending depth. Equal depths are ordered by instance ID, lower first,
        /// so ties still get a fixed order.
        /// </summary>
        public static int SorterCompareFunc(TBNode left, TBNode right)
        {
            if (left.depth < right.depth) return -1;
            if (left.depth > right.depth) return 1;
            return left.GetInstanceID() < right.GetInstanceID() ? -1 : 1;
        }

        /// <summary>
        /// Registers with the nearest DelayedDepthSorter above, if any. It also caches the
        /// enclosing scene and the region camera on the reader camera, which SetRelativePosition
        /// uses.
        /// </summary>
        protected override void Init()
        {
            base.Init();
            delayedSorter = GetComponentInParent<DelayedDepthSorter>();
            if (delayedSorter)
                delayedSorter.AddNode(this);

            myScene = GetComponentInParent<TBScene>();
            region = MireVio.Instance.ReaderCamera.GetComponent<RegionCamera>();
        }

        public void RemoveFromSorter()
        {
            if (delayedSorter)
                delayedSorter.RemoveNode(this);
        }

        /// <summary>
        /// A duplicate gets a fresh GUID as both its uuid and its object name, so its key differs
        /// from the source node's when it registers with the scene.
        /// </summary>
        public override void OnDuplicate()
        {
            base.OnDuplicate();
            uuid = Guid.NewGuid().ToString();
            gameObject.name = uuid;
            TBScene scene = GetComponentInParent<TBScene>();
            if (scene)
                scene.AddNode(uuid, this);
        }

        /// <summary>
        /// Restores the anchor, transform, colour and sprite (including size), then rewinds the
        /// scene-start animation to progress 0.
        /// </summary>
        public void ResetToOriginal()
        {
            EnsureInitialized();
            ResetAnchor();
            ResetTransform();
            ResetColor();
            ResetSprite();
            if (sceneStartAnimController != null)
            {
                sceneStartAnimController.SetAnimationProgress(0f, false);
            }
        }

        /// <summary>
        /// An anchor recomputes the position itself; otherwise the stored local position is
        /// applied, responsive mode included. A region node is then positioned with the same
        /// original local position.
        /// </summary>
        public void ResetTransform()
        {
            EnsureInitialized();
            if (anchor)
            {
                anchor.RePosition();
            }
            else
            {
                SetLocalPosition(originalLocalPosition);
            }
            myTransform.localRotation = originalLocalRotation;
            myTransform.localScale = originalLocalScale;
            if (regionNode)
            {
                regionNode.PositionRegion(originalLocalPosition);
            }
        }

        /// <summary>
        /// Forces a custom pivot so the stored offset takes effect, then re-centres through
        /// KeepCenteredInParent if present.
        /// </summary>
        public void ResetAnchor()
        {
            EnsureInitialized();
            if (widget)
            {
                widget.pivot = UIWidget.Pivot.Custom;
                widget.customPivotOffset = originalAnchor;
            }
            if (center)
            {
                center.Reposition();
            }
        }

        public void ResetColor()
        {
            EnsureInitialized();
            if (widget)
            {
                widget.color = originalColor;
            }
        }

        public void ResetSprite()
        {
            EnsureInitialized();
            if (sprite)
            {
                sprite.atlas = originalAtlas;
                sprite.spriteName = originalSpriteName;
                ResetSize();
            }
        }

        /// <summary>
        /// Writes the stored size to both the widget and the sprite when each is set.
        /// </summary>
        public void ResetSize()
        {
            if (widget)
            {
                widget.width = originalSize.x;
                widget.height = originalSize.y;
            }
            if (sprite)
            {
                sprite.width = originalSize.x;
                sprite.height = originalSize.y;
            }
        }

        /// <summary>
        /// Losing focus while pressed ends the press, so a release that happens elsewhere does not
        /// leave the node pressed.
        /// </summary>
        void OnApplicationFocus(bool focus)
        {
            if (!focus)
            {
                if (isPressed)
                {
                    PressEnded();
                }
            }
        }

        /// <summary>
        /// The parameter shadows the isPressed field; the helper methods read the field.
        /// </summary>
        private void OnPress(bool isPressed)
        {
            if (isPressed)
            {
                PressStarted();
            }
            else
            {
                PressEnded();
            }
        }

        /// <summary>
        /// Ignores repeated press starts. The trigger fires on press only when no scratch, drag or
        /// pinch helper is active; those nodes fire on release instead.
        /// </summary>
        private void PressStarted()
        {
            if (isPressed) return;
            startedFrame = Time.frameCount;
            isPressed = true;
            if (enabled && trigger != null && !hasTouchableAnimation())
            {
                if (isPressed)
                    trigger.Ignition();
            }
            if (scriptManager)
            {
                EventTouchNodeScriptInfo info = new EventTouchNodeScriptInfo();
                info.mode = ScriptEventTouchNodeModeType.Rectangle;
                info.node = this;
                Transform usedTransform = myTransform;
                if (center)
                {
                    usedTransform = center.myTransform;
                }

                // The hit point is taken relative to the centring transform when one exists, then
                // converted to TC position values.
                info.position = ReaderUtils.ConvertPositionValueToTC(usedTransform.InverseTransformPoint(UICamera.lastHit.point));
                info.type = ScriptEventTouchType.Begin;
                scriptManager.TriggerEvent(info);
            }
        }

        /// <summary>
        /// Ignores release without a prior press. Nodes with an active touch helper fire their
        /// trigger here, unless a drag started during this press.
        /// </summary>
        private void PressEnded()
        {
            if (!isPressed) return;
            isPressed = false;
            if (enabled && trigger != null && hasTouchableAnimation() && !isPressed && !wasDragging)
            {
                trigger.Ignition();
            }
            wasDragging = false;
            if (scriptManager)
            {
                EventTouchNodeScriptInfo info = new EventTouchNodeScriptInfo();
                info.mode = ScriptEventTouchNodeModeType.Rectangle;
                info.node = this;
                Transform usedTransform = myTransform;
                if (center)
                {
                    usedTransform = center.myTransform;
                }
                info.position = ReaderUtils.ConvertPositionValueToTC(usedTransform.InverseTransformPoint(UICamera.lastHit.point));
                info.type = ScriptEventTouchType.Ended;
                scriptManager.TriggerEvent(info);
            }
        }

        /// <summary>
        /// While pressed, sends a Moved event each frame after the start frame. If the pointer
        /// leaves the screen, the press is ended.
        /// </summary>
        private void Update()
        {
            if (isPressed)
            {
                if (ReaderUtils.MouseIsInScreen())
                {
                    if (scriptManager)
                    {
                        if (startedFrame != Time.frameCount)
                        {
                            EventTouchNodeScriptInfo info = new EventTouchNodeScriptInfo();
                            info.mode = ScriptEventTouchNodeModeType.Rectangle;
                            info.node = this;
                            Transform usedTransform = myTransform;
                            if (center)
                            {
                                usedTransform = center.myTransform;
                            }

                            info.position =
                                ReaderUtils.ConvertPositionValueToTC(
                                    usedTransform.InverseTransformPoint(UICamera.lastHit.point));
                            info.type = ScriptEventTouchType.Moved;
                            scriptManager.TriggerEvent(info);
                        }
                    }
                }
                else
                {
                    PressEnded();
                }
            }
        }

        void OnDragStart()
        {
            wasDragging = true;
        }

        private bool hasTouchableAnimation()
        {
            ScratchHelper scratch = GetComponent<ScratchHelper>();
            if (scratch && scratch.IsActive()) return true;
            DragHelper dragHelper = GetComponent<DragHelper>();
            if (dragHelper && dragHelper.IsActive()) return true;
            FreeDragPinchHelper dragPinchHelper = GetComponent<FreeDragPinchHelper>();
            if (dragPinchHelper && dragPinchHelper.IsActive()) return true;
            return false;
        }

        private bool touchableAnimationActive()
        {
            ScratchHelper scratch = GetComponent<ScratchHelper>();
            if (scratch && scratch.IsScratching()) return true;
            DragHelper dragHelper = GetComponent<DragHelper>();
            if (dragHelper && dragHelper.IsDragging()) return true;
            FreeDragPinchHelper dragPinchHelper = GetComponent<FreeDragPinchHelper>();
            if (dragPinchHelper && dragPinchHelper.IsPinching()) return true;
            return false;
        }

        /// <summary>
        /// Searches only direct children and returns the first controller whose animationName
        /// matches, or null.
        /// </summary>
        public TBAnimationController GetAnimation(string name)
        {
            TBAnimationController[] animations = gameObject.GetComponentsInDirectChildren<TBAnimationController>();
            foreach (TBAnimationController animation in animations)
            {
                if (animation.animationName == name)
                {
                    return animation;
                }
            }

            return null;
        }

        /// <summary>
        /// Without responsive mode or a scene, the position is set as a plain local position.
        /// Otherwise it is turned into a global TC position through the parent and mapped onto the
        /// visible rect.
        /// </summary>
        public void SetLocalPosition(Vector3 pos)
        {
            EnsureInitialized();
            if (responsivePosition == false || myScene == null)
            {
                myTransform.localPosition = pos;
            }
            else
            {
                Vector3 tcGlobalPosition = GetTCGlobalPosition(pos);
                SetRelativePosition(tcGlobalPosition);


                // If it is the responsive position we want to set the converted local position

            }
        }

        /// <summary>
        /// Same split as SetLocalPosition, but the input is a global Unity position.
        /// </summary>
        public void SetGlobalPosition(Vector3 pos)
        {
            EnsureInitialized();
            if (responsivePosition == false || myScene == null)
            {
                myTransform.position = pos;
            }
            else
            {
                Vector3 posValue = ReaderUtils.ConvertPositionValueToGlobalTC(pos, sceneRoot);
                SetRelativePosition(posValue);
            }
        }

        /// <summary>
        /// Example: a scene of size (1024, 768) and tcGlobal (512, 384) give relative (0.5, 0.5). A
        /// visible rect at x 100, y 0, width 800, height 600 then gives (500, 300) before
        /// conversion back to Unity space.
        /// </summary>
        private void SetRelativePosition(Vector3 tcGlobal)
        {
            // 1. First of all we have to convert the global cymevex pos in relative coordinates
            Vector3 relativeGlobalPos = new Vector3(tcGlobal.x / myScene.size.x, tcGlobal.y / myScene.size.y, 0f);
            // 2. get the region rect of the readercamera
            Rect visibleRect = region.GetVisibleRect();

            // 3 Next step set the position relative to the visible rect
            Vector3 v3 = new Vector3(visibleRect.x + relativeGlobalPos.x * visibleRect.width,
                visibleRect.y + relativeGlobalPos.y * visibleRect.height, 0);
            myTransform.position = ReaderUtils.ConvertPositionValueToGlobalUnity(v3, sceneRoot);
        }

        /// <summary>
        /// Goes from local to world through the parent, then to TC values relative to sceneRoot.
        /// </summary>
        public Vector3 GetTCGlobalPosition(Vector3 localPos)
        {
            return ReaderUtils.ConvertPositionValueToGlobalTC(myTransform.parent.TransformPoint(localPos), sceneRoot);
        }


        /// <summary>
        /// Components are collected after activation without inactive children. Only animations in
        /// active objects are checked for startAnimation and played.
        /// </summary>
        public void Activate()
        {
            // Nothing to do here, if it is already active.
            if (!gameObject.activeSelf)
            {
                gameObject.SetActive(true);

                TBAnimationController[] ownAnimations = GetComponentsInChildren<TBAnimationController>();
                foreach (TBAnimationController animation in ownAnimations)
                {
                    if (animation.startAnimation)
                    {
                        animation.Play();
                    }
                }
            }
        }

        /// <summary>
        /// The resets run only when the node was visible in the hierarchy before switching off. The
        /// search covers inactive children, and the TBNode search includes this node itself.
        /// </summary>
        public void Deactivate()
        {
            // Nothing to do here, if it is already deactivated.
            if (gameObject.activeSelf)
            {
                bool activeInHierarchy = gameObject.activeInHierarchy;
                gameObject.SetActive(false);
                if (activeInHierarchy)
                {
                    // reset the script variables
                    ScriptNumberVariable[] numberVariables = GetComponentsInChildren<ScriptNumberVariable>(true);
                    foreach (ScriptNumberVariable variable in numberVariables)
                    {
                        variable.Reset();
                    }

                    ScriptStringVariable[] stringVariables = GetComponentsInChildren<ScriptStringVariable>(true);
                    foreach (ScriptStringVariable variable in stringVariables)
                    {
                        variable.Reset();
                    }

                    TBAnimationController[] ownAnimations = GetComponentsInChildren<TBAnimationController>(true);
                    foreach (TBAnimationController animation in ownAnimations)
                    {
                        animation.UnloadAnimation();
                    }

                    AudioSourceController[] ownAudios = GetComponentsInChildren<AudioSourceController>(true);
                    foreach (AudioSourceController audio in ownAudios)
                    {
                        audio.Stop(false);
                    }

                    TBNode[] nodes = GetComponentsInChildren<TBNode>(true);
                    foreach (TBNode node in nodes)
                    {
                        node.ResetToOriginal();
                    }
                }
            }
        }
    }
}
