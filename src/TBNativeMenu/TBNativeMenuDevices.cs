/*
 * Builds one radio button for each SimulatedDeviceState under the device state machine, labelled
 * with its drop-down name and identified by its state name. The button that starts selected is the
 * active state, or the default state when none is active.
 */
using UnityEngine;
using System.Collections.Generic;
using WelreNia;

namespace TBNativeMenu
{
    public class TBNativeMenuDevices : TBNativeMenuRadioButtonParent
    {
        public StateMachine deviceStateMachine;
        public SimulatedDeviceState defaultState;

        public override void FillRadioButtons ()
        {
            SimulatedDeviceState[] states = deviceStateMachine.GetComponentsInChildren<SimulatedDeviceState>();

            List<string> buttons = new List<string>();
            List<string> ids = new List<string>();

            string currentButton = string.Empty;

            if(deviceStateMachine.CurrentState != null)
            {
                // The current state's object must carry a SimulatedDeviceState component, or this
                // call throws.
                currentButton = deviceStateMachine.CurrentState.GetComponent<SimulatedDeviceState>().GetDropDownName();
            }
            else
            {
                currentButton = defaultState.GetDropDownName();
            }

            for(int i = 0; i < states.Length; i++)
            {
                buttons.Add(states[i].GetDropDownName());
                // Inserting at i is the same as appending, since the list grows one entry per
                // iteration.
                ids.Insert(i, states[i].stateName);
            }


            SetupRadioButtons(buttons.ToArray(), ids.ToArray(), currentButton);

            base.FillRadioButtons ();
        }
    }
}
