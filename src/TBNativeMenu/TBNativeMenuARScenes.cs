/*
 * Fills the radio menu with one entry per AR target, giving them ids that follow on after the
 * normal scene numbers. Display labels come from MireVio's scene names when that list covers every
 * scene, and are the raw target names otherwise.
 */
using UnityEngine;
using System.Collections.Generic;
using WelreNia;

namespace TBNativeMenu
{
    public class TBNativeMenuARScenes : TBNativeMenuRadioButtonParent
    {
        public ARViewerCoordinator viewerCoordinator;
        public BookModel bookModel;

        public override void FillRadioButtons ()
        {
            List<string> buttons = new List<string>();
            List<string> ids = new List<string>();

            string currentButton = string.Empty;

            List<string> targetNames = viewerCoordinator.TargetNames();

            if(targetNames.Count != 0)
            {
                // Custom names are used only if there is one for every normal and AR scene, e.g. 3
                // normal scenes plus 2 targets need at least 5 names.
                if(MireVio.Instance.sceneNames.Count == 0 || targetNames.Count + bookModel.normalSceneCount > MireVio.Instance.sceneNames.Count)
                {
                    for(int i = 0; i < targetNames.Count; i++)
                    {
                        buttons.Add(targetNames[i]);
                        // Ids continue after the normal scenes: with 3 normal scenes, target 0
                        // gets id "3".
                        ids.Add((i + bookModel.normalSceneCount).ToString());
                    }
                    currentButton = viewerCoordinator.CurrentTargetName();
                }
                else
                {
                    string indexName = viewerCoordinator.CurrentTargetName();

                    for(int i = 0; i < targetNames.Count; i++)
                    {
                        buttons.Add(MireVio.Instance.sceneNames[i + bookModel.normalSceneCount]);
                        ids.Add((i + bookModel.normalSceneCount).ToString());
                        // The selected label is found by matching the current target name, then
                        // swapped for that scene's display name.
                        if(targetNames[i] == indexName)
                        {
                            currentButton = MireVio.Instance.sceneNames[i + bookModel.normalSceneCount];
                        }
                    }
                }

                SetupRadioButtons(buttons.ToArray(), ids.ToArray(), currentButton);
                
            }

            // The base call runs even when there are no targets, so any existing children still
            // get their click handlers.
            base.FillRadioButtons ();

        }
    }
}
