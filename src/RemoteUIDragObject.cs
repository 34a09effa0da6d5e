/*
 * Relays NGUI press and drag messages from this object to the nearest UIDragObject on it or its
 * parents, so a child area can drive a drag object higher up.
 */
using UnityEngine;

namespace WelreNia
{
    public class RemoteUIDragObject : MonoBehaviour
    {

        private UIDragObject dragObject; // cache the component. 

        // find the DragObject component
        void OnPress(bool pressed)
        {
            dragObject = GetComponentInParent<UIDragObject>();
            if (dragObject)
            {
                // DontRequireReceiver keeps the call from logging an error when nothing handles
                // the message.
                dragObject.SendMessage("OnPress", pressed,
                    SendMessageOptions.DontRequireReceiver);
            }
        }

        // pass the message with the amount to drag.
        void OnDrag(Vector2 delta)
        {
            dragObject = GetComponentInParent<UIDragObject>();
            if (dragObject)
            {
                dragObject.SendMessage("OnDrag", delta,
                    SendMessageOptions.DontRequireReceiver);
            }
        }
    }
}
