// Stand-in for UnityEngine (engine not shipped): the engine's audio import behind WWW.GetAudioClip (WAV read here, MP3 via NLayer, OGG via NVorbis).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	internal static class AudioDecoding
	{
		// Decodes a WAV, MP3 or OGG file into a clip; the kind comes from the bytes, then the hint
		// (AudioType or file extension). Null if it cannot be decoded.
		internal static AudioClip Decode(byte[] data, string name, AudioType type, string extension)
		{
			if (data == null || data.Length < 4) return null;
			try
			{
				if (IsTag(data, 0, "RIFF") && data.Length >= 12 && IsTag(data, 8, "WAVE")) return DecodeWav(data, name);
				if (IsTag(data, 0, "OggS")) return DecodeOgg(data, name);
				if (IsTag(data, 0, "ID3") || (data[0] == 0xFF && (data[1] & 0xE0) == 0xE0)) return DecodeMp3(data, name);
				string ext = (extension ?? "").ToLowerInvariant();
				if (type == AudioType.MPEG || ext == ".mp3") return DecodeMp3(data, name);
				if (type == AudioType.OGGVORBIS || ext == ".ogg") return DecodeOgg(data, name);
			}
			catch (Exception e)
			{
				Debug.LogError("Error decoding audio " + name + ": " + e.Message);
			}
			// Reached on a decoding error and for any other kind of file, such as AIFF, which
			// Unity's own audio loader decodes but this one gives null for.
			return null;
		}

		static bool IsTag(byte[] d, int at, string tag)
		{
			if (d.Length < at + tag.Length) return false;
			for (int i = 0; i < tag.Length; i++) if (d[at + i] != tag[i]) return false;
			return true;
		}

		static AudioClip DecodeWav(byte[] d, string name)
		{
			int pos = 12, format = 0, channels = 0, rate = 0, bits = 0;
			int dataStart = -1, dataLen = 0;
			while (pos + 8 <= d.Length)
			{
				string id = Encoding.ASCII.GetString(d, pos, 4);
				long size = BitConverter.ToUInt32(d, pos + 4);
				int body = pos + 8;
				long avail = d.Length - body;
				if (size > avail) size = avail;
				if (id == "fmt " && size >= 16)
				{
					format = BitConverter.ToUInt16(d, body);
					channels = BitConverter.ToUInt16(d, body + 2);
					rate = BitConverter.ToInt32(d, body + 4);
					bits = BitConverter.ToUInt16(d, body + 14);
					if (format == 0xFFFE && size >= 26) format = BitConverter.ToUInt16(d, body + 24);
				}
				else if (id == "data")
				{
					dataStart = body;
					dataLen = (int)size;
				}
				pos = body + (int)size + (int)(size & 1);
			}
			if (dataStart < 0 || channels <= 0 || rate <= 0) throw new InvalidDataException("not a playable WAV file");
			if (!(format == 1 && (bits == 8 || bits == 16 || bits == 24 || bits == 32)) && !(format == 3 && (bits == 32 || bits == 64)))
				throw new InvalidDataException("unsupported WAV encoding (format " + format + ", " + bits + " bits)");
			int bytesPer = bits / 8;
			int frames = dataLen / (bytesPer * channels);
			var samples = new float[frames * channels];
			for (int i = 0, p = dataStart; i < samples.Length; i++, p += bytesPer)
			{
				if (format == 3) samples[i] = bits == 32 ? BitConverter.ToSingle(d, p) : (float)BitConverter.ToDouble(d, p);
				else if (bits == 8) samples[i] = (d[p] - 128) / 128f;
				else if (bits == 16) samples[i] = BitConverter.ToInt16(d, p) / 32768f;
				else if (bits == 24) samples[i] = ((d[p] | (d[p + 1] << 8) | (d[p + 2] << 16)) << 8 >> 8) / 8388608f;
				else samples[i] = BitConverter.ToInt32(d, p) / 2147483648f;
			}
			if (frames == 0) throw new InvalidDataException("WAV file holds no samples");
			return AudioClip.FromSamples(name, samples, channels, rate);
		}

		static AudioClip DecodeMp3(byte[] d, string name)
		{
			using (var mp3 = new NLayer.MpegFile(new MemoryStream(d, false)))
			{
				float[] all = ReadAll((buf, n) => mp3.ReadSamples(buf, 0, n));
				if (all.Length == 0 || mp3.Channels <= 0) throw new InvalidDataException("MP3 file holds no frames");
				return AudioClip.FromSamples(name, all, mp3.Channels, mp3.SampleRate);
			}
		}

		static AudioClip DecodeOgg(byte[] d, string name)
		{
			using (var ogg = new NVorbis.VorbisReader(new MemoryStream(d, false), true))
			{
				float[] all = ReadAll((buf, n) => ogg.ReadSamples(buf, 0, n));
				if (all.Length == 0) throw new InvalidDataException("OGG file holds no samples");
				return AudioClip.FromSamples(name, all, ogg.Channels, ogg.SampleRate);
			}
		}

		static float[] ReadAll(Func<float[], int, int> read)
		{
			var chunks = new List<float[]>();
			var buf = new float[65536];
			int total = 0, n;
			while ((n = read(buf, buf.Length)) > 0)
			{
				var part = new float[n];
				Array.Copy(buf, part, n);
				chunks.Add(part);
				total += n;
			}
			var all = new float[total];
			int at = 0;
			foreach (float[] part in chunks) { Array.Copy(part, 0, all, at, part.Length); at += part.Length; }
			return all;
		}
	}
}
