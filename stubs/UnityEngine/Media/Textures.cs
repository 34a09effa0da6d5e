// Stand-in for UnityEngine (engine not shipped): Texture, Texture2D with real pixels (PNG/JPG via StbImageSharp), RenderTexture, WebCamTexture.
using System;
using StbImageSharp;

namespace UnityEngine
{
	public enum TextureFormat { RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
	public enum FilterMode { Point = 0, Bilinear = 1 }
	public enum TextureWrapMode { Repeat = 0, Clamp = 1 }
	public enum RenderTextureFormat { ARGB32 = 0 }
	public enum RenderTextureReadWrite { Linear = 1 }

	public class Texture : Object
	{
		internal int m_Width, m_Height;

		public virtual int width { get { return m_Width; } set { m_Width = value; } }
		public virtual int height { get { return m_Height; } set { m_Height = value; } }
		public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
		public TextureWrapMode wrapMode { get; set; } = TextureWrapMode.Repeat;
		public int anisoLevel { get; set; } = 1;
	}

	public class Texture2D : Texture
	{
		// RGBA bytes, row 0 at the bottom as in Unity.
		internal byte[] m_Pixels;
		TextureFormat m_Format;

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true, false) { }
		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height, textureFormat, mipChain, false) { }

		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain, bool linear)
		{
			if (width < 0 || height < 0) throw new ArgumentException("Texture dimensions must not be negative");
			m_Width = width;
			m_Height = height;
			m_Format = textureFormat;
			m_Pixels = new byte[width * height * 4];
			// A fresh Unity texture reads as uninitialised grey (205/255 in every channel).
			for (int i = 0; i < m_Pixels.Length; i++) m_Pixels[i] = 205;
		}

		public TextureFormat format { get { return m_Format; } }
		public override int width { get { return m_Width; } set { throw new NotSupportedException("Texture2D width is read-only"); } }
		public override int height { get { return m_Height; } set { throw new NotSupportedException("Texture2D height is read-only"); } }

		static byte ToByte(float v)
		{
			if (v <= 0f) return 0;
			if (v >= 1f) return 255;
			return (byte)Math.Round(v * 255f);
		}

		Color Read(int i) { return new Color(m_Pixels[i] / 255f, m_Pixels[i + 1] / 255f, m_Pixels[i + 2] / 255f, m_Pixels[i + 3] / 255f); }

		void Write(int i, Color c)
		{
			m_Pixels[i] = ToByte(c.r); m_Pixels[i + 1] = ToByte(c.g); m_Pixels[i + 2] = ToByte(c.b);
			m_Pixels[i + 3] = HasAlpha ? ToByte(c.a) : (byte)255;
		}

		bool HasAlpha { get { return m_Format != TextureFormat.RGB24; } }

		void CheckBlock(int x, int y, int w, int h)
		{
			if (x < 0 || y < 0 || w < 0 || h < 0 || x + w > m_Width || y + h > m_Height)
				throw new ArgumentException("Texture rectangle is out of bounds (" + x + "," + y + " " + w + "x" + h + " in " + m_Width + "x" + m_Height + ")");
		}

		int Wrap(int v, int size)
		{
			if (size == 0) return 0;
			if (wrapMode == TextureWrapMode.Repeat) { v %= size; return v < 0 ? v + size : v; }
			return v < 0 ? 0 : v >= size ? size - 1 : v;
		}

		public Color GetPixel(int x, int y)
		{
			if (m_Width == 0 || m_Height == 0) return new Color(0, 0, 0, 0);
			return Read((Wrap(y, m_Height) * m_Width + Wrap(x, m_Width)) * 4);
		}

		public void SetPixel(int x, int y, Color color)
		{
			if (x < 0 || y < 0 || x >= m_Width || y >= m_Height) return;
			Write((y * m_Width + x) * 4, color);
		}

		public Color[] GetPixels() { return GetPixels(0, 0, m_Width, m_Height); }

		public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
		{
			CheckBlock(x, y, blockWidth, blockHeight);
			var result = new Color[blockWidth * blockHeight];
			for (int row = 0; row < blockHeight; row++)
			{
				int src = ((y + row) * m_Width + x) * 4, dst = row * blockWidth;
				for (int col = 0; col < blockWidth; col++, src += 4) result[dst + col] = Read(src);
			}
			return result;
		}

		public void SetPixels(Color[] colors) { SetPixels(0, 0, m_Width, m_Height, colors); }

		public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
		{
			if (colors == null) throw new ArgumentNullException(nameof(colors));
			CheckBlock(x, y, blockWidth, blockHeight);
			if (colors.Length < blockWidth * blockHeight) throw new ArgumentException("Array size must be at least width*height");
			for (int row = 0; row < blockHeight; row++)
			{
				int dst = ((y + row) * m_Width + x) * 4, src = row * blockWidth;
				for (int col = 0; col < blockWidth; col++, dst += 4) Write(dst, colors[src + col]);
			}
		}

		public Color32[] GetPixels32()
		{
			var result = new Color32[m_Width * m_Height];
			for (int i = 0, p = 0; i < result.Length; i++, p += 4)
				result[i] = new Color32(m_Pixels[p], m_Pixels[p + 1], m_Pixels[p + 2], m_Pixels[p + 3]);
			return result;
		}

		// Pixels live on the CPU side only, so there is nothing to upload.
		public void Apply() { }

		// Decodes PNG/JPG (and the other formats stb reads) into this texture, resizing it.
		public bool LoadImage(byte[] data)
		{
			if (data == null || data.Length == 0) return false;
			ImageResult img;
			try { img = ImageResult.FromMemory(data, ColorComponents.RedGreenBlueAlpha); }
			catch (Exception) { return false; }
			if (img == null || img.Data == null) return false;
			m_Width = img.Width;
			m_Height = img.Height;
			// The format follows the decoded channels here: a source with alpha becomes RGBA32 and
			// any other RGB24. Unity instead loads every PNG as ARGB32 and a JPG as RGB24.
			// m_Pixels stays RGBA either way.
			m_Format = img.SourceComp == ColorComponents.RedGreenBlueAlpha || img.SourceComp == ColorComponents.GreyAlpha ? TextureFormat.RGBA32 : TextureFormat.RGB24;
			m_Pixels = new byte[m_Width * m_Height * 4];
			int stride = m_Width * 4;
			for (int row = 0; row < m_Height; row++)
				Buffer.BlockCopy(img.Data, (m_Height - 1 - row) * stride, m_Pixels, row * stride, stride);
			return true;
		}

		// Copies from RenderTexture.active; nothing is drawn, so that is its clear colour.
		public void ReadPixels(Rect source, int destX, int destY)
		{
			RenderTexture rt = RenderTexture.active;
			// With no active render texture, Unity reads from the screen; this stub writes opaque
			// black instead.
			Color fill = rt != null ? rt.m_ClearColor : new Color(0, 0, 0, 1);
			int w = (int)source.width, h = (int)source.height;
			// Only the size of source is used, and pixels past the texture's edge are dropped
			// silently, where Unity logs an out-of-bounds read.
			for (int y = destY; y < destY + h && y < m_Height; y++)
				for (int x = destX; x < destX + w && x < m_Width; x++)
					if (x >= 0 && y >= 0) Write((y * m_Width + x) * 4, fill);
		}

		internal override Object EngineClone()
		{
			var copy = (Texture2D)base.EngineClone();
			copy.m_Pixels = (byte[])m_Pixels.Clone();
			return copy;
		}
	}

	public class RenderTexture : Texture
	{
		internal Color m_ClearColor = new Color(0, 0, 0, 0);

		/// <summary>
		/// Depth, format and readWrite are ignored here; only the size is kept.
		/// </summary>
		public RenderTexture(int width, int height, int depth, RenderTextureFormat format, RenderTextureReadWrite readWrite)
		{
			m_Width = width;
			m_Height = height;
		}

		public static RenderTexture active { get; set; }
		public int antiAliasing { get; set; } = 1;
		public bool useMipMap { get; set; }
	}

	public struct WebCamDevice
	{
		public string name { get; internal set; }
		public bool isFrontFacing { get; internal set; }
	}

	// The device's camera: one back camera that delivers a blank picture.
	public class WebCamTexture : Texture
	{
		public WebCamTexture() : this(null) { }

		public WebCamTexture(string deviceName)
		{
			m_Width = 640;
			m_Height = 480;
		}

		public static WebCamDevice[] devices { get { return new[] { new WebCamDevice { name = "Camera 0", isFrontFacing = false } }; } }

		public bool isPlaying { get; private set; }
		/// <summary>
		/// This is true on every frame while playing, whereas Unity reports true only on frames
		/// that bring a new camera image.
		/// </summary>
		public bool didUpdateThisFrame { get { return isPlaying; } }
		public bool videoVerticallyMirrored { get { return false; } }
		public int videoRotationAngle { get { return 0; } }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}
}
