/*
 * Switches between the portrait and landscape UI trees and fades the active one. ActivateUI shows
 * one root and sets the transition root's reference resolution. It points every transition stretch
 * at the matching virtual screen, then initializes the active tree's TBBase components. FadeUI
 * plays the fader for the current orientation. UIHasFaded unhooks the shared finisher and tells
 * the model the fade is done.
 */
using UnityEngine;

namespace WelreNia
{
    public class GlobalUIController : TBBase
    {
        // *********************************  UI Elements ***********************
        [Header("NGUI UI Elements")] 
        public TweenAlpha uiFaderLandscape;
        public TweenAlpha uiFaderPortrait;
        public UIRoot transitionRoot;
        public GameObject landscapeVirtualScreen;
        public GameObject portraitVirtualScreen;

        // *********************************  Models ***********************
        [Header("Models")]
        public GlobalUIModel globalUIModel;

        [Header("Others")]
        public UIOrientationChanger[] uiChangers;
        public GameObject portraitUI;
        public GameObject landscapeUI;

        public TCStretch[] transitionStretches;
        
        private EventDelegate finisher;

        protected override void Init()
        {
            base.Init();

            // *********************************  Init Property Changed *********************************

            globalUIModel.OnUIChangerActivated += UIOrientationChangerChanged;
            globalUIModel.OnUIFading += FadeUI;
	        globalUIModel.OnUIOrientationChanged += ActivateUI;
        }

		/// <summary>
		/// The landscape reference is 2048×1536 and portrait swaps it to 1536×2048.
		/// UpdateScale(true) applies the new size at once, before the stretches reposition.
		/// </summary>
		void ActivateUI()
		{
			bool landscape = globalUIModel.IsLandscapeUIActive();
			portraitUI.SetActive(!landscape);
			landscapeUI.SetActive(landscape);

            //inits last because the stretching order is important
            TBBase[] objects = portraitUI.GetComponentsInChildren<TBBase>();
			// The roots are toggled before the search below. GetComponentsInChildren without
			// includeInactive finds components only in the root just activated, and skips inactive
			// children inside it.
			if(landscape)
			{
                
				transitionRoot.manualWidth = 2048;
		        transitionRoot.manualHeight = 1536;
		        transitionRoot.UpdateScale(true);
                objects = landscapeUI.GetComponentsInChildren<TBBase>();
                foreach (TCStretch transit in transitionStretches)
                {
                    transit.container = landscapeVirtualScreen;
                    transit.RePosition();
                }
            }
			else
			{
				transitionRoot.manualWidth = 1536;
		        transitionRoot.manualHeight = 2048;
		        transitionRoot.UpdateScale(true);
                objects = portraitUI.GetComponentsInChildren<TBBase>();
                foreach (TCStretch transit in transitionStretches)
                {
                    transit.container = portraitVirtualScreen;
                    transit.RePosition();
	            }
			}

            // Initialization runs after the root resize and stretch repositioning, so components
            // measure the final layout.
            for (int i = 0; i < objects.Length; i++)
            {
                objects[i].EnsureInitialized();
            }

		}
		#region UI Management

        /// <summary>
        /// Rewinds first, so each fade starts from an end of the tween: fadeOut true plays forward,
        /// false plays in reverse. finisher is replaced on every call.
        /// </summary>
        void FadeUI(bool fadeOut)
        {
            finisher = new EventDelegate(UIHasFaded);
            if (globalUIModel.IsLandscapeUIActive())
            {
                uiFaderLandscape.AddOnFinished(finisher);
                uiFaderLandscape.ResetToBeginning();
                uiFaderLandscape.Play(fadeOut);
            }
            else
            {
                uiFaderPortrait.AddOnFinished(finisher);
                uiFaderPortrait.ResetToBeginning();
                uiFaderPortrait.Play(fadeOut);
            }
            
        }

        

        /// <summary>
        /// Unhooks the callback from the fader matching the current orientation, then notifies the
        /// model.
        /// </summary>
        void UIHasFaded()
        {
            if (globalUIModel.IsLandscapeUIActive())
            {
                uiFaderLandscape.RemoveOnFinished(finisher);
            }
            else
            {
                uiFaderPortrait.RemoveOnFinished(finisher);
            }
            globalUIModel.FinishedMainMenuMoving();
        }
		
		/// <summary>
		/// Enables or disables every orientation changer at once.
		/// </summary>
		void UIOrientationChangerChanged(bool active)
		{
			foreach (var uiChanger in uiChangers)
			{
				uiChanger.enabled = active;
			}
		}

		#endregion
	}
}
