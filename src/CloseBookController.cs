/*
 * Closes the reader. CloseBook asks a preparer to ready the scene, and its callback turns off
 * interaction and the text blade and may save the current page. Outside single-app builds, the
 * callback then captures a screenshot from the AR or region camera, shows it on a UI texture,
 * unloads the scene and atlases, and fades that texture. After the fade, a landscape book hands
 * the screenshot straight to OnReaderClosed; a portrait book first goes through the orientation
 * changer. In single-app builds only the sleep timeout is reset, and the chain ends there.
 */
using UnityEngine;
using WelreNia.API;
using WelreNia.Models;

namespace WelreNia
{
	public class CloseBookController : TBBase
	{
		public MireVio reader;
		public AtlasResourcesLoader atlasLoader;
		public OrientationUIMapper uiMapper;
		public OrientationChanger orientation;
		public PrepareForSceneChangeHelper sceneChangePreparer;

		[Header("Coordinators")]
		public ARCoordinator aRCoordinator;
		public TBSceneCoordinator SceneCoordinator;

		[Header("Cameras")]
		public ScreenshotCamera regionScreenshotCamera;
		public ScreenshotCamera arScreenshotCamera;
		public RegionCamera regionCamera;

		[Header("Models")]
		public TextbladeModel textbladeModel;
		public TBSceneModel sceneModel;
		public ARModel arModel;
		public BookModel bookModel;
		public GlobalUIModel globalModel;

		private UITexture closeScreenshot;
		private EventDelegate closeTransitionFinisher;
		private Texture screenshot;

		public Color closeCameraColor = Color.white;

		private static CloseBookController instance;

		/// <summary>
		/// Resources.FindObjectsOfTypeAll also returns inactive objects. With none found the
		/// property returns null; with several, the first one found is kept.
		/// </summary>
		public static CloseBookController Instance
		{
			get
			{
				if (!instance)
				{
					CloseBookController[] objs = Resources.FindObjectsOfTypeAll(typeof(CloseBookController)) as CloseBookController[];
					instance = objs.Length > 0 ? objs[0] : null;
				}
				return instance;
			}
		}

		[ContextMenu("CloseReader")]
		public void CloseBook()
		{
			reader.RestoreTargetFrameRate();

			// The handler is subscribed before PrepareScene in case the preparer raises its event
			// during that call.
			sceneChangePreparer.OnSceneIsReadyForChange += UnloadSceneAndCreateScreenshot;
			sceneChangePreparer.PrepareScene();
		}

		void UnloadSceneAndCreateScreenshot()
		{
			// The handler unsubscribes first, so a later scene preparation does not start another
			// close.
			sceneChangePreparer.OnSceneIsReadyForChange -= UnloadSceneAndCreateScreenshot;

			if (sceneModel.IsInteractionAllowed())
			{
				sceneModel.ToggleInteractionAllowed();
			}

			closeScreenshot = uiMapper.GetCloseScreenshot();

			// The page is saved only when AR is not active.
			if (ReaderUtils.IsMobileAndEditor() && !arModel.IsARActive())
			{
				PlayerPrefs.SetInt(MireVioAPI.lastPagePlayerprefKey, sceneModel.CurrentSceneNumber());
			}

			textbladeModel.EnableTextBlade(false);

			if (ReaderUtils.IsSingleApp())
			{
				Screen.sleepTimeout = SleepTimeout.SystemSetting;
			}
			else
			{
				if (arModel.IsARActive())
				{
					// The AR shot is sized to the virtual screen, and AR is shut down only after
					// the capture has been taken.
					screenshot = arScreenshotCamera.TakeCamerashotTexture2D(new Vector2(VirtualScreen.Instance.virtualScreenSize.x, VirtualScreen.Instance.virtualScreenSize.y));
					aRCoordinator.Deinitialize();
				}
				else if (regionCamera)
				{
					Rect region = regionCamera.GetViewPort();
					// The height is cut to whole pixels, e.g. 767.6 becomes 767.
					float virtualHeight = (int)region.height;
					screenshot = regionScreenshotCamera.TakeCamerashotTexture2D(new Vector2(region.width, virtualHeight));
				}

				// If AR is off and there is no region camera, the texture gets whatever screenshot
				// field value was set before.
				closeScreenshot.mainTexture = screenshot;
				closeScreenshot.MakePixelPerfect();
				closeScreenshot.ForceUpdate();

				// The scene and atlases are unloaded only after the captured image is on the close
				// texture, so that image stays on screen.
				SceneCoordinator.UnloadCurrentScene();
				atlasLoader.UnloadAtlasResources();

				reader.ReaderCamera.backgroundColor = closeCameraColor;
				reader.ARCamera.backgroundColor = closeCameraColor;

				TweenAlpha fade = closeScreenshot.GetComponent<TweenAlpha>();

				// CloseAnimationFinished continues the close when the alpha fade ends.
				closeTransitionFinisher = new EventDelegate(CloseAnimationFinished);
				fade.AddOnFinished(closeTransitionFinisher);
				fade.Play(true);
			}
		}

		void CloseAnimationFinished()
		{
			Debug.LogWarning("CloseFinished");
			DoOrientationChange();
		}

		void DoOrientationChange()
		{
			if (bookModel.IsBookLandscape())
			{
				OrientationChangeFinished();
			}
			else
			{
				OrientationChanger.OnOrientationChanged += OrientationChanged;

				closeScreenshot.mainTexture = screenshot;

				closeScreenshot.MakePixelPerfect();
				closeScreenshot.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;
				// In portrait the image is redrawn at 2048 wide, and its height follows its aspect
				// ratio.
				closeScreenshot.width = 2048;
				orientation.doAfterOrientationChange += ContinueCloseAfterOrientation;
				orientation.DoOrientationChange(true);
			}
		}

		void OrientationChanged(bool landscape)
		{
			OrientationChanger.OnOrientationChanged -= OrientationChanged;
			if (landscape)
			{
				// If the switch ends in landscape, the image is turned 90 degrees around Z and
				// sized by a height of 2048 instead.
				closeScreenshot.transform.SetEulerZ(90.0f);
				closeScreenshot.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
				closeScreenshot.height = 2048;
			}
		}

		void ContinueCloseAfterOrientation()
		{
			// This handler unsubscribes itself, so one orientation change finishes one close only.
			orientation.doAfterOrientationChange -= ContinueCloseAfterOrientation;
			OrientationChangeFinished();
		}

		void OrientationChangeFinished()
		{
			Debug.LogWarning("StartCloseprocess");
            // The screenshot is handed on only if a listener is set; with none, the close ends
            // here.
            if (MireVioAPI.OnReaderClosed != null)
            {
                MireVioAPI.OnReaderClosed(screenshot);
            }
		}
	}
}
