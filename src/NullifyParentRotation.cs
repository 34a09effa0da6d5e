using UnityEngine;

namespace WelreNia
{
	//Nullify the object rotation while on rotation mode. Allows us to use the same prefab without having to apply inverse rotations.
	public class NullifyParentRotation : TBBase 
	{
		void Update()
		{
			// Runs every frame, so any world rotation inherited from parents is cancelled each
			// frame.
			myTransform.rotation = Quaternion.identity;
		}
	}
}
