using System;
using System.IO;
using UnityEngine;

namespace WelreNia
{
	/// <summary>
	/// Writes an AudioClip as a 16-bit PCM WAV file under persistentDataPath.
	/// </summary>
	public static class SavWav
	{
		/// <summary>
		/// relativePath is taken below persistentDataPath; ".wav" is added when missing and folders
		/// are created. False (and the error logged) when the clip is missing or the file cannot be
		/// written.
		/// </summary>
		public static bool Save(string relativePath, AudioClip clip, out string fullPath)
		{
			fullPath = Path.Combine(Application.persistentDataPath, relativePath);
			if (!fullPath.EndsWith(".wav", StringComparison.OrdinalIgnoreCase))
			{
				fullPath += ".wav";
			}
			if (clip == null)
			{
				Debug.LogError("SavWav: no clip to save to " + fullPath);
				return false;
			}
			try
			{
				Directory.CreateDirectory(Path.GetDirectoryName(fullPath));
				float[] samples = new float[clip.samples * clip.channels];
				clip.GetData(samples, 0);
				int dataBytes = samples.Length * 2;
				using (BinaryWriter writer = new BinaryWriter(File.Create(fullPath)))
				{
					writer.Write(new char[] { 'R', 'I', 'F', 'F' });
					writer.Write(36 + dataBytes);
					writer.Write(new char[] { 'W', 'A', 'V', 'E', 'f', 'm', 't', ' ' });
					writer.Write(16);
					writer.Write((short)1);
					writer.Write((short)clip.channels);
					writer.Write(clip.frequency);
					writer.Write(clip.frequency * clip.channels * 2);
					writer.Write((short)(clip.channels * 2));
					writer.Write((short)16);
					writer.Write(new char[] { 'd', 'a', 't', 'a' });
					writer.Write(dataBytes);
					foreach (float sample in samples)
					{
						writer.Write((short)Mathf.RoundToInt(Mathf.Clamp(sample, -1f, 1f) * short.MaxValue));
					}
				}
				return true;
			}
			catch (Exception e)
			{
				Debug.LogError("SavWav: could not write " + fullPath + ": " + e.Message);
				return false;
			}
		}
	}
}
