using UnityEngine;

namespace WelreNia
{
	/// <summary>
	/// Event fullscreen mode change.
	/// Event that is used for fullscreen mode.
	/// </summary>
	public class EventFullscreenModeChangeScriptInfo : ScriptEventInfo
	{
		/// <summary>
		/// Is Full Screen.
		/// </summary>
		public bool isFullScreen;
	}
}
