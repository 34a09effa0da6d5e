using WelreNia;
using UnityEngine;

namespace WelreNia
{
public class TextureDrawing
{
    /// <summary>	Create mask/reveal textures. </summary>
    /// <remarks>	2016-04-06. </remarks>
    /// <param name="width">	   	The width. </param>
    /// <param name="height">	   	The height. </param>
    /// <param name="clearAlpha">  	The clear alpha. </param>
    /// <returns>	The new blank mask texture. </returns>
    public static Texture2D CreateBlankMaskTexture(int width, int height, float clearAlpha)
    {
        Texture2D outputMask = new Texture2D(width, height, TextureFormat.ARGB32, false, false);

        ClearMaskTexture(outputMask, clearAlpha);
        return outputMask;
    }

    /// <summary>	Clears the given texture. </summary>
    /// <remarks>	2016-04-06. </remarks>
    /// <param name="tex">			The tex. </param>
    /// <param name="clearAlpha">  	The clear alpha. </param>
    public static void ClearMaskTexture(Texture2D tex, float clearAlpha)
    {
        Color fillColor = new Color(clearAlpha, clearAlpha, clearAlpha, clearAlpha);
        Color[] fillColorArray = new Color[tex.width * tex.height];

        // Both loops cover every pixel exactly once, so the result is correct even though the loop
        // names are swapped; the index is row-major: column + row * width.
        for (int y = 0; y < tex.width; y++)
        {
            for (int x = 0; x < tex.height; x++)
            {
                int index = y + (x * tex.width);
                fillColorArray[index] = fillColor;
            }
        }

        tex.SetPixels(0, 0, tex.width, tex.height, fillColorArray);
        tex.Apply();
    }

    public delegate float AlphaOperation(float targetAlpha, float sourceAlpha);

    public static void SplatAlphaToTexture(Texture2D target, int texpositionX, int texpositionY, Texture2D brush, AlphaOperation operation)
    {
        // Get gap for brush to main texture
        int topleft_x = texpositionX - brush.width / 2;
        int topleft_y = texpositionY - brush.height / 2;

        // Check it fit to clamp width and take less pixels to read, suppose texpositionX can't be bigger than pixels.width or lower than zero.
        // The same for height.
        int left_x = Mathf.Max(-topleft_x, 0);
        int left_y = Mathf.Max(-topleft_y, 0);
        topleft_x += left_x;
        topleft_y += left_y;

        int countX = brush.width - left_x;
        int countY = brush.height - left_y;

        // Get the amount clamped from bottom and top of the texture size
        int clampFromBottomX = Mathf.Max((topleft_x + countX) - target.width, 0);
        int clampFromBottomY = Mathf.Max((topleft_y + countY) - target.height, 0);

        // Sustract the amount clamped from bottom to the amount of pixels to fetch
        countX = countX - clampFromBottomX;
        countY = countY - clampFromBottomY;

        // A brush lying fully outside the texture gives a count of zero or less and changes
        // nothing.
        if (countX > 0 && countY > 0)
        {
            // fetch the pixels in bulk for faster GPU communication
            Color[] targetColors = target.GetPixels(topleft_x, topleft_y, countX, countY);
            // The full brush array is read, so brush indices keep brush.width as the row stride,
            // shifted by left_x and left_y.
            Color[] brushColors = brush.GetPixels();

            // for each target pixel in the working part of the texture
            for (int x = 0; x < countX; x++)
            {
                for (int y = 0; y < countY; y++)
                {
                    // index to array, remove stride from index calc.
                    int targetColumnMajorIndex = x + (y * countX);
                    Color targetColorAtColumnMajorIndex = targetColors[targetColumnMajorIndex];

                    Color brushColorAtMajorColumnIndex = brushColors[(x + left_x) + ((y + left_y) * brush.width)];
                    float brushAlphaAtMajorColumnIndex = operation(targetColorAtColumnMajorIndex.a, brushColorAtMajorColumnIndex.a);

                    // For erasing the background:
                    // 1.make sure to apply correct analogies for image operations — alpha is from 0 (transparent) thru
                    //  1 (opaque); up means opacity increases and down (toward 0) means more transparency
                    // 2.start with greatest alpha possible (ever up to 1.0); imagine '1.0' transparency
                    // 3.imagine picking up a 'damper' brush and mixing with previous color to decrease alpha
                    targetColors[targetColumnMajorIndex] = Color.white * brushAlphaAtMajorColumnIndex;
                }
            }
            target.SetPixels(topleft_x, topleft_y, countX, countY, targetColors);

            target.Apply();
        }
    }

    public static void MaxSplatAlphaToTexture(Texture2D target, int texpositionX, int texpositionY, Texture2D brush)
    {
        SplatAlphaToTexture(target, texpositionX, texpositionY, brush, MaxAlpha);
    }

    public static void MinSubtractiveSplatAlphaToTexture(Texture2D target, int texpositionX, int texpositionY, Texture2D brush)
    {
        SplatAlphaToTexture(target, texpositionX, texpositionY, brush, MinSubtractiveAlpha);
    }

    public static void CopyTexture(Texture2D target, Texture2D source)
    {
        Color[] sourceColors = source.GetPixels();
        target.SetPixels(sourceColors);

        target.Apply();
    }

    public static Texture2D CopyTexture(Texture2D source)
    {
        Texture2D target = new Texture2D(source.width, source.height, source.format, false);
        Color[] sourceColors = source.GetPixels();
        target.SetPixels(sourceColors);

        target.Apply();
        return target;
    }

    // For eraser/reveal:
    // The literature (https://en.wikipedia.org/wiki/Layer_(image_editing)#Composite_filters):
    //  suggests taking the MaximumAlpha
    public static float MaxAlpha(float targetAlpha, float sourceAlpha)
    {
        return Mathf.Max(targetAlpha, sourceAlpha); // MAX(a, b)
    }

    public static float MinSubtractiveAlpha(float targetAlpha, float sourceAlpha)
    {
        // The brush's alpha removes opacity: a brush alpha of 0.8 caps the target at 0.2, and
        // never raises it.
        return Mathf.Min(targetAlpha, 1.0f - sourceAlpha);
    }

    // Affect every alpha channel pixel in the texture equally no matter where it is (only looks at color value relative to opacity)
    public static void MaxSplatAlphaToTexture(Texture2D target, Texture2D source)
    {
        SplatAlphaToTexture(target, source, MaxAlpha);
    }

    public static void MinSubtractiveSplatAlphaToTexture(Texture2D target, Texture2D source)
    {
        SplatAlphaToTexture(target, source, MinSubtractiveAlpha);
    }

    public static void SplatAlphaToTexture(Texture2D target, Texture2D source, AlphaOperation operation)
    {
        // Target and source must have the same size and layout, because the source's index is used
        // for both arrays.
        Color[] splatColors = source.GetPixels();
        Color[] targetColors = target.GetPixels();

        for (int x = 0; x < source.width; x++)
        {
            for (int y = 0; y < source.height; y++)
            {
                int splatColumnMajorIndex = x + (y * source.width);
                Color targetColorAtColumnMajorIndex = targetColors[splatColumnMajorIndex];
                Color splatColorAtMajorColumnIndex = splatColors[splatColumnMajorIndex];

                // MaxAlpha: because overlaps will result in 0 (erasing brush could have created the below situation while we still want to keep the background eventually as well)
                // Example: Erase, draw a new background behind, and redraw erased parts (or parts spanning those)
                float splatAlphaAtMajorColumnIndex = operation(targetColorAtColumnMajorIndex.a, splatColorAtMajorColumnIndex.a);

                // For erasing the background:
                // 1.make sure to apply correct analogies for image operations — alpha is from 0 (transparent) thru
                //  1 (opaque); up means opacity increases and down (toward 0) means more transparency
                // 2.start with greatest alpha possible (ever up to 1.0); imagine '1.0' transparency
                // 3.imagine picking up a 'damper' brush and mixing with previous color to decrease alpha
                targetColors[splatColumnMajorIndex] = Color.white * splatAlphaAtMajorColumnIndex;
            }
        }
        target.SetPixels(targetColors);
        target.Apply();
    }

    public static Texture2D PaintLine(Vector2 from, Vector2 to, Color col, float rad, float hardness, Texture2D tex)
    {
        // The radius is truncated when growing the box, so a fractional part is left out of the
        // bounds; the falloff test below uses rad + 1 instead.
        int radi = (int)rad;

        // The box around the segment, grown by the radius, is clamped to the texture so GetPixels
        // stays within range.
        int oy = Mathf.Clamp((int)Mathf.Min(from.y, to.y) - radi, 0, tex.height);
        int ox = Mathf.Clamp((int)Mathf.Min(from.x, to.x) - radi, 0, tex.width);
        int ey = Mathf.Clamp((int)Mathf.Max(from.y, to.y) + radi, 0, tex.height);
        int ex = Mathf.Clamp((int)Mathf.Max(from.x, to.x) + radi, 0, tex.width);
        Vector2 direction = to - from;

        Vector2 normDirection = direction.normalized;
        float magnitude = direction.magnitude;

        int width = ex - ox;
        int height = ey - oy;

        // floats maximum distance squared from the line at which to compute the falloff
        float maxSqrDistancePlusOne = (rad + 1.0f) * (rad + 1.0f);

        // fetch the pixels in bulk for faster GPU communication
        Color[] pix = tex.GetPixels(ox, oy, width, height);
        Vector2 position = new Vector2(ox, oy);

        Color no = Color.black;

        Vector2 coord;

        int columnStops = 0;
        bool rowComputed = false;
        for (int y = 0; y < height; y++)
        {
            rowComputed = false;
            for (int x = 0; x < width; x++)
            {
                // offset coord to pixel center
                coord = new Vector2(x + ox + 0.5f, y + oy + 0.5f);

                // Get nearest point to line segment,
                float sqrDistance = (coord - MathTCUtils.NearestPointStrictFromDirection(magnitude, normDirection, from, to, coord)).sqrMagnitude;

                // Try skipping where the distance is too far away
                if (sqrDistance > maxSqrDistancePlusOne)
                {
                    // Once a pixel in this row has been painted, the first pixel past the cutoff
                    // ends the row, since the segment's footprint on a row is one continuous run.
                    columnStops++;
                    if(rowComputed)
                    {
                        x = width;
                    }
                    continue;
                }

                sqrDistance = MathTCUtils.GaussFalloff(Mathf.Sqrt(sqrDistance), rad) * hardness;

                int arrayIndex = y * width + x;
                Color newColor = no;
                if (sqrDistance > 0)
                {
                    // A hardness of 1000 or more paints the colour solid, with no blending.
                    if (hardness < 1000)
                    {
                        newColor = Color.Lerp(pix[arrayIndex], col, sqrDistance);
                    }
                    else
                    {
                        newColor = col;
                    }
                }
                else
                {
                    // Pixels with zero falloff keep their colour and do not count as painted for
                    // the early row exit.
                    continue;
                }

                //make sure this loops gets not skipped
                rowComputed = true;
                pix[arrayIndex] = newColor;
            }
        }

        //set pixels damnit
        tex.SetPixels((int)position.x, (int)position.y, width, height, pix);
        return tex;
    }

    public static void FillTexture(Texture2D tex, Color col)
    {
        Color[] toFill = tex.GetPixels();
        for (int i = 0; i < toFill.Length; i++)
        {
            toFill[i] = col;
        }
        tex.SetPixels(toFill);
        tex.Apply();
    }

    public static Texture2D CombineTextures(Texture2D baseTex, Texture2D addedTex)
    {
        // The base texture is changed in place and returned; no copy is made.
        Texture2D output = baseTex;

        //if an added texture is present draw it depending on its existing alpha values
        if (addedTex != null)
        {
            Texture2D smokeTex = addedTex;

            Color[] baseTexPixels = output.GetPixels();
            Color[] addedTexPixels = smokeTex.GetPixels();

            smokeTex = null;

            //lerp the pixels
            for (int i = 0; i < baseTexPixels.Length; i++)
            {
                // The added texture's alpha is the blend weight, so an alpha of 1 replaces the
                // pixel and 0 keeps the base. Both textures must have the same number of pixels.
                baseTexPixels[i] = Color.Lerp(baseTexPixels[i], addedTexPixels[i], addedTexPixels[i].a / 1.0f);
            }

            output.SetPixels(baseTexPixels);
            output.Apply();
        }
        return output;
    }
}
}
