/*
 * Rotates this transform each frame using one input axis chosen by movement. Horizontal turns
 * around local Z without limits, while Vertical and Tilt turn around X and Y and keep the angle
 * out of the band between upperLimit and lowerLimit.
 */
using UnityEngine;

namespace WelreNia{

	public class KeyboardControls : MonoBehaviour {


		public MovementAxis movement;

		private float x;
		private float y;

		public float upperLimit = 80;
		public float lowerLimit = 280;

		private void Update () {

			float input = 0;

			switch (movement) 
			{
				case MovementAxis.Horizontal:
					input = Input.GetAxis ("Horizontal");
					transform.SetLocalEulerZ (transform.localEulerAngles.z + input);
					break;
				
				case MovementAxis.Vertical:
					input = Input.GetAxis ("Vertical");
					transform.SetLocalEulerX (transform.localEulerAngles.x + input);
					x = transform.localEulerAngles.x;
					// Euler angles read back in the range 0 to 360, so 80 to 280 is the forbidden
					// band. An angle of 85 snaps to 79 and 275 snaps to 281, which keeps the tilt
					// within about ±80 degrees.
					if (x > upperLimit && x < lowerLimit) 
					{
						if (x<180)
						{
							transform.SetLocalEulerX (upperLimit-1);
						}
						else
						{
							transform.SetLocalEulerX (lowerLimit+1);
						}
					}
					break;
				
				case MovementAxis.Tilt:
					input = Input.GetAxis ("Tilt");
					transform.SetLocalEulerY (transform.localEulerAngles.y + input);
					y = transform.localEulerAngles.y;
					if (y > upperLimit && y < lowerLimit) 
					{
						if (y<180)
						{
							transform.SetLocalEulerY (upperLimit-1);
						}
						else
						{
							transform.SetLocalEulerY (lowerLimit+1);
						}
					}
					break;
			}
		}

		public enum MovementAxis {Horizontal, Vertical, Tilt }
	}
}
