/*
 * Shows a loading texture scaled to the UI root's height; on the first orientation change to
 * portrait it refits the texture to the root's width.
 */
using UnityEngine;
using WelreNia;

namespace WelreNia
{
    public class LoadingScreenCover : TBBase
    {
        public UITexture uiTexture;
        public UIRoot root;

        protected override void Init ()
        {
            base.Init ();
            // The handler removes itself when it runs, so only the first orientation change is
            // ever handled.
            OrientationChanger.OnOrientationChanged += OrientationChanged;
        }

        public void SetLoadingScreen(Texture tex)
        {
            EnsureInitialized();
            uiTexture.mainTexture = tex;
            uiTexture.MakePixelPerfect();
            uiTexture.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
            // The aspect is kept from the height, so the width follows the texture's own
            // proportions.
            uiTexture.height = root.activeHeight;
        }

        private void OrientationChanged(bool landscape)
        {
            OrientationChanger.OnOrientationChanged -= OrientationChanged;
            if (!landscape)
            {
                uiTexture.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;
                uiTexture.width = root.manualWidth;
            }
        }
    }
}
