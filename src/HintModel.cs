/*
 * Stores whether hints are shown, starting as true, and raises OnHintsActiveChanged with the new
 * value on each toggle. hintsExists is a separate public flag that is not used here.
 */
using System;
using UnityEngine;

namespace WelreNia
{
    public class HintModel : TBBase
    {
        public Action<Boolean> OnHintsActiveChanged;

        [SerializeField]
        private Boolean hintsActive = true;

        public Boolean hintsExists = true;

        public Boolean IsHintsActive()
        {
            return hintsActive;
        }

        public void ToggleHintsActive()
        {
            hintsActive = !hintsActive;
            if (OnHintsActiveChanged != null)
            {
                OnHintsActiveChanged(hintsActive);
            }
        }
    }
}
