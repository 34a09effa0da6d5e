/*
 * Shows an IntVariable on the attached UILabel, refreshing on each change and whenever the
 * component is enabled.
 */
using UnityEngine;

namespace WelreNia
{
    public class DisplayIntVariable : TBBase
    {
        public IntVariable Variable;
        /// <summary>
        /// A standard numeric format string. "0000" pads to four digits, so 42 shows as "0042" and
        /// 12345 stays "12345".
        /// </summary>
        public string Format = "0000";
        private UILabel label;

        protected override void Init()
        {
            base.Init();
            label = GetComponent<UILabel>();
            Variable.VariableChanged += UpdateDisplay;
        }

        private void OnEnable()
        {
            UpdateDisplay();
        }

        private void UpdateDisplay()
        {
            if (label && Variable)
            {
                label.text = Variable.GetValue().ToString(Format);
            }
        }
    }
}
