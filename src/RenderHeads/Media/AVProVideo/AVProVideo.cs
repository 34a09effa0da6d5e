/*
 * Defines media playback types: packing and mapping enums, error and format codes, player,
 * producer and subtitle interfaces, and a start-and-duration time range.
 */
using UnityEngine;

namespace RenderHeads.Media.AVProVideo
{
	public enum AlphaPacking
	{
		None,
		TopBottom,
		LeftRight,
	}

	public static class Android
	{
		public enum VideoApi
		{
			/// <summary>
			/// VideoApi starts at one, so default(VideoApi), which is zero, names no member.
			/// </summary>
			MediaPlayer = 1,
			ExoPlayer = 2,
		}
	}

	public enum ErrorCode
	{
		None,
		/// <summary>
		/// Error codes step in hundreds, leaving None at zero.
		/// </summary>
		LoadFailed = 100,
		DecodeFailed = 200
	}

	public enum FileFormat
	{
		Unknown = 0,
		HLS = 1, // http://en.wikipedia.org/wiki/HTTP_Live_Streaming 
		DASH = 2, // http://en.wikipedia.org/wiki/Dynamic_Adaptive_Streaming_over_HTTP
		SmoothStreaming = 3, // http://www.iis.net/downloads/microsoft/smooth-streaming
	}

	public interface IMediaPlayer
	{
		void OnEnable();
		void Update();
		void Render();
	}

	public interface IMediaProducer
	{
		int GetTextureCount();
		/// <summary>
		/// index defaults to 0, so a call without arguments asks for the first texture;
		/// GetTextureCount gives how many exist.
		/// </summary>
		Texture GetTexture(int index = 0);
		int GetTextureFrameCount();
		bool SupportsTextureFrameCount();
		long GetTextureTimeStamp();
		bool RequiresVerticalFlip();
	}

	public interface IMediaSubtitles
	{
		bool LoadSubtitlesSRT(string data);

		int GetSubtitleIndex();
		string GetSubtitleText();
	}

	public enum Orientation
	{
		Landscape,
		LandscapeFlipped,
		Portrait,
		PortraitFlipped
	}

	public enum StereoEye
	{
		Both,
		Left,
		Right
	}

	public enum StereoPacking
	{
		None = 0,
		TopBottom = 1,
		LeftRight = 2,
		CustomUV = 3,
	}

	public struct TimeRange
	{
		public float startTime;
		public float duration;
	}

	public enum VideoMapping
	{
		Unknown, // 0
		Normal, // 1
		EquiRectangular360, // 2
		EquiRectangular180, // 3
		CubeMap3x2, // 4
	}
}
