/*
 * Turns a press on this object into a drag. A press down fires the start trigger and gives each
 * listed animation the world point where the drag began. While the press is held, each frame
 * projects the pointer into the world and passes it on. A release fires the stop trigger and
 * reports the end point. Presses count only after ActivateDragging(true), and SwipeInput.dragging
 * stays raised for the whole drag.
 */
using UnityEngine;

namespace WelreNia
{
	public class DragHelper : TBBase
	{
		#region public members
		public Camera readerCamera;
		public BaseTrigger dragStartedTrigger;
		public BaseTrigger dragStoppedTrigger;
		#endregion

		#region private members
		Collider dragCollider;
		public TBNode node;
		bool pressed;
		bool touchBased;
		bool draggingAllowed;
		#endregion

		public System.Collections.Generic.List<TBBaseAnimation> dragedAnimations = new System.Collections.Generic.List<TBBaseAnimation>();

		protected override void Init()
		{
			base.Init();
			readerCamera = MireVio.Instance.ReaderCamera;
			touchBased = ReaderUtils.IsMobileOnly();
		}

		public void ActivateDragging(bool activate)
		{
			if (dragCollider == null)
			{
				dragCollider = GetComponent<Collider>();
			}
				
			if (node == null)
			{
				node = GetComponent<TBNode>();
			}
				
			// The collider is switched only when the node has no trigger of its own; otherwise it
			// is left as it is.
			if(node.trigger == null && dragCollider != null)
			{
				dragCollider.enabled = activate;
			}	
				
			draggingAllowed = activate;
		}

		public bool IsDragging()
		{
			return pressed;
		}

		public bool IsActive()
		{
			return draggingAllowed;
		}

		void OnPress(bool isDown)
		{
			// Presses are ignored while dragging is off, but a release still gets through while a
			// drag is under way, so turning dragging off mid-drag cannot leave pressed stuck at
			// true.
			if (!draggingAllowed && (isDown || !pressed))
			{
				return;
			}

			pressed = isDown;
			
			SwipeInput.dragging = isDown;

			Vector3 inputPos = touchBased ? new Vector3(Input.GetTouch(0).position.x, Input.GetTouch(0).position.y, 0f) : Input.mousePosition;
			// The depth is the z distance from the camera to this object, so the screen point
			// lands on the object's own plane: a camera at z -10 and an object at z 0 give a depth
			// of 10.
			inputPos.z = -readerCamera.transform.position.z + myTransform.position.z;
			Vector3 worldInputPos = readerCamera.ScreenToWorldPoint(inputPos); 

			if (pressed)
			{
				if (dragStartedTrigger)
				{
					dragStartedTrigger.Ignition();
				}
					
				for (int i = 0; i < dragedAnimations.Count; i++)
				{
					dragedAnimations[i].DragStartStopped(true, worldInputPos);
				}
			}
			else
			{
				if (dragStoppedTrigger)
				{
					dragStoppedTrigger.Ignition();
				}
					
				for (int i = 0; i < dragedAnimations.Count; i++)
				{
					dragedAnimations[i].DragStartStopped(false, worldInputPos);
				}
			}
		}

		void Update()
		{
			if (pressed)
			{
				// This is raised again every frame, so the flag stays set for the whole drag even
				// if other code clears it.
				if (!SwipeInput.dragging)
				{
					SwipeInput.dragging = true;
				}

				Vector3 inputPos = touchBased ? new Vector3(Input.GetTouch(0).position.x, Input.GetTouch(0).position.y, 0f) : Input.mousePosition;
				inputPos.z = -readerCamera.transform.position.z + myTransform.position.z;
				Vector3 worldDragPos = readerCamera.ScreenToWorldPoint(inputPos); 

				for(int i = 0; i < dragedAnimations.Count; i++)
				{
					dragedAnimations[i].DragUpdated(worldDragPos); 
				}
			}
		}
	}
}
