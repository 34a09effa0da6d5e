/*
 * Relays parental gate outcomes to listeners. Activation and deactivation raise their events, a
 * success raises OnSuccessful and then deactivates the gate, and a failure only raises OnFailed
 * and leaves it active.
 */
using System;

namespace WelreNia
{
    public class ParentalGateModel : TBBase
    {

        public Action OnSuccessful;
        public Action OnFailed;
        public Action OnActivated;
        public Action OnDeactivated;

        public string imagePath = string.Empty;

        public void ActivateGate()
        {
            OnActivated?.Invoke();
        }
        public void DeactivatedGate()
        {
            OnDeactivated?.Invoke();
        }
        public void GateOpenedSuccessful()
        {
            OnSuccessful?.Invoke();
            DeactivatedGate();
        }
        public void GateOpenedFailed()
        {
            OnFailed?.Invoke();
        }
    }
}
