using System;
using UnityEngine;

namespace WelreNia
{
	/// <summary>
	/// Event touch node.
	/// Event that is used for node actions (press down, press up).
	/// </summary>
	public class EventTouchNodeScriptInfo : ScriptEventInfo
	{
		/// <summary>
		/// Node that was touch.
		/// </summary>
		public TBNode node;

		/// <summary>
		/// Mode state of the node (normal, hover or selected).
		/// </summary>
		public ScriptEventTouchNodeModeType mode;

		/// <summary>
		/// Type of the TouchEvent.
		/// </summary>
		public ScriptEventTouchType type;

		/// <summary>
		/// Position of the touch.
		/// </summary>
		public Vector3 position;
	}
}
