/*
 * Builds the runtime animation objects for one scene node from its parsed scene data. AddAnimation
 * creates a controller child under the node and fills in its timing. It then adds one
 * animated-value child per keyed property (sprite, position, rotation, scale, opacity, path,
 * volume, speech) and layers drag, free-drag, scratch, movie and physics behaviour on top. Work
 * that needs the finished scene, such as physics, path links, follow-up speech and hints, is
 * pushed as chunks onto the scene factory's queues. Each controller is cached under node name plus
 * animation name so LookForAnimation can find it later, and StartFactory empties that cache.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using RenderHeads.Media.AVProVideo;

namespace WelreNia
{
    public class TBSceneAnimationFactory : TBBase
    {
        /// <summary>
        /// Collaborators wired in the inspector: sceneFactory supplies the scene being built and
        /// the queues for deferred chunks, and the others are passed on to created components or
        /// chunks.
        /// </summary>
        public TBSceneSoundFactory soundFactory;
        public TBScenePhysicsFactory physicFactory;
        public TBSceneFactory sceneFactory;
        public HintFactory hintFactory;
        public SoundModel soundModel;
        public SpeechModel speechModel;

        [Header("Prefabs")]
        public GameObject animationControllerPrefab;

        public GameObject positionAnimationPrefab;
        public GameObject rotationAnimationPrefab;
        public GameObject scaleAnimationPrefab;
        public GameObject spriteAnimationPrefab;
        public GameObject opacityAnimationPrefab;
        public GameObject physicAnimationPrefab;
        public GameObject pathAnimationPrefab;
        public GameObject speechAnimationPrefab;
        public GameObject volumeAnimationPrefab;
        public GameObject dragAnimationPrefab;
        public GameObject freeDragAnimationPrefab;
        public GameObject scratchAnimationPrefab;
        public GameObject movieAnimationPrefab;

        public GameObject dragStartedPrefab;
        public GameObject dragStoppedPrefab;
        public GameObject animationConditionPrefab;

        public GameObject scratchConditionPrefab;
        public GameObject draggingConditionPrefab;

        public GameObject simulatorVisualizationPrefab;
        public GameObject animTimeSlotPrefab;

        /// <summary>
        /// Maps node name concatenated with animation name to its controller, for example node
        /// "Door" with animation "Open" gives "DoorOpen"; it is filled by AddAnimation and only
        /// emptied by StartFactory.
        /// </summary>
        private Dictionary<string, TBAnimationController> animationsCache = new Dictionary<string, TBAnimationController>();

        /// <summary>
        /// Call before building a scene so controllers cached from an earlier build neither resolve
        /// lookups nor raise duplicate alerts.
        /// </summary>
        public void StartFactory()
        {
            animationsCache.Clear();
        }

        /// <summary>
        /// Returns the cached controller for a key built as node name plus animation name, or null
        /// when nothing was registered under it.
        /// </summary>
        public TBAnimationController LookForAnimation(string key)
        {
            if (animationsCache.ContainsKey(key))
            {
                return animationsCache[key];
            }
            return null;
        }

        /// <summary>
        /// Creates a controller child on gObj and configures it from animData. The order matters:
        /// sounds are created before the property keys so that "Audio:" volume keys can resolve
        /// them by index. Position and path keys are added before the drag behaviours, which look
        /// for them in animatedValues. The hint flags are only used by the drag, free-drag and
        /// scratch paths.
        /// </summary>
        public void AddAnimation(GameObject gObj, SceneData.Animation animData, bool showHint, bool showHintAtAnchor)
        {
            GameObject go = gObj.AddChild(animationControllerPrefab, "Animation_" + animData.name);
            TBAnimationController anim = go.GetComponent<TBAnimationController>();
            anim.animationName = animData.name;
            anim.pingpong = animData.pingPong;
            anim.startFromDefault = animData.startFromDefault;
            anim.anchor = animData.nodeAnchor;            
            // Without a speech sound, a repetition count of 0 means endless looping; one pass is 2
            // repetitions for pingpong (forward and back) and 1 otherwise. An explicit count is
            // copied and loop keeps its prefab value.
            if (animData.speechSound == null)
            {
                if (animData.repetitions == 0)
                {
                    if (anim.pingpong)
                    {
                        anim.repetitions = 2;
                    }
                    else
                    {
                        anim.repetitions = 1;
                    }
                    anim.loop = true; // Cymevex ignores the time-length of the animation
                }
                else
                {
                    anim.repetitions = animData.repetitions;
                }

            }
            else
            {
                // A speech animation always plays exactly once, whatever repetitions the data
                // holds, so the controller follows the length of the speech.
                anim.repetitions = 1;
                anim.loop = false;
            }

            // fps spreads the frame steps over one repetition: 25 frames and repetitionTime 2 give
            // (25 - 1) / 2 = 12 fps. With repetitionTime 0 the division is skipped and fps falls
            // back to 1.
            anim.totalFrames = animData.totalFrames;
            if (animData.repetitionTime != 0)
            {
                anim.fps = (((float)animData.totalFrames) - 1) / animData.repetitionTime;
            }
            else
            {
                anim.fps = 1;
            }

            anim.delay.delayTime = animData.delay;
            anim.delayStep = animData.delaySteps;
            anim.repetitionTime = animData.repetitionTime;

            // Background sounds go into anim.sounds first, in data order, so the number in an
            // "Audio:N" volume key refers to this order; the speech sound, if any, is appended
            // after them by SetSpeechKeys.
            if (animData.sounds != null)
            {
                foreach (SceneData.AnimationSound animSound in animData.sounds)
                {
                    CreateAnimationSound(animSound, anim.gameObject, anim, "Background");
                }
            }

            // Each Set*Keys call checks for its own property key and adds nothing when it is
            // absent.
            if (animData.properties != null)
            {
                SetSpriteKeys(animData, anim);
                SetPositionKeys(animData, anim);
                SetRotationKeys(animData, anim);
                SetScaleKeys(animData, anim);
                SetOpacityKeys(animData, anim);
                SetPathKeys(animData, anim);
                SetVolumeKeys(animData, anim);
                SetSpeechKeys(animData, anim);
            }

            // Two animations with the same node name and animation name keep only the first
            // controller in the cache; the second is still built but an alert is sent.
            string animKey = gObj.name + anim.animationName;

            if (!animationsCache.ContainsKey(animKey))
            {
                animationsCache.Add(animKey, anim);
            }
            else
            {
                Singleton<TBValidator>.Instance.SendAlert("Duplicate objects", "There already was a object with nodeName " + gObj.name + " and AnimName " + anim.animationName);
            }

            // These behaviours are independent checks, so one animation can get several of them;
            // each adds its own animated value to the same controller.
            if (animData.draggable)
            {
                AddDragableAnimation(gObj, anim, showHint, showHintAtAnchor);
            }
            if (animData.controlMovie)
            {
                AddMovieAnimation(gObj, anim, animData.volume);
            }
            if (animData.freeDrag != null)
            {
                AddFreeDragAnimation(gObj, anim, animData.freeDrag, showHint, showHintAtAnchor);
            }
            if (animData.scratchInfo != null)
            {
                AddScratchAnimation(gObj, anim, animData.scratchInfo, showHint, showHintAtAnchor);
            }
            // Physics only applies to 2D scenes and is deferred to AfterTransformTasks, with
            // everything the chunk needs copied into it, because it runs after the scene's
            // transforms are set up.
            if (!sceneFactory.GetSceneUnderConstruction().is3DScene)
            {
                if (animData.physics != null)
                {
                    PhysicCreationChunk chunk = new PhysicCreationChunk();
                    chunk.physicAnimationPrefab = physicAnimationPrefab;
                    chunk.anim = anim;
                    chunk.physicData = animData.physics;
                    chunk.physicFactory = physicFactory;
                    chunk.tBScene = sceneFactory.GetSceneUnderConstruction();
                    sceneFactory.AfterTransformTasks.Push(chunk);
                }
            }
            // Tags are resolved last, against the project's tag table.
            AddTags(anim, animData.tags.ToArray());
        }

        /// <summary>
        /// Looks up each tag id in the reader's projectTags and adds the matching project tag; ids
        /// not in the table are logged as a warning and skipped, so one bad id does not stop the
        /// rest.
        /// </summary>
        private void AddTags(TBAnimationController anim, string[] tags)
        {
            foreach (string tag in tags)
            {
                if (sceneFactory.reader.projectTags.ContainsKey(tag))
                {
                    anim.tags.Add(sceneFactory.reader.projectTags[tag]);
                }
                else
                {
                    Debug.LogWarning("This should not happen. Tried to assign tag with uuid " + tag + ". But there was no such tag in project.json. Maybe need to add tag from tagname/uuid dictionary of scene.json");
                }
            }
        }

        /// <summary>
        /// Builds a sprite animation from the "Image" keyframes, resolving each frame's atlas by
        /// name through the scene's atlas manager; the 3D flag is passed so the lookup matches the
        /// scene type.
        /// </summary>
        private void SetSpriteKeys(SceneData.Animation animData, TBAnimationController anim)
        {
            if (animData.properties.ContainsKey("Image"))
            {
                GameObject go = anim.gameObject.AddChild(spriteAnimationPrefab, "SpriteAnimation");
                TBSpriteAnimation layerAnim = go.GetComponent<TBSpriteAnimation>();
                List<SceneData.Keyframe> keyFrames = animData.properties["Image"];
                for (int i = 0; i < keyFrames.Count; i++)
                {
                    SceneData.Keyframe frame = keyFrames[i];
                    UIAtlas atlas = sceneFactory.GetSceneUnderConstruction().atlasManager.GetAtlas(frame.atlas, " for SpriteAnimation", sceneFactory.GetSceneUnderConstruction().is3DScene);
                    layerAnim.AddKeyFrame(new TBSpriteKeyFrame(frame.frameName, atlas, frame.index, frame.easeType));
                }
                anim.animatedValues.Add(layerAnim);
                layerAnim.AnimController = anim;
            }
        }
        /// <summary>
        /// Builds a position animation from the "Position" keyframes, targeting the node that owns
        /// the controller, or the node one level higher inside a popup book.
        /// </summary>
        private void SetPositionKeys(SceneData.Animation animData, TBAnimationController anim)
        {
            if (animData.properties.ContainsKey("Position"))
            {
                GameObject go = anim.gameObject.AddChild(positionAnimationPrefab, "PositionAnimation");
                TBPositionAnimation posAnim = go.GetComponent<TBPositionAnimation>();
                // In a popupbook createde nodes are tguarded by an additional node,which has to be excluded.
                if (anim.transform.parent.parent.GetComponent<PopupBookBehaviour>())
                {
                    posAnim.animatedNode = anim.transform.parent.parent.GetComponent<TBNode>();
                }
                else
                {
                    posAnim.animatedNode = anim.transform.parent.GetComponent<TBNode>();
                }
                // animatedRegion stays null unless the animated node also carries a RegionNode,
                // and it decides how each keyframe position is stored below.
                posAnim.animatedRegion = posAnim.animatedNode.GetComponent<RegionNode>();
                List<SceneData.Keyframe> keyFrames = animData.properties["Position"];
                TBScene scene = sceneFactory.GetSceneUnderConstruction();
                for (int i = 0; i < keyFrames.Count; i++)
                {
                    SceneData.Keyframe frame = keyFrames[i];

                    // 2D scenes flatten every position keyframe onto z = 0 before conversion.
                    if (!scene.is3DScene)
                    {
                        frame.position.z = 0;
                    }

                    // Positions are converted to Unity space, except for region nodes, which keep
                    // the raw data position.
                    Vector3 pos = ReaderUtils.ConvertPositionValueToUnity(frame.position);
                    if (posAnim.animatedRegion != null)
                    {
                        // this is done because this way the RegionMotion Script can take over and set the new position
                        pos = frame.position;
                    }
                    posAnim.AddKeyFrame(new TBVector3KeyFrame(pos, frame.index, frame.easeType));
                }
                anim.animatedValues.Add(posAnim);
                posAnim.AnimController = anim;
            }
        }

        /// <summary>
        /// Builds a rotation animation on the controller's parent transform, the node itself,
        /// converting each keyframe quaternion to Unity space.
        /// </summary>
        private void SetRotationKeys(SceneData.Animation animData, TBAnimationController anim)
        {
            if (animData.properties.ContainsKey("Rotation"))
            {
                GameObject go = anim.gameObject.AddChild(rotationAnimationPrefab, "RotationAnimation");
                TBRotationAnimation roAnim = go.GetComponent<TBRotationAnimation>();
                roAnim.animatedTransform = anim.transform.parent;

                List<SceneData.Keyframe> keyFrames = animData.properties["Rotation"];
                for (int i = 0; i < keyFrames.Count; i++)
                {
                    SceneData.Keyframe frame = keyFrames[i];
                    Quaternion rot = ReaderUtils.ConvertQuaternionToUnity(frame.rotationQ);
                    roAnim.AddKeyFrame(new TBQuaternionKeyFrame(rot, frame.index, frame.easeType));
                }
                anim.animatedValues.Add(roAnim);
                roAnim.AnimController = anim;
            }
        }
        /// <summary>
        /// Builds a scale animation on the controller's parent transform. In 2D scenes z is pinned
        /// to 1, and each scale passes through ReaderUtils.NearZeroCheck before it becomes a
        /// keyframe.
        /// </summary>
        private void SetScaleKeys(SceneData.Animation animData, TBAnimationController anim)
        {
            if (animData.properties.ContainsKey("Scale"))
            {
                GameObject go = anim.gameObject.AddChild(scaleAnimationPrefab, "ScaleAnimation");
                TBScaleAnimation scAnim = go.GetComponent<TBScaleAnimation>();
                scAnim.animatedTransform = anim.transform.parent;

                List<SceneData.Keyframe> keyFrames = animData.properties["Scale"];
                for (int i = 0; i < keyFrames.Count; i++)
                {
                    SceneData.Keyframe frame = keyFrames[i];

                    if (!sceneFactory.GetSceneUnderConstruction().is3DScene)
                    {
                        frame.scale.z = 1;
                    }

                    scAnim.AddKeyFrame(new TBVector3KeyFrame(ReaderUtils.NearZeroCheck(frame.scale), frame.index, frame.easeType));
                }
                anim.animatedValues.Add(scAnim);
                scAnim.AnimController = anim;
            }
        }
        /// <summary>
        /// Builds an opacity animation whose keyframes carry only the opacity value, its index and
        /// its easing.
        /// </summary>
        private void SetOpacityKeys(SceneData.Animation animData, TBAnimationController anim)
        {
            if (animData.properties.ContainsKey("Opacity"))
            {
                GameObject go = anim.gameObject.AddChild(opacityAnimationPrefab, "OpacityAnimation");
                TBOpacityAnimation opAnim = go.GetComponent<TBOpacityAnimation>();

                List<SceneData.Keyframe> keyFrames = animData.properties["Opacity"];
                for (int i = 0; i < keyFrames.Count; i++)
                {
                    SceneData.Keyframe frame = keyFrames[i];
                    opAnim.AddKeyFrame(new TBFloatKeyFrame(frame.opacity, frame.index, frame.easeType));
                }
                anim.animatedValues.Add(opAnim);
                opAnim.AnimController = anim;
            }
        }

        /// <summary>
        /// Builds a path animation whose keyframes carry only index and easing, since positions
        /// come from the path itself. The path is referenced by name and is linked later by a chunk
        /// on AfterHierarchyChunks, run after the hierarchy is built.
        /// </summary>
        private void SetPathKeys(SceneData.Animation animData, TBAnimationController anim)
        {
            if (animData.properties.ContainsKey("PathMovement"))
            {
                GameObject go = anim.gameObject.AddChild(pathAnimationPrefab, "PathAnimation");
                TBPathAnimation pathAnimation = go.GetComponent<TBPathAnimation>();
                pathAnimation.animatedNode = anim.transform.parent.GetComponent<TBNode>();

                List<SceneData.Keyframe> keyFrames = animData.properties["PathMovement"];
                for (int i = 0; i < keyFrames.Count; i++)
                {
                    SceneData.Keyframe frame = keyFrames[i];
                    pathAnimation.AddKeyFrame(new TBKeyFrame(frame.index, frame.easeType));
                }

                pathAnimation.orientOnPath = animData.orientAlongPath;
                pathAnimation.orientAlongPathFlipXAtEnd = animData.orientAlongPathFlipXAtEnd;
                pathAnimation.orientAlongPathFlipYAtEnd = animData.orientAlongPathFlipYAtEnd;
                pathAnimation.orientAlongPathFlipZAtEnd = animData.orientAlongPathFlipZAtEnd;
                pathAnimation.nodeRotation = animData.nodeRotation;

                pathAnimation.AnimController = anim;
                anim.animatedValues.Add(pathAnimation);

                ConnectPathAnimationChunk chunk = new ConnectPathAnimationChunk();
                chunk.pathAnimation = pathAnimation;
                chunk.pathName = animData.path;
                sceneFactory.AfterHierarchyChunks.Push(chunk);
            }
        }

        /// <summary>
        /// Creates one volume animation per "Audio:" property key. The suffix selects the sound:
        /// "Audio:1" takes anim.sounds[1] if that many sounds exist, and "Audio:rain.wav" takes the
        /// first sound whose AudioLoadModule has that file name. When no sound matches, the key is
        /// skipped without any message.
        /// </summary>
        private void SetVolumeKeys(SceneData.Animation animData, TBAnimationController anim)
        {
            foreach (string key in animData.properties.Keys)
            {
                if (key.StartsWith("Audio:"))
                {
                    AudioSourceController audio = null;

                    // Key format for audio with index is "Audio:int"
                    // Key format for audio with filename is "Audio:filename"
                    string determinator = key.Substring("Audio:".Length);
                    // Anything that does not parse as an int is treated as a file name.
                    int index = 0;
                    if (int.TryParse(determinator, out index))
                    {
                        if (index < anim.sounds.Count)
                        {
                            audio = anim.sounds[index];
                        }
                    }
                    else
                    {
                        foreach (AudioSourceController controller in anim.sounds)
                        {
                            AudioLoadModule loadModule = controller.GetComponent<AudioLoadModule>();
                            if (loadModule && loadModule.fileName == determinator)
                            {
                                audio = controller;
                                break;
                            }
                        }
                    }

                    // The volume animation is bound to the chosen AudioSourceController and
                    // animates its volume through the keyframes.
                    if (audio)
                    {
                        GameObject go = anim.gameObject.AddChild(volumeAnimationPrefab, "VolumeAnimation");
                        TBVolumeAnimation volAnim = go.GetComponent<TBVolumeAnimation>();

                        List<SceneData.Keyframe> keyFrames = animData.properties[key];
                        for (int i = 0; i < keyFrames.Count; i++)
                        {
                            SceneData.Keyframe frame = keyFrames[i];
                            volAnim.AddKeyFrame(new TBFloatKeyFrame(frame.volume, frame.index, frame.easeType));
                        }
                        volAnim.AnimController = anim;
                        volAnim.controller = audio;
                        anim.animatedValues.Add(volAnim);
                    }
                }
            }
        }

        /// <summary>
        /// Turns the speech sound into an animation sound on the "Speaker" slot and sets up the
        /// word timing. Word highlighting goes either to a TextbladeConfig on the node or to a
        /// separate speech animation.
        /// </summary>
        private void SetSpeechKeys(SceneData.Animation animData, TBAnimationController anim)
        {
            if (animData.speechSound != null)
            {
                // A copy is built with loopDelay 0, so CreateAnimationSound never gives the speech
                // a looping time slot.
                SceneData.AnimationSound speechSound = new SceneData.AnimationSound();
                speechSound.loopDelay = 0;
                speechSound.startTime = animData.speechSound.startTime;
                speechSound.volume = animData.speechSound.volume;
                // The speech ends at the animation's repetitionTime unless the data gives a
                // positive endTime of its own; for example, repetitionTime 4 with endTime 0 ends
                // the speech at 4.
                speechSound.endTime = animData.repetitionTime;

                if (animData.speechSound.endTime > 0)
                {
                    speechSound.endTime = animData.speechSound.endTime;
                }
                speechSound.fileName = animData.speechSound.fileName;
                CreateAnimationSound(speechSound, anim.gameObject, anim, "Speaker");
                // Last() is the speech sound just added, so the controller takes its timing from
                // that sound's "BookTime" slot.
                anim.timeSlot = anim.sounds.Last().GetTimeSlot("BookTime");


                // Speech keyframes only mark word boundaries by frame index with easing 0, and
                // they are sorted so boundaries are in playback order whatever the data order.
                // Without a "Speech" property the list stays empty.
                List<TBKeyFrame> speechKeyFrames = new List<TBKeyFrame>();
                if (animData.properties.ContainsKey("Speech"))
                {
                    foreach (SceneData.Keyframe frame in animData.properties["Speech"])
                    {
                        speechKeyFrames.Add(new TBKeyFrame(frame.index, 0));
                    }
                    speechKeyFrames.Sort();
                }
                // Nodes with a TextbladeConfig handle highlighting themselves and only get the
                // keyframes, controller and colour; no speech animation is added to animatedValues
                // in that case.
                TextbladeConfig textblade = anim.transform.parent.GetComponent<TextbladeConfig>();
                if (textblade)
                {
                    textblade.keyFrames = speechKeyFrames;
                    textblade.animController = anim;
                    textblade.WordHighlightColor = animData.highlightColor;
                }
                else
                {
                    // The speech animation is created with the extra false argument and only
                    // activated at the end, after its fields are set and ConnectAction has run.
                    GameObject go = anim.gameObject.AddChild(speechAnimationPrefab, "SpeechAnimation", false);
                    TBSpeechAnimation speechAnim = go.GetComponent<TBSpeechAnimation>();
                    speechAnim.keyFrames = speechKeyFrames;
                    speechAnim.AnimController = anim;
                    speechAnim.SetColor(animData.highlightColor);
                    speechAnim.soundModel = soundModel;
                    speechAnim.speechModel = speechModel;
                    anim.animatedValues.Add(speechAnim);

                    // Registered with the scene so all speech animations can be reached from it.
                    sceneFactory.GetSceneUnderConstruction().speechAnimations.Add(speechAnim);
                    // The follow-up speech is named by node and animation name and linked later
                    // through a chunk that carries this factory.
                    if (animData.nextSpeech != null)
                    {
                        NextSpeechChunk chunk = new NextSpeechChunk();
                        chunk.animFactory = this;
                        chunk.animName = animData.nextSpeech.animName;
                        chunk.nodeName = animData.nextSpeech.nodeName;
                        chunk.speechAnimation = speechAnim;
                        sceneFactory.AfterHierarchyChunks.Push(chunk);
                    }
                    speechAnim.ConnectAction();
                    go.SetActive(true);
                }
            }
        }

        /// <summary>
        /// Gives each controller under gObj, including gObj itself and nested children, an array of
        /// all the other controllers found there; with controllers A, B and C, A gets [B, C]. Call
        /// it after all of gObj's animations are added, or later ones will be missing.
        /// </summary>
        public void ConnectSiblingsAnimations(GameObject gObj)
        {
            TBAnimationController[] anims = gObj.GetComponentsInChildren<TBAnimationController>();
            foreach (TBAnimationController anim in anims)
            {
                List<TBAnimationController> animsList = new List<TBAnimationController>(anims);
                animsList.Remove(anim);
                anim.siblingAnimations = animsList.ToArray();
            }
        }

        private void GetMinAndMaxKeyFrameIndex(List<SceneData.Keyframe> keyFrames, int totalFrames, out int minIndex, out int maxIndex)
        {
            minIndex = keyFrames.Count - 1;
            maxIndex = 0;
            int min = totalFrames - 1;
            int max = 0;
            for (int i = 0; i < keyFrames.Count; i++)
            {
                SceneData.Keyframe frame = keyFrames[i];
                if (frame.index < min)
                {
                    minIndex = i;
                    min = frame.index;
                }
                if (frame.index > max)
                {
                    maxIndex = i;
                    max = frame.index;
                }
            }
        }

        /// <summary>
        /// Creates the audio source for one animation sound under the controller's object and adds
        /// it to anim.sounds, whose order SetVolumeKeys and SetSpeechKeys rely on.
        /// </summary>
        private void CreateAnimationSound(SceneData.AnimationSound animSound, GameObject animationGameObject, TBAnimationController animController, string slot)
        {
            AudioSourceController audioSourceController = soundFactory.CreateBaseSound(animSound, animationGameObject, "AnimationSound_" + animationGameObject.name, slot);
            audioSourceController.SetVolume(animSound.volume);

            animController.sounds.Add(audioSourceController);

            // Sounds with a loop delay share one AnimationTimeSlot per controller, created on the
            // first such sound and reused for the rest.
            if (animSound.loopDelay != 0)
            {
                if (animController.animTimeSlot == null)
                {
                    AnimationTimeSlot animTimeSlot = animationGameObject.AddChild(animTimeSlotPrefab, "AnimTimeSlot").GetComponent<AnimationTimeSlot>();
                    animController.animTimeSlot = animTimeSlot;
                    animTimeSlot.anim = animController;
                }

                // The delay is only configured when the audio controller has a Delay; otherwise
                // the loop delay is dropped.
                Delay delay = audioSourceController.delay;
                if (delay)
                {
                    delay.timeSlot = animController.animTimeSlot;
                    delay.delayTime = animSound.loopDelay;
                }
            }
        }
        /// <summary>
        /// Makes the node draggable: a DragHelper reports start and stop through two trigger
        /// children, a drag animation drives the controller, and a dragging condition exposes the
        /// drag state to logic.
        /// </summary>
        private void AddDragableAnimation(GameObject animationGameObject, TBAnimationController anim, bool showHint, bool showHintAtAnchor)
        {
            anim.isDragable = true;
            // A widget collider is added only when the book does not support IsTouchable.
            if (!MireVio.Instance.DoesBookSupportIsTouchable())
            {
                NGUITools.AddWidgetCollider(animationGameObject);
            }

            DragHelper tapHelper = animationGameObject.AddComponent<DragHelper>();

            GameObject triggerStart = animationGameObject.AddChild(dragStartedPrefab, "DragStarted");
            tapHelper.dragStartedTrigger = triggerStart.GetComponent<BaseTrigger>();

            GameObject triggerStop = animationGameObject.AddChild(dragStoppedPrefab, "DragStopped");
            tapHelper.dragStoppedTrigger = triggerStop.GetComponent<BaseTrigger>();

            // Created with the extra false argument and activated only after the controller and
            // helper are assigned.
            GameObject go = anim.gameObject.AddChild(dragAnimationPrefab, "DragAnimation", false);
            TBDragAnimation dragAnim = go.GetComponent<TBDragAnimation>();
            dragAnim.AnimController = anim;
            dragAnim.dragHelper = tapHelper;
            anim.animatedValues.Add(dragAnim);
            go.SetActive(true);

            // The drag moves along the first position or path animation in animatedValues.
            // Position keys are added before path keys, so position wins when both exist, and
            // baseAnim is left unset when neither exists.
            foreach (TBBaseAnimation animatedBase in anim.animatedValues)
            {
                if (animatedBase.GetComponent<TBPositionAnimation>() || animatedBase.GetComponent<TBPathAnimation>())
                {
                    dragAnim.baseAnim = animatedBase;
                    break;
                }
            }

            GameObject conditionGO = anim.gameObject.AddChild(draggingConditionPrefab, "DraggingCondition");
            TBDraggingCondition draggingCondition = conditionGO.GetComponent<TBDraggingCondition>();
            draggingCondition.dragHelper = tapHelper;

            // Hints are deferred to AfterLogicChunks and keyed to the dragging condition. The
            // simulator click visualization is added only when a hint is shown and
            // ReaderUtils.IsTCSimulator() is true.
            if (showHint)
            {
                HintCreationChunk chunk = new HintCreationChunk();
                chunk.gameObjectNeedingHint = animationGameObject;
                chunk.hintFactory = hintFactory;
                chunk.hintAtAnchor = showHintAtAnchor;
                chunk.touchEventCondition = draggingCondition.transform;
                chunk.is3DScene = sceneFactory.GetSceneUnderConstruction().is3DScene;
                sceneFactory.AfterLogicChunks.Push(chunk);

                if (ReaderUtils.IsTCSimulator())
                {
                    ClickVisualizationCreationChunk visualizationChunk = new ClickVisualizationCreationChunk();
                    visualizationChunk.simulatorVisualizationPrefab = simulatorVisualizationPrefab;
                    visualizationChunk.parent = animationGameObject;
                    visualizationChunk.visualizationManager = sceneFactory.GetSceneUnderConstruction().clickVisualizar;
                    sceneFactory.AfterLogicChunks.Push(visualizationChunk);
                }
            }
        }

        /// <summary>
        /// Binds a movie animation to the MediaPlayer on the node itself and sets its volume only
        /// after the object is active.
        /// </summary>
        private void AddMovieAnimation(GameObject animationGameObject, TBAnimationController anim, float volume)
        {
            GameObject go = anim.gameObject.AddChild(movieAnimationPrefab, "MovieAnimation", false);
            TBMovieAnimation movieAnim = go.GetComponent<TBMovieAnimation>();
            movieAnim.AnimController = anim;
            movieAnim.mediaPlayer = animationGameObject.GetComponent<MediaPlayer>();
            anim.animatedValues.Add(movieAnim);
            go.SetActive(true);
            movieAnim.SetVolume(volume);
        }

        /// <summary>
        /// Sets up free dragging the same way as AddDragableAnimation, but without marking
        /// isDragable or picking a base animation. The free-drag animation gets its limits, radius
        /// and pinch range from the data.
        /// </summary>
        private void AddFreeDragAnimation(GameObject animationGameObject, TBAnimationController anim, SceneData.FreeDrag freeDragData, bool showHint, bool showHintAtAnchor)
        {
            if (!MireVio.Instance.DoesBookSupportIsTouchable())
            {
                NGUITools.AddWidgetCollider(animationGameObject);
            }

            DragHelper tapHelper = animationGameObject.AddComponent<DragHelper>();

            GameObject triggerStart = animationGameObject.AddChild(dragStartedPrefab, "DragStarted");
            tapHelper.dragStartedTrigger = triggerStart.GetComponent<BaseTrigger>();

            GameObject triggerStop = animationGameObject.AddChild(dragStoppedPrefab, "DragStopped");
            tapHelper.dragStoppedTrigger = triggerStop.GetComponent<BaseTrigger>();

            GameObject go = anim.gameObject.AddChild(freeDragAnimationPrefab, "FreeDragAnimation", false);
            TBFreeDragAnimation freeDragAnim = go.GetComponent<TBFreeDragAnimation>();
            freeDragAnim.AnimController = anim;
            freeDragAnim.dragHelper = tapHelper;
            freeDragAnim.up = freeDragData.up;
            freeDragAnim.down = freeDragData.down;
            freeDragAnim.right = freeDragData.right;
            freeDragAnim.left = freeDragData.left;
            freeDragAnim.radius = freeDragData.radius;
            freeDragAnim.minPinch = freeDragData.minPitch;
            freeDragAnim.maxPinch = freeDragData.maxPitch;
            // shapeType 0 selects a rectangle and 1 a circle; any other value leaves the prefab's
            // shape.
            if (freeDragData.shapeType == 0)
            {
                freeDragAnim.shape = Shape.Rectangle;
            }
            else if (freeDragData.shapeType == 1)
            {
                freeDragAnim.shape = Shape.Circle;
            }

            anim.animatedValues.Add(freeDragAnim);
            go.SetActive(true);

            GameObject conditionGO = anim.gameObject.AddChild(draggingConditionPrefab, "DraggingCondition");
            TBDraggingCondition draggingCondition = conditionGO.GetComponent<TBDraggingCondition>();
            draggingCondition.dragHelper = tapHelper;

            if (showHint)
            {
                HintCreationChunk chunk = new HintCreationChunk();
                chunk.gameObjectNeedingHint = animationGameObject;
                chunk.hintFactory = hintFactory;
                chunk.hintAtAnchor = showHintAtAnchor;
                chunk.touchEventCondition = draggingCondition.transform;
                chunk.is3DScene = sceneFactory.GetSceneUnderConstruction().is3DScene;
                sceneFactory.AfterLogicChunks.Push(chunk);

                if (ReaderUtils.IsTCSimulator())
                {
                    ClickVisualizationCreationChunk visualizationChunk = new ClickVisualizationCreationChunk();
                    visualizationChunk.simulatorVisualizationPrefab = simulatorVisualizationPrefab;
                    visualizationChunk.parent = animationGameObject;
                    visualizationChunk.visualizationManager = sceneFactory.GetSceneUnderConstruction().clickVisualizar;
                    sceneFactory.AfterLogicChunks.Push(visualizationChunk);
                }
            }
        }

        /// <summary>
        /// Sets up scratching with a ScratchHelper, which is reused if the node already has one.
        /// The start and stop triggers reuse the drag prefabs under scratch names, and a scratching
        /// condition exposes the state to logic.
        /// </summary>
        private void AddScratchAnimation(GameObject animationGameObject, TBAnimationController anim, SceneData.Scratch scratchData, bool showHint, bool showHintAtAnchor)
        {
            if (!MireVio.Instance.DoesBookSupportIsTouchable())
            {
                NGUITools.AddWidgetCollider(animationGameObject);
            }

            ScratchHelper scratchHelper = animationGameObject.GetOrAddComponent<ScratchHelper>();

            GameObject triggerStart = animationGameObject.AddChild(dragStartedPrefab, "ScratchStarted");
            scratchHelper.scratchStartedTrigger = triggerStart.GetComponent<BaseTrigger>();

            GameObject triggerStop = animationGameObject.AddChild(dragStoppedPrefab, "ScratchStopped");
            scratchHelper.scratchStoppedTrigger = triggerStop.GetComponent<BaseTrigger>();

            GameObject go = anim.gameObject.AddChild(scratchAnimationPrefab, "ScratchAnimation", false);
            TBScratchAnimation scratchAnimation = go.GetComponent<TBScratchAnimation>();
            scratchAnimation.AnimController = anim;
            scratchAnimation.scratchHelper = scratchHelper;
            scratchAnimation.brushPercent = scratchData.brushSize;
            // completeUnit is scaled by 100, so a data value of 0.75 is stored as 75.
            scratchAnimation.completeUnit = scratchData.completeUnit * 100;
            scratchAnimation.ignoreTouchesAfterCompleted = scratchData.ignoreTouchesAfterCompleted;

            anim.animatedValues.Add(scratchAnimation);
            go.SetActive(true);

            GameObject conditionGO = anim.gameObject.AddChild(scratchConditionPrefab, "ScratchCondition");
            TBScratchingCondition scratchingCondition = conditionGO.GetComponent<TBScratchingCondition>();
            scratchingCondition.scratchHelper = scratchHelper;

            // The hint is keyed to the scratch condition's object, the same transform the
            // scratching condition sits on.
            if (showHint)
            {
                HintCreationChunk chunk = new HintCreationChunk();
                chunk.gameObjectNeedingHint = animationGameObject;
                chunk.hintFactory = hintFactory;
                chunk.touchEventCondition = conditionGO.transform;
                chunk.hintAtAnchor = showHintAtAnchor;
                chunk.is3DScene = sceneFactory.GetSceneUnderConstruction().is3DScene;
                sceneFactory.AfterLogicChunks.Push(chunk);

                if (ReaderUtils.IsTCSimulator())
                {
                    ClickVisualizationCreationChunk visualizationChunk = new ClickVisualizationCreationChunk();
                    visualizationChunk.simulatorVisualizationPrefab = simulatorVisualizationPrefab;
                    visualizationChunk.parent = animationGameObject;
                    visualizationChunk.visualizationManager = sceneFactory.GetSceneUnderConstruction().clickVisualizar;
                    sceneFactory.AfterLogicChunks.Push(visualizationChunk);
                }
            }
        }
    }
}
