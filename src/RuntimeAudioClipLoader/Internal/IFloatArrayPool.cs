namespace RuntimeAudioClipLoader.Internal
{
	public interface IFloatArrayPool
	{
		/// <summary>
		/// Rent may return an array not exactly of the specified length.
		/// </summary>
		/// <param name="exactLength">Minimum size of the returned float-array</param>
		/// <returns>A float-array with at least the requested length possibly larger</returns>
		float[] Rent(int exactLength);

		/// <summary>
		/// Hand back arrays obtained from Rent. Since Rent may over-allocate, callers should track
		/// the length they asked for rather than array.Length.
		/// </summary>
		void Return(float[] array);
	}
}
