/*
 * Maps recognized image targets to localized AR scenes and tells the scene coordinator to load,
 * show or hide them. The mapping arrives through ReceiveTargetSceneMapping as a dictionary from
 * scene names of the form <scene>_AR_LC_<LANG> to target data, plus the list of base scene names
 * whose index gives the scene number. OnTrackingFound looks up the target for the current language
 * and loads its scene unless it is already current. OnTrackingLost hides it, and both switch the
 * AR camera's culling mask.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Vuforia;

namespace WelreNia
{
    public class ARSceneCoordinator : TBBase
    {
        public LayerMask visibleMask;
        public LayerMask hiddenMask;
        public Camera arCamera;

        public TBSceneCoordinator sceneCoordinator;
        public LanguageModel languageModel;
        public TBSceneModel sceneModel;
        public BookModel bookModel;
        public PopupMessageModel popupModel;
        public ARModel arModel;

        /// <summary>
        /// Keys look like "Page3_AR_LC_EN"; FindSceneToTargetImage reads the first and fourth parts
        /// after splitting on underscores.
        /// </summary>
        public Dictionary<string, ProjectData.ARTarget> arTargetNames = new Dictionary<string, ProjectData.ARTarget>();
        public List<string> nonLocalizedScenes = new List<string>();

        /// <summary>
        /// True until the first found target after enabling; OnDisable sets it again, so the first
        /// detection after a restart always loads the scene.
        /// </summary>
        private bool cameraJustStarted = true;

        public void ReceiveTargetSceneMapping(Dictionary<string, ProjectData.ARTarget> targets, List<string> nonLocaScenes)
        {
            arTargetNames.Clear();
            // The field then refers to the caller's dictionary, while the scene names are copied
            // into the existing list.
            arTargetNames = targets;

            nonLocalizedScenes.Clear();
            nonLocalizedScenes.AddRange(nonLocaScenes);
        }

        void OnDisable()
        {
            cameraJustStarted = true;
        }
        
        public void OnTrackingFound(TrackableBehaviour trackableBehaviour)
        {
            Debug.Log("Found tracking " + trackableBehaviour.TrackableName + " camera just started " + cameraJustStarted);

            int sceneNumber = 0;
            if (FindSceneToTargetImage(trackableBehaviour.TrackableName, out sceneNumber))
            {
                // Example: normalSceneCount 10 and sceneNumber 2 give AR scene number 12; if that
                // is already current and the camera did not just start, the page counts as cached
                // and is only unhidden.
                bool arPageCached = cameraJustStarted == false ? sceneModel.CurrentSceneNumber() == bookModel.normalSceneCount + sceneNumber : false;

                cameraJustStarted = false;
                arModel.SetTrackingFound(true);//special function to start timer and fire cases like "track/untrackt > 0.5s"
                arCamera.cullingMask = visibleMask;

                if (!arPageCached)
                {
                    string uppserc = LanguageUtils.ConvertToShortLocaString(languageModel.CurrentLanguage()).ToUpper();
                    // Example: "Page3" with short code "EN" gives "Page3_AR_LC_EN", the key used
                    // to fetch the target size.
                    string sceneName = nonLocalizedScenes[sceneNumber] + "_AR_LC_" + uppserc;
                   
                    sceneCoordinator.LoadARScene(sceneName, bookModel.normalSceneCount + sceneNumber, arTargetNames[sceneName].size);
                }

                if (arPageCached)
                {
                    Debug.Log("Cached Page. Hiding scene");
                        sceneCoordinator.HideCurrentScene(false);
                }
            }
            else
            {
                // Reached when no entry matches the target image for the current language.
                popupModel.titleKey = "No scene provided for target";
                popupModel.explanationKey = "There was no scene provided for target " + trackableBehaviour.TrackableName + ". Maybe you had duplicates in your AR Target file.";
                popupModel.confirmKey = "POPUP_DEFAULT_CONFIRMATION_TEXT";
                popupModel.SetPopupActive(true, PopupMessageButtonLayout.OneButton);
            }
        }
        
        public void OnTrackingLost(TrackableBehaviour trackableBehaviour)
        {
            // Hiding goes through the culling mask and the scene coordinator, so the scene stays
            // loaded and can later be shown again as cached.
            arModel.SetTrackingFound(false);
            arCamera.cullingMask = hiddenMask;

            sceneCoordinator.HideCurrentScene(true);  //currently being used to hide ar content from HidingState going to NormalState
        }

        /// <summary>
        /// Takes the first entry whose image equals the target and whose fourth name part equals
        /// the current upper-case language code; sceneNumber is the index of its first part in
        /// nonLocalizedScenes.
        /// </summary>
        private bool FindSceneToTargetImage(string target, out int sceneNumber)
        {
            sceneNumber = 0;
            foreach (var entry in arTargetNames)
            {
                 if (entry.Value.image == target)
                {
                    Debug.Log("Found Target " + entry.Value.image);
                    string[] name = entry.Key.Split('_');
                    // Keys with fewer than four parts are skipped.
                    if (name.Length >= 4 && name[3] == LanguageUtils.ConvertToShortLocaString(languageModel.CurrentLanguage()).ToUpper())
                    {
                        sceneNumber = nonLocalizedScenes.IndexOf(name[0]);
                        return true;
                    }
                }
            }

            return false;
        }
    }
}
