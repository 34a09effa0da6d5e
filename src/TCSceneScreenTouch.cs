using UnityEngine;
using CymevexResources;
using Cymevex.Xml;

namespace WelreNia
{
	/// <summary>
	/// Class used by tc_scene object that controls the screen touch events for rensania and run a script event on TigerScriptManager.
	/// </summary>
	public class TCSceneScreenTouch : TBBase
	{

		/// <summary>
		/// The current scene camera useful if you wanted to get the world touch position. Also used to
		/// check the active layers
		/// </summary>
		public Camera currentSceneCamera;

		/// <summary>
		/// The current tiger script manager. Used to send the events.
		/// </summary>
		public TigerScriptManager scriptManager;

		/// <summary>
		/// The allowed layers so the event will trigger.
		/// </summary>
		public LayerMask allowedLayers;

		/// <summary>
		/// Indicates if we are currently pressing.
		/// </summary>
		private bool isPressed;

		/// <summary>
		/// The touch started frame, used as a flag so the moved touch event doens`t trigger in the same frame.
		/// </summary>
		private int startedFrame;

		/// <summary>
		/// The scene root transform, used to check the world touch position.
		/// </summary>
		private Transform root;

		/// <summary>
		/// The screen height, used to calculate the position of the touch, since we get the value from the 
		/// bottom
		/// </summary>
		private float screenHeight;

		/// <summary>
		/// Init the TCSceneScreenTouch.
		/// </summary>
		protected override void Init()
		{
			base.Init();
			// The handler is added here and removed in OnDestroy.
			UICamera.onPress += OnPress;

			// Requires a TBScene on the same object; without one this throws and the touch handler
			// is left subscribed with no root.
			root = GetComponent<TBScene>().root.transform;
			// Read once at init, so a later resize or rotation leaves the screen position offset
			// stale.
			screenHeight = Screen.height;
		}

		/// <summary>
		/// Removes the press handler when the object is destroyed.
		/// </summary>
		void OnDestroy()
		{
			UICamera.onPress -= OnPress;
		}

		/// <summary>
		/// In case the app loses focus while we are pressing, send the pressed ended event.
		/// </summary>
		/// <param name="focus">If set to <c>true</c> focus.</param>
		void OnApplicationFocus(bool focus)
		{
			
				// Losing focus mid-press would otherwise leave isPressed set, and Update would
				// keep sending Moved events with no Ended.
				if (isPressed && !focus)
				{
				
					PressEnded();
				
				}
		}

		/// <summary>
		/// From the UICamera on press event. Used to start and stop the touch event.
		/// </summary>
		/// <param name="gObj">The gameobject that called the event.</param>
		/// <param name="isPressed">Bool indicatin if we are in the pressed event or not in the release touch event</param>
		private void OnPress(GameObject gObj, bool isPressed)
		{

			// A null object or the fall-through object skips the layer filter, so touches on empty
			// screen always reach the scripts.
			if (gObj != null && gObj != UICamera.fallThrough)
			{

				// OR-ing the object's layer bit into the mask changes it only when that layer is
				// not allowed; for example mask 0b0101 with layer 1 gives 0b0111, so the touch is
				// dropped.
				if ((allowedLayers | (1 << gObj.layer)) != (allowedLayers))
				{
					return;
				}
			
			}

			if (isPressed)
			{
				
				PressStart();

			}
			else
			{

				PressEnded();

			}

	

		}

		/// <summary>
		/// Handles a new press start.
		/// </summary>
		private void PressStart()
		{

			// Guards against a second press start while already pressed, so scripts get only one
			// Begin per touch.
			if (isPressed)
			{
				return;
			}

			isPressed = true;
			// Update compares against this frame so no Moved event is sent in the same frame as
			// Begin.
			startedFrame = Time.frameCount;




			if (scriptManager)
			{
				EventTouchScreenScriptInfo args = new EventTouchScreenScriptInfo();
				Vector3 pos = UICamera.lastEventPosition;
				// Subtracts the screen height so y is measured from the top; at height 768 a touch
				// at y 700 becomes -68.
				Vector3 screPos = new Vector3(pos.x, pos.y - screenHeight, 0);
				// Using the negated camera z as depth makes ScreenToWorldPoint land on the z = 0
				// plane for a camera looking down +z.
				Vector3 screPos2 = new Vector3(pos.x, pos.y, -UICamera.currentCamera.transform.position.z);
				args.screenPosition = ReaderUtils.ConvertPositionValueToTC(screPos);
				args.worldPosition = ReaderUtils.ConvertPositionValueToTC(root.InverseTransformPoint(UICamera.currentCamera.ScreenToWorldPoint((screPos2))));
				args.type = ScriptEventTouchType.Begin;
				this.scriptManager.TriggerEvent(args);
			}



		}

		/// <summary>
		/// Hamdles the end of a press.
		/// </summary>
		private void PressEnded()
		{
			// Ends only an active press, so a release or focus loss without a begin sends no Ended
			// event.
			if (!isPressed)
			{
				return;
			}

			isPressed = false;

			if (scriptManager)
			{
				EventTouchScreenScriptInfo args = new EventTouchScreenScriptInfo();
				Vector3 pos = UICamera.lastEventPosition;
				Vector3 screPos = new Vector3(pos.x, pos.y - screenHeight, 0);
				Vector3 screPos2 = new Vector3(pos.x, pos.y, -UICamera.currentCamera.transform.position.z);
				args.screenPosition = ReaderUtils.ConvertPositionValueToTC(screPos);
				args.worldPosition = ReaderUtils.ConvertPositionValueToTC(root.InverseTransformPoint(UICamera.currentCamera.ScreenToWorldPoint((screPos2))));
				args.type = ScriptEventTouchType.Ended;
				this.scriptManager.TriggerEvent(args);
			}


	
		}

		/// <summary>
		/// Update.
		/// </summary>
		void Update()
		{
			// Sends Moved every frame while pressed, even when the touch has not moved.
			if (isPressed && startedFrame != Time.frameCount)
			{

				if (scriptManager)
				{
					EventTouchScreenScriptInfo args = new EventTouchScreenScriptInfo();
					Vector3 pos = UICamera.lastEventPosition;
					Vector3 screPos = new Vector3(pos.x, pos.y - screenHeight, 0);
					Vector3 screPos2 = new Vector3(pos.x, pos.y, - UICamera.currentCamera.transform.position.z);
					args.screenPosition = ReaderUtils.ConvertPositionValueToTC(screPos);
					args.worldPosition = ReaderUtils.ConvertPositionValueToTC(root.InverseTransformPoint(UICamera.currentCamera.ScreenToWorldPoint((screPos2))));
					args.type = ScriptEventTouchType.Moved;
					this.scriptManager.TriggerEvent(args);
				}


					
			}
		}
	}
}
