// Stand-in for UnityEngine (engine not shipped): WWW reading local files and file:// URLs at once (no network here).
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public enum ThreadPriority { BelowNormal = 1, Normal = 2, High = 4 }

	public class WWW : CustomYieldInstruction, IDisposable
	{
		readonly string m_Url;
		readonly string m_Path;
		byte[] m_Bytes;
		string m_Error;

		public WWW(string url)
		{
			m_Url = url;
			m_Path = LocalPath(url);
			// A URL with any scheme other than file, such as http, gets a connection error in this
			// stub instead of being downloaded as in Unity.
			if (m_Path == null)
				m_Error = "Cannot connect to destination host";
			else if (!File.Exists(m_Path))
				m_Error = "Couldn't open file " + m_Path;
			else
			{
				try { m_Bytes = File.ReadAllBytes(m_Path); }
				catch (Exception e) { m_Error = "Couldn't open file " + m_Path + ": " + e.Message; }
			}
		}

		// The file a URL names: a plain path, or file:// with an absolute or relative path; null for other schemes.
		internal static string LocalPath(string url)
		{
			if (string.IsNullOrEmpty(url)) return null;
			string p = url;
			if (p.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
			{
				p = p.Substring(7);
				if (p.StartsWith("localhost/", StringComparison.OrdinalIgnoreCase)) p = p.Substring(9);
				p = Uri.UnescapeDataString(p);
			}
			else if (p.IndexOf("://", StringComparison.Ordinal) > 0 || p.StartsWith("jar:", StringComparison.OrdinalIgnoreCase)) return null;
			return p;
		}

		// The data is there at once; a coroutine that yields it still resumes in a later frame.
		readonly int m_Frame = Time.frameCount;
		public override bool keepWaiting { get { return Time.frameCount == m_Frame; } }
		/// <summary>
		/// isDone is true from construction in this stub, since the constructor has already read
		/// the file, unlike Unity, where it stays false until the download finishes.
		/// </summary>
		public bool isDone { get { return true; } }
		public string url { get { return m_Url; } }
		public string error { get { return m_Error; } }
		public ThreadPriority threadPriority { get; set; } = ThreadPriority.Normal;

		public byte[] bytes { get { return m_Bytes ?? new byte[0]; } }

		public string text
		{
			get
			{
				if (m_Bytes == null) return "";
				int skip = m_Bytes.Length >= 3 && m_Bytes[0] == 0xEF && m_Bytes[1] == 0xBB && m_Bytes[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(m_Bytes, skip, m_Bytes.Length - skip);
			}
		}

		// A new texture each time it is read, as in the engine.
		public Texture2D texture
		{
			get
			{
				var tex = new Texture2D(2, 2);
				if (!tex.LoadImage(bytes)) Debug.LogError("WWW.texture: the data at " + m_Url + " is not an image");
				tex.name = ClipName();
				return tex;
			}
		}

		public void LoadImageIntoTexture(Texture2D tex)
		{
			if (tex == null) throw new ArgumentNullException(nameof(tex));
			if (!tex.LoadImage(bytes)) Debug.LogError("LoadImageIntoTexture: the data at " + m_Url + " is not an image");
		}

		string ClipName() { return m_Path != null ? Path.GetFileNameWithoutExtension(m_Path) : ""; }

		AudioClip Audio(AudioType type)
		{
			if (m_Bytes == null) return null;
			AudioClip clip = AudioDecoding.Decode(m_Bytes, ClipName(), type, m_Path != null ? Path.GetExtension(m_Path) : null);
			if (clip == null) Debug.LogError("Error: Cannot create FMOD::Sound instance for resource " + m_Url + ", (Unsupported file or audio format. )");
			return clip;
		}

		public AudioClip GetAudioClip(bool threeD) { return GetAudioClip(threeD, false); }
		public AudioClip GetAudioClip(bool threeD, bool stream) { return GetAudioClip(threeD, stream, AudioType.UNKNOWN); }
		public AudioClip GetAudioClip(bool threeD, bool stream, AudioType audioType) { return Audio(audioType); }
		public AudioClip GetAudioClipCompressed(bool threeD) { return GetAudioClipCompressed(threeD, AudioType.UNKNOWN); }
		public AudioClip GetAudioClipCompressed(bool threeD, AudioType audioType) { return Audio(audioType); }

		public void Dispose() { m_Bytes = null; }
	}
}
