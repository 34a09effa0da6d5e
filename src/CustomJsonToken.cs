namespace WelreNia
{
	public enum CustomJsonToken
	{
		/// <summary>
		/// None is 0 and is the default token.
		/// </summary>
		None,
		Vector2,
		Vector3,
		Quaternion,
		Color,
		Size,
		TextblockPosition,
		TBRect // for compability with some bad code in the very first I authoring tool 
	}
}
