/*
 * Continues along outActionOn when soundModel reports speaker sound on, otherwise along
 * outActionOff. soundModel must be assigned.
 */
using UnityEngine;

namespace WelreNia
{
	public class ActionGetNarratorSoundStateScriptObject : ActionScriptObject
	{
		[Header("Out")]
		public ActionScriptObject outActionOn;
		public ActionScriptObject outActionOff;
		public SoundModel soundModel;

		public override void ExecuteAction()
		{
			base.ExecuteAction();

			if(soundModel.IsSpeakerSoundOn())
			{
				if(outActionOn)
				{
					outActionOn.ExecuteAction();
				}
			}
			else
			{
				if(outActionOff)
				{
					outActionOff.ExecuteAction();
				}
			}
		}
	}
}
