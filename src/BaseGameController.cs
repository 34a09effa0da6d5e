/*
 * Empty MonoBehaviour with no fields or behaviour of its own.
 */
using UnityEngine;

namespace WelreNia
{
    public class BaseGameController : MonoBehaviour
    {
        
    }
}
