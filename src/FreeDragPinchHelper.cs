/*
 * Feeds pinch or scroll amounts to a list of free-drag animations while the pointer is over or
 * pressing this object. On touch devices a two-finger touch gives a delta from the shared pinch
 * factor, and on other devices the delta comes from the mouse wheel. Hover changes tell each
 * animation that a drag started or stopped. ActivatePinching gates input and, when the node has no
 * trigger, also toggles the collider.
 */
using System.Collections.Generic;
using UnityEngine;

namespace WelreNia
{
	public class FreeDragPinchHelper : TBBase
	{
		#region public members
		public Camera readerCamera;
		#endregion

		#region private members
		Collider dragCollider;
		TBNode node;
		bool over;
		bool touchBased;
		bool draggingAllowed;
		#endregion

		public List<TBFreeDragAnimation> freeDragAnimations = new List<TBFreeDragAnimation>();

		/// <summary>
		/// Hover events have no pointer position, so this zero vector is passed to the animations
		/// in its place.
		/// </summary>
		private Vector3 zeroVector = Vector3.zero;
		protected override void Init()
		{
			base.Init();
			readerCamera = MireVio.Instance.ReaderCamera;
			if (ReaderUtils.IsMobileAndEditor())
			{
				touchBased = true;
			}
		}

		public void ActivatePinching(bool activate)
		{
			if (dragCollider == null)
			{
				dragCollider = GetComponent<Collider>();
			}
				
			if (node == null)
			{
				node = GetComponent<TBNode>();
			}
				
			if(node.trigger == null && dragCollider != null)
			{
				dragCollider.enabled = activate;
			}	
				
			draggingAllowed = activate;
		}

		public bool IsPinching()
		{
			return over;
		}

		public bool IsActive()
		{
			return draggingAllowed;
		}

		void OnPress(bool isPressed)	//If the device is touch based
		{
			// The allowed flag gates presses only on touch devices, where the release of a press
			// under way still gets through; on other devices a press always sets over.
			if (!draggingAllowed && touchBased && (isPressed || !over))
			{
				return;
			}

			over = isPressed;

			SwipeInput.dragging = isPressed;
		}

		void OnHover(bool isOver)
		{						
			// Only non-touch devices are gated here; on touch devices a hover change always sets
			// over, even while pinching is off.
			if (!draggingAllowed && !touchBased)
			{
				return;
			}

			over = isOver;
		
			SwipeInput.dragging = isOver;
			
			for (int i = 0; i < freeDragAnimations.Count; i++)
			{
				freeDragAnimations[i].DragStartStopped(over, zeroVector);
			}
		}

		void Update()
		{
			if (over)
			{
				if (!SwipeInput.dragging)
				{
					SwipeInput.dragging = true;
				}
				// The delta stays 0 unless one of the cases below sets it, for example when a
				// touch ends or fewer than two fingers are down.
				float delta = 0f;

				if(touchBased)
				{
					// Only an exact two-finger touch counts, and the phase of the second finger
					// decides start, move or end. The world position of the first finger is what
					// the animations receive.
					if(Input.touchCount == 2)
					{
						Vector3 fingerPos = readerCamera.ScreenToWorldPoint(new Vector3(Input.GetTouch(0).position.x, Input.GetTouch(0).position.y, -readerCamera.transform.position.z + myTransform.position.z));
						switch (Input.touches[1].phase)
						{
							case TouchPhase.Began:
									for (int i = 0; i < freeDragAnimations.Count; i++)
									{
										freeDragAnimations[i].DragStartStopped(true, fingerPos);
										
									}
									delta = PinchInput.Instance.pinchFactor / 10f;
								break;
							case TouchPhase.Moved:
								delta = PinchInput.Instance.pinchFactor / 10f;
								break;
							case TouchPhase.Ended:
							case TouchPhase.Canceled:
									for (int i = 0; i < freeDragAnimations.Count; i++)
									{
										freeDragAnimations[i].DragStartStopped(false, fingerPos);
									}
								break;
						}
					}
				}
				else
				{
					// A single wheel notch of 1 gives a delta of 0.1, which is the same tenth
					// scaling that is applied to the pinch factor.
					delta = Input.mouseScrollDelta.y / 10f;
				}

				// This runs every frame while over is true, even when the delta is 0.
				for (int i = 0; i < freeDragAnimations.Count; i++)
				{
					freeDragAnimations[i].DoPinchingAnimation(delta); 
				}
			}
		}
	}
}
