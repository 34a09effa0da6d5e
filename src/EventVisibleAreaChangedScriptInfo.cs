using UnityEngine;

namespace WelreNia
{
	/// <summary>
	/// Event visible area changed.
	/// Event that is used for visible area changed.
	/// </summary>
	public class EventVisibleAreaChangedScriptInfo : ScriptEventInfo
	{

	}
}
