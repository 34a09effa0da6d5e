/*
 * Scene component holding one public float, zero by default.
 */
using UnityEngine;

namespace WelreNia
{
    public class FloatVariable : TBBase
    {
        public float Value = 0f;
    }
}
