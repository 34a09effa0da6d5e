/*
 * Deactivates its own game object at initialization unless the TC simulator is running.
 */
using UnityEngine;
using WelreNia;

namespace WelreNia
{
    public class SimulatorDisabler : TBBase
    {
        protected override void Init()
        {
            base.Init();

            if (!ReaderUtils.IsTCSimulator())
            {
                gameObject.SetActive(false);
            }
        }
    }
}
