/*
 * Builds runtime scene objects from SceneData descriptions: physics bodies tied to their NGUI
 * visuals, configured audio sources, and text laid out as atlas sprites. The physics factory
 * creates each body under a per-scene parent obtained from PhysicsSceneCoordinator and places it
 * at the visual's converted position. It links the body back to the visual through the
 * PhysicAnchor on the animation, and asks the sound factory for a collision sound. The sound
 * factory instantiates an audio prefab, configures its modules and registers its load module with
 * the scene that sceneFactory is building. The text factory places glyph sprites, chooses their
 * size from the FontScaling that TotalHeight picks, and can wrap the result in a clipped scroll
 * panel. StartFactory on the sound and text factories resets their per-build state and is meant to
 * run before their create methods.
 */
using System.Collections.Generic;
using WelreNia;
using UnityEngine;

namespace WelreNia
{
    /// <summary>
    /// Creates a physics twin for a visual node; the 3D and 2D methods follow the same steps but
    /// use different prefabs, collider types and material types.
    /// </summary>
    public class TBScenePhysicsFactory : TBBase
    {
        /// <summary>
        /// Given to every PhysicAnchor as its sceneAnchor, in both the 3D and the 2D path.
        /// </summary>
        public Transform sceneMover;

        /// <summary>
        /// Used only to build collision sounds, so it must be assigned whenever physics data
        /// carries a collisionSound.
        /// </summary>
        [Header("Factories")]
        public TBSceneSoundFactory soundFactory;

        /// <summary>
        /// Chosen by shapeType (0 sphere, 1 box) and by 3D or 2D. Each prefab is expected to carry
        /// a TCPhysicNode, the matching collider and a rigidbody, because the create methods fetch
        /// these with GetComponent and use them without null checks.
        /// </summary>
        [Header("Prefabs")]
        public GameObject spherePhysicsPrefab;
        public GameObject boxPhysicsPrefab;
        public GameObject sphere2DPhysicsPrefab;
        public GameObject box2DPhysicsPrefab;

        #region TBPhysicFactory
        /// <summary>
        /// Reuses a PhysicSceneConfig already on the GameObject or adds one. It copies the four
        /// collision borders, the gravity and the tilt flag, and only then passes the config to
        /// SetupChamber, so the coordinator sees the filled values.
        /// </summary>
        public PhysicSceneConfig CreateConfig(GameObject configGameObject, SceneData rootData)
        {
            PhysicSceneConfig config = configGameObject.GetOrAddComponent<PhysicSceneConfig>();
            config.BottomCollisionBorder = rootData.bottomCollisionBorder;
            config.TopCollisionBorder = rootData.topCollisionBorder;
            config.LeftCollisionBorder = rootData.leftCollisionBorder;
            config.RightCollisionBorder = rootData.rightCollisionBorder;

            config.GravityForce = rootData.gravityForce;
            config.useTilt = rootData.deviceOrientationGravity;

            PhysicsSceneCoordinator.Instance.SetupChamber(config);

            return config;
        }
        /// <summary>
        /// Forwards the scene size to the coordinator; the factory keeps no size of its own.
        /// </summary>
        public void SetupPhysic(Vector2 size)
        {
            PhysicsSceneCoordinator.Instance.SetupPhysicScene(size);
        }

        /// <summary>
        /// Builds the body under the coordinator's parent for sceneName, which GetOrCreateNewScene
        /// creates on first use. It then sets shape, position, material, rigidbody, collision
        /// group, anchor link and collision sound, in that order. The object is left inactive here.
        /// </summary>
        public void CreatePhysic3DObject(SceneData.PhysicObject physicData, GameObject visualRepresentation, TBPhysicAnimation physicAnim,
            Vector2 size, Vector2 anchorPos, string sceneName)
        {
            var parentGameObject = PhysicsSceneCoordinator.Instance.GetOrCreateNewScene(sceneName);

            GameObject physicGameObject = null;

            // Shifts the collider so the visual's anchor point sits at the object origin.
            // anchorPos (0,0) gives (0.5,0.5), (0.5,0.5) gives zero, and (1,0) gives (-0.5,0.5).
            // The visualizer gets the same offset, so it stays aligned with the collider.
            var anchorOffset = (anchorPos - new Vector2(0.5f, 0.5f)) * -1f;

            if (physicData.shapeType == 0) //SPHERE
            {
                physicGameObject = parentGameObject.AddChild(spherePhysicsPrefab, visualRepresentation.name, false);
                
                var physNode = physicGameObject.GetComponent<TCPhysicNode>();

                // In the editor or simulator a primitive is added as a visible debug shape. Its
                // own collider is removed at once with DestroyImmediate rather than at the end of
                // the frame, so only the prefab's collider takes part in physics.
                if (Application.isEditor || ReaderUtils.IsTCSimulator())
                {
                    GameObject visualize = GameObject.CreatePrimitive(PrimitiveType.Sphere);
                    DestroyImmediate(visualize.GetComponent<Collider>());

                    var rd = visualize.GetComponent<Renderer>();
                    if (rd)
                        rd.material = Resources.Load("Materials/PhysicVisualize") as Material;

                    visualize.name = "Visualizer";
                    visualize.transform.parent = physicGameObject.transform;
                    visualize.transform.localPosition = anchorOffset;
                }

                // Dimensions are copied before UpdateScale(size), so the scale update works from
                // the new units.
                physNode.shapeType = physicData.shapeType;
                physNode.radiusUnits = physicData.radiusUnits;
                physNode.widthUnits = physicData.widthUnits;
                physNode.heightUnits = physicData.heightUnits;
                physNode.UpdateScale(size);

                //SET ANCHOR OFFSET
                SphereCollider sc = physicGameObject.GetComponent<SphereCollider>();
                sc.center = anchorOffset;
            }
            else if (physicData.shapeType == 1) //BOX
            {
                physicGameObject = parentGameObject.AddChild(boxPhysicsPrefab, visualRepresentation.name, false);
                var physNode = physicGameObject.GetComponent<TCPhysicNode>();

                // Same steps as the sphere branch, with a cube visualizer and a BoxCollider.
                if (Application.isEditor || ReaderUtils.IsTCSimulator())
                {
                    GameObject visualize = GameObject.CreatePrimitive(PrimitiveType.Cube);
                    DestroyImmediate(visualize.GetComponent<Collider>());

                    var rd = visualize.GetComponent<Renderer>();
                    if (rd)
                        rd.material = Resources.Load("Materials/PhysicVisualize") as Material;

                    visualize.name = "Visualizer";
                    visualize.transform.parent = physicGameObject.transform;
                    visualize.transform.localPosition = anchorOffset;
                }

                physNode.shapeType = physicData.shapeType;
                physNode.radiusUnits = physicData.radiusUnits;
                physNode.widthUnits = physicData.widthUnits;
                physNode.heightUnits = physicData.heightUnits;
                physNode.UpdateScale(size);

                //SET ANCHOR OFFSET
                BoxCollider bc = physicGameObject.GetComponent<BoxCollider>();
                bc.center = anchorOffset;
            }

            // The visual's NGUI world position is converted into physics space. The object is then
            // deactivated, so it does not simulate until something enables it.
            physicGameObject.transform.position = PhysicsSceneCoordinator.Instance.ConvertNGUIToPhysics(visualRepresentation.transform.position);
            physicGameObject.SetActive(false);


            //GET OBJECT PHYSICAL PROPERTIES
            var collider = physicGameObject.GetComponent<Collider>();
            // Each object gets its own material named after the visual. Average combine means a
            // contact between restitution 0.2 and 0.6 bounces at 0.4. The single friction value
            // fills both static and dynamic friction.
            var physMat = new PhysicMaterial(visualRepresentation.name);
            physMat.bounceCombine = PhysicMaterialCombine.Average;
            physMat.bounciness = physicData.restitution;
            physMat.dynamicFriction = physicData.friction;
            physMat.frictionCombine = PhysicMaterialCombine.Average;
            physMat.staticFriction = physicData.friction;

            collider.material = physMat;



            // Only bodyType 1 makes the rigidbody non-kinematic; other body types keep the
            // prefab's setting. Mass is density times gravityScale, so density 2 with gravityScale
            // 0.5 gives mass 1.
            if (physicData.bodyType == 1) //DYNAMIC
            {
                var rigidBody = physicGameObject.GetComponent<Rigidbody>();
                rigidBody.mass = physicData.density * physicData.gravityScale;
                // Besides rotation, Z position is frozen, which keeps the body in the XY plane.
                if (physicData.fixedRotation)
                {
                    rigidBody.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionZ;
                }

               
                //CHANGE GRAVITY SCALE
                if (physicData.gravityScale != 1)
                {
                    // The GravityScale component is added only when the scale differs from 1; a
                    // scale of exactly 1 leaves the engine's normal gravity.
                    var gs = physicGameObject.GetOrAddComponent<GravityScale>();
                    gs.enabled = true;
                    gs.ScaleGravity = physicData.gravityScale;
                }

                rigidBody.isKinematic = false; //TURN ON RIGIDBODY
            }

            // Group 0 means no group. Any other value gets a CollisionGroup on the body and a
            // CollisionGroupTracker on the scene parent; GetOrAdd keeps a single tracker per
            // parent.
            if (physicData.collisionGroup != 0)
            {
                var ct = parentGameObject.GetOrAddComponent<CollisionGroupTracker>();

                var cg = physicGameObject.GetOrAddComponent<CollisionGroup>();
                cg.enabled = true;
                cg.Group = physicData.collisionGroup;
            }

            // physicAnim must carry a PhysicAnchor. The anchor receives the visual, the body, a
            // static flag that is true only for bodyType 0, and the scene mover, and Initialize
            // runs after all four are set.
            var physAnchor = physicAnim.GetComponent<PhysicAnchor>();
            physAnchor.VisualRepresentation = visualRepresentation.transform;
            physAnchor.PhysicObject = physicGameObject;
            physAnchor.staticCollider = (physicData.bodyType == 0);
            physAnchor.sceneAnchor = sceneMover;
            physAnchor.Initialize();


            // The collision sound is parented to the visual, not to the body. It plays on the
            // "Background" slot, and its name is the body's name with a suffix.
            if (physicData.collisionSound != null)
            {
                var collisionSound = physicGameObject.AddComponent<CollisionSound>();
                collisionSound.collisionAudio = soundFactory.CreateBaseSound(physicData.collisionSound, visualRepresentation, physicGameObject.name + "[CollisionSound]", "Background");
            }
            else
            {
                Debug.LogWarning("No collisionsound");
            }
        }

        /// <summary>
        /// Mirrors the 3D path with Collider2D, PhysicsMaterial2D and Rigidbody2D. The anchor
        /// offset is applied once through collider.offset after the shape branch, and gravity
        /// scaling uses Rigidbody2D.gravityScale instead of a GravityScale component.
        /// </summary>
        public void CreatePhysic2DObject(SceneData.PhysicObject physicData, GameObject visualRepresentation, TBPhysicAnimation physicAnim,
            Vector2 size, Vector2 anchorPos, string sceneName)
        {
            var parentGameObject = PhysicsSceneCoordinator.Instance.GetOrCreateNewScene(sceneName);

            GameObject physicGameObject = null;

            var anchorOffset = (anchorPos - new Vector2(0.5f, 0.5f)) * -1f;
            if (physicData.shapeType == 0) //SPHERE
            {
                physicGameObject = parentGameObject.AddChild(sphere2DPhysicsPrefab, visualRepresentation.name, false);
                
                var physNode = physicGameObject.GetComponent<TCPhysicNode>();

                if (Application.isEditor || ReaderUtils.IsTCSimulator())
                {
                    GameObject visualize = GameObject.CreatePrimitive(PrimitiveType.Sphere);
                    DestroyImmediate(visualize.GetComponent<Collider>());

                    var rd = visualize.GetComponent<Renderer>();
                    if (rd)
                        rd.material = Resources.Load("Materials/PhysicVisualize") as Material;

                    visualize.name = "Visualizer";
                    visualize.transform.parent = physicGameObject.transform;
                    visualize.transform.localPosition = anchorOffset;
                }

                physNode.shapeType = physicData.shapeType;
                physNode.radiusUnits = physicData.radiusUnits;
                physNode.widthUnits = physicData.widthUnits;
                physNode.heightUnits = physicData.heightUnits;
                physNode.UpdateScale(size);
            }
            else if (physicData.shapeType == 1) //BOX
            {
                physicGameObject = parentGameObject.AddChild(box2DPhysicsPrefab, visualRepresentation.name, false);
                var physNode = physicGameObject.GetComponent<TCPhysicNode>();

                if (Application.isEditor || ReaderUtils.IsTCSimulator())
                {
                    // The 2D box visualizer is a flat Quad rather than a cube.
                    GameObject visualize = GameObject.CreatePrimitive(PrimitiveType.Quad);
                    DestroyImmediate(visualize.GetComponent<Collider>());

                    var rd = visualize.GetComponent<Renderer>();
                    if (rd)
                        rd.material = Resources.Load("Materials/PhysicVisualize") as Material;

                    visualize.name = "Visualizer";
                    visualize.transform.parent = physicGameObject.transform;
                    visualize.transform.localPosition = anchorOffset;
                }

                physNode.shapeType = physicData.shapeType;
                physNode.radiusUnits = physicData.radiusUnits;
                physNode.widthUnits = physicData.widthUnits;
                physNode.heightUnits = physicData.heightUnits;
                physNode.UpdateScale(size);
            }

            physicGameObject.transform.position = PhysicsSceneCoordinator.Instance.ConvertNGUIToPhysics(visualRepresentation.transform.position);
            physicGameObject.SetActive(false);


            //GET OBJECT PHYSICAL PROPERTIES
            var collider = physicGameObject.GetComponent<Collider2D>();
            // No combine modes are set on the 2D material; it is assigned as the collider's
            // sharedMaterial.
            var physMat = new PhysicsMaterial2D(visualRepresentation.name);
            physMat.bounciness = physicData.restitution;
            physMat.friction = physicData.friction;

            collider.sharedMaterial = physMat;
            collider.offset = anchorOffset;



            if (physicData.bodyType == 1) //DYNAMIC
            {
                var rigidBody = physicGameObject.GetComponent<Rigidbody2D>();
                // Same mass rule as 3D, and gravityScale also goes on the body: density 2 with
                // gravityScale 0.5 gives mass 1 and half-strength gravity.
                rigidBody.mass = physicData.density * physicData.gravityScale;
                if (physicData.fixedRotation)
                {
                    // Only rotation is frozen; a 2D body has no Z axis to lock.
                    rigidBody.constraints = RigidbodyConstraints2D.FreezeRotation;
                }
                rigidBody.gravityScale = physicData.gravityScale;

                rigidBody.isKinematic = false; //TURN ON RIGIDBODY
            }


            // Links the anchor exactly as the 3D path does.
            var physAnchor = physicAnim.GetComponent<PhysicAnchor>();
            physAnchor.VisualRepresentation = visualRepresentation.transform;
            physAnchor.PhysicObject = physicGameObject;
            physAnchor.staticCollider = (physicData.bodyType == 0);
            physAnchor.sceneAnchor = sceneMover;
            physAnchor.Initialize();


            if (physicData.collisionSound != null)
            {
                var collisionSound = physicGameObject.AddComponent<CollisionSound>();
                collisionSound.collisionAudio = soundFactory.CreateBaseSound(physicData.collisionSound, visualRepresentation, physicGameObject.name + "[CollisionSound]", "Background");
            }
            else
            {
                Debug.LogWarning("No collisionsound");
            }

        }
        #endregion
    }

    /// <summary>
    /// Creates audio source GameObjects for scene sounds and caches touch sounds under keys built
    /// from node name, file name and index.
    /// </summary>
    public class TBSceneSoundFactory : TBBase
    {
        /// <summary>
        /// Supplies PathToCymevex, the prefix of every sound file path built below.
        /// </summary>
        public MireVio reader;

        /// <summary>
        /// CreateBaseSound registers each load module with this factory's
        /// GetSceneUnderConstruction(), so a scene must be under construction whenever sounds are
        /// created.
        /// </summary>
        [Header("Factories")]
        public TBSceneFactory sceneFactory;

        /// <summary>
        /// The trimmed prefab serves animation and touch sounds and must carry
        /// AudioPlayForTimeModule and AudioAtlasModule. Both prefabs need AudioSourceController,
        /// AudioSlotObserverModule and AudioLoadModule.
        /// </summary>
        [Header("Prefabs")]
        public GameObject audioSourcePrefab;
        public GameObject audioSourceTrimmedPrefab;

        // Caching for Buttons
        Dictionary<string, AudioSourceController> audiosCache = new Dictionary<string, AudioSourceController>();

        #region TBSceneSoundFactory
        /// <summary>
        /// Empties the touch-sound cache, so keys from a previous build neither answer lookups nor
        /// trigger duplicate alerts.
        /// </summary>
        public void StartFactory()
        {
            this.audiosCache.Clear();
        }

        /// <summary>
        /// Takes a key in the form CreateTouchSounds builds. Returns the cached controller, or null
        /// when the key is absent.
        /// </summary>
        public AudioSourceController LookForAudioSource(string key)
        {
            if (this.audiosCache.ContainsKey(key))
            {
                return this.audiosCache[key];
            }
            return null;
        }
        
        /// <summary>
        /// Instantiates the prefab under parent, configures its modules, registers loading, and
        /// activates the object last, so its components start with their final values. Returns the
        /// controller.
        /// </summary>
        public AudioSourceController CreateBaseSound(SceneData.BaseSound baseSound, GameObject parent, string gObjName, string slot) {
            GameObject newAudioSource = null;
            // The runtime type picks the prefab: AnimationSound and TouchSound use the trimmed
            // one, and any other BaseSound uses the full one.
            bool isAnimationSound = baseSound is SceneData.AnimationSound;
            bool isTouchSound = baseSound is SceneData.TouchSound;

            if (!isAnimationSound && !isTouchSound) {
                newAudioSource = parent.AddChild(audioSourcePrefab, gObjName, false);
            } else {
                newAudioSource = parent.AddChild(audioSourceTrimmedPrefab, gObjName, false);
            }

            AudioSourceController asc = newAudioSource.GetComponent<AudioSourceController>();
            // Only the "Speaker" slot gets an AudioTimeSlot, wired to the same AudioSource the
            // controller uses.
            if (slot == "Speaker") {
                AudioTimeSlot ats = newAudioSource.AddComponent<AudioTimeSlot>();
                ats.source = asc.GetComponent<AudioSource>();
                asc.audioTimeSlot = ats;
            }

            // Both timed kinds play against "BookTime", and their atlas start and end times limit
            // playback to that part of the file. Only touch sounds take a loop flag.
            if (isAnimationSound) {
                AudioPlayForTimeModule playFort = newAudioSource.GetComponent<AudioPlayForTimeModule>();
                playFort.timeSlotName = "BookTime";

                AudioAtlasModule atlasModule = newAudioSource.GetComponent<AudioAtlasModule>();
                atlasModule.StartTime = ((SceneData.AnimationSound)baseSound).startTime;
                atlasModule.EndTime = ((SceneData.AnimationSound)baseSound).endTime;
            } else if (isTouchSound) {
                AudioPlayForTimeModule playFort = newAudioSource.GetComponent<AudioPlayForTimeModule>();
                playFort.timeSlotName = "BookTime";
                playFort.loop = ((SceneData.TouchSound)baseSound).loops;

                AudioAtlasModule atlasModule = newAudioSource.GetComponent<AudioAtlasModule>();
                atlasModule.StartTime = ((SceneData.TouchSound)baseSound).startTime;
                atlasModule.EndTime = ((SceneData.TouchSound)baseSound).endTime;
            }

            AudioSlotObserverModule slotModule = newAudioSource.GetComponent<AudioSlotObserverModule>();
            slotModule.audioSlotName = slot;

            asc.SetVolume(baseSound.volume);

            //Validation
            AudioLoadModule load = newAudioSource.GetComponent<AudioLoadModule>();
            // The path is PathToCymevex, then "sounds/", then the file name; fileName "tap.ogg"
            // becomes PathToCymevex + "sounds/tap.ogg".
            load.pathToFile = reader.PathToCymevex + "sounds/" + baseSound.fileName;
            load.fileName = baseSound.fileName;
            sceneFactory.GetSceneUnderConstruction().GetAudioTracker().AddLoadModule(load);

            newAudioSource.SetActive(true);

            return asc;
        }

        /// <summary>
        /// Every source here is named "TouchSound_" plus the object name and uses the "Background"
        /// slot. The key joins object name, file name and index, so "Door", "knock.ogg" and index 1
        /// give "Doorknock.ogg1". If a key exists, for example from a second node with the same
        /// name and sounds, the first entry stays cached and a validator alert is sent. The new
        /// source is still created but is not cached.
        /// </summary>
        public void CreateTouchSounds(SceneData.TouchSound[] touchSounds, GameObject touchGameObject)
        {
            for (int touchSoundIndex = 0; touchSoundIndex < touchSounds.Length; touchSoundIndex++) {
                var touchSound = touchSounds[touchSoundIndex];

                var newAudioSource = CreateBaseSound(touchSound, touchGameObject, "TouchSound_" + touchGameObject.name, "Background");

                var key = touchGameObject.name + touchSound.fileName + touchSoundIndex;
                if (!audiosCache.ContainsKey(key))
                {
                    audiosCache.Add(key, newAudioSource);
                }
                else
                {
                    Singleton<TBValidator>.Instance.SendAlert("Duplicate objects", "There already was a object with nodeName " + touchGameObject.name + " and soundFile " + touchSound.fileName);
                }
            }
        }
        #endregion
    }

    /// <summary>
    /// Lays out text blocks as atlas sprites and wraps text children in scroll panels; text size
    /// follows the FontScaling that TotalHeight chooses.
    /// </summary>
    public class TBSceneTextFactory : TBBase
    {
        public BookModel bookModel;
        /// <summary>
        /// Cached by StartFactory and false until StartFactory has run.
        /// </summary>
        bool isHD;

        [Header("Factories")]
        public TBSceneFactory sceneFactory;

        [Header("Prefabs")]
        public GameObject textBlock;
        public GameObject scrollTextRedirection;

        public bool useRelativeDepth = true;

        /// <summary>
        /// Holds the blocks of the latest CreateBlocks call and is cleared at the next one, so the
        /// returned array is the only lasting copy.
        /// </summary>
        List<TextBlock> blockWidgets = new List<TextBlock>();


        #region SceneTextFactory

        public void StartFactory()
        {
            this.blockWidgets.Clear();
            this.isHD = ReaderUtils.IsHD();
            Debug.Log("Is using HD " + this.isHD);
        }

        /// <summary>
        /// Returns null for null or empty data and then creates nothing. Otherwise each entry with
        /// an atlas becomes a placed, sized child block, and a 4x4 "Block_Last" marker is added at
        /// totalHeight. If the parent is shorter than the text, the parent grows and everything
        /// shifts. The marker is not part of the returned array, and data where no entry has an
        /// atlas returns an empty array plus the marker.
        /// </summary>
        public TextBlock[] CreateBlocks(SceneData.TextBlock[] textData, AtlasManager atlasManager, UIWidget parentWidget, GameObject parentGameObject, ref float totalHeight, bool is3DScene, FontScaling scaling, float additionalFactor = 1)
        {
            if (textData == null || textData.Length == 0)
            {
                return null;
            }

            blockWidgets.Clear();

            int depth = 0;
            Vector3 depthOffset = Vector3.zero;

            // Without a parent widget, depth is 0 and the offset is zero. With one, every sprite
            // takes the parent's depth and is offset from its localCorners[1].
            if (parentWidget)
            {
                depth = parentWidget.depth;
                depthOffset = parentWidget.localCorners[1];
            }

            float smallestY = 0;

            // textScale is 1, 1.5 or 2 for normal, bigger or biggest. It picks the position set
            // and enlarges the sprites below.
            float textScale = 1;

            if (scaling == FontScaling.bigger) textScale = 1.5f;
            else if (scaling == FontScaling.biggest) textScale = 2f;

            var tbNode = parentGameObject.GetComponent<TBNode>();

            for (int t = 0; t < textData.Length; t++)
            {
                var block = textData[t];
                // Entries without an atlas get no GameObject. Names keep the data index, so gaps
                // appear, such as Block_0 followed by Block_2.
                if (string.IsNullOrEmpty(block.atlas))
                {
                    continue;
                }

                GameObject textBlockGO = parentGameObject.AddChild(this.textBlock, "Block_" + t, false);
                // The whole vector, z included, is scaled by additionalFactor, and the scaled
                // offset is added to x and y only. Position (10,40,5) with offset (2,0) and factor
                // 2 gives (24,80,10).
                var localDepth = block.position10.ConvertToVector3();

                if (scaling == FontScaling.bigger)
                    localDepth = block.position15.ConvertToVector3();
                else if (scaling == FontScaling.biggest)
                    localDepth = block.position20.ConvertToVector3();

                localDepth *= additionalFactor;

                localDepth = new Vector3(localDepth.x + block.offset.x * additionalFactor, localDepth.y + block.offset.y * additionalFactor, localDepth.z);

                // TextBlock contains many widgets, each widget is a sprite of a character
                var tb = textBlockGO.GetComponent<TextBlock>();
                tb.textBlockMiddle = localDepth.z;

                tb.line = 0;
                if (blockWidgets.Count > 0)
                {
                    var previousBlock = blockWidgets[blockWidgets.Count - 1];
                    if (tb.textBlockMiddle > previousBlock.textBlockMiddle)
                    {
                        tb.line = previousBlock.line + 1;
                    }
                    else
                    {
                        tb.line = previousBlock.line;
                    }
                }

                // The starting width and height come from the atlas sprite named by frameName, so
                // that frame must exist in the atlas.
                var atlas = atlasManager.GetAtlas(block.atlas, " for Text", is3DScene);

                tb.sprite.atlas = atlas;
                tb.sprite.spriteName = block.frameName;
                tb.originalColor = block.color;
                tb.sprite.color = block.color;
                tb.sprite.fixedPanel = parentWidget ? parentWidget.fixedPanel : null;


                tb.sprite.depth = depth; //Assign equal depth to all sprites
                // The BottomLeft pivot makes localPosition the sprite's lower-left corner, which
                // the y calculation below relies on.
                tb.sprite.pivot = UIWidget.Pivot.BottomLeft;
                tb.sprite.width = tb.sprite.atlas.GetSprite(block.frameName).width;
                tb.sprite.height = tb.sprite.atlas.GetSprite(block.frameName).height;

                // When the parent has a TBNode, each sprite is registered in its
                // correspondingWidgets.
                if (tbNode)
                {
                    tbNode.correspondingWidgets.Add(tb.sprite);
                }

                // factor is 2 with double-size rendering on HD, 0.5 with neither, and 1 otherwise.
                // Size is atlas size ÷ (factor ÷ textScale) × additionalFactor, truncated. Width
                // 100 with factor 2, textScale 1.5 and additionalFactor 1 gives 100 ÷ 1.333 = 75.
                var factor = 1f;

                if (bookModel.doubleSizeTextRendering)
                {
                    if (this.isHD)
                        factor = 2;
                }
                else if (!this.isHD)
                    factor = 0.5f;
                tb.sprite.width = (int)((tb.sprite.width / (factor / textScale)) * additionalFactor);
                tb.sprite.height = (int)((tb.sprite.height / (factor / textScale)) * additionalFactor);

                // Refreshes the sprite after resizing, and the position below uses the scaled
                // height.
                tb.sprite.Update();
                // Data y grows downward and marks the block's top, so y is negated and the height
                // subtracted to place the bottom-left pivot. y 40 with height 20 gives local y -60
                // plus depthOffset.
                tb.sprite.transform.localPosition = new Vector3(localDepth.x, -localDepth.y + tb.sprite.height * -1, 0) + depthOffset;
                // The data rotation is negated around z.
                tb.sprite.transform.localRotation = Quaternion.Euler(0, 0, -block.rotation);

                // smallestY starts at 0, so only positions below zero lower it; it ends at the
                // lowest sprite bottom.
                if (smallestY > tb.sprite.transform.localPosition.y)
                {
                    smallestY = tb.sprite.transform.localPosition.y;
                }

                // Adding to widget list
                blockWidgets.Add(tb);
                textBlockGO.SetActive(true);
            }

            //Create last block for height reference
            if (totalHeight.IsApproximatlyEqual(0))
                totalHeight = -smallestY;

            // A nonzero totalHeight from the caller is kept; otherwise smallestY -60 gives 60. The
            // marker's bottom sits at -totalHeight - 4 plus depthOffset. Its line is the last
            // block's line, or 0 when no block was placed.
            GameObject lastTextBlockGO = parentGameObject.AddChild(this.textBlock, "Block_Last", false);
            Vector3 localColumnDepthLast = new Vector3(0, totalHeight, 0);
            var blockLast = lastTextBlockGO.GetComponent<TextBlock>();
            var spriteLast = blockLast.sprite;
            spriteLast.fixedPanel = parentWidget ? parentWidget.fixedPanel : null;
            spriteLast.depth = depth;
            spriteLast.pivot = UIWidget.Pivot.BottomLeft;
            blockLast.sprite.width = 4;
            blockLast.sprite.height = 4;
            blockLast.line = blockWidgets.Count > 0 ? blockWidgets[blockWidgets.Count-1].line : 0;
            spriteLast.Update();
            if (tbNode)
            {
                tbNode.correspondingWidgets.Add(spriteLast);
            }
            blockLast.sprite.transform.localPosition = new Vector3(localColumnDepthLast.x, -localColumnDepthLast.y + spriteLast.height * -1, 0) + depthOffset;

            lastTextBlockGO.SetActive(true);

            // In case the parent widget wasn't created by the sprite factory above, we rebuild the node with the height of it's containing text
            if (parentWidget && totalHeight > parentWidget.height)
            {
                // The parent grows to the truncated text height. offsetCorrection is the parent's
                // top-left y after resizing minus the offset captured before it. Every block and
                // the marker move by that amount to stay placed relative to the resized parent.
                parentWidget.height = (int)totalHeight;

                // Calculate offset from parent's top edge. Should be negative
                float offsetCorrection = (parentWidget.localCorners[1].y - depthOffset.y);

                // Move corresponding widgets down by calculated offset
                foreach (var widget in this.blockWidgets)
                {
                    widget.sprite.transform.SetLocalPositionY(widget.sprite.transform.localPosition.y + offsetCorrection);
                }

                // Move last blockwidget down by calculated offset
                blockLast.sprite.transform.SetLocalPositionY(blockLast.sprite.transform.localPosition.y + offsetCorrection);

            }

            return blockWidgets.ToArray();

        }

        /// <summary>
        /// Wraps childGameObject in a clipped scroll panel made from scrollTextRedirection. The
        /// clip region takes its size from childData.size and its placement from the anchor. The
        /// wrapper, scroll view and scrollbar data are collected in a ScrollableTextChunk and
        /// pushed to sceneFactory.AfterTransformTasks.
        /// </summary>
        public void MakeTextScrollable(SceneData.Child childData, GameObject childGameObject, GameObject hierarchyRepresentation,
            int width, int height, bool clipping)
        {
            UIScrollView sv;
            UIDragScrollView left;

            var scrollWrapperChunk = new ScrollableTextChunk();

            //Instantiate a redirection
            GameObject scrollRedirection = hierarchyRepresentation.AddChild(scrollTextRedirection, childData.name + "[ScrollableText]", true);

            //Use panel instead of new scrollviewgameobject

            UniformScalePanelWrapper wrapper = scrollRedirection.GetComponentInChildren<UniformScalePanelWrapper>(); //incase the prefab is nested inside another one


            // The wrapper's Panel is cast explicitly to TCSceneUIPanel, so any other panel type
            // throws.
            wrapper.Panel.gameObject.name = childData.name + "Panel";
            var wrapperClip = ((TCSceneUIPanel)wrapper.Panel);
            wrapperClip.supportCumulativeClipping = clipping;

            //Link it to the hierarchy
            childGameObject.transform.parent = wrapper.BottomTransform;


            //Fixes problem from new scrollfeedback class not finding correct panel when scrolling
            //old UI redirection was using some sort of const scale redirection which is not the case in Panel
            //every kid needs to be on the panel
            var textBlocks = childGameObject.GetComponentsInChildren<UIWidget>(true);
            // Includes inactive widgets; each one is pointed at the wrapper panel and told that
            // its parent changed.
            for (int i = 0; i < textBlocks.Length; i++)
            {
                textBlocks[i].fixedPanel = wrapperClip;
                textBlocks[i].ParentHasChanged();
            }

            //Zero transform
            childGameObject.transform.localPosition = Vector3.zero;
            // Reset after reparenting, so the child sits at the origin of wrapper.BottomTransform
            // at unit scale.
            childGameObject.transform.localScale = Vector3.one;


            //Adjust the scrollview to the anchor
            var x = (childData.size.x / 2 - childData.size.x * childData.anchor.x);
            // Centre of the clip region from the anchor. Size (200,100) with anchor (0,0) gives x
            // 100 and y -50, while anchor (0.5,0.5) gives (0,0). The same region is stored as
            // originalClippingRegion.
            var y = (childData.size.y / 2 - childData.size.y * childData.anchor.y) * -1;

            wrapperClip.baseClipRegion = new Vector4(x,
                                                y,
                                                childData.size.x, childData.size.y);
            wrapperClip.Update(); //Non-nested panels need an update() because they are deactivated afterwards

            // The panel depth is fixed at 3.
            wrapperClip.depth = 3;
            //shouldn't be recalculating clipping in panel,
            //should just create widgets with depth that's 3 more than panel, since always the case.
            //then it will always show

            wrapper.originalClippingRegion = new UnityEngine.Vector4(x,
                                                y,
                                                childData.size.x, childData.size.y);


            scrollWrapperChunk.wrapper = wrapper;

            //Setup scrollviewfunctionality
            sv = wrapper.scrollview;
            // The drag component on the child lets drags over the text move the scroll view.
            left = childGameObject.AddComponent<UIDragScrollView>();

            var wid = childGameObject.GetComponent<UIWidget>();
            // If the child has no UIWidget, sizing, the collider, scroll bounds and scrollbar
            // setup are all skipped, and the chunk carries only the wrapper.
            if (wid)
            {
                wid.width = width;
                wid.height = height;
                NGUITools.AddWidgetCollider(wid.gameObject);
                sv.SetScrollBound(wid);

                // scrollbarSize 0, 1 and 2 map to 8, 16 and 32; any other value keeps 8. The
                // scrollbar is the first UIScrollBar under hierarchyRepresentation, inactive ones
                // included. It spans the child's full height, with its background one depth below
                // the widget and its foreground at the widget's depth.
                int scrollWidth = 8;

                var scrollbar = hierarchyRepresentation.GetComponentInChildren<UIScrollBar>(true);
                if (scrollbar != null)
                {
                    switch (childData.scrollbarSize)
                    {
                        case 0:
                            scrollWidth = 8;
                            break;
                        case 1:
                            scrollWidth = 16;
                            break;
                        case 2:
                            scrollWidth = 32;
                            break;
                    }
                    scrollbar.backgroundWidget.width = scrollWidth;
                    scrollbar.backgroundWidget.height = childData.size.y;
                    scrollbar.backgroundWidget.depth = wid.depth - 1;
                    scrollbar.foregroundWidget.width = scrollWidth;
                    scrollbar.foregroundWidget.height = childData.size.y;
                    scrollbar.foregroundWidget.depth = wid.depth;
                    scrollbar.foregroundWidget.color = childData.scrollbarColor;
                }


                scrollWrapperChunk.hierarchyWidget = hierarchyRepresentation.GetComponent<UIWidget>();
                scrollWrapperChunk.scrollbar = scrollbar != null ? scrollbar.transform : null;
                scrollWrapperChunk.scrollbarSize = scrollWidth;

                //Activate the scrollbar so that it can init
                if (scrollbar != null)
                    scrollbar.gameObject.SetActive(true);


                // The scrollbar, possibly null, is assigned before ResetPosition, so the reset can
                // take it into account.
                sv.verticalScrollBar = scrollbar;
                sv.ResetPosition();
                scrollWrapperChunk.scrollview = sv;
            }
            // The chunk is pushed even when the child had no UIWidget.
            sceneFactory.AfterTransformTasks.Push(scrollWrapperChunk);
        }

        #endregion
        #region UnchangedFromLegacy
        /// <summary>
        /// The diagonal comes from ScreenInch, or from the simulated device's Diameter in the
        /// simulator when a state exists. Standalone or editor runs outside the simulator return 1.
        /// Below 9.7 inches with scaling allowed, the result is |-0.24193548·d + 3.346774|: 1.0 at
        /// 9.7, about 1.44 at 7.9, 1.97 at 5.7 and 2.38 at 4.
        /// </summary>
        private float FontScalingFactor(bool fontScaling)
        {
            var diagonal = ReaderUtils.ScreenInch();
            if (ReaderUtils.IsTCSimulator())
            {
                var state = MireVio.Instance.simulatorMachine.CurrentState;
                if (state)
                {
                    var deviceState = state.GetComponent<SimulatedDeviceState>();
                    diagonal = deviceState.Diameter;
                }
            }
            else if (ReaderUtils.IsStandaloneOrEditor())
            {
                //for debugging texts you can simulate a diameter for a device that has no defined pixel x and y
                return 1f;
            }

            if (fontScaling && diagonal < 9.7f)
            {
                // Smaller devices get their fonts scaled up a little bit.
                return Mathf.Abs((-0.24193548f * diagonal) + 3.346774f);
            }
            else
                return 1f;
        }

        /// <summary>
        /// A factor below 1.5 keeps normal and textHeight10. 1.5 or more gives bigger and
        /// textHeight15, and 2 or more overrides that with biggest and textHeight20. Those
        /// thresholds match diagonals below about 7.63 and 5.57 inches. CreateBlocks takes the same
        /// scaling value to pick positions and sprite sizes.
        /// </summary>
        public float TotalHeight(float textHeight10, float textHeight15, float textHeight20, bool fontScalingAllowed, out FontScaling scaling)
        {
            scaling = FontScaling.normal;
            //Use 10 by default
            float result = textHeight10;

            float scalingFactor = this.FontScalingFactor(fontScalingAllowed);
            if (scalingFactor >= 1.5f)
            {
                scaling = FontScaling.bigger;
                result = textHeight15;
            }

            if (scalingFactor >= 2f)
            {
                scaling = FontScaling.biggest;
                result = textHeight20;
            }


            return result;
        }
        #endregion
    }
}
