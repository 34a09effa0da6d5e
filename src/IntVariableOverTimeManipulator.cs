/*
 * Moves the IntVariable on the same GameObject toward Limit at IncrementPerSecond per second, and
 * stops counting once Limit is reached.
 */
using UnityEngine;

namespace WelreNia
{
    public class IntVariableOverTimeManipulator : TBBase
    {
        public int OriginalValue = 0;
        public float IncrementPerSecond = 1f;
        public int Limit = 1000;

        private IntVariable variable;
        private bool counting = false;
        /// <summary>
        /// This float accumulator keeps fractional progress that the int would lose. At 1 per
        /// second and 60 frames per second, each frame adds about 0.017, and the int changes only
        /// when the sum passes a whole number.
        /// </summary>
        private float valueInFloat = 0f;

        public bool IsCounting { get { return counting; } }

        protected override void Init()
        {
            base.Init();
            variable = GetComponent<IntVariable>();
        }

        public void StartStop(bool start, bool resetValue = false)
        {
            EnsureInitialized();
            if(resetValue && variable)
            {
                variable.SetValue(OriginalValue);
            }
            // Resyncs the accumulator from the variable's current value, so counting resumes from
            // whatever was set in the meantime.
            valueInFloat = variable.GetValue();
            counting = start;
        }

        private void Update()
        {
            if(counting && variable)
            {
                valueInFloat += IncrementPerSecond * Time.deltaTime;
                if(IncrementPerSecond > 0f)
                {
                    if (valueInFloat > Limit)
                    {
                        valueInFloat = Limit;
                        counting = false;
                    }
                }
                else
                {
                    // Any non-positive increment uses this lower-bound check.
                    if (valueInFloat < Limit)
                    {
                        valueInFloat = Limit;
                        counting = false;
                    }
                }
                // The cast truncates toward zero, and SetValue fires every frame even when the int
                // has not changed.
                variable.SetValue((int)valueInFloat);
            }
        }
    }
}
