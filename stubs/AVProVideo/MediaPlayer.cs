// Stand-in for AVPro Video's MediaPlayer (RenderHeads, not shipped). A movie is a device: opening an
// existing file succeeds, the playing position advances with Time while playing and stops (or wraps
// when looping) at the end. Duration, frame size and whether it has sound come from the file's MP4/MOV
// header; a file without a readable header plays for DefaultDurationMs at DefaultWidth x DefaultHeight,
// without sound.
// Frames are not decoded: the texture is a blank one of the movie's size.
// The project holds this library's other interfaces and enums (AVProVideo.cs).
using System;
using System.IO;
using System.Text;
using UnityEngine;

namespace RenderHeads.Media.AVProVideo
{
	public interface IMediaControl
	{
		bool CanPlay();
		bool IsPlaying();
		bool IsPaused();
		bool IsFinished();
		void Seek(float timeMs);
		void SetLooping(bool looping);
		void SetVolume(float volume);
		float GetVolume();
		void MuteAudio(bool mute);
		ErrorCode GetLastError();
	}

	public interface IMediaInfo
	{
		float GetDurationMs();
		bool HasAudio();
	}

	public class MediaPlayer : MonoBehaviour, IMediaControl, IMediaInfo, IMediaProducer
	{
		public enum FileLocation
		{
			/// <summary>
			/// This is the only location in this stub; AVPro Video's FileLocation also has
			/// locations relative to the project, streaming assets, data and persistent data
			/// folders.
			/// </summary>
			AbsolutePathOrURL
		}

		public const float DefaultDurationMs = 10000f;
		public const int DefaultWidth = 256;
		public const int DefaultHeight = 256;

		public string m_VideoPath = string.Empty;
		public bool m_Loop;

		bool open, playing, paused, finished, muted, hasAudio;
		float volume = 1f;
		float durationMs, currentMs;
		int frameCount;
		Texture2D frame;
		ErrorCode lastError;

		public IMediaControl Control { get { return this; } }
		public IMediaInfo Info { get { return this; } }
		public IMediaProducer TextureProducer { get { return this; } }

		public bool OpenVideoFromFile(FileLocation location, string path, bool autoPlay = true)
		{
			CloseVideo();
			m_VideoPath = path;
			string file = path != null && path.StartsWith("file://") ? path.Substring(7) : path;
			// Only local files open here, and an http or other URL fails with LoadFailed; AVPro
			// Video with AbsolutePathOrURL can also stream from a URL.
			if (string.IsNullOrEmpty(file) || !File.Exists(file))
			{
				Debug.LogError("[AVProVideo] Failed to open " + path);
				lastError = ErrorCode.LoadFailed;
				return false;
			}
			MovieHeader header = ReadMovieHeader(file);
			durationMs = header != null ? header.durationMs : DefaultDurationMs;
			hasAudio = header != null && header.hasAudio;
			frame = new Texture2D(header != null ? header.width : DefaultWidth, header != null ? header.height : DefaultHeight);
			frame.name = Path.GetFileName(file);
			// Opening completes at once, so CanPlay is already true when this returns; AVPro Video
			// loads in the background, and CanPlay turns true later.
			open = true;
			if (autoPlay)
			{
				Play();
			}
			return true;
		}

		public void CloseVideo()
		{
			open = playing = paused = finished = hasAudio = false;
			lastError = ErrorCode.None;
			currentMs = durationMs = 0f;
			frameCount = 0;
			frame = null;
		}

		public void Play()
		{
			if (!open) return;
			if (finished && !m_Loop) Seek(0f);
			playing = true;
			paused = false;
		}

		public void Pause()
		{
			if (!open) return;
			playing = false;
			paused = true;
		}

		public void Stop()
		{
			playing = false;
			paused = false;
		}

		public void Rewind(bool pause)
		{
			if (pause) Pause();
			Seek(0f);
		}

		void Update()
		{
			if (!playing) return;
			currentMs += Time.deltaTime * 1000f;
			frameCount++;
			if (currentMs >= durationMs)
			{
				if (m_Loop && durationMs > 0f)
				{
					currentMs %= durationMs;
				}
				else
				{
					currentMs = durationMs;
					playing = false;
					finished = true;
				}
			}
		}

		bool IMediaControl.CanPlay() { return open; }
		ErrorCode IMediaControl.GetLastError() { return lastError; }
		bool IMediaControl.IsPlaying() { return playing; }
		bool IMediaControl.IsPaused() { return paused; }
		bool IMediaControl.IsFinished() { return finished; }
		void IMediaControl.SetLooping(bool looping) { m_Loop = looping; }
		void IMediaControl.SetVolume(float value) { volume = value; }
		float IMediaControl.GetVolume() { return volume; }
		/// <summary>
		/// Volume and mute are only stored, because this stub plays no sound; AVPro Video applies
		/// them to its audio output.
		/// </summary>
		void IMediaControl.MuteAudio(bool mute) { muted = mute; }
		void IMediaControl.Seek(float timeMs) { Seek(timeMs); }

		void Seek(float timeMs)
		{
			if (!open) return;
			currentMs = Mathf.Clamp(timeMs, 0f, durationMs);
			finished = currentMs >= durationMs && !m_Loop;
		}

		float IMediaInfo.GetDurationMs() { return durationMs; }
		bool IMediaInfo.HasAudio() { return hasAudio; }

		int IMediaProducer.GetTextureCount() { return frame != null ? 1 : 0; }
		Texture IMediaProducer.GetTexture(int index) { return index == 0 ? frame : null; }
		int IMediaProducer.GetTextureFrameCount() { return frameCount; }
		bool IMediaProducer.SupportsTextureFrameCount() { return true; }
		long IMediaProducer.GetTextureTimeStamp() { return (long)(currentMs * 10000f); }
		bool IMediaProducer.RequiresVerticalFlip() { return false; }

		// Reads duration (mvhd), the first visual track's size (tkhd) and whether a sound track
		// (hdlr "soun") is there from an ISO media file (MP4/MOV).
		class MovieHeader
		{
			public float durationMs;
			public int width, height;
			public bool hasAudio;
		}

		static MovieHeader ReadMovieHeader(string path)
		{
			MovieHeader header = new MovieHeader();
			try
			{
				using (FileStream stream = File.OpenRead(path))
				{
					ReadBoxes(new BinaryReader(stream), stream.Length, header);
				}
			}
			catch (Exception)
			{
				return null;
			}
			return header.durationMs > 0f && header.width > 0 && header.height > 0 ? header : null;
		}

		static void ReadBoxes(BinaryReader reader, long end, MovieHeader header)
		{
			Stream stream = reader.BaseStream;
			while (stream.Position + 8 <= end)
			{
				long start = stream.Position;
				long size = ReadUInt(reader, 4);
				string type = Encoding.ASCII.GetString(reader.ReadBytes(4));
				if (size == 1) size = ReadUInt(reader, 8);
				else if (size == 0) size = end - start;
				if (size < 8 || start + size > end) return;
				long boxEnd = start + size;
				int version = 0;
				if (type == "mvhd" || type == "tkhd" || type == "hdlr")
				{
					version = reader.ReadByte();
					reader.ReadBytes(3);
				}
				if (type == "moov" || type == "trak" || type == "mdia")
				{
					ReadBoxes(reader, boxEnd, header);
				}
				else if (type == "mvhd")
				{
					reader.ReadBytes(version == 1 ? 16 : 8);
					long timescale = ReadUInt(reader, 4);
					long duration = ReadUInt(reader, version == 1 ? 8 : 4);
					if (timescale > 0) header.durationMs = duration * 1000f / timescale;
				}
				else if (type == "tkhd" && header.width == 0)
				{
					reader.ReadBytes((version == 1 ? 32 : 20) + 52);
					header.width = (int)(ReadUInt(reader, 4) >> 16);
					header.height = (int)(ReadUInt(reader, 4) >> 16);
				}
				else if (type == "hdlr")
				{
					reader.ReadBytes(4);
					header.hasAudio |= Encoding.ASCII.GetString(reader.ReadBytes(4)) == "soun";
				}
				stream.Position = boxEnd;
			}
		}

		static long ReadUInt(BinaryReader reader, int bytes)
		{
			long value = 0;
			for (int i = 0; i < bytes; i++) value = (value << 8) | reader.ReadByte();
			return value;
		}
	}
}
