using System;

using UnityEngine;

namespace WelreNia
{
	/// <summary>
	/// Script event info.
	/// Template for script event info.
	/// </summary>
	[Serializable]
	public class ScriptEventInfo
	{
	}
}
