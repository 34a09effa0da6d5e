using UnityEngine;

namespace WelreNia
{
    public class CollisionSound : MonoBehaviour
    {
        public AudioSourceController collistorsaNo;

        void OnCollisionEnter(Collision collision)
        {
            // Plays on every new contact, including several within one physics step.
            collistorsaNo.Play(false);
        }
    }
}
