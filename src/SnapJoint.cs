/*
 * Each physics step pulls the Rigidbody toward the world position snapTo with a force proportional
 * to the remaining distance.
 */
using UnityEngine;

namespace WelreNia
{
    //Pulls the object towards a snap position
    public class SnapJoint : MonoBehaviour
    {
        public Vector3 snapTo = Vector3.zero;
        public float forceFactor = 100.0f;

        private Rigidbody jointRigidbody;

        void OnEnable()
        {
            // The Rigidbody is looked up lazily here and in FixedUpdate, so one added after
            // enabling is still found.
            if (jointRigidbody == null)
            {
                jointRigidbody = GetComponent<Rigidbody>();
            }

            if (jointRigidbody != null)
            {
            }
        }

        void OnDisable()
        {
        }

        void FixedUpdate()
        {
            if (jointRigidbody == null)
            {
                jointRigidbody = GetComponent<Rigidbody>();
            }

            if (jointRigidbody != null)
            {
                Vector3 force = snapTo - transform.position;

                // Velocity is cleared every step, so only this step's force moves the body, e.g. 2
                // units away with factor 100 gives a force of 200.
                jointRigidbody.velocity = Vector3.zero;
                jointRigidbody.AddForce(force * forceFactor);
            }
        }
    }
}
