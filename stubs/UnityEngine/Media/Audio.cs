// Stand-in for UnityEngine (engine not shipped): AudioClip with real samples, AudioSource playback clock, Microphone device.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum AudioType { UNKNOWN = 0, AIFF = 2, MPEG = 13, OGGVORBIS = 14, WAV = 20 }

	public sealed class AudioClip : Object
	{
		// Interleaved samples, channels per frame.
		internal float[] m_Data = new float[0];
		int m_Samples, m_Channels, m_Frequency;

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			if (name == null) throw new NullReferenceException();
			if (lengthSamples <= 0) throw new ArgumentException("Length of created clip must be larger than 0");
			if (channels <= 0) throw new ArgumentException("Number of channels in created clip must be greater than 0");
			if (frequency <= 0) throw new ArgumentException("Frequency in created clip must be greater than 0");
			return FromSamples(name, new float[lengthSamples * channels], channels, frequency);
		}

		internal static AudioClip FromSamples(string name, float[] interleaved, int channels, int frequency)
		{
			var clip = new AudioClip { m_Channels = channels, m_Frequency = frequency, m_Data = interleaved, m_Samples = interleaved.Length / channels };
			clip.name = name ?? "";
			return clip;
		}

		public float length { get { return m_Frequency > 0 ? (float)m_Samples / m_Frequency : 0f; } }
		public int samples { get { return m_Samples; } }
		public int channels { get { return m_Channels; } }
		public int frequency { get { return m_Frequency; } }

		// Reads from offsetSamples (a frame index); past the end the read wraps to the start.
		public bool GetData(float[] data, int offsetSamples)
		{
			if (data == null || m_Data.Length == 0 || offsetSamples < 0) return false;
			int total = m_Data.Length, pos = (int)((long)offsetSamples * m_Channels % total);
			for (int i = 0; i < data.Length; i++)
			{
				data[i] = m_Data[pos];
				if (++pos == total) pos = 0;
			}
			return true;
		}

		// Writes from offsetSamples (a frame index); past the end the write wraps to the start.
		public bool SetData(float[] data, int offsetSamples)
		{
			if (data == null || m_Data.Length == 0 || offsetSamples < 0) return false;
			int total = m_Data.Length, pos = (int)((long)offsetSamples * m_Channels % total);
			int count = Math.Min(data.Length, total);
			for (int i = 0; i < count; i++)
			{
				m_Data[pos] = data[i];
				if (++pos == total) pos = 0;
			}
			return true;
		}

		internal override Object EngineClone()
		{
			var copy = (AudioClip)base.EngineClone();
			copy.m_Data = (float[])m_Data.Clone();
			return copy;
		}
	}

	// Playback is a clock only: position advances with time while playing (EngineStep each frame).
	public class AudioSource : Behaviour
	{
		static readonly List<AudioSource> s_Active = new List<AudioSource>();

		AudioClip m_Clip;
		// Playback state is not copied by Instantiate (a copy starts stopped).
		[NonSerialized] double m_Position; // in sample frames
		[NonSerialized] bool m_Playing, m_Paused;

		// A new clip stops what was playing.
		public AudioClip clip
		{
			get { return m_Clip; }
			set { if (!ReferenceEquals(m_Clip, value)) { Stop(); m_Clip = value; } }
		}

		public bool loop { get; set; }
		public bool mute { get; set; }
		public bool playOnAwake { get; set; } = true;
		public float spatialBlend { get; set; }

		float m_Volume = 1f, m_Pitch = 1f;
		public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01(value); } }
		public float pitch { get { return m_Pitch; } set { m_Pitch = Mathf.Clamp(value, -3f, 3f); } }

		// False while paused, as in the engine.
		public bool isPlaying { get { return m_Playing && !m_Paused && m_Clip != null; } }

		public float time
		{
			get { return m_Clip != null ? (float)(m_Position / m_Clip.frequency) : 0f; }
			set { if (m_Clip != null) m_Position = Math.Max(0, Math.Min(value * (double)m_Clip.frequency, m_Clip.samples)); }
		}

		public int timeSamples
		{
			get { return (int)m_Position; }
			set { if (m_Clip != null) m_Position = Math.Max(0, Math.Min(value, m_Clip.samples)); }
		}

		// Starts from the beginning, or goes on where it was paused.
		public void Play()
		{
			if (!isActiveAndEnabled)
			{
				Debug.LogWarning("Can not play a disabled audio source");
				return;
			}
			if (m_Clip == null) return;
			if (!m_Paused) m_Position = pitch < 0 ? m_Clip.samples : 0;
			m_Playing = true;
			m_Paused = false;
			if (!s_Active.Contains(this)) s_Active.Add(this);
		}

		public void Stop()
		{
			m_Playing = false;
			m_Paused = false;
			m_Position = 0;
		}

		public void Pause() { if (m_Playing) m_Paused = true; }
		public void UnPause() { if (m_Playing) m_Paused = false; }

		void OnEnable()
		{
			if (playOnAwake && m_Clip != null) Play();
		}

		void OnDisable() { Stop(); }

		// Advances every playing source by dt seconds; called once a frame by EngineLoop.
		internal static void EngineStep(float dt)
		{
			for (int i = s_Active.Count - 1; i >= 0; i--)
			{
				AudioSource s = s_Active[i];
				if (s) s.Advance(dt);
				if (!s || !s.m_Playing) s_Active.RemoveAt(i);
			}
		}

		void Advance(double dt)
		{
			if (!m_Playing || m_Paused) return;
			if (m_Clip == null) { Stop(); return; }
			double n = m_Clip.samples;
			m_Position += dt * m_Clip.frequency * pitch;
			if (m_Position >= n || m_Position < 0)
			{
				if (loop && n > 0) m_Position = ((m_Position % n) + n) % n;
				else Stop();
			}
		}
	}

	// One built-in microphone; a recording fills its clip with silence as time passes.
	public static class Microphone
	{
		const string DeviceName = "Built-in Microphone";
		static AudioClip s_Clip;
		static bool s_Recording, s_Loop;
		static double s_Position;

		public static string[] devices { get { return new[] { DeviceName }; } }

		public static AudioClip Start(string deviceName, bool loop, int lengthSec, int frequency)
		{
			if (!string.IsNullOrEmpty(deviceName) && deviceName != DeviceName)
			{
				Debug.LogError("Starting microphone failed. Unknown device: " + deviceName);
				return null;
			}
			if (lengthSec <= 0) { Debug.LogError("Length of recording must be greater than zero seconds"); return null; }
			if (frequency <= 0) frequency = 44100;
			s_Clip = AudioClip.Create("Microphone", lengthSec * frequency, 1, frequency, false);
			s_Loop = loop;
			s_Recording = true;
			s_Position = 0;
			return s_Clip;
		}

		public static void End(string deviceName) { s_Recording = false; s_Position = 0; }
		public static bool IsRecording(string deviceName) { return s_Recording; }
		public static int GetPosition(string deviceName) { return s_Recording ? (int)s_Position : 0; }

		internal static void EngineStep(float dt)
		{
			if (!s_Recording || s_Clip == null) return;
			s_Position += dt * (double)s_Clip.frequency;
			if (s_Position >= s_Clip.samples)
			{
				if (s_Loop) s_Position %= s_Clip.samples;
				else { s_Position = 0; s_Recording = false; }
			}
		}
	}
}
