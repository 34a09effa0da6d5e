using System;

using UnityEngine;

namespace WelreNia
{
	/// <summary>
	/// Action set non narrator sounds sound state script object. 
	/// Allow an action to be executed to set the state of the non narrator sounds.
	/// </summary>
	public class ActionSetNonNarratorSoundsSoundStateScriptObject : ActionScriptObject
	{
		/// <summary>
		/// Mode of the state.
		/// -On: non narrator sounds on.
		/// -Off: non narrator sounds off.
		/// </summary>
		public OnOffState mode = OnOffState.On;

		/// <summary>
		/// Sound model.
		/// Will be used to change the non narrator sound state.
		/// </summary>
		public SoundModel soundModel;

		/// <summary>
		/// Execute this Action.
		/// Set the non narrator sounds to the setted mode.
		/// </summary>
		public override void ExecuteAction()
		{
			// Toggle switches the sound, so it is only called when the current state differs from
			// mode. Running this again with the same mode does nothing.
			base.ExecuteAction();

            //execute command depending on mode and current sound state.
			if(soundModel.IsBackgroundSoundOn())
			{
				if(mode == OnOffState.Off)
				{
					soundModel.ToggleBackgroundSound();
				}
			}
			else
			{
				if(mode == OnOffState.On)
				{
					soundModel.ToggleBackgroundSound();
				}
			}
			ExecuteGenericOutAction();
		}
	}
}
