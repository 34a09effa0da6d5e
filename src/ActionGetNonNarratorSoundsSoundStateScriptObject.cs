/*
 * Continues along outActionOn when soundModel reports background sound on, otherwise along
 * outActionOff. soundModel must be assigned.
 */
using UnityEngine;

namespace WelreNia
{
	public class ActionGetNonNarratorSoundsSoundStateScriptObject : ActionScriptObject
	{
		[Header("Out")]
		public ActionScriptObject outActionOn;
		public ActionScriptObject outActionOff;
		public SoundModel soundModel;

		public override void ExecuteAction()
		{
			base.ExecuteAction();

			if(soundModel.IsBackgroundSoundOn())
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
