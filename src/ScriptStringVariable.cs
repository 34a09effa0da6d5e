/*
 * Holds a named string with a serialized current value and a starting value, both empty by
 * default. Reset copies originalValue back, and OnDuplicate runs Reset after the base handling, so
 * a duplicate starts from originalValue.
 */
using UnityEngine;

namespace WelreNia
{
    public class ScriptStringVariable : TBBase
    {
        public string variableName = string.Empty;
        public string uuid = string.Empty;
        public string originalValue = string.Empty;
        [SerializeField]
        private string value_backingField = string.Empty;
        public string value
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
