using UnityEngine;

namespace WelreNia
{
	/// <summary>
	/// includeLoading is passed to HasClip; grants when no controller is set.
	/// </summary>
	public class HasClipCondition : Condition
	{
		public AudioSourceController audioController;
		public bool includeLoading = false;

		//True if Audio Controller not set as a backup, but should not be the case
		public override bool isGranted ()
		{
			if(audioController)
			{
				return audioController.HasClip(includeLoading);
			}
			else
			{
				return true;
			}
		}
	}
}
