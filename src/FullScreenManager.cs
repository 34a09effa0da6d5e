/*
 * Resizes the standalone window between windowed and full-screen while keeping the book's
 * orientation. Init records the starting screen size and, on standalone builds only, subscribes to
 * the orientation changer's full-screen event. That handler resizes the window and then sends a
 * full-screen event to every active script manager. DoFullScreenCheck lets callers reapply the
 * current full-screen state for a given orientation. Windowed sizes are restored from the recorded
 * starting size, so Init has to run before any resize.
 */
using UnityEngine;
using WelreNia;
using System.Collections.Generic;

namespace WelreNia
{
    public class FullScreenManager : TBBase
    {
        public OrientationChanger orientationChanger;
        public BookModel bookModel;
        /// <summary>
        /// Stays 1 until Init overwrites it with the real screen size; the landscape full-screen
        /// width divides by the height.
        /// </summary>
        private int initialScreenWidth = 1;
        private int initialScreenHeight = 1;
        public List<TigerScriptManager> scriptManagers = new List<TigerScriptManager>();

        protected override void Init()
        {
            base.Init();

            if(ReaderUtils.IsStandaloneOnly())
            {
                orientationChanger.onFullScreenChange += OnFullScreenChange;
            }

            // Recorded once; every windowed resize below is rebuilt from these two values.
            initialScreenWidth = Screen.width;
            initialScreenHeight = Screen.height;


        }

        public void DoFullScreenCheck(bool landscape)
        {
            ChangeToFullScreen(Screen.fullScreen, landscape);
        }

        private void OnFullScreenChange(bool fullScreen)
        {
            // Makes sure Init has recorded the starting size before it is used for resizing.
            EnsureInitialized();
            ChangeToFullScreen(fullScreen, bookModel.IsBookLandscape());

            //trigger fullScreenMode Script
            for (int i = 0; i < scriptManagers.Count; i++)
            {
                // Null or inactive managers are skipped, and each remaining manager gets its own
                // info object.
                if (scriptManagers[i] != null && scriptManagers[i].gameObject.activeInHierarchy)
                {
                    EventFullscreenModeChangeScriptInfo info = new EventFullscreenModeChangeScriptInfo();
                    info.isFullScreen = fullScreen;
                    scriptManagers[i].TriggerEvent(info);
                }
            }

        }

        //Implemented for PC version only
        private void ChangeToFullScreen(bool fullScreen, bool landscape)
        {
            if (ReaderUtils.IsStandaloneOnly())
            {
                if (!landscape)
                {
                    if (!fullScreen)
                    {
                       // Portrait windowed swaps the recorded values, e.g. a 1024x768 start gives
                       // a 768 wide, 1024 high window.
                       Screen.SetResolution(initialScreenHeight, initialScreenWidth, false);                       
                    }
                    else
                    {
                        // Portrait full-screen uses the monitor height and a 3:4 width, e.g. a
                        // 1080 high monitor gives 810x1080.
                        Screen.SetResolution((int)(Screen.currentResolution.height / 1.3333333f), Screen.currentResolution.height, true);                        
                    }
                }
                else
                {
                    if (!fullScreen)
                    {
                        Screen.SetResolution(initialScreenWidth, initialScreenHeight, false);

                    }
                    else
                    {
                        // Landscape full-screen keeps the starting aspect at monitor height, e.g.
                        // a 1024x768 start on a 1080 high monitor gives 1440x1080.
                        Screen.SetResolution((int)(Screen.currentResolution.height * ((float)initialScreenWidth / initialScreenHeight)), Screen.currentResolution.height, true);

                    }
                }
            }
        }
    }
}
