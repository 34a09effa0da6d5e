using UnityEngine;

namespace WelreNia
{
	// This script will be used to nullify the parent scale of all gameobjects who had throwing card effect.
	// This is beacause we have to scale down all the page to get the diorama effect. Because of this scale, the
	// asset with a throwingcardeffect also gets scaled and is offsetted by zDepth*0.1.
	public class NullifyParentScale : TBBase
	{
		private Transform rootUI;
		
		protected override void Init()
		{
			base.Init();
			rootUI = gameObject.GetComponentInParent<UIRoot>().transform;
		}
		
		// Update is called once per frame
		void Update ()
		{
			// Chooses the local scale so that this object's world scale matches the UIRoot's.
			Transform parent = myTransform.parent;
			
			float currentScaleX = 1.0f;
			// A zero parent axis would divide by zero, so that axis falls back to 1.
			if(parent.lossyScale.x != 0.0f)
			{
				// Example: root 0.002 over parent 0.001 gives a local scale of 2.
				currentScaleX = rootUI.transform.lossyScale.x / parent.lossyScale.x;
			}
			
			float currentScaleY = 1.0f;
			if(parent.lossyScale.y != 0.0f)
			{
				currentScaleY = rootUI.lossyScale.y / parent.lossyScale.y;
			}
			
			float currentScaleZ = 1.0f;
			if(parent.lossyScale.z != 0.0f)
			{
				currentScaleZ = rootUI.lossyScale.z / parent.lossyScale.z;
			}
			
			myTransform.localScale = new Vector3(currentScaleX, currentScaleY, currentScaleZ);
		}
	}
}
