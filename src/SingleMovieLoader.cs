/*
 * Supplies AVPro Video MediaPlayer frames as a texture. LoadTexture opens the file or URL without
 * auto-play and seeks to the start. Update then polls each frame until the player produces its
 * first texture, records whether it needs a vertical flip, signals onTextureReady and only then
 * starts playback. UnloadTexture stops polling and closes the video.
 */
using UnityEngine;

namespace WelreNia
{
    public class SingleMovieLoader : BaseSingleAssetLoader
    {
        public RenderHeads.Media.AVProVideo.MediaPlayer mediaPlayer;
        private bool textureLoadActive = false;

        /// <summary>
        /// Re-reads the producer on every access, so callers get its current texture rather than
        /// the one stored when loading began.
        /// </summary>
        public override UnityEngine.Texture texture
        {
            get
            {
                if(mediaPlayer != null && mediaPlayer.TextureProducer != null)
                {
                    loadedTexture = mediaPlayer.TextureProducer.GetTexture(0);
                }

                return base.texture;
            }
        }

        public override void LoadTexture()
        {
            base.LoadTexture();

            textureLoadActive = true;
            if (mediaPlayer.OpenVideoFromFile(RenderHeads.Media.AVProVideo.MediaPlayer.FileLocation.AbsolutePathOrURL, pathToTexture, false))
            {
                mediaPlayer.Control.Seek(0f);
            }
            else
            {
                // On open failure the stored path is cleared and polling is switched off, so
                // Update never signals ready for this attempt.
                textureLoadActive = false;
                mediaPlayer.m_VideoPath = string.Empty;
                if (onFailed != null)
                {
                    onFailed();
                }
            }
        }

        public override void UnloadTexture()
        {
            base.UnloadTexture();

            textureLoadActive = false;

            mediaPlayer.Stop();
            mediaPlayer.CloseVideo();
        }

        void Update()
        {
            if (textureLoadActive)
            {
                if(mediaPlayer.TextureProducer != null)
                {
                    loadedTexture = mediaPlayer.TextureProducer.GetTexture(0);

                    if (loadedTexture != null)
                    {
                        textureLoadActive = false;
                        isVerticalFlipped_Backingfield = mediaPlayer.TextureProducer.RequiresVerticalFlip();

                        if (onTextureReady != null)
                        {
                            onTextureReady();
                        }

                        mediaPlayer.Play();
                    }
                }
            }
        }
    }
}
