using UnityEngine;

namespace WelreNia
{
	// Component that scales the gravity applied to the rigidbody.
	
	public class GravityScale : TBBase 
	{

		Rigidbody gravityRigidbody;
        // scale of gravity.
		public float ScaleGravity = 1.0f;
		
		
		// Initialization
        protected override void Init() 
		{
            base.Init();
			gravityRigidbody = GetComponent<Rigidbody>();
		}
		
		void FixedUpdate()
		{
			// Without a Rigidbody nothing happens and useGravity is left alone.
			if(gravityRigidbody)
			{

                gravityRigidbody.useGravity = false;
			    // Force m·g·s gives an acceleration of g·s. With mass 2 and scale 0.5 the force is
			    // -9.81 and the fall rate is -4.905.
			    gravityRigidbody.AddForce(Physics.gravity * gravityRigidbody.mass * ScaleGravity);

			}
		}
	}
}
