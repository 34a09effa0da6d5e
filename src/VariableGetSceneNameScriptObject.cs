/*
 * Returns the current scene's name from the nearest scene coordinator among the parents, found on
 * first use and then kept.
 */
using UnityEngine;

namespace WelreNia
{
    public class VariableGetSceneNameScriptObject : VariableScriptObject
	{
		private TBSceneCoordinator sceneCoordinator;


		public override string GetString (string outValue)
		{
			if(!sceneCoordinator) sceneCoordinator = GetComponentInParent<TBSceneCoordinator>();
			return sceneCoordinator.currentTBScene.sceneName;
		}
	}
}
