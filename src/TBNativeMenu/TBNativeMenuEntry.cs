/*
 * A menu entry that stores states reported by the native plugin, builds its slash-separated menu
 * path from the GameObject hierarchy and raises click events. GetEntryTitlePath walks up the
 * parents until it finds a TBNativeMenuBarRoot, caches the path it built and fills menuRoot if
 * that is unset. OnClicked passes iD to ClickedWithID subscribers; radio button parents subscribe
 * to learn which entry was clicked. The Receive methods store the states that IsClickable and
 * IsSelected read back.
 */
using UnityEngine;
using WelreNia;

namespace TBNativeMenu
{
    public class TBNativeMenuEntry : ViewPresenter
    {

        public System.Action Clicked;
        public System.Action<string> ClickedWithID;

        public string shortCut = string.Empty;
        public TBNativeMenuBarRoot menuRoot;
        public NativeMenuKeys shortCutModifier;
        [HideInInspector]
        public string iD = string.Empty;


        protected bool hidden = false;
        protected bool activated = false;
        protected bool clickable = false;
        protected bool selected = false;

        /// <summary>
        /// Cached menu path; while it is empty, GetEntryTitlePath rebuilds it on the next call.
        /// </summary>
        private string entryTitle = string.Empty;

        /// <summary>
        /// Returns the lowercase modifier name for shortCutModifier; None and any value outside the
        /// listed cases give an empty string.
        /// </summary>
        public string GetShortCutModifier ()
        {
            switch (shortCutModifier)
            {
            
            case NativeMenuKeys.None:
                return string.Empty;
            case NativeMenuKeys.ShiftKey:
                return "shift";
            case NativeMenuKeys.CtrlKey:
                return "ctrl";
            case NativeMenuKeys.AltKey:
                return "alt";
            case NativeMenuKeys.CmdKey:
                return "cmd";
            default:
                return string.Empty;
            
            }
        }

        /// <summary>
        /// Builds a path like "Top/Sub/Entry" by walking up parents to the menu root. It is
        /// computed once and cached.
        /// </summary>
        public string GetEntryTitlePath ()
        {
            if (entryTitle == string.Empty)
            {
                entryTitle = gameObject.name;

                // Throws when no ancestor has a TBNativeMenuBarRoot, because
                // the walk runs past the top.
                GameObject parent = gameObject.transform.parent.gameObject;
                TBNativeMenuBarRoot foundRoot = null;

                // Each parent without a root component is put in front of the path, but the root's
                // own name is never added: for Root/File/Open on entry Open the path is
                // "File/Open".
                while (foundRoot == null)
                {
                    foundRoot = parent.GetComponent<TBNativeMenuBarRoot> ();
                    if (foundRoot == null)
                    {
                        entryTitle = parent.name + "/" + entryTitle;
                        parent = parent.transform.parent.gameObject;
                    }
                }

                // A menuRoot that is already assigned is kept; the root found by the walk only
                // fills an empty field.
                if (menuRoot == null)
                {
                    menuRoot = foundRoot;
                }
            }
            
            return entryTitle;
        }

        public override void Disable()
        {
            base.Disable();
        }

        public override void Enable()
        {
            base.Enable();
        }

        public override void Hide()
        {
            base.Hide();
        }

        public override void Show()
        {
            base.Show();
        }

        public bool IsClickable ()
        {
            return clickable;
        }

        public void Clickable ()
        {
        }

        public void UnClickable ()
        {
        }

        public bool IsSelected ()
        {
            return selected;
        }

        public void Select ()
        {
        }

        public void UnSelect ()
        {
        }

        /// <summary>
        /// These Receive methods only store states reported by the plugin.
        /// </summary>
        public void ReceiveHidden (bool val)
        {
            hidden = val;
        }

        public void ReceiveEnable (bool val)
        {
            activated = val;
        }

        public void ReceiveClickable (bool val)
        {
            clickable = val;
        }

        public void ReceiveSelect (bool val)
        {
            selected = val;
        }

        
        /// <summary>
        /// Calls the plain handler first, then the one that takes the entry id.
        /// </summary>
        public virtual void OnClicked ()
        {
            // The null checks let an entry with no subscribers be clicked without error.
            if(Clicked != null){
                Clicked();
            } 
            
            if(ClickedWithID != null){
                ClickedWithID(iD);
            }
        }


    }
}
