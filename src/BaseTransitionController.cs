/*
 * Runs one kind of scene-change animation. Each controller listens to three events of a shared
 * scene-change model and reacts only when the model's animation mode equals its own
 * controllerType. The current-scene screenshot is shown on one UI texture. The next-scene
 * screenshot is shown on a second texture and rewinds the tween. The change-start event plays the
 * tween. When the tween finishes, both textures are hidden and cleared and the model is told the
 * change is finished. Subclasses override the receive and start steps, and Setup, to shape the
 * tween.
 */
using UnityEngine;

namespace WelreNia
{
	public class BaseTransitionController : TBBase
	{
		public LoadPageAnimationMode controllerType;
		public SceneChangeModel sceneChangeModel;
		public UITexture currentSceneTex;
		public UITexture nextSceneTex;
		public UITweener tween;

		protected EventDelegate finisher;

		protected override void Init()
		{
			base.Init();
			// These subscriptions are made in Init, so the model's events only reach this
			// controller after it has been initialised.
			sceneChangeModel.OnCurrentSceneScreenshotCreated += CheckReceiveCurrentScreenshot;
			sceneChangeModel.OnNextSceneScreenshotCreated += CheckReceiveNextScreenshot;
			sceneChangeModel.OnSceneChangeStarted += CheckChangeStarted;

			// Both images start hidden and appear only once a screenshot is received.
			if (currentSceneTex)
			{
				currentSceneTex.gameObject.SetActive(false);
			}

			if (nextSceneTex)
			{
				nextSceneTex.gameObject.SetActive(false);
			}
		}

		public virtual void Setup(float time)
		{
			if (tween)
			{
				tween.duration = time;
			}
		}

		/// <summary>
		/// The direction is ignored here; only subclasses that place the images by direction use
		/// it.
		/// </summary>
		public virtual void Setup(float time, AnimDirection direction)
		{
			Setup(time);
		}

		/// <summary>
		/// Every controller gets every event; this filter lets only the controller matching the
		/// model's current mode react.
		/// </summary>
		void CheckReceiveCurrentScreenshot(Texture tex)
		{
			if (sceneChangeModel.UsedAnimMode() == controllerType)
			{
				ReceiveCurrentScreenshot(tex);
			}
		}

		protected virtual void ReceiveCurrentScreenshot(Texture tex)
		{			  
			if (currentSceneTex)
			{
			  currentSceneTex.mainTexture = tex;
				currentSceneTex.gameObject.SetActive (true);
				// NGUI builds the draw calls and refreshes the panel now rather than on its next
				// update, so the image is ready at once.
				NGUITools.ImmediatelyCreateDrawCalls(currentSceneTex.gameObject);       
				currentSceneTex.panel.Refresh();
			}
        }

		void CheckReceiveNextScreenshot(Texture tex)
		{
			if (sceneChangeModel.UsedAnimMode() == controllerType)
			{
				ReceiveNextScreenshot(tex);
			}
		}

		protected virtual void ReceiveNextScreenshot(Texture tex)
		{
			if (sceneChangeModel.UsedAnimMode() != controllerType)
			{
				return;
			}

			if (nextSceneTex)
			{			  
				nextSceneTex.mainTexture =  tex;
				nextSceneTex.gameObject.SetActive (true);
				NGUITools.ImmediatelyCreateDrawCalls(nextSceneTex.gameObject);
				nextSceneTex.panel.Refresh();
			}

			if (tween)
			{
				// The tween is rewound once the next image is in place, so ChangeStarted plays it
				// from its start.
				tween.ResetToBeginning();
			}
        }

		void CheckChangeStarted()
		{
			if (sceneChangeModel.UsedAnimMode() == controllerType)
			{
				ChangeStarted();
			}
		}

		protected virtual void ChangeStarted()
		{
			if (sceneChangeModel.UsedAnimMode() != controllerType)
			{
				return;
			}

			if (tween)
			{
				// The delegate is kept in a field so TweenFinished can remove exactly this
				// callback; otherwise every transition would add one more.
				finisher = new EventDelegate(TweenFinished);
				tween.AddOnFinished(finisher);
				tween.Play(true);
			}
		}

		protected virtual void TweenFinished()
		{
			if (tween)
			{
				tween.RemoveOnFinished(finisher);
				tween.ResetToBeginning();
			}

			if (currentSceneTex)
			{
				currentSceneTex.gameObject.SetActive(false);
				currentSceneTex.mainTexture = null;
			}

			if (nextSceneTex)
			{
				nextSceneTex.gameObject.SetActive(false);
				nextSceneTex.mainTexture = null;
			}

			// Completion is reported only after both images are hidden and released.
			sceneChangeModel.SceneChangeFinished();
        }
	}
}
