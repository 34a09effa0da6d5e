// The page-turn part of the reader's scene: the transition controllers that show the screenshots
// of the old and the new page while the page changes (none, fade, move, page curl, overlap,
// reveal, scale up / down), the swipe input and the back key.
using UnityEngine;

namespace WelreNia.Start
{
	public static partial class ReaderScene
	{
		const int PageFlipLayer = 8;

		static partial void BuildTransitions(GameObject ui)
		{
			// The screenshots are shown in a root of their own, kept at 2048x1536 (1536x2048 in
			// portrait) by GlobalUIController, and stretched over the virtual screen.
			UIRoot transitionRoot = Add<UIRoot>(scene, "Transition Root");
			transitionRoot.scalingStyle = UIRoot.Scaling.Constrained;
			transitionRoot.manualWidth = ReaderConst.uiRootLandscapeWidth;
			transitionRoot.manualHeight = ReaderConst.uiRootLandscapeHeight;
			UIPanel panel = transitionRoot.gameObject.AddComponent<UIPanel>();
			panel.depth = 10;
			GameObject root = transitionRoot.gameObject;

			// None: the new page shows at once; its only texture hides the old page until then.
			StaticSceneLoader none = Transition<StaticSceneLoader>(root, LoadPageAnimationMode.None);
			none.currentSceneTex = SceneTexture(root, "NoneCurrent", 1);

			// Fade: the old page fades out above the new one fading in. The fade-in runs on a
			// container that stays active, so it always ends even when the fade-out, which ends
			// the change and hides both pages, finishes first in the same frame.
			SceneFadeController fade = Transition<SceneFadeController>(root, LoadPageAnimationMode.Fade);
			fade.currentSceneTex = SceneTexture(root, "FadeCurrent", 2);
			fade.tween = AlphaTween(fade.currentSceneTex.gameObject, 1f, 0f);
			UIWidget fadeIn = Add<UIWidget>(root, "FadeIn");
			fade.nextTween = AlphaTween(fadeIn.gameObject, 0f, 1f);
			fade.nextSceneTex = SceneTexture(fadeIn.gameObject, "FadeNext", 1);

			// Move: both pages slide together; the new one hangs at the old one's edge.
			SceneMoveController move = Transition<SceneMoveController>(root, LoadPageAnimationMode.Move);
			TweenPosition moveGroup = Add<TweenPosition>(root, "MoveGroup");
			moveGroup.enabled = false;
			move.tween = moveGroup;
			move.currentSceneTex = SceneTexture(moveGroup.gameObject, "MoveCurrent", 2);
			move.nextSceneTex = SceneTexture(moveGroup.gameObject, "MoveNext", 1);
			move.anchor = EdgeAnchor(move.nextSceneTex, move.currentSceneTex);

			// Overlap: the new page slides in from the old one's edge and covers it.
			SceneOverlapController overlap = Transition<SceneOverlapController>(root, LoadPageAnimationMode.Overlap);
			overlap.currentSceneTex = SceneTexture(root, "OverlapCurrent", 1);
			overlap.nextSceneTex = SceneTexture(root, "OverlapNext", 2);
			overlap.anchor = EdgeAnchor(overlap.nextSceneTex, overlap.currentSceneTex);
			overlap.tween = PositionTween(overlap.nextSceneTex);

			// Reveal: the old page slides away and uncovers the new one beneath it.
			SceneRevealController reveal = Transition<SceneRevealController>(root, LoadPageAnimationMode.Reveal);
			reveal.currentSceneTex = SceneTexture(root, "RevealCurrent", 2);
			reveal.nextSceneTex = SceneTexture(root, "RevealNext", 1);
			reveal.tween = PositionTween(reveal.currentSceneTex);

			// Scale up: the new page grows from the centre over the old one.
			SceneScaleUpController scaleUp = Transition<SceneScaleUpController>(root, LoadPageAnimationMode.ScaleUp);
			scaleUp.currentSceneTex = SceneTexture(root, "ScaleUpCurrent", 1);
			scaleUp.nextSceneTex = SceneTexture(root, "ScaleUpNext", 2);
			scaleUp.tween = ScaleTween(scaleUp.nextSceneTex, Vector3.zero, Vector3.one);

			// Scale down: the old page shrinks to the centre above the new one.
			SceneScaleDownController scaleDown = Transition<SceneScaleDownController>(root, LoadPageAnimationMode.ScaleDown);
			scaleDown.currentSceneTex = SceneTexture(root, "ScaleDownCurrent", 2);
			scaleDown.nextSceneTex = SceneTexture(root, "ScaleDownNext", 1);
			scaleDown.tween = ScaleTween(scaleDown.currentSceneTex, Vector3.one, Vector3.zero);

			BuildPageFlip();
			// The flip sound's AudioSource and AudioSourceController are no longer the only ones in
			// the scene, so the recorder's references to its own are set here.
			AudioRecorderModel recorder = Get<AudioRecorderModel>();
			recorder.audioController = recorder.GetComponent<AudioSourceController>();
			Get<AudioRecorder>().audioSource = recorder.GetComponent<AudioSource>();
			foreach (Transform t in root.GetComponentsInChildren<Transform>(true))
			{
				t.gameObject.layer = UILayer;
			}

			// Fades the reader's UI out before a page change (the coordinator goes on once it has
			// faded), and switches the UI and the transition root to the book's orientation.
			OrientationUIMapper mapper = Get<OrientationUIMapper>();
			GlobalUIController global = Add<GlobalUIController>(scene, "GlobalUI");
			global.uiFaderLandscape = AlphaTween(mapper.landscapeUIPanel.gameObject, 1f, 0f);
			global.uiFaderPortrait = AlphaTween(mapper.portraitUIPanel.gameObject, 1f, 0f);
			global.uiFaderLandscape.duration = global.uiFaderPortrait.duration = 0.25f;
			global.transitionRoot = transitionRoot;
			global.landscapeVirtualScreen = Reader.virtualScreenLandscape.gameObject;
			global.portraitVirtualScreen = Reader.virtualScreenPortrait.gameObject;
			global.landscapeUI = mapper.landscapeUIPanel.gameObject;
			global.portraitUI = mapper.portraitUIPanel.gameObject;
			global.transitionStretches = root.GetComponentsInChildren<TCStretch>(true);

			// With the transition root, the UI root is no longer the only UIRoot for the factory.
			Get<TBSceneFactory>().portraitRoot = uiRoot;

			// Swiping turns pages; FingerGestures' recognizer sends OnSwipe to SwipeInput beside it.
			GameObject swipe = Add<SwipeInput>(scene, "SwipeInput").gameObject;
			swipe.AddComponent<SwipeRecognizer>();
			// The back key (Escape on a desktop, Back on Android).
			Add<BackButtonBehaviour>(scene, "BackButton");
		}

		// Page curl: a 3D plane the curl bends (the old page, its back in the page colour) in front
		// of a flat plane (the new page), seen by an orthographic camera of their own that looks
		// down on them; the planes lie in XZ with their corner at the origin, which PositionToScreen
		// puts at the virtual screen's corner, and FitPlaneToScreen scales them to the screen.
		static void BuildPageFlip()
		{
			PageFlipController flip = Add<PageFlipController>(scene, "PageFlip");
			flip.controllerType = LoadPageAnimationMode.PageFlip;
			GameObject helper = Child(flip.gameObject, "Curl");

			Camera camera = Add<Camera>(helper, "PageFlipCamera");
			camera.orthographic = true;
			camera.orthographicSize = 1f;
			camera.depth = 10f;
			camera.cullingMask = 1 << PageFlipLayer;
			camera.transform.localPosition = new Vector3(0f, 10f, 0f);
			camera.transform.localRotation = Quaternion.Euler(90f, 0f, 0f);

			PositionToScreen position = Add<PositionToScreen>(camera.gameObject, "CurlPosition");
			position.positionTo = camera;

			GameObject curl = CurlPlane(position.gameObject, "CurlPage", camera, 5f, "Page Front", "Page Back");
			PageCurl curler = curl.AddComponent<PageCurl>();
			curl.AddComponent<PageFlipHelper>();
			curl.AddComponent<Animation>();
			GameObject next = CurlPlane(position.gameObject, "NextPage", camera, 6f, "Next Page");

			// The flip sound loads when the curl is switched on for a change, ahead of the flip.
			GameObject sound = Child(helper, "PageFlipSound");
			sound.AddComponent<AudioSource>();
			AudioLoadModule load = sound.AddComponent<AudioLoadModule>();
			AudioPitchModule pitch = sound.AddComponent<AudioPitchModule>();
			AudioSourceController audio = sound.AddComponent<AudioSourceController>();

			SetPrivate(flip, "curler", curler);
			SetPrivate(flip, "activateHelper", helper);
			SetPrivate(flip, "audioController", audio);
			flip.curlRenderer = curl.GetComponent<Renderer>();
			flip.nonCurlRenderer = next.GetComponent<Renderer>();
			flip.curlFit = curl.GetComponent<FitPlaneToScreen>();
			flip.nextPageFit = next.GetComponent<FitPlaneToScreen>();
			flip.curlPosition = position;

			PageFlipSetup setup = Add<PageFlipSetup>(flip.gameObject, "PageFlipSetup");
			setup.PitchModule = pitch;
			setup.LoadModule = load;
			setup.pageCurler = curler;
			setup.BackMaterial = flip.curlRenderer.sharedMaterials[1];

			foreach (Transform t in flip.GetComponentsInChildren<Transform>(true))
			{
				t.gameObject.layer = PageFlipLayer;
			}
		}

		static GameObject CurlPlane(GameObject parent, string name, Camera camera, float distance, params string[] materials)
		{
			GameObject go = Child(parent, name);
			go.transform.localPosition = new Vector3(0f, 0f, distance);
			go.transform.localRotation = Quaternion.Euler(-90f, 0f, 0f);
			go.AddComponent<MeshFilter>().sharedMesh = new Mesh { name = "Plane", bounds = new Bounds(new Vector3(5f, 0f, 5f), new Vector3(10f, 0f, 10f)) };
			Material[] shared = new Material[materials.Length];
			for (int i = 0; i < materials.Length; i++)
			{
				shared[i] = new Material(Shader.Find("Unlit/Transparent")) { name = materials[i] };
			}
			go.AddComponent<MeshRenderer>().sharedMaterials = shared;
			go.AddComponent<FitPlaneToScreen>().fillTo = camera;
			return go;
		}

		static T Transition<T>(GameObject parent, LoadPageAnimationMode mode) where T : BaseTransitionController
		{
			T controller = Add<T>(parent, mode + "Transition");
			controller.controllerType = mode;
			return controller;
		}

		// A screenshot, stretched over the virtual screen each time it is shown.
		static UITexture SceneTexture(GameObject parent, string name, int depth)
		{
			UITexture texture = Add<UITexture>(parent, name);
			texture.width = ReaderConst.uiRootLandscapeWidth;
			texture.height = ReaderConst.uiRootLandscapeHeight;
			texture.depth = depth;
			TCStretch stretch = texture.gameObject.AddComponent<TCStretch>();
			stretch.style = TCStretch.Style.Both;
			stretch.container = Reader.virtualScreenLandscape.gameObject;
			stretch.repositionCycle = RepositionCycle.OnEnable;
			return texture;
		}

		// Hangs a page at the other page's edge; the controller picks the side and the pivot.
		static TCAnchor EdgeAnchor(UITexture page, UITexture other)
		{
			TCAnchor anchor = page.gameObject.AddComponent<TCAnchor>();
			anchor.container = other.gameObject;
			anchor.repositionCycle = RepositionCycle.OnEnable;
			return anchor;
		}

		static TweenAlpha AlphaTween(GameObject go, float from, float to)
		{
			TweenAlpha tween = go.AddComponent<TweenAlpha>();
			tween.from = from;
			tween.to = to;
			tween.enabled = false;
			return tween;
		}

		static TweenPosition PositionTween(UITexture texture)
		{
			TweenPosition tween = texture.gameObject.AddComponent<TweenPosition>();
			tween.enabled = false;
			return tween;
		}

		static TweenScale ScaleTween(UITexture texture, Vector3 from, Vector3 to)
		{
			TweenScale tween = texture.gameObject.AddComponent<TweenScale>();
			tween.from = from;
			tween.to = to;
			tween.enabled = false;
			return tween;
		}

		static void SetPrivate(object target, string field, object value)
		{
			target.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(target, value);
		}
	}
}
