/*
 * Scene component holding one serialized bool, false by default.
 */
using UnityEngine;

namespace WelreNia
{
    public class BoolVariable : TBBase
    {
        public bool Value = false;      
    }
}
