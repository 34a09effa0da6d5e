using UnityEngine;

namespace WelreNia
{
	/// <summary>
	/// Event scene start.
	/// Event that is used for scene start.
	/// </summary>
	public class EventSceneStartScriptInfo : ScriptEventInfo
	{

	}
}
