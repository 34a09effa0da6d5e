/*
 * Plays the assigned audio controller, passing false, whenever this object's collider starts a
 * collision.
 */
using UnityEngine;

namespace WelreNia
{
    public class CollisionSound : MonoBehaviour
    {
        public AudioSourceController collisionAudio;

        void OnCollisionEnter(Collision collision)
        {
            collisionAudio.Play(false);
        }
    }
}
