/*
 * Keeps layout tweaks for a special screen that depend on orientation. DoAdjustment and
 * DoNecessaryWideScreenAdjustment record the orientation, and the latter also sets the relative
 * height of the doodle area. Update moves the audio recorder play button while the adjustment is
 * active in landscape.
 */
using TigerForge;

namespace WelreNia
{
	public class SpecialDeviceUIAdjustment : TBBase 
	{
		[UnityEngine.Header("Landscape")]
		public TCAnchor audioRecorderPlayButton;
		public TCAnchor subMenuAnchor;
		public TCAnchor[] miniGameAnchors;
		
		[UnityEngine.Header("Portrait")]
		public UIWidget menuBackground;
		public TweenPosition menuTween;
		public TCAnchor menuGridAnchor;
		public TCAnchor[] gameUIAnchors;
		
		[UnityEngine.Header("Both")]
		public TCStretch doodleStretch;
		
		private bool landscape;
		private bool adjustmentActive;
		
		public void DoAdjustment(bool landscape)
		{
			this.landscape = landscape;
		}
		
		public void DoNecessaryWideScreenAdjustment(bool landscape)
		{
			this.landscape = landscape;
			
			if(landscape)
			{
				doodleStretch.relativeSize.y = 0.6f;
			}
			else
			{
				doodleStretch.relativeSize.y = 0.65f;
			}
		}
		
		private void AdjustForiPhoneX()
		{
			if(landscape)
			{
				subMenuAnchor.pixelOffset.x = 74;
				
				for(var i = 0; i < miniGameAnchors.Length; i++)
				{
					miniGameAnchors[i].relativeOffset.y = -0.07f;
				}
			}
			else
			{
				// Portrait: the menu background is 300 high at local y 100, the tween target is y
				// -100, the grid anchor moves down 50 pixels and the game UI anchors move down 74
				// pixels.
				menuBackground.height = 300;
				menuBackground.transform.SetLocalPositionY(100);
				menuTween.to.y = -100;
				menuGridAnchor.pixelOffset.y = -50;	
				
				for(var i = 0; i < gameUIAnchors.Length; i++)
				{
					gameUIAnchors[i].pixelOffset.y = -74;	
				}
			}
		}
		
		private void Update()
		{
			if(adjustmentActive && landscape)
			{
				// The 74-pixel offset follows the container every frame and returns to 0 when the
				// container is inactive.
				if(audioRecorderPlayButton.container.activeInHierarchy)
				{
					audioRecorderPlayButton.pixelOffset.x = 74;
				}
				else
				{
					audioRecorderPlayButton.pixelOffset.x = 0;
				}
			}
		}
	}
}
