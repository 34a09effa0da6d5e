/*
 * Scene component holding an int that raises VariableChanged on every SetValue during play.
 */
using System;
using UnityEngine;

namespace WelreNia
{
    public class IntVariable : TBBase
    {
        public Action VariableChanged;
        /// <summary>
        /// Serialized so the value persists with the scene, but hidden from the Inspector.
        /// </summary>
        [SerializeField, HideInInspector]
        private int value = 0;

        public void SetValue(int val) 
        {
            value = val;
            if (Application.isPlaying && VariableChanged != null)
                VariableChanged();
        }

        public int GetValue() 
        {
            return value;
        }
    }
}
