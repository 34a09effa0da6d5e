// Stand-in for the Capture And Save plugin (not shipped): the device gallery is the folder
// "Gallery" under Application.persistentDataPath; a saved texture becomes the next free
// Image_NNN.png there (an RGBA PNG of the texture's pixels), and its path is printed to standard
// output, as Application.OpenURL prints its address.
using System.IO;
using System.IO.Compression;
using System.Text;
using UnityEngine;

public enum ImageType
{
	Photo
}

public class CaptureAndSave : MonoBehaviour
{
	public void SaveTextureToGallery(Texture2D texture, ImageType imageType)
	{
		string folder = Path.Combine(Application.persistentDataPath, "Gallery");
		Directory.CreateDirectory(folder);
		int index = 1;
		string path;
		while (File.Exists(path = Path.Combine(folder, "Image_" + index.ToString("000") + ".png")))
		{
			index++;
		}
		File.WriteAllBytes(path, EncodePng(texture));
		System.Console.WriteLine("SaveToGallery: " + path);
	}

	static byte[] EncodePng(Texture2D texture)
	{
		int width = texture.width, height = texture.height;
		Color32[] pixels = texture.GetPixels32();
		MemoryStream raw = new MemoryStream();
		using (ZLibStream zlib = new ZLibStream(raw, CompressionLevel.Optimal, true))
		{
			// Texture rows run bottom-up, PNG rows top-down; each row starts with filter type 0.
			byte[] row = new byte[1 + width * 4];
			for (int y = height - 1; y >= 0; y--)
			{
				for (int x = 0; x < width; x++)
				{
					Color32 c = pixels[y * width + x];
					int p = 1 + x * 4;
					row[p] = c.r; row[p + 1] = c.g; row[p + 2] = c.b; row[p + 3] = c.a;
				}
				zlib.Write(row, 0, row.Length);
			}
		}
		MemoryStream png = new MemoryStream();
		png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
		byte[] header = new byte[13];
		WriteBigEndian(header, 0, (uint)width);
		WriteBigEndian(header, 4, (uint)height);
		header[8] = 8;
		header[9] = 6;
		WriteChunk(png, "IHDR", header);
		WriteChunk(png, "IDAT", raw.ToArray());
		WriteChunk(png, "IEND", new byte[0]);
		return png.ToArray();
	}

	static void WriteChunk(Stream png, string type, byte[] data)
	{
		byte[] word = new byte[4];
		WriteBigEndian(word, 0, (uint)data.Length);
		png.Write(word, 0, 4);
		byte[] typeAndData = new byte[4 + data.Length];
		Encoding.ASCII.GetBytes(type, 0, 4, typeAndData, 0);
		data.CopyTo(typeAndData, 4);
		png.Write(typeAndData, 0, typeAndData.Length);
		uint crc = 0xFFFFFFFF;
		foreach (byte b in typeAndData)
		{
			crc ^= b;
			for (int k = 0; k < 8; k++)
			{
				crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			}
		}
		WriteBigEndian(word, 0, crc ^ 0xFFFFFFFF);
		png.Write(word, 0, 4);
	}

	static void WriteBigEndian(byte[] buffer, int at, uint value)
	{
		buffer[at] = (byte)(value >> 24);
		buffer[at + 1] = (byte)(value >> 16);
		buffer[at + 2] = (byte)(value >> 8);
		buffer[at + 3] = (byte)value;
	}
}
