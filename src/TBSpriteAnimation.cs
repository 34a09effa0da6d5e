/*
 * Switches a UISprite between sprite names and atlases at keyframe frames, with no blending in
 * between. AddKeyFrame appends keyframes and tracks the first and last frame and the last sprite.
 * Each UpdateValue call picks the sprite for the current frame through GetAnimatedValue and
 * applies it while keeping the object's scale. The target sprite comes from a ScratchHelper on the
 * controller's parent, or else from the nearest UISprite up the hierarchy.
 */
using System.Collections.Generic;
using UnityEngine;

namespace WelreNia
{
    public class TBSpriteAnimation : TBBaseAnimation
    {
        private UISprite mySprite;
        /// <summary>
        /// firstIndex -1 means there are no keyframes, in which case UpdateValue leaves the sprite
        /// untouched.
        /// </summary>
        public int firstIndex = -1, lastIndex = 0;
        public string lastSprite = string.Empty;
        public UIAtlas lastAtlas = null;
        public List<TBSpriteKeyFrame> keyFrames = new List<TBSpriteKeyFrame>();
        private bool isHD;

        public TBSpriteAnimation()
        {
        }

        protected override void Init() {
            base.Init();

            // for fix for non-hd
            isHD = ReaderUtils.IsHD();            
        }
       
        public void AddKeyFrame(TBSpriteKeyFrame keyFrame)
        {
            // Keyframes are expected in ascending frame order. The first call fixes firstIndex,
            // and each later call overwrites the last-frame fields.
            if (firstIndex < 0)
            {
                    firstIndex = keyFrame.index;
            }
            lastIndex = keyFrame.index;
            lastAtlas = keyFrame.atlas;
            lastSprite = keyFrame.spriteName;
            keyFrames.Add(keyFrame);
        }
        
        public override int KeyFrameCount()
        {
           return keyFrames.Count;
        }

        public override int HighestKeyframeIndex() {
            return keyFrames[keyFrames.Count - 1].index;
        }
        
        public override void UpdateValue (int currentFrame, float currentTime)
        {
            base.UpdateValue(currentFrame, currentTime);

            // USED FOR SCENE ANIMATIONS: (scene animations that aren't within a scratch)
            // Currently the animations to be used in the application.
            ScratchHelper sh = AnimController.myTransform.parent.GetComponent<ScratchHelper>();
            // A ScratchHelper on the controller's parent takes precedence on every update. The
            // parent UISprite lookup runs only while no sprite is cached.
            if (sh)
            {
                mySprite = sh.scratchSprite;
            }
            if (mySprite == null)
            {
                mySprite = myTransform.GetComponentInParent<UISprite>();
            }
            if (mySprite != null && firstIndex >= 0)
            {
                UIAtlas atlas = mySprite.atlas;
                string newValue=GetAnimatedValue(mySprite.spriteName, out atlas, currentFrame, currentTime);
                bool hadToReplaceSprite = false;
                // A null atlas means the current atlas is kept, as when the frame lies before the
                // first key.
                if(atlas != null) {
                    hadToReplaceSprite = (atlas != mySprite.atlas);
                    mySprite.atlas = atlas;
                }
                mySprite.spriteName = newValue;
                var oldScale = mySprite.transform.localScale;
                // MakePixelPerfect resizes the widget to the sprite's pixel size. The scale is
                // restored afterwards so that only width and height follow the new sprite.
                mySprite.MakePixelPerfect();
                mySprite.transform.localScale = oldScale;
                // A changed atlas forces an immediate refresh of the sprite.
                if (hadToReplaceSprite) {
                    mySprite.ForceUpdate();
                }
                // On non-HD devices, as reported by ReaderUtils.IsHD in Init, the dimensions are
                // doubled after the pixel-perfect pass, so a 64×32 sprite becomes 128×64.
                if (!isHD) {
                    // Reconstruction of UI Sprites => convert PPU 128 sprites to PPU 64
                    mySprite.width *= 2;
                    mySprite.height *= 2;
                }
            }
        }
        
        private string GetAnimatedValue(string currentValue, out UIAtlas atlas, int currentFrame, float currentTime) {
            atlas = null;
            // This checks that there are keyframes
            if (firstIndex>=0) {
                // Set value to zero (or initial value) if we are before the first frame
                if (currentFrame < firstIndex )
                {
                    return currentValue;
                }
                else
                {
                    // If we are at the last frame, set to value of last frame
                    if (currentFrame >= lastIndex)
                    {
                        atlas = lastAtlas;
                        return lastSprite;
                    }
                    else
                    {
                        // If there is only one keyframe, then set value of it
                        if (keyFrames.Count == 1)
                        {
                            atlas = lastAtlas;
                            return lastSprite;
                        }
                        else
                        {
                            // If we are somewhere in time, then we need to find the two keys we are interested in
                            int keyCount = keyFrames.Count;
                            // This default applies when no key lies beyond the frame: the last
                            // pair.
                            int keyIndex = keyCount - 2;
                            for (int i = 1; i < keyCount; i++)
                            {
                                // Finds the first key after the frame; the pair is that key and
                                // the one before it. With keys at 0, 4 and 10 and frame 6, i=2
                                // matches and the pair is 4 and 10. Frame 4 also gives 4 and 10,
                                // because the test is strict.
                                if (keyFrames[i].index > currentFrame)
                                {
                                    keyIndex = i - 1;
                                    break;
                                }
                            }
                            TBSpriteKeyFrame prevKey = keyFrames[keyIndex];
                            TBSpriteKeyFrame nextKey = keyFrames[keyIndex + 1];
                            if (prevKey != null && nextKey != null) {
                                string prevSprite = prevKey.spriteName; 
                                UIAtlas prevAtlas = prevKey.atlas;
                                string newSprite = prevSprite;
                                UIAtlas newAtlas = prevAtlas;
                                currentTime -= TBAnimationHelper.ConvertFrameToTime(prevKey.index, AnimController.fps);
                                // Every listed ease type shows prevKey's sprite until the frame
                                // reaches nextKey. Any other ease value keeps prevKey's sprite as
                                // well.
                                switch (prevKey.easeType)
                                {
                                    case EaseType.Linear:
                                    case EaseType.EaseIn:
                                    case EaseType.EaseOut:
                                    case EaseType.EaseInOut:
                                    case EaseType.None:
                                        // Now we just jump to new values at the end of the animation
                                        if (currentFrame==nextKey.index || currentFrame>lastIndex) {
                                            newSprite = nextKey.spriteName;
                                            newAtlas = nextKey.atlas;
                                        }
                                        else {
                                            newSprite = prevKey.spriteName;
                                            newAtlas = prevKey.atlas;
                                        }
                                        break;
                                }
                                atlas = newAtlas;
                                return newSprite;
                            }
                        }
                    }
                }
            }
            return currentValue;
        }
    }
}
