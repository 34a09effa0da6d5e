/*
 * Forwards a play, stop, pause or toggle request to an audio controller and reports failure when
 * none is assigned.
 */
using UnityEngine;

namespace WelreNia
{
	public class PlayAudioCommand : Command
	{
		public AudioSourceController audioController;

		public PlayAudioMode mode;
		private bool played = false;

		protected override void Execute(Parameter parameter)
		{
			base.Execute(parameter);

			if (audioController != null)
			{
				switch (mode)
				{
					case PlayAudioMode.Play:
						audioController.Play(true);
						// With haltExecution set, the command is left running instead of
						// completing here.
						if (!haltExecution)
						{
							Complete(true);
						}
						break;
					case PlayAudioMode.Stop:
						audioController.Stop(false);
						Complete(true);
						break;
					case PlayAudioMode.Pause:
						audioController.Pause();
						Complete(true);
						break;
					case PlayAudioMode.Unpause:
						audioController.Unpause();
						Complete(true);
						break;
					case PlayAudioMode.ToggleStop:
						audioController.ToggleStop();
						Complete(true);
						break;
					case PlayAudioMode.TogglePause:
						audioController.TogglePause();
						Complete(true);
						break;
					case PlayAudioMode.TogglePlayPause:
						Complete(true);
						break;
					case PlayAudioMode.PlayOnce:
						// PlayOnce starts only while played is false; OnDisable resets played.
						if (!played)
						{
							audioController.Play(false);
							if (!haltExecution)
							{
								Complete(true);
							}
						}
						break;
					default:
						break;
				}
			}
			else
			{
				Complete(false);
			}
		}

		/// <summary>
		/// If disabled mid-run, reports failure, and clears played so the next enable starts fresh.
		/// </summary>
		private void OnDisable()
		{
			if (isExecuting)
			{
				Complete(false);
			}
			played = false;
		}
	}
}
