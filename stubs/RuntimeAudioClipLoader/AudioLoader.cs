// Stand-in for RuntimeAudioClipLoader's AudioLoader (third-party, not shipped). The constructor
// reads the config's DataStream and decodes it (WAV, MP3, OGG) through the engine stand-in's
// audio import (UnityEngine.AudioDecoding), so AudioClip exists before loading starts; StartLoading
// then finishes the load at once, on the calling thread whatever LoadMethod says, or raises
// OnLoadingFailed when the data could not be decoded. The project holds the library's enums.
using System;
using System.IO;
using UnityEngine;

namespace RuntimeAudioClipLoader
{
	public class AudioLoaderConfig
	{
		public Stream DataStream;
		public NativeOrManagerPreference PreferredDecoder;
		public string UnityAudioClipName = string.Empty;
		public LoadMethod LoadMethod;
		public bool Is3D;
		public SelectDecoder AudioFormat;
	}

	public class AudioLoader
	{
		readonly AudioLoaderConfig config;
		readonly Exception failure;
		bool started, destroyed;

		public event Action<Exception> OnLoadingFailed;

		public AudioClip AudioClip { get; private set; }

		public AudioLoader(AudioLoaderConfig config)
		{
			this.config = config;
			try
			{
				MemoryStream bytes = new MemoryStream();
				config.DataStream.CopyTo(bytes);
				AudioClip = AudioDecoding.Decode(bytes.ToArray(), config.UnityAudioClipName ?? string.Empty, ToAudioType(config.AudioFormat), null);
				if (AudioClip == null)
				{
					failure = new InvalidDataException("Audio data could not be decoded as " + config.AudioFormat);
				}
			}
			catch (Exception e)
			{
				failure = e;
			}
		}

		public void StartLoading()
		{
			if (started || destroyed)
			{
				return;
			}
			started = true;
			if (failure != null && OnLoadingFailed != null)
			{
				OnLoadingFailed(failure);
			}
		}

		// Stops the load and lets go of the data stream; the clip itself stays with its users.
		public void Destroy()
		{
			destroyed = true;
			if (config.DataStream != null)
			{
				config.DataStream.Dispose();
			}
		}

		static AudioType ToAudioType(SelectDecoder format)
		{
			switch (format)
			{
				case SelectDecoder.WAV: return AudioType.WAV;
				case SelectDecoder.MP3: return AudioType.MPEG;
				case SelectDecoder.AIFF: return AudioType.AIFF;
				case SelectDecoder.Ogg: return AudioType.OGGVORBIS;
				default: return AudioType.UNKNOWN;
			}
		}
	}
}
