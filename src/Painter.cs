/*
 * Lets the player paint on a canvas texture layered with a separate overlay picture, using brush,
 * fill or eraser modes. Init subscribes to the texture loader so the canvas is cleared once
 * textures load, and the overlay can optionally become an edge image. It also subscribes to
 * WidgetInputPosition press, move and release events, which all feed GotInput. ClearCanvas creates
 * paintTexture at the overlay's size, white when paint lies below the overlay and transparent when
 * above. SaveTexture flattens canvas and overlay in that same order onto white.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace WelreNia
{
    public class Painter : TBBase
    {
        public StartGame TextureLoader;
        public UITexture OverlayTexture;
        public UITexture CanvasTexture;
        public ColorVariable ColorVar;
        public GamesModel gamesModel;
        public DoodleGameModel doodleGameModel;
        /// <summary>
        /// Brush and eraser widths and hardness values are passed unchanged to
        /// TextureDrawing.PaintLine.
        /// </summary>
        public float SmallBrushWidth = 1;
        public float SmallBrushHardness;
        public float BigBrushWidth = 1;
        public float BigBrushHardness;
        public float EraserWidth = 1;
        public float EraserHardness;
        /// <summary>
        /// Colour tolerance given to EqualsA in FillWithPrecision.
        /// </summary>
        public float precision = 0.25f;
        public GameObject fillSpinner;
        /// <summary>
        /// When set, the loaded overlay is replaced by a blurred, edge-detected version of itself.
        /// </summary>
        public bool generateImage;
        /// <summary>
        /// Controls both the release in OnDisable and the rebuild in OnEnable, so the two always go
        /// together.
        /// </summary>
        public bool clearCanvasOnEnable = true;
        public CaptureAndSave screenshotSaver;

        WidgetInputPosition inputPosition;

        /// <summary>
        /// Texture position of the previous input; each stroke segment runs from here to the new
        /// position.
        /// </summary>
        Vector2 lastPos;

        /// <summary>
        /// Canvas pixels, created by ClearCanvas and uploaded with Apply after every input.
        /// </summary>
        Texture2D paintTexture;
        
        protected override void Init()
        {
            base.Init();
            
            // Handlers run in the order added, so the canvas is sized from the loaded overlay
            // before the filter replaces it with a texture of the same size.
            TextureLoader.TexturesLoadedFinished += ClearCanvas;
            TextureLoader.TexturesLoadedFinished += FilterOverlayTexture;

            inputPosition = gameObject.GetOrAddComponent<WidgetInputPosition>();
            inputPosition.PositionChanged += GotInput;
            inputPosition.PressedDown += StartInput;
            inputPosition.PressedUp += StopInput;

            // With paintBelow false, the two widgets swap depths, reversing the draw order they
            // have in the scene setup.
            if (!gamesModel.paintBelow)
            {
                int overlayDepth = OverlayTexture.depth;
                int canvasDepth = CanvasTexture.depth;

                CanvasTexture.depth = overlayDepth;
                OverlayTexture.depth = canvasDepth;
            }
        }


        /// <summary>
        /// Releases the paint texture while disabled, but only if clearCanvasOnEnable is set,
        /// because only then does OnEnable rebuild it.
        /// </summary>
        void OnDisable()
        {
            if (clearCanvasOnEnable)
            {
                CanvasTexture.mainTexture = null;
                paintTexture = null;
            }
        }

        void OnEnable()
        {
            // Each enable starts from a blank canvas, matching the release in OnDisable.
            if (clearCanvasOnEnable)
            {
                ClearCanvas();
            } 
        }

        /// <summary>
        /// Flood-fills the overlay's pixel array to find the region around the tap. It then paints
        /// only the canvas pixels that lie in that region and share the canvas colour under the
        /// tap. The filled array stays local and is never written back to the overlay texture.
        /// </summary>
        void FillWithOverlayTexture(Vector2 position)
        {
            Texture2D overlayTex = (Texture2D)OverlayTexture.mainTexture;
            Color[] overlayColors = overlayTex.GetPixels();
            IntVector2 minMaxIndex = new IntVector2((int)position.x, (int)position.y);
            Color replacementColor = ColorVar.GetValue();
            // minMaxIndex comes back as the lowest and highest flat index written by the fill,
            // which bounds the loop below.
            overlayColors = FillWithPrecision(position, replacementColor, overlayColors, overlayTex.width, overlayTex.height, out minMaxIndex);

            Color[] paintColors = paintTexture.GetPixels();
            // Canvas and overlay share flat indices because ClearCanvas sizes paintTexture to the
            // overlay.
            int paintIndex = (int)position.x + (int)position.y * paintTexture.width;

            if(paintIndex < paintColors.Length)
            {
                Color replaceeColor = paintColors[paintIndex];
                overlayTex = null;
                for (int i = minMaxIndex.x; i <= minMaxIndex.y; i++)
                {
                    // A pixel changes only if its overlay colour equals the replacement RGB,
                    // including overlay pixels that had that colour before the fill, and its
                    // canvas colour equals the tapped one.
                    if (i < overlayColors.Length && overlayColors[i].EqualsRGB(replacementColor) &&
                        i < paintColors.Length && paintColors[i].EqualsRGB(replaceeColor))
                    {
                        paintColors[i] = replacementColor;
                    }
                }
                // Only SetPixels here; GotInput uploads with Apply afterwards.
                paintTexture.SetPixels(paintColors);
            }
        }

        public void FilterOverlayTexture()
        {
            if (generateImage)
            {
                Texture2D tex = (Texture2D)OverlayTexture.mainTexture;
                Color[] pixels = tex.GetPixels();
                int rectWidth = tex.width;
                int rectHeight = tex.height;

                // Blurs, then runs edge detection on the result, with the arguments shown.
                pixels = TextureFiltering.BlurColorArray(pixels, rectWidth, rectHeight, 2, true);
                pixels = TextureFiltering.EdgeDetectColorArray(pixels, rectWidth, rectHeight, 0.05f, true);

                // The result goes into a new RGBA32 texture with mipmaps and linear colour, at the
                // overlay's size.
                tex = new Texture2D(rectWidth, rectHeight, TextureFormat.RGBA32, true, true);
                tex.SetPixels(pixels);
                tex.Apply();
                OverlayTexture.mainTexture = tex;
            }
        }

        public void ClearCanvas()
        {
            if(OverlayTexture.mainTexture != null)
            {
                // Matching the overlay's size keeps canvas and overlay pixel indices aligned for
                // fills and saving.
                paintTexture = new Texture2D(OverlayTexture.mainTexture.width, OverlayTexture.mainTexture.height, TextureFormat.RGBA32, false, false);
            }
            else
            {
                // Without an overlay texture, the canvas falls back to a fixed 1024 by 768 size.
                paintTexture = new Texture2D(1024, 768, TextureFormat.RGBA32, false, false);
            }

            // The background matches the layer order: opaque white under the overlay, transparent
            // over it.
            if (gamesModel.paintBelow)
            {
                TextureDrawing.FillTexture(paintTexture, Color.white);
            }
            else
            {
                TextureDrawing.FillTexture(paintTexture, Color.clear);
            }
            
            CanvasTexture.mainTexture = paintTexture;

#pragma warning disable 618
            // These three calls make the texture widget pick up the new texture right away.
            CanvasTexture.ParentHasChanged();
#pragma warning restore 618

            CanvasTexture.Update();
            CanvasTexture.ForceUpdate();
        }

        public void SaveTexture()
        {
            if(OverlayTexture.gameObject.activeInHierarchy)
            {
                // first step, generate a white background
                Texture2D resultTexture = new Texture2D(paintTexture.width, paintTexture.height, paintTexture.format, false, false);
                // White base, so transparent pixels in either layer come out white in the saved
                // image.
                TextureDrawing.FillTexture(resultTexture, Color.white);

                // if painting mode is set to be BELOW,
                // the Paintlayer (drawlayer) is drawn below the OverlayTexture
                if(gamesModel.paintBelow)
                {
                    // With paint below, the layers are stacked white, then paint, then overlay on
                    // top.
                    resultTexture = TextureDrawing.CombineTextures(resultTexture, paintTexture);
                    screenshotSaver.SaveTextureToGallery(TextureDrawing.CombineTextures(resultTexture, (Texture2D)OverlayTexture.mainTexture), ImageType.Photo);
                }
                // otherwise the Paintlayer (drawlayer) is drawn above the OverlayTexture
                else
                {
                    resultTexture = TextureDrawing.CombineTextures(resultTexture, (Texture2D)OverlayTexture.mainTexture); // add overlay
                    screenshotSaver.SaveTextureToGallery(TextureDrawing.CombineTextures(resultTexture, paintTexture), ImageType.Photo); // add paint on top!
                }
            }
            else
            {
                // With the overlay hidden, only the canvas is saved, without the white base.
                screenshotSaver.SaveTextureToGallery(paintTexture, ImageType.Photo);
            }
            
            // Frees the intermediate textures created above that are no longer referenced.
            Resources.UnloadUnusedAssets();
        }

        private void StartInput()
        {
            // Reset to the press point so the first segment does not connect to the previous
            // stroke.
            lastPos = inputPosition.GetTexturePosition();

            // Draw once! Except in Fill-Mode = Don't draw, just fill!
            if (doodleGameModel.GetCurrentDoodleMode() != DoodleMode.Fill)
            {
                GotInput();
            }
        }

        private void StopInput()
        {
            // Draws the last segment up to the release point; in Fill mode the release performs a
            // fill.
            GotInput();
        }

        /// <summary>
        /// Runs on every move and release, and also on press except in Fill mode. Each run draws
        /// from lastPos to the current position.
        /// </summary>
        private void GotInput()
        {
            Vector2 pos;
            pos = inputPosition.GetTexturePosition();

            DoodleMode mode = doodleGameModel.GetCurrentDoodleMode();
            switch (mode)
            {
                case DoodleMode.SmallBrush:
                    TextureDrawing.PaintLine(pos, lastPos, ColorVar.GetValue(), SmallBrushWidth, SmallBrushHardness, paintTexture);
                    break;
                case DoodleMode.BigBrush:
                    TextureDrawing.PaintLine(pos, lastPos, ColorVar.GetValue(), BigBrushWidth, BigBrushHardness, paintTexture);
                    break;
                case DoodleMode.Fill:
                    // The spinner is switched on and off within one call, around a fill that runs
                    // synchronously.
                    fillSpinner.SetActive(true);
                    // With the overlay visible, the fill region comes from the overlay's lines;
                    // otherwise it comes from the canvas colours.
                    if (OverlayTexture.gameObject.activeInHierarchy)
                    {
                        FillWithOverlayTexture(pos);
                    }
                    else
                    {
                        Fill(pos, ColorVar.GetValue(), paintTexture);
                    }
                    fillSpinner.SetActive(false);
                    break;
                case DoodleMode.Eraser:
                    // The eraser paints the background colour of the current layer order: white
                    // below, transparent above.
                    if(gamesModel.paintBelow)
                    {
                        TextureDrawing.PaintLine(pos, lastPos, Color.white, EraserWidth, EraserHardness, paintTexture);
                    }
                    else
                    {
                        TextureDrawing.PaintLine(pos, lastPos, Color.clear, EraserWidth, EraserHardness, paintTexture);
                    }
                    break;
                default:
                    break;
            }
            // One upload per input, after whichever mode has changed the pixels.
            paintTexture.Apply();
            lastPos = pos;
        }

        private void OnDestroy()
        {
            // Detaches the input handlers added in Init.
            inputPosition.PositionChanged -= GotInput;
            inputPosition.PressedDown -= StartInput;
            inputPosition.PressedUp -= StopInput;
        }


        // Try fill with precision, but still does weird edge fills on the borders of paint
        private Color[] FillWithPrecision(Vector2 from, Color replacementColor, Color[] colors, int width, int height, out IntVector2 minMaxIndex)
        {
            // Returned unchanged, as raw coordinates, when the start index lies past the array.
            minMaxIndex = new IntVector2((int)from.x, (int)from.y);
            IntVector2 position = new IntVector2((int)from.x, (int)from.y);

            // Flat index is x + y * width, e.g. (3, 2) in a width-10 image gives 23.
            int colorIndex = position.x + position.y * width;
            if (colorIndex < colors.Length)
            {
                minMaxIndex = new IntVector2(colorIndex, colorIndex);
                Color replaceeColor = colors[colorIndex];

                // Scanline fill. Each dequeued point fills its row to the right, then to the left,
                // and queues neighbours above and below that still need filling.
                Queue<IntVector2> queue = new Queue<IntVector2>();
                queue.Enqueue(position);
                Color currentColor = Color.blue;
                
                while (queue.Count > 0)
                {
                    IntVector2 point = queue.Dequeue();

                    // Fill and check right
                    for (int x = point.x; x < width; x++)
                    {
                        int index = x + point.y * width;
                        currentColor = colors[index];
                        // The fill stops at a pixel outside the tolerance of the tapped colour, or
                        // one already within tolerance of the replacement, so filled pixels are
                        // never filled again.
                        if (!currentColor.EqualsA(replaceeColor, precision) || currentColor.EqualsA(replacementColor, precision))
                        {
                            break;
                        }
                        else
                        {
                            colors[index] = replacementColor;

                            // Only the right pass raises the upper bound, and only the left pass
                            // lowers the lower bound.
                            if (index > minMaxIndex.y)
                            {

                                minMaxIndex.y = index; 
                            }
                        }

                        // The same pixel can be queued more than once; on a later dequeue, its
                        // right pass stops at once because the pixel is already replaced.
                        int up = point.y + 1;
                        if (up < height)
                        {
                            currentColor = colors[index + width];
                            if (currentColor.EqualsA(replaceeColor, precision) && !currentColor.EqualsA(replacementColor,precision))
                            {
                                position.x = x;
                                position.y = up;
                                queue.Enqueue(position);
                            }
                        }

                        int down = point.y - 1;
                        if (down >= 0)
                        {
                            currentColor = colors[index - width];
                            if (currentColor.EqualsA(replaceeColor, precision) && !currentColor.EqualsA(replacementColor, precision))
                            {
                                position.x = x;
                                position.y = down;
                                queue.Enqueue(position);
                            }
                        }
                    }

                    // Fill and check left
                    for (int x = point.x - 1; x >= 0; x--)
                    {
                        int index = x + point.y * width;
                        currentColor = colors[index];
                        if (!currentColor.EqualsA(replaceeColor, precision) || currentColor.EqualsA(replacementColor, precision))
                        {
                            break;
                        }
                        else
                        {
                            colors[index] = replacementColor;

                            if (index < minMaxIndex.x)
                            {

                                minMaxIndex.x = index;
                            }
                        }

                        int up = point.y + 1;
                        if (up < height)
                        {
                            currentColor = colors[index + width];
                            if (currentColor.EqualsA(replaceeColor, precision) && !currentColor.EqualsA(replacementColor, precision))
                            {
                                position.x = x;
                                position.y = up;
                                queue.Enqueue(position);
                            }
                        }

                        int down = point.y - 1;
                        if (down >= 0)
                        {
                            currentColor = colors[index - width];
                            if (currentColor.EqualsA(replaceeColor, precision) && !currentColor.EqualsA(replacementColor, precision))
                            {
                                position.x = x;
                                position.y = down;
                                queue.Enqueue(position);
                            }
                        }
                    }
                }
            }
            return colors;
        }


        // works best
        private Texture2D Fill(Vector2 from, Color replacementColor, Texture2D tex)
        {
            // Same scanline fill, but it compares with EqualsRGB instead of the tolerance test and
            // works directly on the texture's pixels.
            int width = tex.width;
            int height = tex.height;

            Color[] colors = tex.GetPixels();
            IntVector2 position = new IntVector2((int)from.x, (int)from.y);
            // The start position is read without a bounds check, so it must lie inside the
            // texture.
            Color replaceeColor = colors[position.x + position.y * width];

            Queue<IntVector2> queue = new Queue<IntVector2>();
            queue.Enqueue(position);
            Color currentColor = Color.blue;

            while (queue.Count > 0)
            {
                IntVector2 point = queue.Dequeue();

                // Fill and check right
                for (int x = point.x; x < width; x++)
                {
                    int index = x + point.y * width;
                    currentColor = colors[index];

                    // Stops at a different colour, or at one already matching the replacement,
                    // which keeps finished pixels from being refilled.
                    if (!currentColor.EqualsRGB(replaceeColor) || currentColor.EqualsRGB(replacementColor))
                    {
                        break;
                    }
                    else
                    {
                        colors[index] = replacementColor;                        
                    }

                    int up = point.y + 1;
                    if (up < height)
                    {
                        currentColor = colors[index + width];
                        if (currentColor.EqualsRGB(replaceeColor) && !currentColor.EqualsRGB(replacementColor))
                        {
                            position.x = x;
                            position.y = up;
                            queue.Enqueue(position);
                        }
                    }

                    int down = point.y - 1;
                    if (down >= 0)
                    {
                        currentColor = colors[index - width];
                        if (currentColor.EqualsRGB(replaceeColor) && !currentColor.EqualsRGB(replacementColor))
                        {
                            position.x = x;
                            position.y = down;
                            queue.Enqueue(position);
                        }
                    }
                }

                // Fill and check left
                for (int x = point.x - 1; x >= 0; x--)
                {
                    int index = x + point.y * width;
                    currentColor = colors[index];

                    if (!currentColor.EqualsRGB(replaceeColor) || currentColor.EqualsRGB(replacementColor))
                    {
                        break;
                    }
                    else
                    {
                        colors[index] = replacementColor;                        
                    }

                    int up = point.y + 1;
                    if (up < height)
                    {
                        currentColor = colors[index + width];
                        if (currentColor.EqualsRGB(replaceeColor) && !currentColor.EqualsRGB(replacementColor))
                        {
                            position.x = x;
                            position.y = up;
                            queue.Enqueue(position);
                        }
                    }

                    int down = point.y - 1;
                    if (down >= 0)
                    {
                        currentColor = colors[index - width];
                        if (currentColor.EqualsRGB(replaceeColor) && !currentColor.EqualsRGB(replacementColor))
                        {
                            position.x = x;
                            position.y = down;
                            queue.Enqueue(position);
                        }
                    }
                }
            }

            // Writes the pixels back to the texture; GotInput calls Apply afterwards.
            tex.SetPixels(colors);
            return tex;
        }

    }
}
