/*
 * Tints the attached UIWidget with a ColorVariable's color on every change and again each time the
 * component is enabled.
 */
using UnityEngine;

namespace WelreNia
{
    public class DisplayColorVariable : TBBase
    {
        public ColorVariable Variable;
        private UIWidget widget;

        protected override void Init()
        {
            base.Init();
            widget = GetComponent<UIWidget>();
            Variable.VariableChanged += UpdateDisplay;
        }

        private void OnEnable()
        {
            UpdateDisplay();
        }

        private void UpdateDisplay()
        {
            // Unity's object test skips the update while either reference is missing or destroyed.
            if (widget && Variable)
            {
                widget.color = Variable.GetValue();
            }
        }
    }
}
