/*
 * Loads a scene by name through sceneModel, optionally with a transition read from another node.
 * It does not continue to a generic out action.
 */
using System;
using UnityEngine;

namespace WelreNia
{
	public class ActionLoadSceneScriptObject : ActionScriptObject
	{

		[Header("In")]
		public ScriptObject inSceneName;
		public string inSceneNameOut = string.Empty;
		public ScriptObject inTransition;
		public string inTransitionOut = string.Empty;
		public TBSceneModel sceneModel;

		public override void ExecuteAction()
		{
			base.ExecuteAction();
			if(inSceneName != null)
			{
				string sceneName = inSceneName.GetString(inSceneNameOut);
				// Without inTransition, the transition passed on is null.
				TransitionVariable transition = (inTransition != null)? inTransition.GetTransition(inTransitionOut): null;
				// The name is turned into a scene number. A negative result skips loading without
				// any error.
				int sceneNumber = MireVio.Instance.GetSceneNumberFromTCSceneNames(sceneName);
				if(sceneNumber >= 0)
				{
					sceneModel.LoadSpecificScene(sceneNumber, true, transition);
				}
			}
			else
			{
				SendError("No SceneName String found (ActionLoadSceneScriptObject)");
			}
		}
	}
}
