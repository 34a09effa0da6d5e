using UnityEngine;

namespace WelreNia
{
	/// <summary>
	/// Filters on pixel arrays laid out as Texture2D.GetPixels gives them (row by row from the
	/// bottom-left).
	/// </summary>
	public static class TextureFiltering
	{
		/// <summary>
		/// Box blur over (2 * radius + 1)^2 pixels, edges clamped. Alpha is blurred only with
		/// blurAlpha, else kept.
		/// </summary>
		public static Color[] BlurColorArray(Color[] colors, int width, int height, int radius, bool blurAlpha)
		{
			if (radius <= 0 || width <= 0 || height <= 0)
			{
				return colors;
			}
			// Separable: rows first, then columns.
			Color[] rows = BlurPass(colors, width, height, radius, 1, 0);
			Color[] result = BlurPass(rows, width, height, radius, 0, 1);
			if (!blurAlpha)
			{
				for (int i = 0; i < result.Length; i++)
				{
					result[i].a = colors[i].a;
				}
			}
			return result;
		}

		private static Color[] BlurPass(Color[] source, int width, int height, int radius, int stepX, int stepY)
		{
			Color[] result = new Color[source.Length];
			float count = 2 * radius + 1;
			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
				{
					Color sum = Color.clear;
					for (int k = -radius; k <= radius; k++)
					{
						int sx = Mathf.Clamp(x + k * stepX, 0, width - 1);
						int sy = Mathf.Clamp(y + k * stepY, 0, height - 1);
						sum += source[sx + sy * width];
					}
					result[x + y * width] = sum / count;
				}
			}
			return result;
		}

		/// <summary>
		/// Sobel edges of the brightness (transparent pixels count as white paper). A pixel whose
		/// gradient, 0..1 for a full black-white step, is above threshold becomes opaque black; the
		/// rest white, transparent with transparentBackground.
		/// </summary>
		public static Color[] EdgeDetectColorArray(Color[] colors, int width, int height, float threshold, bool transparentBackground)
		{
			float[] light = new float[colors.Length];
			for (int i = 0; i < colors.Length; i++)
			{
				Color c = colors[i];
				float luminance = 0.299f * c.r + 0.587f * c.g + 0.114f * c.b;
				light[i] = luminance * c.a + (1f - c.a);
			}

			Color background = transparentBackground ? new Color(1f, 1f, 1f, 0f) : Color.white;
			Color[] result = new Color[colors.Length];
			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
				{
					float gx = Sample(light, width, height, x + 1, y - 1) + 2f * Sample(light, width, height, x + 1, y) + Sample(light, width, height, x + 1, y + 1)
						- Sample(light, width, height, x - 1, y - 1) - 2f * Sample(light, width, height, x - 1, y) - Sample(light, width, height, x - 1, y + 1);
					float gy = Sample(light, width, height, x - 1, y + 1) + 2f * Sample(light, width, height, x, y + 1) + Sample(light, width, height, x + 1, y + 1)
						- Sample(light, width, height, x - 1, y - 1) - 2f * Sample(light, width, height, x, y - 1) - Sample(light, width, height, x + 1, y - 1);
					float magnitude = Mathf.Sqrt(gx * gx + gy * gy) / 4f;
					result[x + y * width] = magnitude > threshold ? Color.black : background;
				}
			}
			return result;
		}

		private static float Sample(float[] values, int width, int height, int x, int y)
		{
			return values[Mathf.Clamp(x, 0, width - 1) + Mathf.Clamp(y, 0, height - 1) * width];
		}
	}
}
