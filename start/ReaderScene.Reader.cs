/*
 * Builds the reader's scene under scene: a UI root with its camera, the MireVio reader, one child
 * per model, factory and coordinator, a language state machine, orientation panels, page buttons,
 * the interaction blocker, the scene coordinator with its region camera and the screenshot
 * cameras, and then the partial builders in a fixed order. BuildPrefabs fills the factories with
 * templates, and it finds them through Get, which searches scene's children. BuildReader must
 * therefore run first, since it creates those factory objects, including TBSceneFactory at its
 * end. uiRoot and uiCamera are static state that BuildReader sets and that VirtualScreen,
 * LoadingScreen and BuildPhysics read afterwards.
 */
using UnityEngine;
using TBNativeMenu;

namespace WelreNia.Start
{
	public static partial class ReaderScene
	{
		/// <summary>
		/// Unity's built-in UI layer index; uiCamera culls by 1 &lt;&lt; 5 = 32, so it draws only
		/// objects on this layer.
		/// </summary>
		const int UILayer = 5;
		/// <summary>
		/// Both are null until BuildReader sets them; every helper below that reads them must run
		/// after it.
		/// </summary>
		static UIRoot uiRoot;
		static Camera uiCamera;

		// The reader's scene: MireVio with its models, coordinators, factories, cameras and screens.
		static void BuildReader()
		{
			// Constrained scaling against the landscape width and height makes the UI count in
			// virtual pixels of that size, the same units Corner divides by.
			uiRoot = Add<UIRoot>(scene, "UI Root");
			uiRoot.scalingStyle = UIRoot.Scaling.Constrained;
			uiRoot.manualWidth = ReaderConst.uiRootLandscapeWidth;
			uiRoot.manualHeight = ReaderConst.uiRootLandscapeHeight;
			uiRoot.gameObject.AddComponent<UIPanel>();
			uiCamera = Add<Camera>(uiRoot.gameObject, "Camera");
			uiCamera.orthographic = true;
			uiCamera.orthographicSize = 1f;
			// A negative near plane lets the orthographic camera also draw objects up to 10 units
			// behind its own plane.
			uiCamera.nearClipPlane = -10f;
			uiCamera.gameObject.AddComponent<UICamera>();
			GameObject ui = uiRoot.gameObject;

			Reader = Add<MireVio>(scene, "MireVio");
			GameObject models = Child(scene, "Models");
			// Each model gets its own child named by the type's Name, which is what the Find call
			// below relies on: renaming AudioRecorderModel would make Find return null and the
			// next .gameObject throw.
			foreach (System.Type model in new[] { typeof(BookModel), typeof(ARModel), typeof(TBSceneModel), typeof(NavbarModel), typeof(LanguageModel),
				typeof(SoundModel), typeof(HintModel), typeof(GlobalUIModel), typeof(ParentalGateModel), typeof(RateAppModel), typeof(TextbladeModel),
				typeof(SpeechModel), typeof(AudioRecorderModel), typeof(SceneChangeModel), typeof(GamesModel), typeof(PopupMessageModel), typeof(SimulatorViewModel) })
			{
				Child(models, model.Name).AddComponent(model);
			}
			GameObject recorder = models.transform.Find("AudioRecorderModel").gameObject;
			// The recorder object gets its own source, controller and loader next to the model, so
			// AudioRecorder works on components of the same object.
			recorder.AddComponent<AudioSource>();
			recorder.AddComponent<AudioSourceController>();
			recorder.AddComponent<AudioLoadModule>();
			// The recorder plays and loads through the model's source and loader.
			recorder.AddComponent<AudioRecorder>();

			Reader.simulatorMachine = Add<StateMachine>(scene, "SimulatorMachine");
			Reader.simulatorUI = Child(scene, "SimulatorUI");
			// The simulator's UI starts switched off.
			Reader.simulatorUI.SetActive(false);
			Reader.orientation = Add<OrientationChanger>(scene);
			Reader.BlackForOientationChangeLandscape = Child(ui, "BlackLandscape");
			Reader.BlackForOientationChangePortrait = Child(ui, "BlackPortrait");
			Reader.virtualScreenLandscape = VirtualScreen(ui, "VirtualScreen Landscape");
			Reader.virtualScreenPortrait = VirtualScreen(ui, "VirtualScreen Portrait");
			Reader.AppLoadingScreenLandscape = LoadingScreen(ui, "AppLoadingScreen Landscape");
			Reader.AppLoadingScreenPortrait = LoadingScreen(ui, "AppLoadingScreen Portrait");
			Reader.variableParent = Child(scene, "Variables");
			Reader.atlasLoader = Add<AtlasResourcesLoader>(scene);
			// An empty array rather than null, so code that loops over atlases finds nothing to do
			// instead of failing.
			Reader.atlasLoader.atlases = new UIAtlas[0];
			foreach (System.Type type in new[] { typeof(HintFactory), typeof(TBGameFactory), typeof(WindowsAppIconChanger), typeof(TCSceneScriptFactory),
				typeof(FullScreenManager), typeof(ARCoordinator), typeof(ARSceneCoordinator), typeof(CloseBookController), typeof(DelayedObjectDestroyer),
				typeof(TBSceneLogicFactory), typeof(TBSceneTextFactory), typeof(TBScenePhysicsFactory), typeof(TBSceneAnimationFactory), typeof(TBSceneSoundFactory),
				typeof(TBUIFactory), typeof(PrepareForSceneChangeHelper), typeof(OrientationUIMapper), typeof(DelayedDepthSorter) })
			{
				// Each type sits on its own child named after it; Get<T> later reaches these by
				// type, not by name.
				Child(scene, type.Name).AddComponent(type);
			}

			StateMachine languages = Add<StateMachine>(scene, "Languages");
			Get<LanguageModel>().languageMachine = languages;
			// Walks all 26 × 26 = 676 two-letter codes ("AA", "AB", … "ZZ"). Only codes that
			// ConvertToLongLocaString does not answer with "NotAvailable" get a state, named by
			// the long string, each with its own ScreenshotDictionary.
			for (char a = 'A'; a <= 'Z'; a++)
			{
				for (char b = 'A'; b <= 'Z'; b++)
				{
					string language = LanguageUtils.ConvertToLongLocaString(a.ToString() + b);
					if (language != "NotAvailable")
					{
						NullState state = Add<NullState>(languages.gameObject, language);
						state.stateName = language;
						state.gameObject.AddComponent<ScreenshotDictionary>();
					}
				}
			}

			// These run before the orientation panels, the page buttons and the scene coordinator
			// below exist.
			BuildAR(ui);
			BuildGames(ui);
			BuildMinigames(ui);

			// The mapper already exists as a child of scene, so Get finds it here.
			OrientationUIMapper mapper = Get<OrientationUIMapper>();
			mapper.landscapeUIPanel = Add<UIPanel>(ui, "Landscape UI");
			mapper.portraitUIPanel = Add<UIPanel>(ui, "Portrait UI");
			// Each orientation panel gets its own tilt visualizer and close screenshot, so
			// switching panels switches these with them.
			mapper.landscapeVisualizer = Child(mapper.landscapeUIPanel.gameObject, "TiltVisualizer").transform;
			mapper.portraitVisualizer = Child(mapper.portraitUIPanel.gameObject, "TiltVisualizer").transform;
			mapper.landscapeCloseScreenshot = Add<UITexture>(mapper.landscapeUIPanel.gameObject, "CloseScreenshot");
			mapper.portraitCloseScreenshot = Add<UITexture>(mapper.portraitUIPanel.gameObject, "CloseScreenshot");
			// Neither orientation's UI wakes before the book's orientation is known; GlobalUIController
			// then switches on the book's one.
			mapper.landscapeUIPanel.gameObject.SetActive(false);
			mapper.portraitUIPanel.gameObject.SetActive(false);

			// The book's skin for the reader's own buttons: one element per customizable part.
			GameObject customUI = Child(scene, "CustomUI");
			// One CustomUIElement per value of the enum, named by ToString. The Find calls below
			// depend on the names ButtonPageflipArrowPrevious and ButtonPageflipArrowNext: if
			// either is absent, Find returns null and GetComponent throws.
			foreach (CustomizableUIElement element in System.Enum.GetValues(typeof(CustomizableUIElement)))
			{
				Add<CustomUIElement>(customUI, element.ToString()).uiElement = element;
			}
			Get<TBUIFactory>().customUIElements = customUI;

			// The page-turn arrows, skinned by the page's navigation buttons.
			TBSceneController pages = Add<TBSceneController>(ui, "PageButtons");
			// Offsets point inward from each corner: +80 from bottom left, -80 from bottom right,
			// 0 at the bottom centre, and always 80 up. The button itself sits at the anchor's
			// origin.
			pages.previousPageButton = Button(Corner(pages.gameObject, TCAnchor.Side.BottomLeft, 80, 80), "Previous", Vector3.zero);
			pages.nextPageButton = Button(Corner(pages.gameObject, TCAnchor.Side.BottomRight, -80, 80), "Next", Vector3.zero);
			pages.freezeCameraButton = Button(Corner(pages.gameObject, TCAnchor.Side.Bottom, 0, 80), "FreezeCamera", Vector3.zero);
			// The freeze-camera button starts hidden.
			pages.freezeCameraButton.gameObject.SetActive(false);
			// The native menu bar hangs off scene, not off the UI root, and its entries are its
			// children.
			pages.nativeMenuRoot = Add<TBNativeMenuBarRoot>(scene, "NativeMenuBar");
			pages.previousNativeButton = Add<TBNativeMenuEntry>(pages.nativeMenuRoot.gameObject, "Previous");
			pages.nextNativeButton = Add<TBNativeMenuEntry>(pages.nativeMenuRoot.gameObject, "Next");
			pages.reloadNativeButton = Add<TBNativeMenuEntry>(pages.nativeMenuRoot.gameObject, "Reload");
			pages.sceneNativeButton = Add<TBNativeMenuRadioButtonParent>(pages.nativeMenuRoot.gameObject, "Scenes");
			pages.arSceneNativeButton = Add<TBNativeMenuRadioButtonParent>(pages.nativeMenuRoot.gameObject, "ARScenes");
			customUI.transform.Find("ButtonPageflipArrowPrevious").GetComponent<CustomUIElement>().sprite = pages.previousPageButton.GetComponent<UISprite>();
			customUI.transform.Find("ButtonPageflipArrowNext").GetComponent<CustomUIElement>().sprite = pages.nextPageButton.GetComponent<UISprite>();

			// While interaction is off, a screen-wide collider in a panel above the reader's UI takes
			// every touch.
			GameObject blocker = Overlay(ui, "InteractionBlocker", 50);
			// 4096 virtual pixels each way, flat in z, so widget and collider cover the whole
			// screen at any aspect.
			blocker.AddComponent<UIWidget>().SetDimensions(4096, 4096);
			blocker.AddComponent<BoxCollider>().size = new Vector3(4096, 4096, 0);
			Get<TBSceneModel>().interactionBlocker = blocker;

			// The masterPanel is created on the coordinator's own object. The visual blocker and
			// the activity indicator start inactive.
			TBSceneCoordinator coordinator = Add<TBSceneCoordinator>(ui, "SceneCoordinator");
			coordinator.masterPanel = coordinator.gameObject.AddComponent<UIPanel>();
			coordinator.VisualBlocker = Child(ui, "VisualBlocker");
			coordinator.VisualBlocker.SetActive(false);
			coordinator.activityIndicator = Add<TCActivityIndicator>(ui, "ActivityIndicator");
			coordinator.activityIndicator.gameObject.SetActive(false);
			// Beside the pages, not under them: the page moves up beside the opened text panel.
			Camera regionCamera = Add<Camera>(ui, "RegionCamera");
			// A mask of 1 means layer 0 only, so the region camera draws the page and the UI
			// camera draws only layer 5; neither draws the other's objects.
			regionCamera.cullingMask = 1;
			uiCamera.cullingMask = 1 << UILayer;
			coordinator.regionCamera = regionCamera.gameObject.AddComponent<RegionCamera>();
			// The UICamera here gives the page's objects on layer 0 their own touch handling,
			// separate from the UI camera's.
			regionCamera.gameObject.AddComponent<UICamera>();
			// Depth 1 makes the UI camera draw after cameras of lower depth, which puts the
			// reader's UI over the page.
			uiCamera.depth = 1;
			Reader.ReaderCamera = regionCamera;

			// The cameras that take the screenshots for transitions and the close animation.
			ScreenshotCreater screenshots = Add<ScreenshotCreater>(scene, "Screenshots");
			// Each shot camera keeps a reference camera: the UI camera for game and scene-UI
			// shots, the region camera for scene and region shots.
			screenshots.gameShotCamera = ShotCamera(screenshots.gameObject, "GameShot", uiCamera);
			screenshots.sceneShotCamera = ShotCamera(screenshots.gameObject, "SceneShot", regionCamera);
			screenshots.sceneUIShotCamera = ShotCamera(screenshots.gameObject, "SceneUIShot", uiCamera);
			screenshots.sceneScreenshotTexture = Add<UITexture>(ui, "SceneScreenshot");
			CloseBookController close = Get<CloseBookController>();
			close.regionScreenshotCamera = ShotCamera(close.gameObject, "RegionShot", regionCamera);
			// Reader.VuforiaCamera is read at this point, after BuildAR has run.
			close.arScreenshotCamera = ShotCamera(close.gameObject, "ARShot", Reader.VuforiaCamera);

			// BuildPhysics reads uiRoot and the TBSceneCoordinator's transform, so it has to
			// follow the coordinator's creation above.
			BuildPhysics(ui);
			BuildMenus(ui);
			BuildTextPanel(ui);
			// Created last among the factories; BuildPrefabs reaches it through Get, so it has to
			// exist before that call.
			Add<TBSceneFactory>(scene, "SceneFactory");
			BuildTransitions(ui);
		}

		// A reader button: sprite, collider and NGUI button behind a ButtonViewPresenter.
		static ButtonViewPresenter Button(GameObject parent, string name, Vector3 position)
		{
			GameObject go = Child(parent, name);
			go.transform.localPosition = position;
			UISprite sprite = go.AddComponent<UISprite>();
			// The sprite and the collider share one 128 × 128 size, so the tappable area matches
			// what is drawn; depth 50 lifts the sprite over lower-depth widgets in its panel.
			sprite.width = sprite.height = 128;
			sprite.depth = 50;
			BoxCollider collider = go.AddComponent<BoxCollider>();
			collider.size = new Vector3(128, 128, 0);
			ButtonViewPresenter presenter = go.AddComponent<ButtonViewPresenter>();
			presenter.Button = go.AddComponent<UIButton>();
			presenter.buttonCollider = collider;
			return presenter;
		}

		// A point at the given offset (virtual pixels) from a side of the screen, in any orientation.
		static GameObject Corner(GameObject parent, TCAnchor.Side side, float x, float y)
		{
			TCAnchor corner = Add<TCAnchor>(parent, side.ToString());
			corner.side = side;
			corner.relativeOffsetSource = TCAnchor.RelativeOffsetSource.Height;
			// Both axes are divided by the landscape height and the source is Height, so x = -80
			// becomes -80 / uiRootLandscapeHeight of the screen height. An offset therefore keeps
			// its size against the height in portrait too.
			corner.relativeOffset = new Vector2(x / ReaderConst.uiRootLandscapeHeight, y / ReaderConst.uiRootLandscapeHeight);
			// It repositions every frame, so it follows orientation and resolution changes without
			// being told.
			corner.repositionCycle = RepositionCycle.EveryFrame;
			return corner.gameObject;
		}

		static ScreenshotCamera ShotCamera(GameObject parent, string name, Camera reference)
		{
			ScreenshotCamera shot = Add<ScreenshotCamera>(parent, name);
			shot.referenceCamera = reference;
			shot.shotCamera = shot.gameObject.AddComponent<Camera>();
			// Disabled, so the camera draws nothing each frame by itself.
			shot.shotCamera.enabled = false;
			return shot;
		}

		static T Get<T>() where T : Component
		{
			// includeInactive is true, so it also finds components under inactive objects such as
			// the hidden orientation panels. It returns the first match, or null when there is
			// none.
			return scene.GetComponentInChildren<T>(true);
		}

		static VirtualScreen VirtualScreen(GameObject ui, string name)
		{
			VirtualScreen screen = Add<VirtualScreen>(ui, name);
			screen.screenWidget = screen.gameObject.AddComponent<UIWidget>();
			// Both screens measure against the shared uiRoot.
			screen.rootCalculator = uiRoot;
			return screen;
		}

		static GameObject LoadingScreen(GameObject ui, string name)
		{
			GameObject screen = Child(ui, name);
			LoadingScreenCover cover = screen.AddComponent<LoadingScreenCover>();
			cover.uiTexture = screen.AddComponent<UITexture>();
			// Depth 100 puts the loading cover over widgets of lower depth in its panel.
			cover.uiTexture.depth = 100;
			cover.root = uiRoot;
			return screen;
		}

		// Written in their own files: the visual scripts' blocks, the animation and logic factories'
		// parts and the hints.
		static partial void BuildScriptPrefabs(TCSceneScriptFactory factory);
		static partial void BuildAnimationPrefabs(TBSceneAnimationFactory factory);
		static partial void BuildLogicPrefabs(TBSceneLogicFactory factory);
		static partial void BuildHintPrefabs(HintFactory hints, TBSceneFactory factory);
		static partial void BuildTransitions(GameObject ui);
		static partial void BuildAR(GameObject ui);
		static partial void BuildGames(GameObject ui);
		static partial void BuildMinigames(GameObject ui);
		static partial void BuildPhysics(GameObject ui);
		static partial void BuildMenus(GameObject ui);
		static partial void BuildTextPanel(GameObject ui);

		// Template objects the factories copy.
		static void BuildPrefabs()
		{
			TBSceneFactory factory = Get<TBSceneFactory>();
			// The page prefab is itself a TBNode and carries the trackers and the depth sorter for
			// its contents.
			factory.tbScenePrefab = Prefab("TBScene", typeof(TBScene), typeof(AudioSourceControllerTracker), typeof(MovieLoaderTracker), typeof(DelayedDepthSorter), typeof(TBNode));
			factory.atlasManagerPrefab = Prefab("AtlasManager", typeof(AtlasManager));
			// The atlas template hangs off the manager prefab, not off the factory.
			factory.atlasManagerPrefab.GetComponent<AtlasManager>().atlasPrefab = Prefab("Atlas", typeof(UIAtlas));
			factory.rootPanel = Prefab("RootPanel", typeof(TCSceneUIPanel));
			factory.transitionPrefab = Prefab("Transition", typeof(TransitionVariable));
			// The game factory gets the same transition object, not a copy of it.
			Get<TBGameFactory>().transitionPrefab = factory.transitionPrefab;
			factory.spritePrefab = Prefab("Sprite", typeof(UISprite), typeof(TBNode));
			factory.nodePrefab = Prefab("Node", typeof(UIWidget), typeof(TBNode));
			factory.backgroundPrefab = Prefab("Background", typeof(UITexture), typeof(TBNode));
			// The page's colour (the factory tints it) under the picture and over the whole page: the
			// reader atlas's white sprite, its corner at the background's top left corner.
			UISprite backgroundColor = Add<UISprite>(factory.backgroundPrefab, "BackgroundColor");
			backgroundColor.atlas = readerAtlas;
			backgroundColor.spriteName = "White";
			backgroundColor.pivot = UIWidget.Pivot.TopLeft;
			backgroundColor.transform.localPosition = Vector3.zero;
			// Depth -1 draws the colour under every widget of depth 0 or more in the same panel,
			// the picture included.
			backgroundColor.depth = -1;
			PanelStretch(backgroundColor.gameObject, TCStretch.Style.Both, factory.backgroundPrefab);
			factory.textParent = Prefab("Text", typeof(UIWidget), typeof(TBNode));
			factory.scrollTextParent = Prefab("ScrollText", typeof(UIWidget), typeof(TBNode));
			factory.keepCenteredPrefab = Prefab("PivotCenter", typeof(KeepCenteredInParent));
			factory.anchorPrefab = Prefab("Anchor", typeof(UIWidget), typeof(TBNode));
			factory.moviePrefab = Prefab("Movie", typeof(UITexture), typeof(TBNode), typeof(MovieLoader));
			// The movie loader plays through the MediaPlayer added on the same prefab.
			factory.moviePrefab.GetComponent<MovieLoader>().moviePlayer = factory.moviePrefab.AddComponent<RenderHeads.Media.AVProVideo.MediaPlayer>();
			factory.bezierCurve = Prefab("Bezier", typeof(UIWidget), typeof(TBNode), typeof(BezierCurve));
			factory.popupBehaviourPrefab = Prefab("PopupBehaviour", typeof(UIWidget), typeof(TBNode), typeof(PopupBookBehaviour));
			factory.regionNodePrefab = Prefab("RegionNode", typeof(UIWidget), typeof(TBNode), typeof(RegionNode));
			factory.textbladeConfig = Prefab("Textblade", typeof(UIWidget), typeof(TBNode), typeof(TextbladeConfig));
			factory.orthogonalRoot = Prefab("OrthoRoot", typeof(ScaleFollower));
			// The orthographic root's panel sits on a "Scale" child, beneath the ScaleFollower.
			Child(factory.orthogonalRoot, "Scale").AddComponent<TCSceneUIPanel>();
			factory.scratchPanel = Prefab("ScratchPanel", typeof(TCSceneUIPanel));
			UniformScalePanelWrapper wrapper = factory.scratchPanel.AddComponent<UniformScalePanelWrapper>();
			// Both the scratch panel and the scrollable text get a Bottom child for their wrapper.
			wrapper.BottomTransform = Child(factory.scratchPanel, "Bottom").transform;

			TBSceneTextFactory text = Get<TBSceneTextFactory>();
			text.textBlock = Prefab("TextBlock", typeof(UISprite), typeof(TextBlock));
			text.scrollTextRedirection = Prefab("ScrollableText", typeof(TCSceneUIPanel), typeof(UniformScalePanelWrapper), typeof(UIScrollView));
			text.scrollTextRedirection.GetComponent<UniformScalePanelWrapper>().BottomTransform = Child(text.scrollTextRedirection, "Bottom").transform;

			TBSceneSoundFactory sound = Get<TBSceneSoundFactory>();
			// Both audio prefabs share this component list; only the trimmed one adds the
			// play-for-time and atlas modules.
			System.Type[] audio = { typeof(AudioSource), typeof(AudioSourceController), typeof(AudioLoadModule), typeof(AudioSlotObserverModule), typeof(Delay) };
			sound.audioSourcePrefab = Prefab("AudioSource", audio);
			sound.audioSourceTrimmedPrefab = Prefab("AudioSourceTrimmed", audio);
			sound.audioSourceTrimmedPrefab.AddComponent<AudioPlayForTimeModule>();
			sound.audioSourceTrimmedPrefab.AddComponent<AudioAtlasModule>();

			TBScenePhysicsFactory physics = Get<TBScenePhysicsFactory>();
			physics.spherePhysicsPrefab = Prefab("SpherePhysics", typeof(SphereCollider), typeof(Rigidbody), typeof(TCPhysicNode));
			physics.boxPhysicsPrefab = Prefab("BoxPhysics", typeof(BoxCollider), typeof(Rigidbody), typeof(TCPhysicNode));
			physics.sphere2DPhysicsPrefab = Prefab("Sphere2DPhysics", typeof(CircleCollider2D), typeof(Rigidbody2D), typeof(TCPhysicNode));
			physics.box2DPhysicsPrefab = Prefab("Box2DPhysics", typeof(BoxCollider2D), typeof(Rigidbody2D), typeof(TCPhysicNode));
			// The 2D bodies start kinematic, so gravity and forces leave them in place. The 3D
			// bodies keep Unity's default, non-kinematic bodies.
			physics.sphere2DPhysicsPrefab.GetComponent<Rigidbody2D>().isKinematic = true;
			physics.box2DPhysicsPrefab.GetComponent<Rigidbody2D>().isKinematic = true;

			// The partial builders run after the factory fields above are set. BuildHintPrefabs
			// also receives the TBSceneFactory, because it sets the hint coordinator prefab there.
			BuildScriptPrefabs(Get<TCSceneScriptFactory>());
			BuildAnimationPrefabs(Get<TBSceneAnimationFactory>());
			BuildLogicPrefabs(Get<TBSceneLogicFactory>());
			BuildHintPrefabs(Get<HintFactory>(), factory);

		}
	}
}
