/*
 * Holds a named number with a serialized current value and a starting value. Reset copies
 * originalValue back, and OnDuplicate runs Reset after the base handling, so a duplicate starts
 * from originalValue.
 */
using UnityEngine;

namespace WelreNia
{
    public class ScriptNumberVariable : TBBase
    {
        public string variableName = string.Empty;
        public string uuid = string.Empty;
        public float originalValue;
        [SerializeField]
        private float value_backingField;
        public float value
        {
            set
            {
                value_backingField = value;
            }
            get
            {
                return value_backingField;
            }
        }

        public void Reset()
        {
            value = originalValue;
        }

        public override void OnDuplicate()
        {
            base.OnDuplicate();
            Reset();
        }
    }
}
