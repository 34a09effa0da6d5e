/*
 * Treats a set of toggle entries as a radio group: activating an id selects every toggle with that
 * id and unselects all the others. Subclasses create the toggles with SetupRadioButtons and then
 * call base FillRadioButtons to subscribe to clicks. A click runs ButtonClicked, then
 * ActivateToggle, then raises Clicked with the id. startState remembers the toggle whose label
 * matched the current one, and SetStartState applies it.
 */
using UnityEngine;
using WelreNia;

namespace TBNativeMenu
{
    public class TBNativeMenuRadioButtonParent : MonoBehaviour
    {

        /// <summary>
        /// Starts as an empty array rather than null, so the loops run zero times before the group
        /// is filled.
        /// </summary>
        protected TBNativeMenuToggleEntry[] radioButtons = new TBNativeMenuToggleEntry[0];

        public System.Action<string> Clicked;
        public TBNativeMenuToggleEntry startState;

        private void ButtonClicked (string clickedButton)
        {
            ActivateToggle (clickedButton);

            if(Clicked != null){
                Clicked(clickedButton);
            }
        }

        public void ActivateToggle (string id)
        {
            for (int i = 0; i < radioButtons.Length; i++)
            {
                // Toggles are matched by id, not label; every match is selected and every other
                // toggle is unselected.
                if (radioButtons [i].iD != id)
                {
                    radioButtons [i].UnSelect (); 
                }
                else
                {
                    radioButtons [i].Select ();   
                }
            }
        }

        public virtual void FillRadioButtons ()
        {
            if(radioButtons.Length == 0){
                // Children are looked up only when nothing has been set up; subclasses have
                // already filled the array.
                radioButtons = GetComponentsInChildren<TBNativeMenuToggleEntry> ();
            }

            foreach (TBNativeMenuToggleEntry entry in radioButtons)
            {
                // Each call adds one subscription per toggle; SetupRadioButtons removes them from
                // the toggles it replaces.
                entry.ClickedWithID += ButtonClicked;
            }
        }

        public void SetStartState ()
        {
            if (startState != null)
            {
                ActivateToggle (startState.iD);  
            }

        }

        public void UpdateToIndex (int index)
        {
            // An index past the end is ignored; a negative index still reaches the array access
            // and throws.
            if (index < radioButtons.Length)
            {
                ActivateToggle (radioButtons [index].iD);  
            }

        }

        /// <summary>
        /// Replaces all generated children with new toggles. Destroy runs at frame end, so the final
        /// array holds only the newly created toggles.
        /// </summary>
        protected void SetupRadioButtons (string[] buttons, string[] ids, string currentButton)
        {
            radioButtons = GetComponentsInChildren<TBNativeMenuToggleEntry> ();
            for (int i = 0; i < radioButtons.Length; i++)
            {
                // The handler is removed before destroying, so replaced toggles no longer report
                // clicks.
                radioButtons [i].ClickedWithID -= ButtonClicked;
                Destroy (radioButtons [i].gameObject);
            }
            TBNativeMenuToggleEntry[] newRadioButtons = new TBNativeMenuToggleEntry[buttons.Length];
            
            for (int i = 0; i < buttons.Length; i++)
            {
                GameObject newButton = gameObject.AddChild (buttons [i]);
                TBNativeMenuToggleEntry newMenuItem = newButton.AddComponent<TBNativeMenuToggleEntry> ();
                
                newMenuItem.iD = ids [i];
                newRadioButtons [i] = newMenuItem;
                
                // Matching is by label; if no label equals currentButton, startState keeps its
                // previous value.
                if (buttons [i] == currentButton)
                {
                    startState = newMenuItem;
                }
                
                newButton.SetActive (true);
                
            }
            
            radioButtons = newRadioButtons;

        }

        public void Clickable ()
        {

            foreach (TBNativeMenuToggleEntry button in radioButtons)
            {
                button.Clickable ();
            }
        }

        public void UnClickable ()
        {

            foreach (TBNativeMenuToggleEntry button in radioButtons)
            {
                button.UnClickable ();
            }
        }

    }
}
