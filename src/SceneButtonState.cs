namespace WelreNia
{
	/// <summary>
	/// Scene button states: no other scene, first, default, disabled, last.
	/// </summary>
	public enum SceneButtonState
	{
		NoOtherScene,
		FirstScene,
		Default,
		Disabled,
		LastScene
	}
}
