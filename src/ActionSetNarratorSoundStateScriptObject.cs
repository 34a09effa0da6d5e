using System;

using UnityEngine;

namespace WelreNia
{
	/// <summary>
	/// Action set narrator sound state script object. 
	/// Allow an action to be executed to set the state of the narrator sounds.
	/// </summary>
	public class ActionSetNarratorSoundStateScriptObject : ActionScriptObject
	{
		/// <summary>
		/// Mode of the state.
		/// -On: Narrator sounds on.
		/// -Off: Narrator sounds off.
		/// </summary>
		public OnOffState mode = OnOffState.On;

		/// <summary>
		/// Sound model.
		/// Will be used to change the narrator sound state.
		/// </summary>
		public SoundModel soundModel;

		/// <summary>
		/// Execute this Action.
		/// Set the narrator sounds to the setted mode.
		/// </summary>
		public override void ExecuteAction()
		{
			// Toggle switches the sound state, so it is only called when the current state differs
			// from mode. Running this again with the same mode does nothing.
			base.ExecuteAction();

            //execute command depending on mode and current sound state.
			if(soundModel.IsSpeakerSoundOn())
			{
				if(mode == OnOffState.Off)
				{
					soundModel.ToggleSpeakerSound();
				}
			}
			else
			{
				if(mode == OnOffState.On)
				{
					soundModel.ToggleSpeakerSound();
				}
			}
			ExecuteGenericOutAction();
		}
	}
}
