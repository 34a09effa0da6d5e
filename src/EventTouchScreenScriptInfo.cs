using System;
using UnityEngine;

namespace WelreNia
{
	/// <summary>
	/// Event touch screen.
	/// Event that is used for screen touches.
	/// </summary>
	public class EventTouchScreenScriptInfo : ScriptEventInfo
	{
		/// <summary>
		/// Type of the TouchEvent.
		/// </summary>
		public ScriptEventTouchType type;

		/// <summary>
		/// Screen position of the touch.
		/// </summary>
		public Vector3 screenPosition = Vector3.zero;

		/// <summary>
		/// World position of the touch.
		/// </summary>
		public Vector3 worldPosition = Vector3.zero;

		/// <summary>
		/// Ray of the touch.
		/// </summary>
		public Ray ray;
	}
}
