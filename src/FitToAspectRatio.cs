/*
 * Scales its object uniformly so the design size fits the current screen height, or width when
 * height is false, and multiplies each listed TweenPosition's endpoints by the same factor. Start
 * runs Init only when InitializeOnStart is set.
 */
using UnityEngine;

namespace WelreNia
{
	public class FitToAspectRatio : TBBase 
	{
		public bool height = true;
		public float TargetHeight = 1536.0f;
		public float TargetWidth = 2048.0f;
		public bool InitializeOnStart = true;
		public TweenPosition[] tweens;
		[HideInInspector]
		public float ScaleFactor = 1.0f;

		void Start()
		{
			if(InitializeOnStart)
				Init ();
		}
		protected override void Init()
		{
			base.Init();
			ScaleFactor = getScaleFactor();
			scaleToFitWidth();
		}
		
		private float getScaleFactor()
		{
			Vector2 currentScreenSizeInNGUIPoints = this.GetScreenSizeInNGUIPoints();
			// Top and bottom letterboxing gives a factor of 1.
			if(VirtualScreen.Instance.IsLetterBoxTopBottom()) 
				return 1.0f;
			
			// Example: activeHeight 768 with TargetHeight 1536 gives 0.5.
			if(height) 
				return currentScreenSizeInNGUIPoints.y/TargetHeight;
			
			return currentScreenSizeInNGUIPoints.x /TargetWidth;


		}
		
		public Vector2 GetScreenSizeInNGUIPoints()
		{
			// Stays (-1,-1) when no UIRoot is above this object.
			Vector2 result = new Vector2(-1,-1);
			UIRoot parentRoot = gameObject.GetComponentInParent(typeof(UIRoot)) as UIRoot;
			if(parentRoot != null)
			{
				// Note that result.y is equal to UIRoot.activeHeight and result.x calculation depends on aspect ratio
				float screenHeightInPoints = parentRoot.activeHeight;
				float aspectRatio = 0;
				// A zero-height screen widget leaves the aspect ratio at 0, which makes the width
				// 0.
				if(VirtualScreen.Instance.screenWidget.height != 0)
				{
					aspectRatio = (float)(VirtualScreen.Instance.screenWidget.width)/(float)(VirtualScreen.Instance.screenWidget.height);
				}
				// Example: a 1920x1080 screen widget with activeHeight 1536 gives a width of about
				// 2730.7.
				float screenWidthInPoints = aspectRatio * screenHeightInPoints;
				result = new Vector2(screenWidthInPoints, screenHeightInPoints);
			}
			return result;
		}
		
		private void scaleToFitWidth()
		{
			gameObject.transform.localScale = new Vector3(ScaleFactor, ScaleFactor, ScaleFactor);
			foreach(TweenPosition tween in tweens)
			{
				// Multiplies the current endpoints, so each further Init call scales them again.
				tween.from = tween.from * ScaleFactor;
				tween.to = tween.to * ScaleFactor;
			}
		}
	}
}
