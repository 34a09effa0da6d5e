/*
 * Renders game and scene screenshots through ScreenshotCamera components sized to the region
 * camera's viewport. A scene shot can take two passes: the first render is shown on
 * sceneScreenshotTexture, then sceneUIShotCamera renders again over it so the UI appears on top,
 * and that second texture is returned. The last texture and the camera used are kept in fields so
 * Cleanup can free them afterwards.
 */
using UnityEngine;

namespace WelreNia
{
    public class ScreenshotCreater : TBBase
    {
        [Header("Models")]
        public ARModel arModel;

        [Header("Cameras")]
        public RegionCamera regionCamera;

        public ScreenshotCamera gameShotCamera;
        public ScreenshotCamera sceneShotCamera;
        public ScreenshotCamera sceneUIShotCamera;


        public UITexture sceneScreenshotTexture;

        private ScreenshotCamera shotCamera;
        private Texture screenshot;

        public Texture TakeGameScreenshot()
        {
            // Without a region camera nothing renders, and the previous screenshot, or null, is
            // returned.
            if (regionCamera)
            {
                Rect viewPort = regionCamera.GetViewPort();
                float screenScaleHeight = viewPort.height;
                float screenScaleWidth = viewPort.width;
                Vector2 regionCameraScreenshotScale = new Vector2(viewPort.width, viewPort.height);
                screenshot = gameShotCamera.TakeCamerashotRender(regionCameraScreenshotScale);
            }
            return screenshot;
        }

        public Texture TakeSceneScreenshot()
        {
            if (regionCamera)
            {
                Rect viewPort = regionCamera.GetViewPort();
                float screenScaleHeight = viewPort.height;
                float screenScaleWidth = viewPort.width;
                
                Vector2 scale = new Vector2(viewPort.width, viewPort.height);
                // In AR the shot uses the full screen size and the ScreenshotCamera under the AR
                // camera, instead of the viewport and sceneShotCamera.
                if (arModel.IsARActive())
                {
                    scale = new Vector2(VirtualScreen.Instance.GetScreenWidth(), VirtualScreen.Instance.GetScreenHeight());
                    shotCamera = MireVio.Instance.ARCamera.GetComponentInChildren<ScreenshotCamera>();
                }
                else
                {
                    shotCamera = sceneShotCamera;
                }
                screenshot = shotCamera.TakeCamerashotRender(scale);


				// UIFlächen auf die Texture kopieren
				if (sceneUIShotCamera)
                {
                    if (sceneScreenshotTexture)
                    {
                        sceneScreenshotTexture.mainTexture = screenshot;
                        sceneScreenshotTexture.gameObject.SetActive(true);
                        // The draw calls and the panel are rebuilt immediately, so the UI camera's
                        // render in the same frame already includes the texture just set.
                        NGUITools.ImmediatelyCreateDrawCalls(sceneScreenshotTexture.gameObject);
                        sceneScreenshotTexture.panel.Refresh();
                    }
                    screenshot = sceneUIShotCamera.TakeCamerashotRender(scale);
                }
                if (sceneScreenshotTexture)
                {
                    // Hidden again after the composite render so it does not stay on screen.
                    sceneScreenshotTexture.gameObject.SetActive(false);
                }
            }
            return screenshot;
        }

        public void Cleanup()
        {
            // shotCamera is assigned only in TakeSceneScreenshot, so that call must have run
            // first.
            shotCamera.CleanUp();
            Destroy(screenshot);

            if (sceneUIShotCamera)
            {
                sceneUIShotCamera.CleanUp();
            }
        }
    }
}
