/*
 * Scene component holding a string, empty at start, that raises VariableChanged on every SetValue
 * during play.
 */
using System;
using UnityEngine;

namespace WelreNia
{
    public class StringVariable : TBBase
    {
        public Action VariableChanged;
        private string value = string.Empty;

        public void SetValue(string val)
        {
            value = val;
            if (Application.isPlaying && VariableChanged != null)
                VariableChanged();
        }

        public string GetValue()
        {
            return value;
        }
    }
}
