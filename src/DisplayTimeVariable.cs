/*
 * Writes a FloatVariable's seconds to the attached UILabel as mm:ss, every frame.
 */
using System;
using UnityEngine;

namespace WelreNia
{
    public class DisplayTimeVariable : TBBase
    {
        public FloatVariable Variable;
        private UILabel label;

        protected override void Init()
        {
            base.Init();
            label = GetComponent<UILabel>();
        }

        private void Update()
        {
            if (label)
            {
                TimeSpan ts = TimeSpan.FromSeconds(Variable.Value);
                // Only the minutes and seconds components are shown: 75.4 s gives "01:15", and
                // 3725 s gives "02:05".
                string text = string.Format("{0:00}:{1:00}", ts.Minutes, ts.Seconds);
                label.text = text;
            }
        }
    }
}
