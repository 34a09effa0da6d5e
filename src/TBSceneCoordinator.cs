/*
 * Runs the book's page-load cycle. A public load request stores the target number in the scene
 * model and builds a scene name. LoadScene then blocks interaction and pauses book time. The first
 * load reads scene data at once. Every later load waits for the preparer's ready event and a UI
 * fade, then continues through UIFaded into ProcessLoad. That step either clones a scene already
 * built under the current language's parent or deserializes its JSON and has the factory build it.
 * When the active copy reports it has loaded, the camera is set up and either the animated
 * transition runs or SceneOrPageFlipFinished restores time and interaction and raises
 * OnPageActivated.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Vuforia;
using WelreNia.API;

namespace WelreNia
{
    /// <summary>Loads, activates and unloads the book's scenes and
    /// keeps the constructed scenes per language.</summary>
    public class TBSceneCoordinator : TBBase
    {
        /// <summary>
        /// Raised at the end of SceneOrPageFlipFinished with the scene model's current scene
        /// number.
        /// </summary>
        public Action<int> OnPageActivated;

        /// <summary>
        /// From the second load on, LoadScene subscribes CanLoadingBegin to this helper's ready
        /// event, and the handler unsubscribes itself so each load reacts only once.
        /// </summary>
        public PrepareForSceneChangeHelper sceneChangePreparer;
        /// <summary>
        /// The main parent.
        /// </summary>
        [Header("Dynamic")]
        public GameObject tBSceneParent;

        /// <summary>
        /// The current tb scene.
        /// </summary>
		public TBScene currentTBScene;

        /// <summary>
        /// The active scene's region camera.
        /// </summary>
        [Header("Camera")]
        public RegionCamera regionCamera;

        /// <summary>
        /// The book model.
        /// </summary>
        [Header("Models")]
        public BookModel bookModel;

        /// <summary>
        /// The ar model.
        /// </summary>
        public ARModel arModel;

        /// <summary>
        /// The scene model.
        /// </summary>
        public TBSceneModel sceneModel;

        /// <summary>
        /// The textblade model.
        /// </summary>
        public TextbladeModel textbladeModel;

        /// <summary>
        /// The navbar model.
        /// </summary>
        public NavbarModel navbarModel;
        public LanguageModel languageModel;
        public SimulatorViewModel simulatorViewModel;
        public SceneChangeModel sceneChangeModel;
        public GlobalUIModel globalModel;

        /// <summary>
        /// The scene factory.
        /// </summary>
        [Header("Scene Creation")]
        public TBSceneFactory sceneFactory;

        /// <summary>
        /// Set by Reload and LoadSpecificSceneAnimated together with subscribing
        /// LoadAnimationFinished. ProcessLoad then captures the outgoing scene and
        /// OnPageFinishedLoading starts the transition instead of finishing directly.
        /// </summary>
        private bool animatedSceneChangeInProgress = false;
        /// <summary>
        /// False only until the first LoadScene, which skips the preparer and the UI fade because
        /// there is no scene to tear down.
        /// </summary>
        private bool initialSceneWasLoaded = false;

        /// <summary>
        /// Scene name kept by LoadScene across the asynchronous prepare and fade steps, and read
        /// again in ProcessLoad.
        /// </summary>
        private string nextLoadedScene = string.Empty;

        /// <summary>
        /// The orientation UI mapper.
        /// </summary>
        [Header("Others")]
        public OrientationUIMapper mapper;

        /// <summary>
        /// The reader.
        /// </summary>
        public MireVio reader;

        /// <summary>
        /// One child of tBSceneParent per language string, created lazily in ConstructPage. Built
        /// scenes stay under it as reusable templates, and GetConstructedScene searches only there.
        /// </summary>
        private Dictionary<string, GameObject> languageParents = new Dictionary<string, GameObject>();

        public UIPanel masterPanel;
        public GameObject VisualBlocker;

        public AudioRecorder audioRecorder;

        public TCActivityIndicator activityIndicator;

        /// <summary>
        /// The "BookTime" slot: LoadScene sets its time scale to 0 and SceneOrPageFlipFinished sets
        /// it back to 1.
        /// </summary>
        private TimeSlot timeSlotBook;

        /// <summary>
        /// True from LoadScene until SceneOrPageFlipFinished; while set, the public load methods
        /// and Reload return early.
        /// </summary>
        private bool isLoadingScene = false;

        protected override void Init()
        {
            base.Init();
            // Without an assigned parent, language parents are created directly under this object.
            if (tBSceneParent == null)
                tBSceneParent = gameObject;

            if (timeSlotBook == null)
                timeSlotBook = Singleton<TimeSettings>.Instance.GetTimeSlot("BookTime");
        }

        /// <summary>
        /// Looks through the current language's parent, inactive children included, and returns the
        /// first scene whose sceneName matches. It returns null when that language has no parent
        /// yet or no match exists. Active copies are added under this object rather than a language
        /// parent, so they are never returned.
        /// </summary>
        public TBScene GetConstructedScene(string sceneName)
        {
            GameObject tpLanguageParent = null;
            if (languageParents.TryGetValue(this.languageModel.CurrentLanguage(), out tpLanguageParent))
            {
                TBScene[] tpBookPages = tpLanguageParent.GetComponentsInChildren<TBScene>(true);
                
                foreach (TBScene lTbPage in tpBookPages)
                {
                    if (lTbPage.sceneName == sceneName)
                        return lTbPage;
                }
            }
            return null;
        }

        public string ConvertToSceneName(int sceneNumber, bool languageEnabled = true)
        {
            // Numbers are 1-based and zero-padded to three digits: sceneNumber 4 gives "Scene005",
            // "Scene005_AR" for an AR scene, then "_LC_" plus the short language code when
            // languageEnabled is true.
            string sceneName = "Scene" + (sceneNumber + 1).ToString("000");
            if (ReaderUtils.IsSceneNumberValidAndAR(sceneNumber, this.bookModel.normalSceneCount, this.arModel.arSceneCount))
            {
                sceneName += "_AR";
            }

            if(languageEnabled)
                sceneName +=  "_LC_" + LanguageUtils.ConvertToShortLocaString(this.languageModel.CurrentLanguage());
            return sceneName;
        }

        /// <summary>
        /// Reverses ConvertToSceneName by dropping the first five characters, keeping the next
        /// three and subtracting one: "Scene005_AR" gives "005" and then 4. Shorter or non-numeric
        /// names make Substring, Remove or Int32.Parse throw.
        /// </summary>
        public int ConvertToSceneNumber(string sceneName)
        {
            string sceneNumberAsString = sceneName.Substring(5);
            sceneNumberAsString = sceneNumberAsString.Remove(3);
            int sceneNumber = Int32.Parse(sceneNumberAsString) - 1;
            return sceneNumber;
            
        }

        /// <summary>
        /// Loads the specific scene.
        /// </summary>
        public void LoadSpecificScene(int sceneNumber)
        {
            if (this.isLoadingScene)
                return;
            // When the model does not accept the number, scene 0 is tried instead; if that is also
            // refused, nothing loads.
            bool lChanged = this.sceneModel.SetCurrentSceneNumber(sceneNumber);
            if (lChanged)
            {
                this.LoadScene(ConvertToSceneName(sceneNumber, true));
            }
            else if (this.sceneModel.SetCurrentSceneNumber(0))
            {
                this.LoadScene(ConvertToSceneName(0, true));
            }
        }

        /// <summary>
        /// Loads the specific AR scene.
        /// </summary>
        public void LoadARScene(string sceneName, int sceneNumber, Vector2 imageTargetSize)
        {
            if (this.isLoadingScene)
            {
                Debug.LogWarning("Tried loading scene " + sceneName + ". But there was still a scene loading");
                return;
            }
            // Set before loading because ConstructPage only overwrites the factory's size outside
            // AR, so an AR scene is built at the image target's size.
            this.sceneFactory.sceneSize = imageTargetSize;
            bool lChanged = this.sceneModel.SetCurrentSceneNumber(sceneNumber);
            if (lChanged)
            {
                // Uses the caller's name as given rather than one built by ConvertToSceneName.
                this.LoadScene(sceneName);
            }
            else
                Debug.LogWarning("There's no Scene " + sceneNumber);
        }

        /// <summary>
        /// Reloads the current scene.
        /// </summary>
        public void Reload()
        {
            // Does nothing while a load runs, or in AR when there is no scene to reload.
            if (this.isLoadingScene || (this.currentTBScene == null && this.arModel.IsARActive()))
            {
                return;
            }
            if (!this.arModel.IsARActive())
            {
                // Outside AR a reload is set up as a forward change with no animation.
                this.sceneChangeModel.SetupSceneChange(true, LoadPageAnimationMode.None);
            }
            if (ReaderUtils.IsSceneNumberValid(this.sceneModel.CurrentSceneNumber(), this.bookModel.normalSceneCount, this.arModel.arSceneCount))
            {
                string sceneName = this.ConvertToSceneName(this.sceneModel.CurrentSceneNumber(), true);
                if (!this.arModel.IsARActive())
                {
                    // LoadAnimationFinished removes this subscription itself once the scene change
                    // ends and then finishes the load.
                    this.sceneChangeModel.OnSceneChangeFinished += LoadAnimationFinished;
                    this.animatedSceneChangeInProgress = true;
                }
                else
                {
                    // In AR no transition runs, so OnPageFinishedLoading finishes the load
                    // directly.
                    this.animatedSceneChangeInProgress = false;
                }
                Debug.Log("Reloading Scene " + sceneName);
                this.LoadScene(sceneName);
            }
            else
                Debug.LogWarning("There's no Scene " + this.sceneModel.CurrentSceneNumber());
        }

        /// <summary>
        /// Loads the specific scene.
        /// </summary>
        public void LoadSpecificSceneAnimated(int sceneNumber, TransitionVariable transition = null)
        {
            if (this.isLoadingScene)
                return;

            // Direction is taken before SetCurrentSceneNumber overwrites the current number.
            bool pageForwarded = this.sceneModel.CurrentSceneNumber() < sceneNumber;
            bool lChanged = this.sceneModel.SetCurrentSceneNumber(sceneNumber);
            if (lChanged)
            {
                // Without an explicit transition, the current scene's next or previous transition
                // is used depending on direction, and a missing one means
                // LoadPageAnimationMode.None.
                if (transition == null)
                {
                    if (pageForwarded)
                    {
                        if (this.currentTBScene.nextTransition != null)
                        {
                            this.currentTBScene.nextTransition.Setup();
                        }
                    }
                    else if (this.currentTBScene.previousTransition != null)
                    {
                        this.currentTBScene.previousTransition.Setup();
                    }
                    TransitionVariable usedTransition = pageForwarded ? this.currentTBScene.nextTransition : this.currentTBScene.previousTransition;
                    this.sceneChangeModel.SetupSceneChange(pageForwarded, usedTransition != null ? usedTransition.animMode : LoadPageAnimationMode.None);
                }
                else
                {
                    // An explicit transition is always set up as a forward change.
                    transition.Setup();
                    this.sceneChangeModel.SetupSceneChange(true, transition.animMode);
                }

                string sceneName = this.ConvertToSceneName(sceneNumber, true);
                // Loading only happens when a scene is shown and differs from the target, so
                // asking for the page already shown loads nothing.
                if (this.currentTBScene != null && this.currentTBScene.sceneName != sceneName)
                {
                    this.sceneChangeModel.OnSceneChangeFinished += LoadAnimationFinished;
                    this.animatedSceneChangeInProgress = true;
                    this.LoadScene(sceneName);
                }
            }
            else
            {
                Debug.LogWarning("There's no Scene " + sceneNumber);
                // Falls back to scene 0 and keeps the same transition.
                LoadSpecificSceneAnimated(0, transition);
            }
        }

        private void LoadAnimationFinished()
        {
            this.sceneChangeModel.OnSceneChangeFinished -= LoadAnimationFinished;
            this.SceneOrPageFlipFinished();
        }

        /// <summary>
        /// Enables or disables the master panel and every UIPanel in the current scene, inactive
        /// ones included.
        /// </summary>
        public void HideCurrentScene(bool hide)
        {
            this.masterPanel.enabled = !hide;
            if(this.currentTBScene != null)
            {
                UIPanel[] tpPanels = this.currentTBScene.GetComponentsInChildren<UIPanel>(true);
                foreach (UIPanel tpPanel in tpPanels)
                {
                    tpPanel.enabled = !hide;
                }
            }
        }

        /// <summary>
        /// Unloads the active copy, reports the last AR or normal scene number to
        /// MireVioAPI.OnSceneUnloaded, then destroys the copy. The templates under the language
        /// parents are left in place for reuse.
        /// </summary>
        public void UnloadCurrentScene()
        {
            if (this.currentTBScene)
                this.currentTBScene.Unload();
            
            if (MireVioAPI.OnSceneUnloaded != null)
            {
                if (this.arModel.IsARActive())
                {
                    MireVioAPI.OnSceneUnloaded(this.sceneModel.lastARSceneNumber);
                }
                else
                {
                    MireVioAPI.OnSceneUnloaded(this.sceneModel.lastNormalSceneNumber);
                }
            }
            
            if (this.currentTBScene)
                Destroy(this.currentTBScene.gameObject);
        }

        private void LoadScene(string sceneName)
        {
            // ToggleInteractionAllowed flips the flag, so it is called only when interaction is
            // currently on.
            if (this.sceneModel.IsInteractionAllowed())
                this.sceneModel.ToggleInteractionAllowed();
            
            timeSlotBook.timeScale = 0;
            
            // The activity indicator shows only when an existing scene is being replaced.
            if (this.currentTBScene != null)
                this.activityIndicator.StartActivity();
            this.isLoadingScene = true;
            if (initialSceneWasLoaded)
            {
                nextLoadedScene = sceneName;
                Debug.Log("Preparing for Scene load");
                // Handshake for later loads: the preparer's ready event leads to CanLoadingBegin,
                // which starts the UI fade. UIFaded then continues into ProcessLoad.
                this.sceneChangePreparer.OnSceneIsReadyForChange += this.CanLoadingBegin;
                this.sceneChangePreparer.PrepareScene();
            }
            else
            {
                this.initialSceneWasLoaded = true;
                // First load: no scene to prepare or fade, so scene data is read at once.
                this.LoadSceneData(sceneName);
            }
        }

        private void CanLoadingBegin()
        {
            Debug.Log("Scene Loading can begin");
            this.sceneChangePreparer.OnSceneIsReadyForChange -= this.CanLoadingBegin;
            // Stops here when isLoadingScene was cleared before the preparer finished.
            if(!this.isLoadingScene)
            {
                Debug.LogWarning("Aborted scene loading. Because last scene is still loading");
                return;
            }
            // Registers this coordinator with the global UI model for the fade; UIFaded clears the
            // reference again.
            this.globalModel.sceneCoordinator = this;
            this.globalModel.FadeUIOut();
        }

        /// <summary>
        /// Public continuation after the UI fade; it drops the global model's reference before
        /// loading.
        /// </summary>
        public void UIFaded()
        {
            Debug.Log("UI was faded away");
            this.globalModel.sceneCoordinator = null;
            this.ProcessLoad();
        }

        private void ProcessLoad()
        {
            if(!this.isLoadingScene)
            {
                Debug.LogWarning("Can't process loading. There is still a scene loading");
                return;
            }
            if (this.animatedSceneChangeInProgress)
            {
                // Captures the outgoing scene before it is unloaded, for the animated scene
                // change.
                this.sceneChangeModel.CreateCurrentSceneScreenshot(false);
            }

            // Looked up before unloading, because the result decides between cloning a template
            // and reading JSON.
            TBScene lastConstructedScene = this.GetConstructedScene(this.nextLoadedScene);

            ReaderUtils.PrintTimeNeeded("Unload Scene");
            
            this.UnloadCurrentScene();

            if (lastConstructedScene)
            {
                ReaderUtils.PrintTimeNeeded("Load Scene");
                // Clones the cached template as an "_ACTIVE" child of this object and copies its
                // scale; the template stays under its language parent.
                this.currentTBScene = GameObjectExtension.AddChild(this.gameObject, lastConstructedScene.gameObject, lastConstructedScene.gameObject.name + "_ACTIVE", true).GetComponent<TBScene>();
                this.currentTBScene.myTransform.localScale = lastConstructedScene.gameObject.transform.localScale;
                this.currentTBScene.tBSceneLoadingDidFinish += OnPageFinishedLoading;
                this.currentTBScene.Load();
            }
            else
                this.LoadSceneData(this.nextLoadedScene);
            
        }

        private void LoadSceneData(string fileName)
        {
            // The file is the scene name plus ".json" inside the reader's PathToCymevex folder.
            string path = this.reader.PathToCymevex + "" + fileName + ".json";
            Singleton<TBValidator>.Instance.JsonExists(path, "scene.json");

            SceneData lData = null;
            // On Android in single-app mode, the JSON is first copied into persistent data under
            // "Scenes/" and deserialized from the returned location.
            if (ReaderUtils.IsRunning(RuntimePlatform.Android) && ReaderUtils.IsSingleApp())
            {
                ReaderUtils.PrintTimeNeeded("Copy SceneData");
                bool alreadyCopied = true;
                string tpURLToFile = Singleton<AssetLoader>.Instance.CopyToPersistenData(path, "Scenes/", fileName + ".json", out alreadyCopied);
                ReaderUtils.PrintTimeNeeded("Deserialize SceneData");
                SceneDataDeserializer lSceneDataDeserializer = new SceneDataDeserializer();
                lData = lSceneDataDeserializer.Deserialize(tpURLToFile);
            }
            else
            {
                ReaderUtils.PrintTimeNeeded("Deserialize SceneData");
                SceneDataDeserializer lSceneDataDeserializer = new SceneDataDeserializer();
                lData = lSceneDataDeserializer.Deserialize(path);
            }
            this.ConstructPage(lData, fileName);
        }

        private void ConstructPage(SceneData data, string fileName)
        {
            ReaderUtils.PrintTimeNeeded("Load Atlases");
            this.EnsureInitialized();

            string tpLanguage = languageModel.CurrentLanguage();
            // With a null or empty language nothing is built, so OnSceneFinishedConstruction is
            // not reached for this load.
            if (!String.IsNullOrEmpty(tpLanguage))
            {

                GameObject tpLanguageParent = null;

                if (!this.languageParents.TryGetValue(tpLanguage, out tpLanguageParent))
                {
                    tpLanguageParent = GameObjectExtension.AddChild(this.tBSceneParent, tpLanguage);
                    this.languageParents.Add(tpLanguage, tpLanguageParent);
                }

                // Outside AR the scene size is fixed by book orientation: 2048x1536 landscape or
                // 1536x2048 portrait. In AR it keeps the size set by LoadARScene.
                if (!this.arModel.IsARActive())
                {
                    if (bookModel.IsBookLandscape())
                    {
                        this.sceneFactory.sceneSize = new Vector2(2048, 1536);
                    }
                    else
                    {
                        this.sceneFactory.sceneSize = new Vector2(1536, 2048);
                    }
                }
                // Built under the language parent so GetConstructedScene finds it on later visits;
                // the factory calls OnSceneFinishedConstruction when it is done.
                this.currentTBScene = this.sceneFactory.CreateTBScene(data, tpLanguage + bookModel.uniqueBookID, fileName, tpLanguageParent, OnSceneFinishedConstruction);
            }
        }

        /// <summary>
        /// Turns the newly built scene into an unloaded template and loads an "_ACTIVE" clone of
        /// it, the same way ProcessLoad reuses a cached one.
        /// </summary>
        private void OnSceneFinishedConstruction(TBScene sceneFinished)
        {
            ReaderUtils.PrintTimeNeeded("Load Scene");
            sceneFinished.Unload();
            this.currentTBScene = GameObjectExtension.AddChild(this.gameObject, sceneFinished.gameObject, sceneFinished.gameObject.name + "_ACTIVE", true).GetComponent<TBScene>();
            this.currentTBScene.tBSceneLoadingDidFinish += OnPageFinishedLoading;
            this.currentTBScene.myTransform.localScale = sceneFinished.myTransform.localScale;
            if (this.arModel.IsARActive())
            {
                float tpScale = 1f;
                if (bookModel.IsBookLandscape())
                {
                    // AR scale is the book aspect (4/3 landscape, 3/4 portrait) divided by the
                    // screen aspect. On a 1920x1080 screen that is 1.3333/1.7778 = 0.75 for
                    // landscape and 0.75/1.7778 ≈ 0.42 for portrait.
                    tpScale = 1.3333334f / (VirtualScreen.Instance.realScreenSize.x / VirtualScreen.Instance.realScreenSize.y);
                }
                else
                {
                    tpScale = 0.75f / (VirtualScreen.Instance.realScreenSize.x / VirtualScreen.Instance.realScreenSize.y);
                }
                this.currentTBScene.myTransform.localScale = new Vector3(tpScale, tpScale, tpScale);
                // The template gets the same scale so later clones made in ProcessLoad start with
                // it.
                sceneFinished.myTransform.localScale = new Vector3(tpScale, tpScale, tpScale);
            }
            this.currentTBScene.Load();
        }

        /// <summary>
        /// Called by the active copy when it has loaded, through the tBSceneLoadingDidFinish
        /// subscription made before its Load.
        /// </summary>
        private void OnPageFinishedLoading(TBScene sceneFinished)
        {
            ReaderUtils.PrintTimeNeeded("Everything else loaded activating scene");
            this.currentTBScene = sceneFinished;
            this.HideCurrentScene(false);

            // Refreshing UI Panels
            UIPanel[] panels = this.GetComponentsInChildren<UIPanel>();
            foreach (UIPanel lPanel in panels)
                lPanel.Refresh();

            // Apply camera setting
            this.regionCamera.SetupCamera(this.currentTBScene.size, this.currentTBScene.region);
            
            this.activityIndicator.StopActivity();

            // Captures the new scene and starts the transition. The load then ends through
            // LoadAnimationFinished rather than immediately.
            if (this.animatedSceneChangeInProgress)
            {
                this.sceneChangeModel.CreateNextSceneScreenshot(false);
                this.animatedSceneChangeInProgress = false;
                this.sceneChangeModel.StartSceneChange();
            }
            else
            {
                this.SceneOrPageFlipFinished();
            }
            // The recorder gets the scene's recorded audio after either path has been started.
            this.audioRecorder.SceneLoaded(currentTBScene.GetRecordedAudio());
            ReaderUtils.PrintTimeNeeded("");
        }

        /// <summary>
        /// Last step of every load, whether reached directly or after the animation. It clears the
        /// loading guard, resumes book time and activates the scene.
        /// </summary>
        public void SceneOrPageFlipFinished()
        {
            this.VisualBlocker.SetActive(false);
            this.isLoadingScene = false;
            this.timeSlotBook.timeScale = 1;
            this.textbladeModel.PrepareTextblade();
            this.currentTBScene.Activate();
            // Turns interaction back on only if it is off, matching the toggle in LoadScene.
            if (!this.sceneModel.IsInteractionAllowed())
                this.sceneModel.ToggleInteractionAllowed();

            // Click areas are shown only when the simulator has them enabled and the scene has a
            // visualizer.
            if (this.simulatorViewModel.IsClickAreaShown() && this.currentTBScene.clickVisualizar)
            {
                this.currentTBScene.clickVisualizar.ShowClickAreas(true);
            }
            if (this.OnPageActivated != null)
                this.OnPageActivated(this.sceneModel.CurrentSceneNumber());
            this.mapper.GetUIPanel().Refresh();

        }
    }
}
