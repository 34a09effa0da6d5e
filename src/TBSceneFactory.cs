using System;
using System.Collections.Generic;
using UnityEngine;
using System.IO;

namespace WelreNia
{
    /// <summary>
    /// Turns one page's SceneData into a live TBScene. The work runs in two phases. CreateTBScene
    /// sets up the scene object and requests every atlas the page needs. AllAtlasLoaded then builds
    /// the hierarchy, logic, scripts and transitions. Per-scene state lives in fields, so only one
    /// scene can be under construction at a time.
    /// </summary>
    public class TBSceneFactory : TBBase
    {
        public MireVio reader;
        public HintFactory hintFactory;
        public UIRoot portraitRoot;

        #region Factories
        [Header("Factories")]
        public TBSceneLogicFactory logicFactory;
        public TBSceneTextFactory textFactory;
        public TBScenePhysicsFactory physicFactory;
        public TBSceneAnimationFactory animationFactory;
        public TBSceneSoundFactory soundFactory;
        public TBUIFactory uiFactory;
        public TCSceneScriptFactory scriptFactory;

        /// <summary>
        /// Set by CreateTBScene and read by every Create* method until AllAtlasLoaded finishes.
        /// </summary>
        TBScene tBScene;
        SceneData data;
        GameObject tBSceneGameObject;
        AtlasManager atlasManager;
        TCSceneUIPanel normalRootPanel;
        TCSceneUIPanel clippingRootPanel;
        string pathToCymevex = string.Empty;
        /// <summary>
        /// Running NGUI depth counter, reset to 0 per scene. Each widget takes the current value
        /// and then advances it by 2 in SetWidgetMembers, so children created later draw above
        /// earlier ones.
        /// </summary>
        int zDepth = 0;
        Action<TBScene> sceneDeleg;

        GameObject audiosRoot;
        public Vector2 sceneSize = Vector2.one;
        #endregion

        #region Transitions
        [Header("Transitions")]
        public StaticSceneLoader staticLoader;
        public PageFlipSetup pageSetup;
        public SceneFadeController fadeController;
        public SceneMoveController moveController;
        public SceneOverlapController overlapController;
        public SceneRevealController revealController;
        public SceneScaleUpController scaleUpController;
        public SceneScaleDownController scaleDownController;
        #endregion Transitions

        #region Models
        [Header("Models")]
        public ARModel arModel;
        public BookModel bookModel;
        public RateAppModel rateModel;
        public SimulatorViewModel viewModel;
        #endregion Models

        #region Prefabs
        [Header("Prefabs")]
        public GameObject tbScenePrefab;
        public GameObject atlasManagerPrefab;
        public GameObject rootPanel;
        public GameObject orthogonalRoot;
        public GameObject anchorPrefab;
        public GameObject spritePrefab;
        public GameObject backgroundPrefab;
        public GameObject nodePrefab;
        public GameObject moviePrefab;
        public GameObject bezierCurve;
        public GameObject textParent;
        public GameObject scrollTextParent;
        public GameObject textbladeConfig;
        public GameObject popupBehaviourPrefab;
        public GameObject scratchPanel;
        public GameObject transitionPrefab;
        public GameObject keepCenteredPrefab;
        public GameObject hintSceneCoordinatorPrefab;
        public GameObject clickVisualizarManagerPrefab;
        public GameObject regionNodePrefab;

        bool isHD;
        #endregion

        #region Other
        [Header("Other")]
        public DelayedDepthSorter sorter;
        public RegionCamera regionCamera;
        #endregion Other


        /// <summary>
        /// These construction queues are stacks, so queued chunks run in reverse order of pushing.
        /// AfterTransformTasks drains inside CreateChild once a node's transform is applied.
        /// BeforeOwnChildrenTasks drains before a node's children are built. AfterHierarchyChunks
        /// drains after the whole tree exists. AfterLogicChunks drains after hotspots and scripts
        /// are created.
        /// </summary>
        public Stack<BaseConstructionChunk> AfterTransformTasks = new Stack<BaseConstructionChunk>();
        public Stack<BaseConstructionChunk> AfterHierarchyChunks = new Stack<BaseConstructionChunk>();
        public Stack<BaseConstructionChunk> AfterLogicChunks = new Stack<BaseConstructionChunk>();
        public Stack<BaseConstructionChunk> BeforeOwnChildrenTasks = new Stack<BaseConstructionChunk>();
        /// <summary>
        /// LogicChunks and scriptChunks are only collected while children are built. Hotspots and
        /// scripts are created from them in AllAtlasLoaded, once every node they might reference
        /// exists.
        /// </summary>
        public List<BasicLogicChunk> LogicChunks = new List<BasicLogicChunk>();
        public List<BasicTigerScriptChunk> scriptChunks = new List<BasicTigerScriptChunk>();
        /// <summary>
        /// These nodes are deactivated only at the very end, after the panels are refreshed, so
        /// they still go through setup and sizing like active nodes.
        /// </summary>
        public List<TBNode> nodesNeededToBeDeactivated = new List<TBNode>();

        public TBScene GetSceneUnderConstruction()
        {
            return tBScene;
        }

        /// <summary>
        /// Phase one of construction. It creates the scene object, copies page-level flags and asks
        /// for all atlases. It returns before any child exists; children are built later in
        /// AllAtlasLoaded, which then calls deleg with the finished scene.
        /// </summary>
        public TBScene CreateTBScene(SceneData data, string uniqueSceneID, string sceneName, GameObject tBSceneParent, Action<TBScene> deleg)
        {
            // Per-scene state is reset here because the factory is reused for every page.
            isHD = ReaderUtils.IsHD();
            AfterTransformTasks.Clear();
            AfterHierarchyChunks.Clear();
            LogicChunks.Clear();
            scriptChunks.Clear();
            nodesNeededToBeDeactivated.Clear();
            this.normalRootPanel = null;
            this.clippingRootPanel = null;
            this.zDepth = 0;
            this.data = data;
            this.pathToCymevex = reader.PathToCymevex;
            sceneDeleg = deleg;

            tBSceneGameObject = tBSceneParent.AddChild(tbScenePrefab, sceneName);

            tBScene = tBSceneGameObject.GetComponent<TBScene>();
            tBScene.is3DScene = data.is3dScene;
            tBScene.allowReviewPopup = data.allowReviewPopup;
            tBScene.rateModel = rateModel;
            tBScene.viewModel = viewModel;
            tBScene.sceneName = sceneName;
            tBScene.size = this.sceneSize;
            // Holds the unscaled region until the atlas loads. A region node created later
            // overwrites it with its own position.
            tBScene.region = data.screenRegion;     //temp unscaled region, scaled after atlas is loaded
            this.regionCamera.SetupCamera(sceneSize, data.screenRegion);
            tBScene.pathToCymevex = pathToCymevex;
            tBScene.uniqueSceneID = uniqueSceneID;
            tBScene.isAR = arModel.IsARActive();
            tBScene.backgroundIsCover = data.backgroundIsCover;
            scriptFactory.pathToCymevex = pathToCymevex;

            if (data.navigation != null)
            {
                // A navigation button is shown only when its data entry is present; a missing
                // entry hides the button.
                tBScene.showPreviousButton = data.navigation.previousNavigationButton != null;
                tBScene.showNextButton = data.navigation.nextNavigationButton != null;
                tBScene.showMenuButton = data.navigation.menuNavigationButton != null;
            }

            // The click visualizer is added only when running in the simulator.
            if (ReaderUtils.IsTCSimulator())
            {
                GameObject clickVis = tBScene.gameObject.AddChild(clickVisualizarManagerPrefab, "ClickVisualizar", false);
                tBScene.clickVisualizar = clickVis.GetComponent<ClickAreaVisualizationManager>();
                clickVis.SetActive(true);
            }

            // A hint coordinator is added only when the book defines hints. Scenes without hints
            // get none.
            if (hintFactory.hintModel.hintsExists)
            {
                GameObject hintCoord = tBScene.gameObject.AddChild(hintSceneCoordinatorPrefab, "HintCoordinator", false);
                tBScene.hintCoordinator = hintCoord.GetComponent<HintSceneCoordinator>();
                hintCoord.SetActive(true);
                hintFactory.PrepareCoordinator(tBScene.hintCoordinator);
            }


            GameObject atlasMan = tBSceneGameObject.AddChild(atlasManagerPrefab, "Atlanten");
            atlasManager = atlasMan.GetComponent<AtlasManager>();
            //set this as first parameter to make it independent of where this is in the path
            atlasManager.pathToCymevex = this.pathToCymevex;
            atlasManager.atlasFolder = "images/";
            // Registers this factory with the atlas manager at most once. AllAtlasLoaded removes
            // it again, so a factory stays registered only while a scene is pending.
            if (!atlasManager.sceneFactories.Contains(this))
            {
                atlasManager.sceneFactories.Add(this);
            }

            //initially start the factory, so functions can be called in any order
            uiFactory.StartFactory(tBScene, atlasManager);



            // This must run after the atlas manager and the UI factory are set up, because it
            // requests atlases through both.
            PreLoadAtlas();

            return tBScene;
        }

        /// <summary>
        /// Requests every atlas the page references, including navigation UI and all nested
        /// children, before any node is created. Signals completion with AllAtlasCreated even when
        /// there are no children.
        /// </summary>
        void PreLoadAtlas()
        {
            //lets load the atlas first
            if (data.navigation != null)
            {
                uiFactory.PreLoadSceneUIAtlas(data.navigation);
            }


            if(data.children != null)
            {
                for (int i = 0; i < data.children.Count; i++)
                {
                    LoadAtlas(data.children[i]);
                }
            }

            atlasManager.AllAtlasCreated();
        }        

        /// <summary>
        /// Recursive walk matching the child hierarchy. A child's own atlas, its UI atlases and the
        /// atlases of its text blocks are all requested. An empty atlas name is skipped rather than
        /// requested.
        /// </summary>
        void LoadAtlas(SceneData.Child childData)
        {
            if (!string.IsNullOrEmpty(childData.atlas))
            {
                atlasManager.GetAtlas(childData.atlas, " for " + childData.name, tBScene.is3DScene);
            }
            
            uiFactory.PreLoadChildUIAtlas(childData);

            if (childData.blocks != null)
            {
                for(int i = 0, iMax = childData.blocks.Count; i < iMax; ++i)
                {
                    SceneData.TextBlock block = childData.blocks[i];
                    if (!string.IsNullOrEmpty(block.atlas))
                    {
                        atlasManager.GetAtlas(block.atlas, " for Text " + childData.name, tBScene.is3DScene);
                    }
                }
            }
            if (childData.children != null)
            {
                for (int i = 0; i < childData.children.Count; ++i)
                {
                    LoadAtlas(childData.children[i]);
                }
            }
        }
        
        /// <summary>
        /// Phase two of construction, reached once atlases are available. The order of steps
        /// matters. Shared roots and panels come first, then the backgrounds, then the child tree,
        /// then the after-hierarchy chunks, the scene logic, scripts, after-logic chunks, the panel
        /// refresh, deactivation, finishing and depth sorting. The delegate is called last.
        /// </summary>
        public void AllAtlasLoaded()
        {
            ReaderUtils.PrintTimeNeeded("Prepare Scene Construction");
            // Unregisters the factory so the atlas manager no longer treats it as waiting for
            // atlases.
            if (atlasManager.sceneFactories.Contains(this))
            {
                atlasManager.sceneFactories.Remove(this);
            }

            tBScene.AssignAtlasManager(atlasManager);

            uiFactory.AssignCustomUI();
            AssignTransition(data.navigation);

            // Physics is set up only for 2D scenes.
            if(!tBScene.is3DScene)
                this.physicFactory.SetupPhysic(tBScene.size);

            //Lets create some needed shared hierarchy parents and nodes
            GameObject rootObject = tBSceneGameObject.AddChild("Root");
            // Moves the root so that the scene's top-left corner sits at the parent origin. For a
            // 1024x768 scene the root goes to (-512, 384, 0). Child positions are then measured
            // from that corner.
            rootObject.transform.localPosition = new Vector3(tBScene.size.x / -2, tBScene.size.y / 2, 0);

            tBScene.root = rootObject;
            audiosRoot = rootObject.AddChild("Audios");
            GameObject logicRoot = rootObject.AddChild("Logic");

            soundFactory.StartFactory();
            animationFactory.StartFactory();


            logicFactory.StartFactory(logicRoot);
            textFactory.StartFactory();
            scriptFactory.StartFactory();

            //lets create a root node, so we can manipulate clipping
            GameObject normalPanel = tBScene.root.AddChild(rootPanel, "RootPanel");
            normalRootPanel = normalPanel.GetComponent<TCSceneUIPanel>();
            normalRootPanel.depth = 1;
            
            if(tBScene.isAR)
            {
                GameObject clippedPanel = normalPanel.AddChild(rootPanel, "RootClippedPanel");
                clippingRootPanel = clippedPanel.GetComponent<TCSceneUIPanel>();
                clippingRootPanel.clipping = UIDrawCall.Clipping.SoftClip;
                clippingRootPanel.clipSoftness = new Vector2(0, 0);
                // The clip rectangle is centred at (size.x/2, -size.y/2) because local coordinates
                // start at the top-left corner and grow downwards. For 1024x768 that gives a
                // centre of (512, -384) with size 1024x768, so the clip covers exactly the page.
                clippingRootPanel.baseClipRegion = new Vector4(tBScene.size.x /2f,  tBScene.size.y /-2f, tBScene.size.x, tBScene.size.y);
                clippingRootPanel.depth = 2;
            }

            // In the simulator the AR background is created before the normal background. Its
            // localOrder of -2 against -1 keeps it underneath.
            if (ReaderUtils.IsTCSimulator())
            {
                CreateARBackgroundDataAndChild();
            }

            CreateBackgroundDataAndChild();

            ReaderUtils.PrintTimeNeeded("Start creating scene objects");

            if (data.children != null)
            {
                // Page children go into the clipping panel whenever one exists, that is in AR
                // scenes.
                GameObject normalChildParent = normalRootPanel.gameObject;
                if (clippingRootPanel)
                {
                    normalChildParent = clippingRootPanel.gameObject;
                }
                for (int i = 0; i < data.children.Count; i++)
                {
                    CreateChild(data.children[i], normalChildParent);
                }
            }




            ReaderUtils.PrintTimeNeeded("Post child construction processes");
            // Runs the chunks queued while the children were built, now that the whole hierarchy
            // exists.
            while (AfterHierarchyChunks.Count > 0)
            {
                BaseConstructionChunk chunk = AfterHierarchyChunks.Pop();
                chunk.ProcessTask();
            }


            AudioSourceController ambientSoundSourceController = null;
            if (data.ambientSound != null)
            {
                ambientSoundSourceController = soundFactory.CreateBaseSound(data.ambientSound, audiosRoot, "AmbientSound", "Background");
                // The ambient sound loops. It is wired to the scene trigger further down, once the
                // trigger exists.
                ambientSoundSourceController.GetComponent<AudioSource>().loop = true;
            }


            tBScene.AllLoadProcessesCreated();
            
            ReaderUtils.PrintTimeNeeded("Creating logic");

            // The scene start and end trigger must exist before any scene-start animation or
            // ambient sound logic is attached to it.
            GameObject sceneTrigger = logicFactory.CreateSceneStartAndEndTrigger();
            
            //create animations to be played on scene start
            if (data.sceneAnimations != null)
            {
                for (int i = 0; i < data.sceneAnimations.Count; i++)
                {
                    // Animations are looked up by node name and animation name joined without a
                    // separator. Entries that match no animation are skipped silently.
                    TBAnimationController controller = animationFactory.LookForAnimation(data.sceneAnimations[i].nodeName + data.sceneAnimations[i].animName);
                    if (controller != null)
                    {
                        // Rewinds the animation to its start so the first frame shows before the
                        // scene starts.
                        controller.SetAnimationProgress(0, false);
                        controller.gameObject.GetComponentInParent<TBNode>().sceneStartAnimController = controller;
                        logicFactory.CreateSceneStartAnimationCommands(sceneTrigger, controller);
                    }
                }
            }

            //connect the ambient sound source controller with the scene trigger if need be
            if (ambientSoundSourceController != null)
            {
                logicFactory.CreateAmbientSoundLogic(sceneTrigger, data.ambientSound, ambientSoundSourceController);
            }

            // Hotspots are created only for chunks that have both an object and touch info.
            foreach (BasicLogicChunk chunk in LogicChunks)
            {
                if(chunk.childGameObject != null && chunk.touchInfo != null)
                    logicFactory.CreateHotspot(chunk, chunk.childGameObject);
            }

            foreach (BaseData.Variable variable in data.variables)
            {
                this.scriptFactory.CreateVariable(tBScene.GetComponent<TBNode>(), variable);
            }

            foreach (BasicTigerScriptChunk chunk in scriptChunks)
            {
                if (chunk.selfObject != null && chunk.scriptData != null)
                    this.scriptFactory.CreateTigerScript(chunk);
            }

            // Page-level scripts run on the scene object itself. Child scripts were queued on
            // their own objects.
            foreach (SceneData.Script script in data.scripts)
            {
                BasicTigerScriptChunk chunk = new BasicTigerScriptChunk();
                chunk.selfObject = tBScene.gameObject;
                chunk.scriptData = script;
                this.scriptFactory.CreateTigerScript(chunk);
            }

            while (AfterLogicChunks.Count > 0)
            {
                BaseConstructionChunk chunk = AfterLogicChunks.Pop();
                chunk.ProcessTask();
            }
            

            if (tBScene.gameObject.GetComponentsInChildren<PhysicAnchor>(true) != null && tBScene.is3DScene == false)
            {
                tBScene.PhysicConfig = physicFactory.CreateConfig(tBSceneGameObject, data);
            }

            ReaderUtils.PrintTimeNeeded("Finishing up scene construction");

            // The panels are refreshed before nodes are deactivated and before FinishedCreation,
            // so every widget has been laid out once.
            normalRootPanel.Refresh();
            if(clippingRootPanel)
            {
                clippingRootPanel.Refresh();
            }
            for(int i= 0; i < nodesNeededToBeDeactivated.Count; ++i)
            {
                nodesNeededToBeDeactivated[i].Deactivate();
            }
            tBScene.FinishedCreation();

            // Replaces the inspector reference with the sorter on the new scene, then sorts nodes
            // now that the hierarchy is final.
            sorter = tBScene.GetComponent<DelayedDepthSorter>();
            sorter.SortNodes();
            
            if (sceneDeleg != null)
            {
                sceneDeleg(tBScene);
            }
            
        }

        /// <summary>
        /// Creates a root under the scene that is kept separate from the page root. In portrait
        /// books it follows the scale of portraitRoot. Its first child gets the same top-left
        /// offset as the page root, so coordinates match between the two.
        /// </summary>
        private TCSceneUIPanel CreateOrthogonalRoot()
        {
            GameObject orthogonalRootObject = tBScene.gameObject.AddChild(orthogonalRoot, "OrthoRoot");
            if(!bookModel.IsBookLandscape())
            {
                ScaleFollower scaler = orthogonalRootObject.GetComponentInChildren<ScaleFollower>();
                scaler.FollowingThis = portraitRoot.transform;
                scaler.startFollowing = true;
            }

            Transform scaleDumbo = orthogonalRootObject.transform.GetChild(0);
            scaleDumbo.gameObject.transform.localPosition = new Vector3(tBScene.size.x / -2, tBScene.size.y / 2, 0);

            return orthogonalRootObject.GetComponentInChildren<TCSceneUIPanel>();
        }

        /// <summary>
        /// With navigation data present, both directions always get a transition object. A missing
        /// entry becomes type -1, which maps to None. With no navigation data, neither is created.
        /// </summary>
        void AssignTransition(SceneData.SceneUI uiData)
        {
            if (uiData != null)
            {
                if (uiData.previousTransition != null)
                {
                    tBScene.previousTransition = CreateTransitionVariable(uiData.previousTransition, "PreviousTransition");
                }
                else
                {
                    BaseData.Transition transitionData = new BaseData.Transition();
                    transitionData.type = -1;
                    tBScene.previousTransition = CreateTransitionVariable(transitionData, "PreviousTransition");
                }
                if (uiData.nextTransition != null)
                {
                    tBScene.nextTransition = CreateTransitionVariable(uiData.nextTransition, "NextTransition");
                }
                else
                {
                    BaseData.Transition transitionData = new BaseData.Transition();
                    transitionData.type = -1;
                    tBScene.nextTransition = CreateTransitionVariable(transitionData, "NextTransition");
                }
            }
        }

        /// <summary>
        /// Converts numeric transition data into a TransitionVariable placed under the scene. Type
        /// 0 is Move, 1 Fade, 2 PageFlip, 3 Overlap and 4 Reveal; any other value, including -1,
        /// means None. Direction 0 is Left, 1 Right, 2 Top and 3 Bottom; any other value falls back
        /// to Left. Null data is treated as type -1.
        /// </summary>
        public TransitionVariable CreateTransitionVariable(BaseData.Transition transitionData, string name)
        {
            GameObject transitionObject = tBScene.gameObject.AddChild(transitionPrefab, name);
            TransitionVariable transition = transitionObject.GetComponent<TransitionVariable>();
            if(transitionData == null)
            {
                transitionData = new BaseData.Transition();
                transitionData.type = -1;
            }
            switch (transitionData.type)
            {
                case 0:
                    transition.animMode = LoadPageAnimationMode.Move;
                    break;
                case 1:
                    transition.animMode = LoadPageAnimationMode.Fade;
                    break;
                case 2:
                    transition.animMode = LoadPageAnimationMode.PageFlip;
                    break;
                case 3:
                    transition.animMode = LoadPageAnimationMode.Overlap;
                    break;
                case 4:
                    transition.animMode = LoadPageAnimationMode.Reveal;
                    break;
                default:
                    transition.animMode = LoadPageAnimationMode.None;
                    break;
            }
            switch (transitionData.direction)
            {
                case 0:
                    transition.direction = AnimDirection.Left;
                    break;
                case 1:
                    transition.direction = AnimDirection.Right;
                    break;
                case 2:
                    transition.direction = AnimDirection.Top;
                    break;
                case 3:
                    transition.direction = AnimDirection.Bottom;
                    break;
                default:
                    transition.direction = AnimDirection.Left;
                    break;
            }
            transition.time = transitionData.time;
            transition.pageBackground = transitionData.pageBackground;
            transition.sound = transitionData.sound;
            transition.useRandomPitch = transitionData.useRandomPitch;
            // Every transition gets all the controllers, whatever its mode, so it can use
            // whichever one that mode needs.
            transition.staticLoader = this.staticLoader;
            transition.pageFlipSetup = this.pageSetup;
            transition.fadeController = this.fadeController;
            transition.moveController = this.moveController;
            transition.overlapController = this.overlapController;
            transition.revealController = this.revealController;
            transition.scaleUpController = this.scaleUpController;
            transition.scaleDownController = this.scaleDownController;
            return transition;
        }

        /// <summary>
        /// Builds the half-transparent AR camera background as a synthetic child. It is created
        /// only when the scene is AR; otherwise nothing happens.
        /// </summary>
        private void CreateARBackgroundDataAndChild()
        {
            //AR Transparent background
            if(tBScene.isAR)
            {
                SceneData.Child arBG = new SceneData.Child();
                arBG.name = "ARBackground";

                arBG.anchor = Vector2.zero;
                arBG.position = Vector3.zero;
                // z is -1, but CreateChild resets z to 0 in 2D scenes, so the offset only takes
                // effect in 3D.
                arBG.position.z = -1f;
                arBG.rotationQ = Quaternion.identity;
                arBG.scale = Vector3.one;
                // The size is truncated to whole units, so a 1024.7 scene width gives 1024.
                arBG.size = new IntVector2((int)sceneSize.x, (int)sceneSize.y);
                arBG.localOrder = -2;
                arBG.nodeType = "TBARBackground";
                arBG.frameName = arModel.currentARImage;
                arBG.color = Color.white;
                arBG.color.a = 0.5f;

                if(clippingRootPanel)
                {
                    CreateChild(arBG, clippingRootPanel.gameObject);
                }
                else
                {
                    CreateChild(arBG, normalRootPanel.gameObject);
                }
            }
        }

        /// <summary>
        /// Builds the page background as a synthetic child covering the full scene size. It has no
        /// image when backgroundImage is empty, and in AR it then becomes fully clear so the camera
        /// image shows through.
        /// </summary>
        private void CreateBackgroundDataAndChild()
        {
            SceneData.Child bgChild = new SceneData.Child();
            bgChild.name = "Background";

            bgChild.anchor = Vector2.zero;
            if (tBScene.is3DScene)
            {
                // In 3D the background is pushed to z -1. In 2D the position stays at zero.
                bgChild.position = new Vector3(0, 0, -1f);
            }
            else
            {
                bgChild.position = Vector3.zero;
            }
            bgChild.rotationQ = Quaternion.identity;
            bgChild.scale = Vector3.one;
            bgChild.size = new IntVector2((int)sceneSize.x, (int)sceneSize.y);
            bgChild.localOrder = -1;
            bgChild.nodeType = "TBBackground";
            bgChild.color = data.backgroundColor;
            
            if (!string.IsNullOrEmpty(data.backgroundImage))
            {
                bgChild.frameName = data.backgroundImage;
            }
            else
            {
                bgChild.frameName = string.Empty;
                if(tBScene.isAR)
                {
                    bgChild.color = Color.clear;
                }
            }

            if (clippingRootPanel)
            {
                CreateChild(bgChild, clippingRootPanel.gameObject);
            }
            else
            {
                CreateChild(bgChild, normalRootPanel.gameObject);
            }
        }

        /// <summary>
        /// Builds one child and then its subtree, depth-first. Each node is positioned and sized,
        /// and its queued chunks are run, before its own children are built.
        /// </summary>
        void CreateChild(SceneData.Child childData, GameObject childParent)
        {
            GameObject responseObject = null;
            GameObject parentObject = childParent;

            // 2D scenes ignore depth from the data, so every z is flattened to 0.
            if (!tBScene.is3DScene)
                childData.position.z = 0;

            bool hasAnchor = false;

            // Sprites take their size from the atlas frame rather than from the scene data. The
            // atlas must be loadable here.
            GetSizeFromAtlas(ref childData);

            // Any AR rotation mode other than 0 wraps the child in a popup parent. That parent
            // carries the position, and the child sits at the parent's origin.
            if (childData.arRotationMode != 0)
            {
                hasAnchor = true;
                parentObject = AddingPopupbehaviour(childData, parentObject);
            }

            switch (childData.nodeType)
            {
                case "LHSprite":
                    // A sprite with any scratch animation is built as a scratch area instead of a
                    // plain sprite.
                    if (ContainsScratchable(childData.animations))
                    {
                        responseObject = CreateScratch(childData, parentObject);
                    }
                    else
                    {
                        responseObject = this.CreateSprite(childData, parentObject);
                    }
                    break;
                case "TBBackground":
                    responseObject = this.CreateBackground(childData, parentObject);
                    break;
                case "TBARBackground":
                    responseObject = this.CreateARBackground(childData, parentObject);
                    break;
                case "LHNode":
                    responseObject = CreateNode(childData, parentObject);
                    break;
                case "LHMovie":
                    responseObject = this.CreateMovie(childData, parentObject);
                    break;
                case "LHBitmapFontText":
                    responseObject = this.CreateText(childData, parentObject);
                    break;
                case "LHBitmapFontTextBlade":
                    responseObject = this.CreateTextblade(childData, parentObject);
                    break;
                case "LHBezier":
                    responseObject = this.CreateBezier(childData, parentObject);
                    break;
                case "LHImportantRegionNode":
                    responseObject = this.CreateRegion(childData, parentObject);
                    break;
                default:
                    // An unknown node type is reported and built as a plain node, so the rest of
                    // the page still loads.
                    Singleton<TBValidator>.Instance.SendAlert("Creating unknown object", "There is an unknown object in the scene. Reader will try to load it as an Node. " + childData);
                    responseObject = this.CreateNode(childData, parentObject);
                    break;
            }

            // The widget collider is added only when the book supports isTouchable and the child
            // is marked touchable.
            if (MireVio.Instance.DoesBookSupportIsTouchable() && childData.isTouchable)
            {
                NGUITools.AddWidgetCollider(responseObject);
            }
            if (childData.touchInfo != null && MireVio.Instance.DoesBookSupportIsTouchable() ? childData.isTouchable : true)
            {
                BasicLogicChunk chunk = new BasicLogicChunk();
                chunk.childGameObject = responseObject;
                chunk.touchInfo = childData.touchInfo;
                chunk.showHint = childData.showHint;
                chunk.showHintAtAnchor = childData.showHintAtAnchor;
                LogicChunks.Add(chunk);
            }

            // Scripts are only queued here. They are created after all nodes exist.
            foreach (SceneData.Script script in childData.scripts)
            {
                BasicTigerScriptChunk chunk = new BasicTigerScriptChunk();
                chunk.selfObject = responseObject;
                chunk.scriptData = script;
                this.scriptChunks.Add(chunk);
            }


            TBNode node = responseObject.GetComponent<TBNode>();
            if (node)
            {
                node.EnsureInitialized();
                // An anchored child sits at its popup parent's origin. A region node keeps its raw
                // data position. All other nodes convert the data position into Unity space.
                if(!hasAnchor)
                {
                    if (node.regionNode != null)
                    {
                        node.originalLocalPosition = childData.position;
                    }
                    else
                    {
                        node.originalLocalPosition = ReaderUtils.ConvertPositionValueToUnity(childData.position);
                    }
                }
                else
                {
                    node.originalLocalPosition = Vector3.zero;
                }
                node.originalLocalRotation = ReaderUtils.ConvertQuaternionToUnity(childData.rotationQ);
                // The scale is passed through NearZeroCheck before use. In 2D the z scale is
                // forced to 1.
                node.originalLocalScale = ReaderUtils.NearZeroCheck(childData.scale);
                if (!tBScene.is3DScene)
                    node.originalLocalScale.z = 1;
                node.ResetTransform();

                foreach (BaseData.Variable variable in childData.variables)
                {
                    this.scriptFactory.CreateVariable(node, variable);
                }

                // Runs the chunks that need this node's final transform, such as the one queued by
                // CreateScratch.
                while (AfterTransformTasks.Count > 0)
                {
                    BaseConstructionChunk chunk = AfterTransformTasks.Pop();
                    chunk.ProcessTask();
                }

                UIWidget widget = node.GetComponent<UIWidget>();

                if (widget != null)
                {
                    // Children of a widget node are parented under a centering object rather than
                    // the node itself. An existing one from the prefab is reused, and otherwise
                    // one is added.
                    KeepCenteredInParent existCenter = responseObject.GetComponentInChildren<KeepCenteredInParent>();
                    if (existCenter)
                    {
                        node.center = existCenter;
                        responseObject = existCenter.gameObject;
                    }
                    else
                    {
                        GameObject centerWidget = responseObject.AddChild(this.keepCenteredPrefab, "PivotCenter");
                        node.center = centerWidget.GetComponent<KeepCenteredInParent>();
                        node.center.parentWidget = widget;
                        responseObject = centerWidget;
                    }
                }
            }

            // Runs just before the subtree is built, for example to connect the scratch root to
            // the centering object created above.
            while (BeforeOwnChildrenTasks.Count > 0)
            {
                BaseConstructionChunk chunk = BeforeOwnChildrenTasks.Pop();
                chunk.ProcessTask();
            }

            if (childData.children != null)
            {
                for (int i = 0; i < childData.children.Count; i++)
                {
                    CreateChild(childData.children[i], responseObject);
                }
            }
        }

        private bool ContainsScratchable(List<SceneData.Animation> animData)
        {
            foreach (SceneData.Animation anim in animData)
            {
                if (anim.scratchInfo != null)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Takes a sprite's size from its atlas frame. Non-HD atlases are scaled by 2, so a 100x50
        /// frame becomes 200x100 scene units. HD atlases keep the frame size. Other node types keep
        /// their data size.
        /// </summary>
        void GetSizeFromAtlas(ref SceneData.Child childData)
        {
            if (childData.nodeType == "LHSprite")
            {
                var atlas = atlasManager.GetAtlas(childData.atlas, " for Sprite " + childData.name, tBScene.is3DScene);
                int unitToPixel = 1;
                if(!isHD)
                {
                    unitToPixel = 2;
                }
                childData.size.x = atlas.GetSprite(childData.frameName).width * unitToPixel;
                childData.size.y = atlas.GetSprite(childData.frameName).height * unitToPixel;
            }
        }

        /// <summary>
        /// Creates the AR popup wrapper that holds the child's position, anchor and depth, and
        /// rotates it towards the AR camera. It is returned as the new parent.
        /// </summary>
        GameObject AddingPopupbehaviour(SceneData.Child childData, GameObject parentObject)
        {
            parentObject = parentObject.AddChild(this.popupBehaviourPrefab, childData.name + "[PopupBehaviour]", false);
            UIWidget widget = parentObject.GetComponent<UIWidget>();
            if (childData.arClip)
            {
                widget.fixedPanel = clippingRootPanel;
            }
            else
            {
                widget.fixedPanel = normalRootPanel;
            }
            parentObject.SetActive(true);
            TBNode node = parentObject.GetComponent<TBNode>();
            node.originalSize = childData.size;
            node.ResetSize();

            widget.pivot = UIWidget.Pivot.Custom;
            // NGUI measures the pivot from the bottom while the data measures it from the top, so
            // y is flipped. An anchor of (0.3, 0.25) becomes a pivot of (0.3, 0.75).
            widget.customPivotOffset = new Vector2(childData.anchor.x, childData.anchor.y * -1f + 1f);
            // The wrapper takes the current depth without advancing it, so the child created next
            // gets the same depth.
            widget.depth = zDepth;
            widget.Update();
            node.zOrder = childData.localOrder;
            node.depth = zDepth;

            node.originalLocalPosition = ReaderUtils.ConvertPositionValueToUnity(childData.position);
            node.originalLocalScale = Vector3.one;
            node.ResetTransform();

            PopupBookBehaviour arBehaviour = parentObject.GetComponent<PopupBookBehaviour>();
            arBehaviour.clampRotation = childData.arRotationClamp;

            // Modes outside 1 to 4 leave the prefab's default mode in place.
            switch (childData.arRotationMode)
            {
                case 1:
                    arBehaviour.mode = PopupBookBehaviour.PopupMode.AroundAllAxis;
                    break;
                case 2:
                    arBehaviour.mode = PopupBookBehaviour.PopupMode.AroundXAxis;
                    break;
                case 3:
                    arBehaviour.mode = PopupBookBehaviour.PopupMode.AroundYAxis;
                    break;
                case 4:
                    arBehaviour.mode = PopupBookBehaviour.PopupMode.AroundZAxis;
                    break;
            }

            arBehaviour.rotationLimit = new Vector2(childData.arRotationMin, childData.arRotationMax);

            // The popup turns towards the AR camera only when one is present.
            if (reader.ARCamera != null)
            {
                arBehaviour.lookAt = reader.ARCamera.transform;
            }
            return parentObject;
        }

        GameObject CreateSprite(SceneData.Child childData, GameObject parent)
        {
            var spriteObject = parent.AddChild(this.spritePrefab, childData.name, false);
            UIAtlas atlas = atlasManager.GetAtlas(childData.atlas, " for Sprite " + childData.name, tBScene.is3DScene);
            TBNode spriteNode = spriteObject.GetComponent<TBNode>();
            if (childData.arClip)
            {
                spriteNode.sprite.fixedPanel = clippingRootPanel;
            }
            else
            {
                spriteNode.sprite.fixedPanel = normalRootPanel;
            }
            spriteNode.originalAtlas = atlas;
            spriteNode.originalSpriteName = childData.frameName;
            spriteNode.ResetSprite();

            // The sprite is registered under its data name, so names must be unique within a scene
            // for lookups by name.
            AddTags(spriteNode, childData.tags.ToArray());
            spriteNode.uuid = childData.name;
            tBScene.AddNode(childData.name, spriteNode);

            SetWidgetMembers(spriteNode.sprite, childData, spriteObject);
            AddAnimationsAndTouchSound(childData, spriteObject);

            spriteObject.SetActive(true);
            return spriteObject;
        }

        /// <summary>
        /// Builds a scratch area. The outer node carries the tags, logic and animations. Its sprite
        /// sits inside its own scratch panel at depth 3, under the wrapper's bottom transform. The
        /// wrapper and centering chunks are queued so they run after the node's transform is set
        /// and before its children are built.
        /// </summary>
        GameObject CreateScratch(SceneData.Child childData, GameObject parent)
        {
            var scratchObject = parent.AddChild(this.nodePrefab, childData.name, false);
            UIWidget scratchNodesWidget = scratchObject.GetComponent<UIWidget>();

            if (childData.arClip)
            {
                scratchNodesWidget.fixedPanel = clippingRootPanel;
            }
            else
            {
                scratchNodesWidget.fixedPanel = normalRootPanel;
            }

            SetWidgetMembers(scratchNodesWidget, childData, scratchObject);
            TBNode scratchNode = scratchObject.GetComponent<TBNode>();
            AddTags(scratchNode, childData.tags.ToArray());
            scratchNode.uuid = childData.name;
            tBScene.AddNode(childData.name, scratchNode);

            GameObject scratchableRootObject = scratchObject.AddChild(this.scratchPanel, childData.name + "[Scratchable]", true);
            UniformScalePanelWrapper scaleWrapper = scratchableRootObject.GetComponentInChildren<UniformScalePanelWrapper>(true);
            scaleWrapper.Panel.gameObject.name = childData.name + "Panel";
            TCSceneUIPanel scratchPanel = (TCSceneUIPanel)scaleWrapper.Panel;
            scratchPanel.depth = 3;
            // Cumulative clipping is used only when the child clips to the AR panel, so the
            // scratch panel stays inside the page clip.
            scratchPanel.supportCumulativeClipping = childData.arClip;

            ScratchableWrapperChunk chunk = new ScratchableWrapperChunk();
            ConnectToCenteredChunk centerChunk = new ConnectToCenteredChunk();
            chunk.wrapper = scaleWrapper;
            centerChunk.centerObject = scratchableRootObject;

            GameObject scratchObjectChild = scaleWrapper.gameObject.AddChild(this.spritePrefab, childData.name, false);
            scratchObjectChild.transform.parent = scaleWrapper.BottomTransform;

            scratchObjectChild.transform.localPosition = Vector3.zero;

            UIAtlas atlas = atlasManager.GetAtlas(childData.atlas, " for Sprite " + childData.name, tBScene.is3DScene);
            TBNode spriteNode = scratchObjectChild.GetComponent<TBNode>();

            spriteNode.sprite.fixedPanel = scratchPanel;

            spriteNode.originalAtlas = atlas;
            spriteNode.originalSpriteName = childData.frameName;
            spriteNode.ResetSprite();
            // The inner sprite's widget is handed to the outer node, so color and size changes on
            // the scratch node reach the visible sprite.
            spriteNode.correspondingWidgets.Clear();

            scratchNode.correspondingWidgets.Add(spriteNode.sprite);

            SetWidgetMembers(spriteNode.sprite, childData, scratchObjectChild);

            AfterTransformTasks.Push(chunk);
            BeforeOwnChildrenTasks.Push(centerChunk);

            AddAnimationsAndTouchSound(childData, scratchObject);

            ScratchHelper helper = scratchObject.GetComponent<ScratchHelper>();
            helper.scratchSprite = scratchObjectChild.GetComponent<UISprite>();
            helper.scaleWrapper = scaleWrapper;
            helper.scratchPanel = scratchPanel;

            scratchObject.SetActive(true);
            scratchObjectChild.SetActive(true);

            return scratchObject;
        }

        /// <summary>
        /// The background is a texture with no image yet; tBScene loads it by name later. The solid
        /// color lives on a child sprite, and the texture itself stays white so it does not tint
        /// the image.
        /// </summary>
        GameObject CreateBackground(SceneData.Child childData, GameObject parent)
        {
            var backgroundObject = parent.AddChild(this.backgroundPrefab, "Background", false);
            UITexture texture = backgroundObject.GetComponent<UITexture>();

            if (childData.arClip)
            {
                texture.fixedPanel = clippingRootPanel;
            }
            else
            {
                texture.fixedPanel = normalRootPanel;
            }

            texture.mainTexture = null;

            if (tBScene.is3DScene)
            {
                // 3D scenes use the sort-aware shader variant.
                texture.shader = Shader.Find("Unlit/Transparent Colored TCUnitySort");
            }
            else
            {
                texture.shader = Shader.Find("Unlit/Transparent Colored");
            }


            SetWidgetMembers(texture, childData, backgroundObject);
            tBScene.backgroundTexture = texture;
            tBScene.backgroundImage = childData.frameName;
            UISprite backgroundColor = backgroundObject.GetComponentInChildren<UISprite>(true);
            texture.color = Color.white;
            backgroundColor.color = childData.color;

            // The color sprite must use the same panel as the texture, or it would render under a
            // different clip.
            backgroundColor.fixedPanel = texture.fixedPanel;

            backgroundObject.SetActive(true);
            return backgroundObject;
        }

        GameObject CreateARBackground(SceneData.Child childData, GameObject parent)
        {
            var backgroundObject = parent.AddChild(this.backgroundPrefab, "ARBackground", false);
            UITexture texture = backgroundObject.GetComponent<UITexture>();
            
            
            if (childData.arClip)
            {
                texture.fixedPanel = clippingRootPanel;
            }
            else
            {
                texture.fixedPanel = normalRootPanel;
            }

            texture.mainTexture = null;

            if (tBScene.is3DScene)
            {
                texture.shader = Shader.Find("Unlit/Transparent Colored TCUnitySort");
            }
            else
            {
                texture.shader = Shader.Find("Unlit/Transparent Colored");
            }

            SetWidgetMembers(texture, childData, backgroundObject);
            tBScene.arBackgroundTexture = texture; //This will have to be reworked for 3d
            // A .jpg under the ar folder takes precedence. Otherwise a .png of the same name is
            // assumed, without checking that it exists.
            if (File.Exists(pathToCymevex + "ar/" + childData.frameName + ".jpg"))
            {
                tBScene.arBackgroundImage = childData.frameName + ".jpg";
            }
            else
            {
                tBScene.arBackgroundImage = childData.frameName + ".png";
            }
            backgroundObject.SetActive(true);
            return backgroundObject;
        }

        /// <summary>
        /// Builds a movie on a texture. Every animation of a movie is forced to control the movie.
        /// When the list is empty, one bare movie-control animation is added and an alert is
        /// raised.
        /// </summary>
        GameObject CreateMovie(SceneData.Child childData, GameObject parent)
        {
            var movieObject = parent.AddChild(this.moviePrefab, childData.name, false);

            MovieLoader loaderMovie = movieObject.GetComponent<MovieLoader>();
            loaderMovie.path = reader.PathToCymevex + "movies/" + childData.movieName;
            tBScene.GetMovieTracker().AddMovieLoader(loaderMovie);
            
            UITexture texture = movieObject.GetComponent<UITexture>();

            if (childData.arClip)
            {
                texture.fixedPanel = clippingRootPanel;
            }
            else
            {
                texture.fixedPanel = normalRootPanel;
            }

            texture.mainTexture = null;

            if (tBScene.is3DScene)
            {
                texture.shader = Shader.Find("Unlit/Transparent Colored TCUnitySort");
            }
            else
            {
                texture.shader = Shader.Find("Unlit/Transparent Colored");
            }

            SetWidgetMembers(texture, childData, movieObject);
            TBNode node = movieObject.GetComponent<TBNode>();
            AddTags(node, childData.tags.ToArray());
            node.uuid = childData.name;
            tBScene.AddNode(childData.name, node);
            
            if(childData.animations != null)
            {
                foreach (var animData in childData.animations)
                {
                    animData.controlMovie = true;
                }
            }

            bool containsMovieAnimation = false;
            // After the loop above, this only finds no movie animation when the list is empty.
            foreach (SceneData.Animation animData in childData.animations)
            {
                if(animData.controlMovie)
                {
                    containsMovieAnimation = true;
                    break;
                }
            }
            if(!containsMovieAnimation)
            {
                Singleton<TBValidator>.Instance.SendAlert("Movie found", "There was a movie in your scene without a movie animation. " +
                    "Consider replacing it with an image or adding an animation.");
                SceneData.Animation animClone = new SceneData.Animation();
                animClone.controlMovie = true;
                childData.animations.Add(animClone);
            }
            AddAnimationsAndTouchSound(childData, movieObject);

            // The loader keeps only the last movie animation found, and every found animation
            // draws into the same texture.
            var speechAnims = movieObject.GetComponentsInChildren<TBMovieAnimation>(true);
            foreach (var speechAnim in speechAnims)
            {
                loaderMovie.movieAnimation = speechAnim;
                speechAnim.uiTexture = texture;
            }
            
            movieObject.SetActive(true);
            return movieObject;
        }

        GameObject CreateNode(SceneData.Child childData, GameObject parent)
        {
            var nodeObject = parent.AddChild(this.nodePrefab, childData.name, false);
            
            UIWidget widget = nodeObject.GetComponent<UIWidget>();

            if (childData.arClip)
            {
                widget.fixedPanel = clippingRootPanel;
            }
            else
            {
                widget.fixedPanel = normalRootPanel;
            }

            SetWidgetMembers(widget, childData, nodeObject);
            AddAnimationsAndTouchSound(childData, nodeObject);
            TBNode node = nodeObject.GetComponent<TBNode>();
            AddTags(node, childData.tags.ToArray());
            node.uuid = childData.name;
            tBScene.AddNode(childData.name, node);
            nodeObject.SetActive(true);
            return nodeObject;
        }

        /// <summary>
        /// Builds a Bezier curve. Point coordinates are shifted from the widget's centre to its
        /// pivot, and y is flipped to Unity's upward axis. z is flipped in 3D and zeroed in 2D.
        /// </summary>
        GameObject CreateBezier(SceneData.Child childData, GameObject parent)
        {
            var curveObject = parent.AddChild(this.bezierCurve, childData.name, false);

            BezierCurve curve = curveObject.GetComponent<BezierCurve>();
            curve.Closed = childData.closed;
            curve.BezierName = childData.name;

            UIWidget widget = curveObject.GetComponent<UIWidget>();

            if (childData.arClip)
            {
                widget.fixedPanel = clippingRootPanel;
            }
            else
            {
                widget.fixedPanel = normalRootPanel;
            }

            SetWidgetMembers(widget, childData, curveObject);
            AddAnimationsAndTouchSound(childData, curveObject);
            TBNode node = curveObject.GetComponent<TBNode>();
            AddTags(node, childData.tags.ToArray());
            node.uuid = childData.name;
            tBScene.AddNode(childData.name, node);

            Vector2 pivotConversion = Vector2.zero;
            // With a pivot offset of (0, 1) on a 100x50 widget, the conversion is (-50, 25). A
            // point at (10, 20) in the data becomes (60, -45).
            pivotConversion.x = (widget.customPivotOffset.x - 0.5f) * widget.width;
            pivotConversion.y = (widget.customPivotOffset.y - 0.5f) * widget.height;

            for (int i = 0; i < childData.points.Count; i++)
            {
                SceneData.BezierPoints point = childData.points[i];

                Vector3 main = new Vector3(point.main.x - pivotConversion.x, -point.main.y - pivotConversion.y, this.tBScene.is3DScene ? -point.main.z : 0);
                bool twoHandles = false;
                Vector3 handleA = Vector3.zero;
                bool hasHB = false;
                Vector3 handleB = Vector3.zero;

                // A control point whose x is positive infinity marks a missing handle. That handle
                // is then passed as zero with its flag unset.
                if (point.ctrlA.x < float.PositiveInfinity)
                {
                    twoHandles = true;
                    handleA = new Vector3(point.ctrlA.x - pivotConversion.x, -point.ctrlA.y - pivotConversion.y, this.tBScene.is3DScene ? -point.ctrlA.z : 0);
                }
                if(point.ctrlB.x < float.PositiveInfinity)
                {
                    hasHB = true;
                    handleB = new Vector3(point.ctrlB.x - pivotConversion.x, -point.ctrlB.y - pivotConversion.y, this.tBScene.is3DScene ? -point.ctrlB.z : 0);
                }

                curve.AddBezierPoint(main, twoHandles, handleA, hasHB, handleB, point.angle);
            }

            curveObject.SetActive(true);
            return curveObject;
        }

        /// <summary>
        /// Builds text blocks in a fixed-size text widget. When the computed text height is greater
        /// than the box height, the widget is rebuilt as a scrolling text. The plain object is then
        /// renamed with _Scroll and handed to MakeTextScrollable, and the scroll node takes over
        /// the widgets.
        /// </summary>
        GameObject CreateText(SceneData.Child childData, GameObject parent)
        {
            var textObject = parent.AddChild(this.textParent, childData.name, false);
            UIWidget textWidget = textObject.GetComponent<UIWidget>();
            

            if (childData.arClip)
            {
                textWidget.fixedPanel = clippingRootPanel;
            }
            else
            {
                textWidget.fixedPanel = normalRootPanel;
            }

            SetWidgetMembers(textWidget, childData, textObject);

            TBNode node = textObject.GetComponent<TBNode>();
            textObject.SetActive(true);

            FontScaling fontScaling = FontScaling.normal;
            float calculatedTotalHeight = textFactory.TotalHeight(childData.textHeight10, childData.textHeight15, childData.textHeight20, childData.fontScaling, out fontScaling);
            TextBlock[] blocks = textFactory.CreateBlocks(childData.blocks.ToArray(), atlasManager, textWidget, textObject, ref calculatedTotalHeight, tBScene.is3DScene, fontScaling);


            //Actually check the calculated height
            if (calculatedTotalHeight > childData.size.y + 1)
            {
                GameObject plainTextObject = textObject;
                textObject.name = textObject.name + "_Scroll";
                textObject = parent.AddChild(this.scrollTextParent, childData.name, false);
                textWidget = textObject.GetComponent<UIWidget>();
                TBNode scrollTextNode = textObject.GetComponent<TBNode>();
                // The scroll node's own widget is added only once. The plain node's widgets are
                // then moved across, so only the scroll node drives them.
                if (!scrollTextNode.correspondingWidgets.Contains(textWidget))
                {
                    scrollTextNode.correspondingWidgets.Add(textWidget);
                }
                scrollTextNode.correspondingWidgets.AddRange(node.correspondingWidgets);
                node.correspondingWidgets.Clear();
                if (childData.arClip)
                {
                    textWidget.fixedPanel = clippingRootPanel;
                }
                else
                {
                    textWidget.fixedPanel = normalRootPanel;
                }

                UIWidget[] scrollWidgets = textObject.GetComponentsInChildren<UIWidget>(true);
                scrollTextNode.correspondingWidgets.AddRange(scrollWidgets);
                foreach (UIWidget widget in scrollWidgets)
                {
                    if (childData.arClip)
                    {
                        widget.fixedPanel = clippingRootPanel;
                    }
                    else
                    {
                        widget.fixedPanel = normalRootPanel;
                    }
                }

                textObject.SetActive(true);
                SetWidgetMembers(textWidget, childData, textObject);

                textFactory.MakeTextScrollable(childData, plainTextObject, textObject, childData.size.x, (int)calculatedTotalHeight, childData.arClip);
                node = scrollTextNode;
            }

            // Tags, the name, animations and speech blocks go to whichever node ends up visible,
            // plain or scrolling.
            AddTags(node, childData.tags.ToArray());
            node.uuid = childData.name;
            tBScene.AddNode(childData.name, node);
            AddAnimationsAndTouchSound(childData, textObject);

            var speechAnims = textObject.GetComponentsInChildren<TBSpeechAnimation>();
            foreach (var speechAnim in speechAnims)
            {
                speechAnim.blocks = blocks;
                speechAnim.Rebuild();
            }
            return textObject;
        }

        /// <summary>
        /// Adds all animations to the object and then links them as siblings. Touch sounds are
        /// created only when the touch info lists sounds.
        /// </summary>
        void AddAnimationsAndTouchSound(SceneData.Child childData, GameObject childGameObject)
        {
            if (childData.animations != null)
            {
                foreach (SceneData.Animation animData in childData.animations)
                {
                    animationFactory.AddAnimation(childGameObject, animData, childData.showHint, childData.showHintAtAnchor);
                }
                animationFactory.ConnectSiblingsAnimations(childGameObject);
            }

            if (childData.touchInfo != null && childData.touchInfo.sounds != null)
            {
                soundFactory.CreateTouchSounds(childData.touchInfo.sounds.ToArray(), childGameObject);
            }
        }

        /// <summary>
        /// Textblade settings come straight from the data. The scene keeps only the most recently
        /// created config.
        /// </summary>
        GameObject CreateTextblade(SceneData.Child childData, GameObject parent)
        {
            GameObject textbladeObject = parent.AddChild(this.textbladeConfig, childData.name);
            textbladeObject.name = childData.name;

            TBNode node = textbladeObject.GetComponent<TBNode>();
            AddTags(node, childData.tags.ToArray());
            node.uuid = childData.name;
            tBScene.AddNode(childData.name, node);


            TextbladeConfig tbConfig = textbladeObject.GetComponent<TextbladeConfig>();
            tbConfig.HeightUnit = childData.heightUnit;
            tbConfig.SceneMovementUnit = childData.sceneMovementUnit;
            tbConfig.TextFillW = childData.textFillW;
            tbConfig.TextFillH = childData.textFillH;
            tbConfig.sceneHeight = tBScene.size.y;
            tbConfig.atlasManager = atlasManager;

            tbConfig.fontScaling = childData.fontScaling;
            tbConfig.scrollBarSizeEnum = childData.scrollbarSize;
            tbConfig.scrollBarColor = childData.scrollbarColor;
            tbConfig.textHeight10 = childData.textHeight10;
            tbConfig.textHeight15 = childData.textHeight15;
            tbConfig.textHeight20 = childData.textHeight20;

            if (childData.blocks != null)
            {
                tbConfig.blockData = childData.blocks.ToArray();
            }

            if (childData.animations != null)
            {
                foreach (SceneData.Animation animData in childData.animations)
                {
                    animationFactory.AddAnimation(textbladeObject, animData, childData.showHint, childData.showHintAtAnchor);
                    // Each animation overwrites the highlight color, so the last animation's color
                    // wins.
                    tbConfig.WordHighlightColor = animData.highlightColor;
                }
                animationFactory.ConnectSiblingsAnimations(textbladeObject);
            }

            tBScene.BladeConfig = tbConfig;
            return textbladeObject;
        }

        /// <summary>
        /// The region node's data position replaces the scene region set from screenRegion in
        /// CreateTBScene.
        /// </summary>
        GameObject CreateRegion(SceneData.Child childData, GameObject parent)
        {
            GameObject regionObject = parent.AddChild(regionNodePrefab, childData.name, false);
            RegionNode regionNode = regionObject.GetComponent<RegionNode>();
            regionNode.regionCamera = regionCamera;
            regionNode.size = tBScene.size;
            
            tBScene.region = childData.position;

            AddAnimationsAndTouchSound(childData, regionObject);

            TBNode node = regionObject.GetComponent<TBNode>();
            AddTags(node, childData.tags.ToArray());
            node.uuid = childData.name;
            tBScene.AddNode(childData.name, node);

            regionObject.SetActive(true);
            return regionObject;
        }

        /// <summary>
        /// Shared widget setup for every node type: color, anchor, order, size and depth. The
        /// widget takes the current zDepth, which then advances by two. The node is queued for
        /// deactivation when the data marks it inactive at runtime.
        /// </summary>
        void SetWidgetMembers(UIWidget widget, SceneData.Child childData, GameObject childGameObject)
        {
            TBNode node = childGameObject.GetComponent<TBNode>();
            node.responsivePosition = childData.responsivePosition;
            node.sceneRoot = tBScene.root.transform;
            node.widget = widget;
            node.originalColor = childData.color;
            node.originalAnchor = ReaderUtils.ConvertAnchorValueToUnity(childData.anchor);
            // The anchor's z is fixed at 0.5 whatever the data holds.
            node.originalAnchor.z = 0.5f;
            node.ResetColor();
            node.zOrder = childData.localOrder;

            node.originalSize = childData.size;
            node.ResetSize();

            node.depth = zDepth;

            node.tcType = childData.nodeType;

            if (childData.runtimeActive == false)
            {
                nodesNeededToBeDeactivated.Add(node);
            }

            widget.pivot = UIWidget.Pivot.Custom;
            // The data anchor is converted with the same helper as the node's originalAnchor, so
            // pivot and anchor agree.
            widget.customPivotOffset = ReaderUtils.ConvertAnchorValueToUnity(childData.anchor);
            widget.depth = zDepth;

            zDepth = zDepth + 2; // +1 for Tween Object
            widget.Update();
        }

        /// <summary>
        /// Maps each tag uuid through the project tag table. Unknown uuids are logged and skipped,
        /// so a node can end up with fewer tags than its data lists.
        /// </summary>
        void AddTags(TBNode node, string[] tags)
        {
            foreach (string tag in tags)
            {
                if (reader.projectTags.ContainsKey(tag))
                {
                    node.tags.Add(reader.projectTags[tag]);
                }
                else
                {
                    Debug.LogWarning("This should not happen. Tried to assign tag with uuid " + tag + ". But there was no such tag in project.json. Maybe need to add tag from tagname/uuid dictionary of scene.json");
                }
            }
        }
    }

#if STALE_TBSCENEFACTORY_CHUNKS
    /// <summary>
    /// Holds a built object together with the touch data that becomes its hotspot after the
    /// hierarchy is finished.
    /// </summary>
    public class BasicLogicChunk
    {
        public GameObject childGameObject;
        public TouchInfo touchInfo;
        /// <summary>
        /// Hints default to showing on the attached node unless the child data overrides this.
        /// </summary>
        public int showHint = (int)TBHintAnimationGroup.ShowHint.ATTACHEDNODE;
        public bool showHintAtAnchor = false;
    }

    /// <summary>
    /// Holds a script together with the object it runs on. It is created once all nodes exist.
    /// </summary>
    public class BasicTigerScriptChunk
    {
        public GameObject selfObject;
        public SceneData.Script scriptData;
    }
#endif
}
