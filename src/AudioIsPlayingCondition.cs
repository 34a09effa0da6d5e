using UnityEngine;

namespace WelreNia
{
	/// <summary>
	/// Grants while the audio is playing, and also grants when no controller is set.
	/// </summary>
	public class AudioIsPlayingCondition : Condition
	{
		public AudioSourceController audioController;

		//True if Audio Controller not set as a backup, but should not be the case
		public override bool isGranted ()
		{
			if(audioController)
			{
				return audioController.IsPlaying();
			}
			else
			{
				return true;
			}
		}
	}
}
