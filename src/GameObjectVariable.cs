/*
 * Scene component holding a GameObject reference, null at start, that raises VariableChanged on
 * every SetValue during play.
 */
using System;
using UnityEngine;

namespace WelreNia
{
    public class GameObjectVariable : TBBase
    {
        public Action VariableChanged;
        private GameObject value = null;

        public void SetValue(GameObject val)
        {
            value = val;
            if (Application.isPlaying && VariableChanged != null)
                VariableChanged();
        }

        public GameObject GetValue()
        {
            return value;
        }
    }
}
