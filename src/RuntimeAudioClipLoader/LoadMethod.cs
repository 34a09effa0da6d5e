namespace RuntimeAudioClipLoader
{
	/// <summary>
	/// The LoadMethod enum chooses how and on what thread an AudioClip is loaded, created and filled.
	/// consumedMemory means memory consumption of one channel of the loaded file compared to the result file size. 1.0 = 100%. 5.5 for example = 550% or 5.5 times larger.
	/// </summary>
	public enum LoadMethod
	{
		/// <summary>
		/// A background thread (not the UnityThread) loads native data and creates the AudioClip.
		/// The AudioClip is streamed from native data chunk by chunk in a background thread.
		/// 
		/// Native memory consumption: 1.0
		/// Managed memory consumption: 0.033
		/// </summary>
		AllPartsInBackgroundThread = 0,

		/// <summary>
		/// A background thread (not the UnityThread) loads native data and extracts managed data. 
		/// The UnityThread creates the AudioClip and streams it from native data chunk by chunk.
		/// 
		/// Native memory consumption: 0.033
		/// Managed memory consumption: 1.0
		/// </summary>
		StreamInUnityThread = 1,

		/// <summary>
		/// The UnityThread loads native data, extracts managed data, creates the AudioClip and fills all data in one big chunk.
		/// Recommended for single calls which return as soon as the AudioClip is returned. It will block for a longer time and have peaks in memory usage during the call.
		/// 
		/// Native memory consumption (during method-call): 1.0
		/// Managed memory consumption (during method-call): 1.0
		/// </summary>
		AllPartsInUnityThread = 2
	}
}
