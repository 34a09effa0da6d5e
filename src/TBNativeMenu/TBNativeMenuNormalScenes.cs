/*
 * Fills the radio menu with the normal scenes, whose ids run from 0 to count-1. Labels come from
 * MireVio's scene names when that list has at least as many entries; otherwise they are generated
 * as Scene plus a three-digit number.
 */
using UnityEngine;
using System.Collections.Generic;
using WelreNia;

namespace TBNativeMenu
{
    public class TBNativeMenuNormalScenes : TBNativeMenuRadioButtonParent
    {
        public TBSceneModel sceneModel;
        public BookModel bookModel;

        public override void FillRadioButtons ()
        {
            List<string> buttons = new List<string>();
            List<string> ids = new List<string>();

            string currentButton = string.Empty;

            if (bookModel.normalSceneCount != 0)
            {
                if(MireVio.Instance.sceneNames.Count == 0 || bookModel.normalSceneCount > MireVio.Instance.sceneNames.Count)
                {
                    for (int i = 0; i < bookModel.normalSceneCount; i++)
                    {
                        // E.g. i 7 gives "Scene007"; the current label below is built the same
                        // way, so the two can match.
                        buttons.Add("Scene" + i.ToString("000"));
                        ids.Add(i.ToString());                
                    }

                    currentButton = "Scene" + sceneModel.CurrentSceneNumber().ToString("000");
                }
                else
                {
                    for (int i = 0; i < bookModel.normalSceneCount; i++)
                    {
                        buttons.Add(MireVio.Instance.sceneNames[i]);
                        ids.Add(i.ToString());               
                    }

                    // If the current scene falls outside the name list, currentButton stays empty
                    // and no new start state is picked.
                    if (sceneModel.CurrentSceneNumber() >= 0 && sceneModel.CurrentSceneNumber() < MireVio.Instance.sceneNames.Count)
                    {
                        currentButton = MireVio.Instance.sceneNames[sceneModel.CurrentSceneNumber()];
                    }
                }

                SetupRadioButtons(buttons.ToArray(), ids.ToArray(), currentButton);


            }

            // The base call runs even with zero scenes, wiring clicks on any existing children.
            base.FillRadioButtons ();
        }


    }
}
