/*
 * Gives the part of the scene to treat as visible: the whole scene size while AR is active,
 * otherwise the visible rect reported by the reader camera's region camera.
 */
using UnityEngine;

namespace WelreNia
{

    public class VariableGetVisibleRectScriptObject : VariableScriptObject
	{

		public ARModel arModel;
		public TBSceneCoordinator coordinator;

		public override Rect GetRect (string outValue)
		{
			Rect newRect = new Rect();
			if(arModel.IsARActive())
			{
				// Starts at the origin and spans the current scene's width and height.
				newRect = new Rect(0,0,coordinator.currentTBScene.size.x,coordinator.currentTBScene.size.y);
			}else{
				//Get visible rect
				RegionCamera regionCamera = MireVio.Instance.ReaderCamera.GetComponent<RegionCamera>();
				Rect viewRect = regionCamera.GetViewPort();
				Rect visibleRect = regionCamera.GetVisibleRect();
				newRect = visibleRect;
			}
			

			return newRect;
		}
	}
}
