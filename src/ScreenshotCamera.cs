using UnityEngine;

namespace WelreNia
{
    public class ScreenshotCamera : TBBase
    {
        // die Kamera, die etwas vom Bild übernimmt
        public Camera referenceCamera;

        // die Screenshot kamera
        public Camera shotCamera;

        // gibt ein Texture2D zurück, welches direkt von der Sreenshotkamera abgesaved wird. Benötigt die Sreengrösse, die das SUrren haben soll
        public Texture2D TakeCamerashotTexture2D(Vector2 camerashotSize)
        {
            // ReadPixels reads from the active RenderTexture, so it is set active and cleared
            // afterwards.
            RenderTexture renderTexture = TakeCamerashotRender(camerashotSize);
            // Linear flag matches the Linear render texture, so values are read without colour
            // conversion.
            Texture2D result = new Texture2D(renderTexture.width, renderTexture.height, TextureFormat.ARGB32, false, true);
            RenderTexture.active = renderTexture;
            result.ReadPixels(new Rect(0, 0, result.width, result.height), 0, 0);
            result.filterMode = FilterMode.Point;
            result.Apply();
            RenderTexture.active = null;
            return result;
        }

        // gibt eine RenderTexture zurück, welches direkt von der Sreenshotkamera abgesaved wird. Benötigt die Sreengrösse, die das SUrren haben soll
        public RenderTexture TakeCamerashotRender(Vector2 camerashotSize)
        {
            // A new RenderTexture is made on every shot; CleanUp frees only the one the camera
            // holds last.
            RenderTexture texture = getRenderTexture(camerashotSize);
            createCamerashotCamera();
            shotCamera.targetTexture = texture;
            shotCamera.Render();

            return texture;
        }

        // erstellt die RenderTexture
        private RenderTexture getRenderTexture(Vector2 camerashotSize)
        {
            // The size is rounded to whole pixels with a 24-bit depth buffer. Example: 1023.6 by
            // 767.5 gives 1024 by 768.
            RenderTexture result = new RenderTexture(Mathf.RoundToInt(camerashotSize.x), Mathf.RoundToInt(camerashotSize.y),
                24, RenderTextureFormat.ARGB32, RenderTextureReadWrite.Linear);

			result.antiAliasing = 1;
            result.anisoLevel = 0;
            result.wrapMode = TextureWrapMode.Clamp;
            result.useMipMap = false;
            result.filterMode = FilterMode.Point;
            return result;
        }

        // erstellt die Sreenshotkamera mit den Daten der Referenzkamera und Position
        private void createCamerashotCamera()
        {
            // The shot camera is disabled and draws only through Render(). Its settings are copied
            // from the reference each time.
            shotCamera.enabled = false;
            shotCamera.CopyFrom(referenceCamera);
            shotCamera.depth--;
            shotCamera.backgroundColor = referenceCamera.backgroundColor;
            // A solid clear stops earlier frames from showing through.
            shotCamera.clearFlags = CameraClearFlags.SolidColor;
            shotCamera.orthographicSize = 1f;

            // wenn wir mit einem Letterbox oben unten und rechts , links  Endlosformat arbeiten muessen wir es adaptieren
            if (VirtualScreen.Instance.IsLetterBoxTopBottom())
            {
                RegionCamera regionCamera = referenceCamera.GetComponent<RegionCamera>();
                if (regionCamera)
                {
                    shotCamera.fieldOfView = regionCamera.realFov;
                }
                shotCamera.orthographicSize = VirtualScreen.Instance.GetVirtualOrthographicSize();
            }
        }

        /// <summary>
        /// Destroys the camera's current target texture.
        /// </summary>
        public void CleanUp()
        {
            if (shotCamera != null)
            {
                RenderTexture texture = shotCamera.targetTexture;
                Destroy(texture);
            }
        }
    }
}
