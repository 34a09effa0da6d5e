/*
 * Tracks the current scene number of a book whose normal scenes are followed by AR scenes.
 * Navigation goes to the AR viewer when AR is active and to the scene coordinator otherwise. Each
 * accepted change of scene number stores the previous one as the last AR or last normal scene.
 * When the coordinator activates a page, PageChanged updates menu visibility, derives the scene
 * button state and raises the AR or normal page event. The class also checks stored audio
 * recordings per scene and toggles an interaction blocker.
 */
using System;
using UnityEngine;
namespace WelreNia
{ 
    public class TBSceneModel : TBBase
    {
        public Action<int> OnNormalPageChanged;
        public Action<int> OnARPageChanged;
        public Action<SceneButtonState> OnSceneButtonChanged;
        public ARModel arModel;
        public BookModel bookModel;
        public LanguageModel languageModel;
        public TBSceneCoordinator sceneCoordinator;
        public ARViewerCoordinator viewerCoordinator;

        [SerializeField]
        private int currentSceneNumber;
        /// <summary>
        /// Written by SetCurrentSceneNumber and ForceLastSceneNumber; this class never reads them.
        /// </summary>
        public int lastARSceneNumber;
        public int lastNormalSceneNumber;


        public GameObject interactionBlocker;

        [SerializeField]
        private SceneButtonState sceneButtonState = SceneButtonState.Default;

        public bool menuButtonVisible = true;

        [SerializeField]
        private bool interactionAllowed = true;

        protected override void Init()
        {
            base.Init();
            // PageChanged runs on each page activation from the coordinator, which keeps menu and
            // button state current.
            sceneCoordinator.OnPageActivated += PageChanged;
        }

        /// <summary>
        /// A number is accepted only if it is valid for the active mode, AR or normal; otherwise
        /// false is returned and nothing changes. On success the old number becomes the last scene
        /// of that mode, or of the other mode if it did not fit. For example, with AR off, going
        /// from 2 to 3 sets lastNormalSceneNumber to 2.
        /// </summary>
        public bool SetCurrentSceneNumber(int number)
        {
            bool assignmentSuccessfull = false;
            if (arModel.IsARActive())
            {
                if (ReaderUtils.IsSceneNumberValidAndAR(number, bookModel.normalSceneCount, arModel.arSceneCount))
                {
                    if (ReaderUtils.IsSceneNumberValidAndAR(currentSceneNumber, bookModel.normalSceneCount, arModel.arSceneCount))
                    {
                        lastARSceneNumber = currentSceneNumber;
                    }else
                    {
                        Debug.LogWarning("CurrentScenenumber " + currentSceneNumber + " was not a valid AR Scenenumber. Last AR Scene set to 0");
                        lastNormalSceneNumber = currentSceneNumber;
                    }
                    currentSceneNumber = number;
                    assignmentSuccessfull = true;
                }
            }
            else
            {
                if (ReaderUtils.IsSceneNumberValidAndNormal(number, bookModel.normalSceneCount, arModel.arSceneCount))
                {
                    if (ReaderUtils.IsSceneNumberValidAndNormal(currentSceneNumber, bookModel.normalSceneCount, arModel.arSceneCount))
                    {
                        lastNormalSceneNumber = currentSceneNumber;
                    }else
                    {
                        Debug.LogWarning("CurrentScenenumber " + currentSceneNumber + " was not a valid Scenenumber. Last Normal Scene set to 0");
                        lastARSceneNumber = currentSceneNumber;
                    }
                    currentSceneNumber = number;
                    assignmentSuccessfull = true;
                }
            }
            
            return assignmentSuccessfull;
        }

        /// <summary>
        /// Invalid numbers are ignored. A valid one goes to the AR or normal field depending on
        /// which range it falls in, and the current scene is not touched.
        /// </summary>
        public void ForceLastSceneNumber(int number)
        {
            if (ReaderUtils.IsSceneNumberValid(number, bookModel.normalSceneCount, arModel.arSceneCount))
            {
                if (ReaderUtils.IsSceneNumberValidAndAR(number, bookModel.normalSceneCount, arModel.arSceneCount))
                {
                    lastARSceneNumber = number;
                }else
                {
                    lastNormalSceneNumber = number;
                }
            }
        }

        public int CurrentSceneNumber()
        {
            return currentSceneNumber;
        }

        [ContextMenu("Previous")]
        public void LoadPreviousScene()
        {
            // In AR the viewer decides what counts as previous. Otherwise the coordinator loads
            // currentSceneNumber - 1 with animation, but only if that is a valid normal scene, so
            // at scene 0 nothing happens.
            if (arModel.IsARActive())
            {
                viewerCoordinator.Previous();
            }else if (ReaderUtils.IsSceneNumberValidAndNormal(currentSceneNumber -1, bookModel.normalSceneCount, arModel.arSceneCount))
            {
                sceneCoordinator.LoadSpecificSceneAnimated(currentSceneNumber - 1);
            }
        }

        [ContextMenu("Next")]
        public void LoadNextScene()
        {
            if (arModel.IsARActive())
            {
                viewerCoordinator.Next();
            }else if (ReaderUtils.IsSceneNumberValidAndNormal(currentSceneNumber + 1, bookModel.normalSceneCount, arModel.arSceneCount))
            {
                sceneCoordinator.LoadSpecificSceneAnimated(currentSceneNumber + 1);
            }
        }

        /// <summary>
        /// Requesting the current scene reloads it, in AR too. Otherwise AR goes to the viewer,
        /// which ignores animated and transition, and normal scenes load with or without animation.
        /// </summary>
        public void LoadSpecificScene(int sceneNumber, bool animated = true, TransitionVariable transition = null)
        {
            if (CurrentSceneNumber() == sceneNumber)
            {
                ReloadScene();
                return;
            }
            
            if(arModel.IsARActive())
            {
                viewerCoordinator.LoadScene(sceneNumber);
            }else if (animated)
            {
                sceneCoordinator.LoadSpecificSceneAnimated(sceneNumber, transition);
            }
            else
            {
                sceneCoordinator.LoadSpecificScene(sceneNumber);
            }
        }
        /// <summary>
        /// int.Parse throws on text that is not a whole number, such as "3a".
        /// </summary>
        public void LoadSpecificSceneAnimated(string sceneNumber)
        {
            LoadSpecificScene(int.Parse(sceneNumber), true);
        }

        public void SetSceneButtonState(SceneButtonState state)
        {
            sceneButtonState = state;
            OnSceneButtonChanged?.Invoke(sceneButtonState);
        }

        private void PageChanged(int pageNumber)
        {
            menuButtonVisible = sceneCoordinator.currentTBScene.showMenuButton;
            if (arModel.IsARActive())
            {
                SetSceneButtonState(SceneButtonState.Disabled);
                // AR page numbers come after the normal scenes, so page 7 in a book with 5 normal
                // scenes is reported as AR page 2.
                OnARPageChanged?.Invoke(pageNumber - bookModel.normalSceneCount);
            }
            else
            {
                // The order of checks matters. With normalSceneCount 5 and both turn buttons
                // shown, scene 0 gives FirstScene, scene 4 gives LastScene and scene 2 gives
                // Default. A scene that shows only the next button counts as FirstScene whatever
                // its number.
                if(bookModel.normalSceneCount == 1 || (!sceneCoordinator.currentTBScene.showPreviousButton && !sceneCoordinator.currentTBScene.showNextButton))
                {
                    SetSceneButtonState(SceneButtonState.NoOtherScene);
                    /*SetupButton state if there is only one scene or no turn button is active in the current page
                     */
                }else if (currentSceneNumber == 0 || (!sceneCoordinator.currentTBScene.showPreviousButton && sceneCoordinator.currentTBScene.showNextButton))
                {
                    SetSceneButtonState(SceneButtonState.FirstScene);
                    // setup button for first scene
                }else if (currentSceneNumber == bookModel.normalSceneCount - 1 || (sceneCoordinator.currentTBScene.showPreviousButton && !sceneCoordinator.currentTBScene.showNextButton))
                {
                    SetSceneButtonState(SceneButtonState.LastScene);
                    // setup button for last scene
                }else
                {
                    SetSceneButtonState(SceneButtonState.Default);
                    // normal behaviour
                }
                OnNormalPageChanged?.Invoke(pageNumber);
            }
        } 

        [ContextMenu("Reload Scene")]
        public void ReloadScene()
        {
            sceneCoordinator.Reload();
        }

        public bool SceneHasAudioRecord(int sceneNumber)
        {
            // The key is the language, the book id, "/" and the scene name joined, for example
            // "en" + "B1" + "/" + name. Only the key's existence in PlayerPrefs is checked.
            string key = languageModel.CurrentLanguage() + bookModel.uniqueBookID + "/" + sceneCoordinator.ConvertToSceneName(sceneNumber, true);
            return PlayerPrefs.HasKey(key);
        }

        public void SetupCustomUI()
        {
            sceneCoordinator.currentTBScene.SetupCustomUI();
        }

        public bool IsInteractionAllowed()
        {
            return interactionAllowed;
        }

        public void ToggleInteractionAllowed()
        {
            // The blocker object is active exactly while interaction is not allowed.
            interactionAllowed = !interactionAllowed;
            interactionBlocker.SetActive(!interactionAllowed);
        }
    }
}
