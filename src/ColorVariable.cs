/*
 * Scene component holding a color, black at start, that raises VariableChanged on every SetValue
 * during play, even when the value is unchanged.
 */
using System;
using UnityEngine;

namespace WelreNia
{
    public class ColorVariable : TBBase
    {
        public Action VariableChanged;
        private Color value = Color.black;

        public void SetValue(Color val) 
        {
            value = val;
            if (Application.isPlaying && VariableChanged != null)
                VariableChanged();
        }

        public Color GetValue() 
        {
            return value;
        }
    }
}
