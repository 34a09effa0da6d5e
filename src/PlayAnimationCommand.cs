/*
 * Drives an animation controller according to mode and completes in the same call: success when a
 * controller is assigned, failure when not.
 */
using UnityEngine;

namespace WelreNia
{
	public class PlayAnimationCommand : Command
	{
		public TBAnimationController anim;

		public PlayAnimationMode mode;
		public bool resumeFromStart = false;
		public SoundModel soundModel;

		protected override void Execute(Parameter parameter)
		{
			base.Execute(parameter);

			if (anim != null)
			{
				switch (mode)
				{
					case PlayAnimationMode.Play:
						anim.Play();
						break;
					case PlayAnimationMode.Stop:
						anim.Stop(true, true);
						break;
					case PlayAnimationMode.Pause:
						anim.Pause();
						break;
					case PlayAnimationMode.Unpause:
						anim.Unpause();
						break;
					case PlayAnimationMode.ToggleStop:
						anim.ToggleStop();
						break;
					case PlayAnimationMode.TogglePause:
						anim.TogglePause(resumeFromStart);
						break;
					case PlayAnimationMode.TogglePlayPause:
						anim.TogglePlayPause();
						break;
					// PlayOnce behaves exactly like Play here.
					case PlayAnimationMode.PlayOnce:
						anim.Play();
						break;
					case PlayAnimationMode.StopAndStartAgain:
						anim.Stop(true, true);
						anim.Play();
						break;
					// Plays only if speaker sound is on or the animation has no speech part;
					// otherwise nothing starts, but the command still succeeds.
					case PlayAnimationMode.StartSceneAnimation:
						if(soundModel.IsSpeakerSoundOn() || !anim.HasSpeechAnimation())
						{
							anim.Play();
						}
						break;
					default:
						break;
				}

				Complete(true);
			}
			else
			{
				Complete(false);
			}
		}

		/// <summary>
		/// Reports failure if the object is disabled while the base still marks this command as
		/// executing.
		/// </summary>
		private void OnDisable()
		{
			if (isExecuting)
			{
				Complete(false);
			}
		}
	}
}
