/*
 * Root of the native menu bar. It declares the plugin entry points, collects menu entries keyed by
 * title path, and routes incoming messages to them. Start marks the plugin as awaited, and in the
 * editor it calls PluginSetupFinished at once. Setup fills the radio-button groups, registers the
 * entries of the top menus in index order, refreshes their states and then raises
 * nativeMenuInitialized. Clicked and the Receive methods take string messages that name an entry
 * by its title path; the Receive messages put a "true/" or "false/" prefix in front of the path.
 */
using UnityEngine;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System;
using WelreNia;

namespace TBNativeMenu
{
    public class TBNativeMenuBarRoot : MonoBehaviour
    {
        /// <summary>
        /// Native callback signature with three pointers: object name, command name and command
        /// data.
        /// </summary>
        public delegate void UnityCallbackDelegate(IntPtr objectName, IntPtr commandName, IntPtr commandData);
        
        /// <summary>
        /// Entry points of the NativeMenuBar library; each takes a menu string naming the entry it
        /// acts on.
        /// </summary>
        [DllImport ("NativeMenuBar", EntryPoint="_addMenuPoint")]
        public static extern void _addMenuPoint (string menu, int index);
        
        [DllImport ("NativeMenuBar", EntryPoint="_removeMenuPoint")]
        public static extern void _removeMenuPoint (string menu);
        
        [DllImport ("NativeMenuBar", EntryPoint="_addMenuItem")]
        public static extern void _addMenuItem (string menu, string key, string modifier);
        
        [DllImport ("NativeMenuBar", EntryPoint="_removeMenuItem")]
        public static extern void _removeMenuItem (string menu);
        
        [DllImport ("NativeMenuBar", EntryPoint="_EnableDisable")]
        public static extern void _EnableDisable (string menu, bool enable);
        
        [DllImport ("NativeMenuBar", EntryPoint="_isEnabled")]
        public static extern void _isEnabled (string menu);
        
        [DllImport ("NativeMenuBar", EntryPoint="_ShowHide")]
        public static extern void _ShowHide (string menu, bool hide);
        
        [DllImport ("NativeMenuBar", EntryPoint="_isHidden")]
        public static extern void _isHidden (string menu);
        
        [DllImport ("NativeMenuBar", EntryPoint="_isClickable")]
        public static extern void _isClickable (string menu);
        
        [DllImport ("NativeMenuBar", EntryPoint="_select")]
        public static extern void _select (string menu, bool selected);
        
        [DllImport ("NativeMenuBar", EntryPoint="_isSelected")]
        public static extern void _isSelected (string menu);
        
        /// <summary>
        /// The delegate is marshalled as a native function pointer, and it must stay referenced
        /// from managed code for as long as native code may call it.
        /// </summary>
        [DllImport ("NativeMenuBar", EntryPoint="_SetGameObjectNameForCallbacks")]
        public static extern void _SetGameObjectNameForCallbacks (string gameObjectName, [MarshalAs (UnmanagedType.FunctionPtr)] UnityCallbackDelegate callbackMethod);
        
        [DllImport ("NativeMenuBar", EntryPoint="_SetMenuBarVisible")]
        public static extern void _SetMenuBarVisible ();
        
        /// <summary>
        /// Raised at the end of PluginSetupFinished, after all entries are registered and
        /// refreshed.
        /// </summary>
        public System.Action nativeMenuInitialized;
        /// <summary>
        /// Keyed by GetEntryTitlePath; Dictionary.Add throws on a duplicate path, which stops
        /// registration of the rest.
        /// </summary>
        public Dictionary<string,TBNativeMenuEntry> entries = new Dictionary<string, TBNativeMenuEntry> ();
        
        private bool initialized = false;
        /// <summary>
        /// Guards Start so that later calls from OnDestroy or AddTopMenus do not run setup again.
        /// </summary>
        private bool waitingForPlugin = false;
        
        /// <summary>
        /// Focus changes reset this timer and raise menuShouldBeSet, and Update clears the flag
        /// once a second has passed.
        /// </summary>
        private float menuSetTimer;
        private bool menuShouldBeSet;
        
        void Start ()
        {
            if (!waitingForPlugin)
            {
                waitingForPlugin = true;
                // Outside the editor Start only sets the waiting flag; PluginSetupFinished has to
                // be triggered some other way.
                if (Application.isEditor)
                {
                    PluginSetupFinished (string.Empty);
                }
            }
        }
        
        void OnDestroy ()
        {
            // If setup never ran, Start is called here, which in the editor performs the full
            // setup.
            if (!initialized)
            {
                Start ();
            }
            
            TBNativeTopMenu[] topMenus = GetComponentsInChildren<TBNativeTopMenu> ();
            for (int i = 0; i < topMenus.Length; i++)
            {
            }
        }
        
        void PluginSetupFinished (string msg)
        {
            // Set first, so AddTopMenus does not call Start again.
            initialized = true;
            
            TBNativeMenuRadioButtonParent[] buttonParents = GetComponentsInChildren<TBNativeMenuRadioButtonParent> ();
            foreach (TBNativeMenuRadioButtonParent button in buttonParents)
            {
                // Radio groups build their toggles before the top menus are collected, so the
                // generated toggles are included in the entries.
                button.FillRadioButtons ();
            }
            
            AddTopMenus ();
            
            if (nativeMenuInitialized != null)
            {
                nativeMenuInitialized ();
            }
        }
        
        void AddTopMenus ()
        {
            if (!initialized)
            {
                Start ();
            }
            
            List<TBNativeTopMenu> menus = new List<TBNativeTopMenu> ();
            menus.AddRange (GetComponentsInChildren<TBNativeTopMenu> ());
            
            // Top menus are processed in ascending index order.
            menus.Sort (delegate(TBNativeTopMenu x, TBNativeTopMenu y)
            {
                return x.index.CompareTo (y.index);
            });
            
            for (int i = 0; i < menus.Count; i++)
            {
                AddMenuEntries (menus [i]);
            }
            
            RefreshStates (); 
        }
        
        void AddMenuEntries (TBNativeTopMenu topMenu)
        {
            TBNativeMenuEntry[] currentEntries = topMenu.GetComponentsInChildren<TBNativeMenuEntry> ();
            for (int i = 0; i < currentEntries.Length; i++)
            {
                // A duplicate title path makes Add throw an ArgumentException.
                entries.Add (currentEntries [i].GetEntryTitlePath (), currentEntries [i]);
            }
        }
        
        void RefreshStates ()
        {
            foreach (TBNativeMenuEntry thisEntry in entries.Values)
            {
                TBNativeMenuToggleEntry toggleEntry = thisEntry.GetComponent<TBNativeMenuToggleEntry> ();
                
                // Toggles are unselected first, then every entry queries its selected and
                // clickable state.
                if (toggleEntry)
                {
                    toggleEntry.UnSelect ();
                }
                
                thisEntry.IsSelected ();
                thisEntry.IsClickable ();
            }
        }
        
        void Clicked (string msg)
        {
            TBNativeMenuEntry thisEntry = null;
            
            // Paths that are not registered are ignored.
            if (entries.TryGetValue (msg, out thisEntry))
            {
                thisEntry.OnClicked ();
            }
        }
        
        void ReceiveHidden (string msg)
        {
            bool hide = false;
            string entryTitle = string.Empty;
            // Messages look like "true/<path>" or "false/<path>"; a prefix of 5 or 6 characters is
            // cut off. Any other message leaves the flag false and the path empty.
            if (msg.StartsWith ("true/"))
            {
                hide = true;
                entryTitle = msg.Substring (5);
            }
            
            if (msg.StartsWith ("false/"))
            {
                hide = false;
                entryTitle = msg.Substring (6);
            }
            
            TBNativeMenuEntry thisEntry = null;
            
            if (entries.TryGetValue (entryTitle, out thisEntry))
            {
                thisEntry.ReceiveHidden (hide);
            }
        }
        
        void ReceiveEnable (string msg)
        {
            bool enable = false;
            string entryTitle = string.Empty;
            // Same prefix parsing as ReceiveHidden.
            if (msg.StartsWith ("true/"))
            {
                enable = true;
                entryTitle = msg.Substring (5);
            }
            
            if (msg.StartsWith ("false/"))
            {
                enable = false;
                entryTitle = msg.Substring (6);
            }
            
            TBNativeMenuEntry thisEntry = null;
            
            if (entries.TryGetValue (entryTitle, out thisEntry))
            {
                thisEntry.ReceiveEnable (enable);
            }
        }
        
        void ReceiveClickable (string msg)
        {
            bool click = false;
            string entryTitle = string.Empty;
            // Same prefix parsing as ReceiveHidden.
            if (msg.StartsWith ("true/"))
            {
                click = true;
                entryTitle = msg.Substring (5);
            }
            
            if (msg.StartsWith ("false/"))
            {
                click = false;
                entryTitle = msg.Substring (6);
            }
            
            TBNativeMenuEntry thisEntry = null;
            
            if (entries.TryGetValue (entryTitle, out thisEntry))
            {
                thisEntry.ReceiveClickable (click);
            }
        }
        
        void ReceiveSelect (string msg)
        {
            bool select = false;
            string entryTitle = string.Empty;
            // Same prefix parsing as ReceiveHidden.
            if (msg.StartsWith ("true/"))
            {
                select = true;
                entryTitle = msg.Substring (5);
            }
            
            if (msg.StartsWith ("false/"))
            {
                select = false;
                entryTitle = msg.Substring (6);
            }
            
            TBNativeMenuEntry thisEntry = null;
            
            if (entries.TryGetValue (entryTitle, out thisEntry))
            {
                thisEntry.ReceiveSelect (select);
            }
        }
        
        void OnApplicationFocus (bool hasFocus)
        {
            // Every focus change, gained or lost, restarts the timer and raises the flag.
            menuSetTimer = 0;
            menuShouldBeSet = true;
        }
        
        void OnApplicationPause (bool pauseStatus)
        {
        }
        
        void Update ()
        {
            // The timer grows until it reaches one second, then clears the pending flag once; it
            // stops advancing until the next focus change.
            if (menuSetTimer < 1)
            {
                menuSetTimer += Time.deltaTime;
            }
            else
            {
                if (menuShouldBeSet)
                {
                    menuShouldBeSet = false;
                }
            }
        }
    }
}
