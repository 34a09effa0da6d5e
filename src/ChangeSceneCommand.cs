/*
 * Changes scene through the scene coordinator, or steps the AR viewer, according to mode, then
 * completes. HasSceneManager finds the coordinator on demand; without one the command only logs
 * and completes. In the animated-transition mode with a pending delay, the load waits until
 * DelayFinished is called, while the command itself completes at once.
 */
using UnityEngine;

namespace WelreNia
{
	public class ChangeSceneCommand : Command
	{
		public ChangeSceneMode mode = ChangeSceneMode.Specific;
		public int sceneNumber = 0;
		public string sceneName = string.Empty;

		public TBSceneCoordinator sceneCoordinator;
		public ARViewerCoordinator viewerCoordinator;

		public TransitionVariable transition;
		public Delay delay;
		private bool executionStarted = false;
		private bool startedPlay = false;
		private TimeSlot timeSlot;
		private float currentTime = 0f;

		protected override void Execute(Parameter parameter)
		{
			base.Execute(parameter);

			if (!HasSceneManager())
			{
				Debug.Log("ChangeSceneCommand didn't find SceneManager " + this.gameObject.name);
				Complete(true);
				return;
			}

			// A non-empty name overrides sceneNumber and overwrites the field, so the converted
			// number carries into later runs and into DelayFinished.
			if (sceneName != string.Empty)
			{
				sceneNumber = sceneCoordinator.ConvertToSceneNumber(sceneName);
			}

			switch (mode)
			{
				case ChangeSceneMode.Next:
					sceneCoordinator.sceneModel.LoadNextScene();
					Complete(true);
					break;
				case ChangeSceneMode.Previous:
					sceneCoordinator.sceneModel.LoadPreviousScene();
					Complete(true);
					break;
				case ChangeSceneMode.Specific:
					sceneCoordinator.sceneModel.LoadSpecificScene(sceneNumber, false, null);
					Complete(true);
					break;
				case ChangeSceneMode.SpecificAnimated:
					sceneCoordinator.sceneModel.LoadSpecificScene(sceneNumber, true, null);
					Complete(true);
					break;
				// The AR modes use viewerCoordinator, which is not looked up automatically and has
				// to be assigned.
				case ChangeSceneMode.NextAR:
					viewerCoordinator.Next();
					Complete(true);
					break;
				case ChangeSceneMode.PreviousAR:
					viewerCoordinator.Previous();
					Complete(true);
					break;
				// Reload passes the same arguments as Specific; the scene reloaded is whatever
				// sceneNumber holds.
				case ChangeSceneMode.Reload:
					sceneCoordinator.sceneModel.LoadSpecificScene(sceneNumber, false, null);
					Complete(true);
					break;
				case ChangeSceneMode.SpecificAnimatedTransition:
					// Without a delay object, or with one that has no delay, the scene loads now. Otherwise the
					// delay is restarted and the load happens when DelayFinished is called.
					if(delay==null || !delay.HasDelay())
					{
						// While AR is active the scene is not loaded directly: its number is
						// stored as the last scene and AR is toggled instead.
						if(sceneCoordinator.arModel.IsARActive())
						{
							sceneCoordinator.sceneModel.ForceLastSceneNumber(sceneNumber);
							sceneCoordinator.arModel.ToggleAR();
						}
						else
						{
							sceneCoordinator.sceneModel.LoadSpecificScene(sceneNumber, true, transition);
						}

						startedPlay = true;

						Complete(true);
					}
					else
					{
                        if (delay)
                        {
                            delay.StartDelayFromBeginning();
                        }
						Complete(true);
					}
					break;
				default:
					Complete(true);
					break;
			}
		}

		public void DelayFinished()
		{
			if (sceneCoordinator.arModel.IsARActive())
			{
				sceneCoordinator.sceneModel.ForceLastSceneNumber(sceneNumber);
				sceneCoordinator.arModel.ToggleAR();
			}
			else
			{
				sceneCoordinator.sceneModel.LoadSpecificScene(sceneNumber, true, transition);
			}

			startedPlay = true;
		}

		private void StartWaiting()
		{
			if(timeSlot == null)
			{
				timeSlot = Singleton<TimeSettings>.Instance.GetTimeSlot("BookTime");
			}

			currentTime = 0f;
			
			executionStarted = true;
		}

		/// <summary>
		/// Searches ancestors first, then everything under the root, and caches the hit in
		/// sceneCoordinator so later runs skip the search.
		/// </summary>
		private bool HasSceneManager()
		{
			if(sceneCoordinator == null)
			{
				sceneCoordinator = myTransform.GetComponentInParent<TBSceneCoordinator>();
			}

			if(sceneCoordinator == null)
			{
				sceneCoordinator = myTransform.root.GetComponentInChildren<TBSceneCoordinator>();
			}

			return sceneCoordinator != null;
		}
	}
}
