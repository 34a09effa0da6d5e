/*
 * Base for anchoring components. Init caches the Animation and subscribes to screen resizes, and
 * Start finds the camera and UIRoot. RePosition runs in Start for OnStartOnly, in OnEnable for
 * OnEnable, in Update for EveryFrame or whenever not playing, and on resize otherwise.
 * GetContainerRect picks the bounds subclasses anchor against.
 */
using UnityEngine;

namespace WelreNia
{
	public class TCAnchorBase : TBBase 
	{
		public Camera uiCamera;
		public GameObject container;
		public RepositionCycle repositionCycle;
		protected UIRoot mRoot;
		private bool mStarted;
		protected Animation mAnim;
		
		protected override void Init()
		{
			base.Init();
			mAnim = GetComponent<Animation>();
			UICamera.onScreenResize += ScreenSizeChanged;
		}
		private void OnDestroy()
		{
			UICamera.onScreenResize -= ScreenSizeChanged;
		
		}
		protected void ScreenSizeChanged ()
		{
			// mStarted blocks resizes before Start. EveryFrame is skipped here because Update
			// already repositions it.
			if (mStarted && repositionCycle != RepositionCycle.EveryFrame && gameObject.activeInHierarchy)
			{
				RePosition();
			}
		}
		
		void Start ()
		{
			if (uiCamera == null) uiCamera = NGUITools.FindCameraForLayer(gameObject.layer);
			
			mRoot = gameObject.GetComponentInParent(typeof(UIRoot)) as UIRoot;
			if (repositionCycle == RepositionCycle.OnStartOnly)
				RePosition();
			
			mStarted = true;
		}
		
		protected Rect GetContainerRect (Transform root, ref bool useCamera, out float adjustment)
		{
			// This (-1,-1,-1,-1) result means no container or camera was found.
			Rect result = new Rect (-1,-1,-1,-1);
			UIWidget w = container == null ? null : container.GetComponent<UIWidget>();
			UIPanel p = (container == null && w==null) ? null : container.GetComponent<UIPanel>();
			
			adjustment = 1f;
			
			if (w != null)
			{
				Bounds b = w.CalculateBounds (root);
				result.x = b.min.x;
				result.y = b.min.y;
				result.width = b.size.x;
				result.height = b.size.y;
			}
			else if (p != null)
			{
				if (p.clipping == UIDrawCall.Clipping.None)
				{
					// Example: activeHeight 1536, and a 1024x768 screen gives factor 1, so the
					// rect spans -1024..1024 by -768..768.
					float pixelSizeAdjustment = mRoot != null ? (float)mRoot.activeHeight / Screen.height * 0.5f : 0.5f;
					result.xMin = -Screen.width  * pixelSizeAdjustment;
					result.yMin = -Screen.height * pixelSizeAdjustment;
					result.xMax = -result.xMin;
					result.yMax = -result.yMin;
				}
				else
				{
					Vector4 pcr = p.finalClipRegion;
					// finalClipRegion holds the center and size. Center (0,0) with size 400x300
					// gives a corner at (-200,-150).
					result.x = pcr.x - pcr.z * 0.5f;
					result.y = pcr.y - pcr.w * 0.5f;
					result.width = pcr.z;
					result.height = pcr.w;
				}
			}
			else if (container != null)
			{
				Bounds b = (root != null) ?
					NGUIMath.CalculateRelativeWidgetBounds(root, container.transform) :
						NGUIMath.CalculateRelativeWidgetBounds(container.transform);
				result.x = b.min.x;
				result.y = b.min.y;
				result.width = b.size.x;
				result.height = b.size.y;
			}
			else if (uiCamera != null)
			{
				// Tells the caller the rect is in screen pixels.
				useCamera = true;
				result = uiCamera.pixelRect;
				if (mRoot != null) adjustment = mRoot.pixelSizeAdjustment;
			}
			return result;
		}
		
		[ContextMenu("Reposition")]
		public virtual void RePosition ()
		{
			EnsureInitialized();
		}

		void OnEnable () { if (repositionCycle == RepositionCycle.OnEnable) RePosition(); }
		void Update () { if (this.repositionCycle == RepositionCycle.EveryFrame || !Application.isPlaying) RePosition(); }
	}
}
