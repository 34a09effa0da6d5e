/*
 * Moves this transform each frame from input axes. The Zoom axis (scaled by 0.1) and the unscaled
 * scroll wheel move it along local Z but never above 0, and the two panning axes, scaled by 0.1,
 * move it along X and Y without limits.
 */
using UnityEngine;

namespace WelreNia{
	
	public class MouseWheelZoom : MonoBehaviour {


	
		void Update () {

			var z = Input.GetAxis("Zoom");
			z *= 0.1f;
			var newZ = transform.localPosition.z + z;

			if (newZ > 0)
			{
				newZ = 0;
			}

			transform.SetLocalPositionZ(newZ);

			z = Input.GetAxis("Mouse ScrollWheel");
			newZ = transform.localPosition.z + z;

			if (newZ > 0)
			{
				newZ = 0;
			}
		
			transform.SetLocalPositionZ(newZ);
			
			float x = Input.GetAxis("PanningHorizontal");
			x *= 0.1f;
			float newX = transform.localPosition.x + x;
			
			transform.SetLocalPositionX(newX);
			
			float y = Input.GetAxis("PanningVertical");
			y *= 0.1f;
			float newY = transform.localPosition.y + y;
			
			transform.SetLocalPositionY(newY);
		}
	}
}
