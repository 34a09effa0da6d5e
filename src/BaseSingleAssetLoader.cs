/*
 * Describes an object that produces a displayable texture. Subclasses start loading in
 * LoadTexture, store the result in loadedTexture, set the protected flip and rotation fields, then
 * invoke onTextureReady or onFailed. Consumers read texture and the orientation properties, which
 * subclasses may override to read live sources.
 */
using System;
using UnityEngine;

namespace WelreNia
{
    public class BaseSingleAssetLoader : TBBase
    {
        public string pathToTexture = string.Empty;

        protected bool isVerticalFlipped_Backingfield;
        protected bool isHorizontalFlipped_Backingfield;
        protected int textureRotation_Backingfield;

        public Action onTextureReady;
        public Action onFailed;

        protected UnityEngine.Texture loadedTexture;

        public virtual bool isVerticalFlipped { get { return isVerticalFlipped_Backingfield; } }
        public virtual bool isHorizontalFlipped { get { return isHorizontalFlipped_Backingfield; } }
        public virtual int textureRotation { get { return textureRotation_Backingfield; } }
        public virtual UnityEngine.Texture texture { get { return loadedTexture; } }

        public virtual void LoadTexture()
        {

        }

        public virtual void UnloadTexture()
        {

        }
    }
}
