/*
 * Loads a still image from pathToTexture through AssetLoader with point filtering and reports
 * through onTextureReady or onFailed. A null or empty path fails at once, before LoadTexture
 * returns; other results arrive on a later frame.
 */
using UnityEngine;

namespace WelreNia
{
    public class SingleTextureLoader : BaseSingleAssetLoader
    {
        public override void LoadTexture()
        {
            base.LoadTexture();

            if (!string.IsNullOrEmpty(pathToTexture))
            {
                AssetLoader.Instance.LoadTexture(pathToTexture, TextureFinished, TextureError, FilterMode.Point);
            }
            else
            {
                if (onFailed != null)
                {
                    onFailed();
                }
            }
        }

        public override void UnloadTexture()
        {
            base.UnloadTexture();

            // Only the reference is dropped here; the Texture2D object itself is not destroyed.
            loadedTexture = null;
        }

        void TextureFinished(UnityEngine.Texture2D content, Parameter parameter)
        {         
            loadedTexture = content;
            if (onTextureReady != null)
            {
                onTextureReady();
            }
        }

        void TextureError(string error)
        {
            UnityEngine.Debug.Log(error);
            if (onFailed != null)
            {
                onFailed();
            }
        }
    }
}
