/*
 * Adds each frame's time to the FloatVariable on the same GameObject while counting is on, so the
 * variable holds elapsed seconds.
 */
using UnityEngine;

namespace WelreNia
{
    public class TimeCounterManipulator : TBBase
    {
        private FloatVariable variable;
        private bool counting = false;

        public bool IsCounting() 
        {
            return counting;
        }

        protected override void Init()
        {
            base.Init();
            variable = GetComponent<FloatVariable>();
        }

        public void StartStop(bool start, bool resetValue = false) 
        {
            // Stopping keeps the current value. A reset zeroes it whether starting or stopping, so
            // StartStop(true, true) restarts from zero.
            counting = start;
            if(resetValue && variable)
            {
                variable.Value = 0f;
            }
        }

        private void Update()
        {
            if(counting && variable)
            {
                variable.Value += Time.deltaTime;
            }
        }
    }
}
