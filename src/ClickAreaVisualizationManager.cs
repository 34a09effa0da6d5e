/*
 * Shows or hides every UITexture in allVisuals at once by setting its alpha to 0.5 when shown and
 * 0 when hidden; the textures stay active either way.
 */
using System.Collections.Generic;
using UnityEngine;

namespace WelreNia
{
    public class ClickAreaVisualizationManager : TBBase
    {
        public List<UITexture> allVisuals = new List<UITexture>();

        public void ShowClickAreas(bool show)
        {
            foreach (UITexture visual in allVisuals)
            {
                if (show)
                {
                    visual.alpha = 0.5f;
                }
                else
                {
                    visual.alpha = 0f;
                }
            }
        }
    }
}
