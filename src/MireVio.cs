/*
 * Boots the reader and serves as the shared holder of its models, cameras, coordinators and
 * factories. Init records the frame rate, registers the singleton and hooks page activation, and
 * StartReader then loads atlases and reads project.json. Reading the option data triggers an
 * orientation change, and only its callback continues: it sets up virtual screens, fills the
 * models via FillBookData, and creates variables, tags and scene names. The first scene or AR
 * starts only once two flags are set, the option data being applied and the hint template being
 * ready, so either path may come last. Pause and quit handlers store the current page in
 * PlayerPrefs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using WelreNia.API;
using UnityEngine;


namespace WelreNia
{

    /// <summary>
    /// This is the initializer of the WelreNia.
    /// It sets up environment, loads the MireVio
    /// and also provides standard models.
    /// </summary>
    public class MireVio : TBBase
    {
        /// <summary>
        /// Invoked once per option load, after scene names are filled and before the AR or
        /// first-scene decision, so listeners can read tags, variables and sceneNames.
        /// </summary>
        public Action onOptionDataFinished;
        /// <summary>
        /// Set in Init; the Instance getter falls back to a search when this is still null or its
        /// object was destroyed.
        /// </summary>
        static MireVio instance = null;

        [Header("Models")]
        /// <summary>
        /// Has saved all decisive data of book.
        /// </summary>
        public BookModel bookModel;
        /// <summary>
        /// Has saved all decisive data of AR.
        /// </summary>
        public ARModel arModel;
        /// <summary>
        /// Has saved all decisive data of scene.
        /// </summary>
        public TBSceneModel sceneModel;
        /// <summary>
        /// Has saved all decisive data of navigation bar.
        /// </summary>
        public NavbarModel navbarModel;
        /// <summary>
        /// Has saved all decisive data of languages.
        /// </summary>
        public LanguageModel languageModel;
        /// <summary>
        /// Has saved all decisive data of sound.
        /// </summary>
        public SoundModel soundModel;
        /// <summary>
        /// Has saved all decisive data of hints.
        /// </summary>
        public HintModel hintModel;
        /// <summary>
        /// Has saved all additional data of books.
        /// </summary>
        public GlobalUIModel globalModel;
        /// <summary>
        /// Has saved all decisive data of parental gate.
        /// </summary>
        public ParentalGateModel parentalGateModel;
        /// <summary>
        /// Has saved all decisive data of store ratings.
        /// </summary>
        public RateAppModel rateModel;

        [Header("Cameras")]
        /// <summary>
        /// Camera of reader.
        /// </summary>
        public Camera ReaderCamera;
        /// <summary>
        /// Camera of Vuforia.
        /// </summary>
        public Camera VuforiaCamera;
        /// <summary>
        /// Camera of AR Viewer.
        /// </summary>
        public Camera ARViewerCamera;

        [Header("Coordinators")]
        /// <summary>
        /// Coordinates scenes.
        /// </summary>
        public TBSceneCoordinator SceneCoordinator;
        /// <summary>
        /// Coordinates AR.
        /// </summary>
        public ARCoordinator ARCoordinator;
        /// <summary>
        /// Coordinates AR Viewer. Only active in TC Simulator App.
        /// </summary>
        public ARViewerCoordinator viewerCoordinator;
        /// <summary>
        /// Coordinates AR. Only active in TC Mobile and TC Basic App.
        /// </summary>
        public ARSceneCoordinator arSceneCoordinator;

        [Header("Simulator")]
        /// <summary>
        /// Manages Simulator UI transitions.
        /// </summary>
        public StateMachine simulatorMachine;
        /// <summary>
        /// The UI that can manage the book reader in the simulator.
        /// </summary>
        public GameObject simulatorUI;

        [Header("Orientation")]
        /// <summary>
        /// Changes orientation of reader.
        /// </summary>
        public OrientationChanger orientation;
        /// <summary>
        /// The black background of landscape mode.
        /// </summary>
        public GameObject BlackForOientationChangeLandscape;
        /// <summary>
        /// The black background of potrait mode.
        /// </summary>
        public GameObject BlackForOientationChangePortrait;

        [Header("Atlases")]
        /// <summary>
        /// The reader atlas reference.
        /// </summary>
        public UIAtlas readerAtlasReference;
        /// <summary>
        /// The puzzle atlas reference.
        /// </summary>
        public UIAtlas puzzleAtlasReference;
        /// <summary>
        /// The memory atlas reference.
        /// </summary>
        public UIAtlas memoryAtlasReference;
        /// <summary>
        /// The doodle atlas reference.
        /// </summary>
        public UIAtlas doodleAtlasReference;
        /// <summary>
        /// The mini game atlas reference.
        /// </summary>
        public UIAtlas miniGameAtlasReference;

        [Header("Others")]
        /// <summary>
        /// The app loading screen for landscape mode.
        /// </summary>
        public GameObject AppLoadingScreenLandscape;
        /// <summary>
        /// The app loading screen for potrait mode.
        /// </summary>
        public GameObject AppLoadingScreenPortrait;
        /// <summary>
        /// Manages the hints.
        /// </summary>
        public HintFactory HintFactory;
        /// <summary>
        /// Manages the games.
        /// </summary>
        public TBGameFactory gameFactory;
        /// <summary>
        /// Manages the atlases.
        /// </summary>
        public AtlasResourcesLoader atlasLoader;
        /// <summary>
        /// Changes app icons and window titles on Windows.
        /// </summary>
        public WindowsAppIconChanger windowsAppChanger;
        /// <summary>
        /// Scripts are loaded here.
        /// </summary>
        public TCSceneScriptFactory scriptFactory;
        /// <summary>
        /// Here scripts can place their variables.
        /// </summary>
        public GameObject variableParent;
        /// <summary>
        /// Handels virtual screens of landscape mode.
        /// </summary>
        public VirtualScreen virtualScreenLandscape;
        /// <summary>
        /// Handels virtual screens of potrait mode.
        /// </summary>
        public VirtualScreen virtualScreenPortrait;
        /// <summary>
        /// Handles the full screen check.
        /// </summary>
        public FullScreenManager fullScreenManager;

        [Header("Reader Setup")]
        /// <summary>
        /// Specifies if assets should be loaded from streamingAssets.
        /// </summary>
        public bool LoadFromStreamingAsset = true;

        /// <summary>
        /// Empty means "not resolved yet": the getter computes a default on first read and caches
        /// it here.
        /// </summary>
        private string pathToCymevex_Backingfield = string.Empty;
        /// <summary>
        /// Returns the current path to cymevex based on where it is loaded from.
        /// </summary>
        public string PathToCymevex
        {
            get
            {
                // Only the first read after the field is empty picks a default; changing
                // LoadFromStreamingAsset later has no effect until the path is reset to empty.
                if (string.IsNullOrEmpty(pathToCymevex_Backingfield))
                {
                    if (Application.isEditor)
                    {
                        // In the editor Application.dataPath is the project's Assets folder, so
                        // this resolves to a Cymevexs folder two levels above it.
                        pathToCymevex_Backingfield = Application.dataPath + "/../../Cymevexs/cymevex/";
                    }
                    else
                    {
                        // Players read from streamingAssets when LoadFromStreamingAsset is true,
                        // otherwise from persistentDataPath; both add the trailing slash that
                        // later "project.json" and "images/..." concatenations rely on.
                        pathToCymevex_Backingfield = LoadFromStreamingAsset ? Application.streamingAssetsPath + "/cymevex/" : Application.persistentDataPath + "/cymevex/";
                    }
                }

                return pathToCymevex_Backingfield;
            }

            // Assigning null or empty makes the next read recompute the default path.
            set
            {
                pathToCymevex_Backingfield = value;
            }
        }


        public Camera ARCamera
        {
            get
            {
                // The simulator uses the AR viewer camera; every other build uses the Vuforia
                // camera.
                return ReaderUtils.IsTCSimulator() ? ARViewerCamera : VuforiaCamera;
            }
        }


        /// <summary>
        /// Filled from the option data tags as uuid to name, rebuilt on each option load.
        /// </summary>
        public ProjectTagDictionary projectTags = new ProjectTagDictionary();

        public ObjectVariableDictionary variables = new ObjectVariableDictionary();

        /// <summary>
        /// List index equals scene number, as read by GetSceneNumberFromTCSceneNames.
        /// </summary>
        public List<string> sceneNames = new List<string>();

        /// <summary>
        /// Example: bookVersion 2 supports full bilinear but not IsTouchable, which needs version 4
        /// or higher.
        /// </summary>
        public bool DoesBookSupportFullBilinear()
        {
            return bookModel.bookVersion > 1;
        }

        public bool DoesBookSupportIsTouchable()
        {
            return bookModel.bookVersion > 3;
        }

        /// <summary>
        /// Linear search returning the first matching index, so a duplicated name always maps to
        /// its lowest scene number; -1 when absent or when the list is still empty before option
        /// data loads.
        /// </summary>
        public int GetSceneNumberFromTCSceneNames(string sceneName)
        {
            for (int i = 0; i < sceneNames.Count; i++)
            {
                if (sceneName == sceneNames[i])
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// Saves the current frame rate before overriding it so RestoreTargetFrameRate can undo the
        /// change; iPhone is pinned to 60 and other platforms get -1, Unity's platform default.
        /// </summary>
        protected override void Init()
        {
            base.Init();
            this.previousTargetFrameRate = Application.targetFrameRate;
            if (ReaderUtils.IsRunning(RuntimePlatform.IPhonePlayer))
            {
                Application.targetFrameRate = 60;
            }
            else
            {
                Application.targetFrameRate = -1;
            }
            instance = this;
            // Subscribed here so the first activated page hides the loading screens; see
            // BookLoadingFinished.
            SceneCoordinator.OnPageActivated += BookLoadingFinished;
        }

        /// <summary>
        /// Stays -1 until Init runs, so restoring before Init sets the platform default.
        /// </summary>
        private int previousTargetFrameRate = -1;
        public void RestoreTargetFrameRate()
        {
            Application.targetFrameRate = this.previousTargetFrameRate;
        }
        public void StartReader()
        {
            // StartReader may run before Init, for example from MireVioAPI.StartBook, so
            // initialisation is forced first.
            EnsureInitialized();

            // Atlas resources are loaded before the custom replacements below are assigned onto
            // them.
            atlasLoader.LoadAtlasResources();
            // This combines the API delegate's invocation list as it is at this moment: if nothing
            // is subscribed to MireVioAPI.OnSceneLoaded yet, nothing is added, and later API
            // subscribers are not reached through this hook. Each call to StartReader adds it
            // again.
            SceneCoordinator.OnPageActivated += MireVioAPI.OnSceneLoaded;
            LoadCustomAtlases();
            LoadOptionData();

            // Single apps keep the screen awake; OnApplicationQuit and OnApplicationPause restore
            // or reapply this.
            if (ReaderUtils.IsSingleApp())
            {
                Screen.sleepTimeout = SleepTimeout.NeverSleep;
            }
        }

        /// <summary>
        /// Only non-single apps swap in custom atlases, choosing HD or SD variants; a missing
        /// resource makes the "as" cast yield null, which clears that replacement.
        /// </summary>
        public void LoadCustomAtlases()
        {
            if (!ReaderUtils.IsSingleApp())
            {
                if (ReaderUtils.IsHD())
                {
                    readerAtlasReference.replacement = Resources.Load("Atlases/CustomMireVio HD", typeof(UIAtlas)) as UIAtlas;
                    puzzleAtlasReference.replacement = Resources.Load("Atlases/CustomPuzzle HD", typeof(UIAtlas)) as UIAtlas;
                    memoryAtlasReference.replacement = Resources.Load("Atlases/CustomMemory HD", typeof(UIAtlas)) as UIAtlas;
                    doodleAtlasReference.replacement = Resources.Load("Atlases/CustomDoodle HD", typeof(UIAtlas)) as UIAtlas;
                }
                else
                {
                    readerAtlasReference.replacement = Resources.Load("Atlases/CustomMireVio SD", typeof(UIAtlas)) as UIAtlas;
                    puzzleAtlasReference.replacement = Resources.Load("Atlases/CustomPuzzle SD", typeof(UIAtlas)) as UIAtlas;
                    memoryAtlasReference.replacement = Resources.Load("Atlases/CustomMemory SD", typeof(UIAtlas)) as UIAtlas;
                    doodleAtlasReference.replacement = Resources.Load("Atlases/CustomDoodle SD", typeof(UIAtlas)) as UIAtlas;
                }
            }
        }

        /// <summary>
        /// Guards the one-time loading-screen teardown in BookLoadingFinished.
        /// </summary>
        private bool bookLoadedSuccessful = false;

        /// <summary>
        /// Runs on every page activation, but only the first one hides both loading screens and
        /// shows the simulator UI.
        /// </summary>
        public void BookLoadingFinished(int pageNumber)
        {
            if (!bookLoadedSuccessful)
            {
                AppLoadingScreenLandscape.SetActive(false);
                AppLoadingScreenPortrait.SetActive(false);
                bookLoadedSuccessful = true;
                simulatorUI.SetActive(true);
            }
        }

        /// <summary>
        /// Holds the parsed option data across the asynchronous gap between LoadOptionData and the
        /// orientation callback, and is read later by StartFirstSceneOrAR.
        /// </summary>
        private ProjectData cachedOptionData = null;

        /// <summary>
        /// Resolves and parses the option JSON, validates it, then hands control to the orientation
        /// change; nothing after the orientation call here applies the data.
        /// </summary>
        private void LoadOptionData()
        {
            ReaderUtils.PrintTimeNeeded("Load OptionData");
            string optionPath = PathToCymevex + "project.json";
            ProjectData deserializedJson = null;

            // On Android single apps the file is first copied to persistent data and the copy is
            // parsed instead of the original path.
            if (ReaderUtils.IsRunning(RuntimePlatform.Android) && ReaderUtils.IsSingleApp())
            {
                //Android asset access: copy to persistent data first
                ReaderUtils.PrintTimeNeeded("Copy OptionData");
                // Filled by CopyToPersistenData; a false result raises the API error event below.
                bool timeStampIsVeryNew = true;
                string optionPathAfterCopy = string.Empty;
                if (!ReaderUtils.IsSingleApp())
                {
                    //Project (single book)
                    if (Singleton<AssetExist>.Instance.FileExists(optionPath))
                    {
                        //New Format
                        optionPathAfterCopy = Singleton<AssetLoader>.Instance.CopyToPersistenData(optionPath, "Option/", "project.json", out timeStampIsVeryNew);
                    }
                    else
                    {
                        //Old Format
                        optionPath = optionPath.Replace("project.json", "options.json");
                        optionPathAfterCopy = Singleton<AssetLoader>.Instance.CopyToPersistenData(optionPath, "Option/", "options.json", out timeStampIsVeryNew);
                    }
                }
                else
                {
                    //Simulator (multiple books)
                    optionPathAfterCopy = Singleton<AssetLoader>.Instance.CopyToPersistenData(optionPath, "Option/", "project.json", out timeStampIsVeryNew);
                }
                // The error is only reported when someone subscribed; loading continues with the
                // copied path either way.
                if (!timeStampIsVeryNew && MireVioAPI.OnErrorLoadingBook != null)
                {
                    MireVioAPI.OnErrorLoadingBook("Could not read " + optionPath);
                }

                ReaderUtils.PrintTimeNeeded("Deserialize OptionData");
                OptionDataDeserializer jsonDeserializer = new OptionDataDeserializer();
                deserializedJson = jsonDeserializer.Deserialize(optionPathAfterCopy);
            }
            else
            {

                //Project (single book)
                if (!ReaderUtils.IsSingleApp())
                {
                    //New Format
                    if (!File.Exists(optionPath))
                    {
                        // Example: ".../cymevex/project.json" becomes ".../cymevex/options.json"
                        // when the new-format file does not exist.
                        optionPath = optionPath.Replace("project.json", "options.json"); //Old Format
                    }
                    Singleton<TBValidator>.Instance.JsonExists(optionPath, "option.json");
                }

                ReaderUtils.PrintTimeNeeded("Deserialize OptionData");
                OptionDataDeserializer jsonDeserializer = new OptionDataDeserializer();
                deserializedJson = jsonDeserializer.Deserialize(optionPath);
            }

            // Cached before the orientation change because ContinueOptionDataAfterOrientation
            // reads it rather than taking a parameter.
            cachedOptionData = deserializedJson;

            Singleton<TBValidator>.Instance.ValidateOption(deserializedJson);
            // The continuation is registered before DoOrientationChange is called so it is already
            // in place when the change completes.
            orientation.doAfterOrientationChange += ContinueOptionDataAfterOrientation;
            orientation.DoOrientationChange(deserializedJson.landscape);
        }

        private void ContinueOptionDataAfterOrientation()
        {
            // Unsubscribed first so later orientation changes do not rerun the whole book setup.
            orientation.doAfterOrientationChange -= ContinueOptionDataAfterOrientation;



            BlackForOientationChangeLandscape.SetActive(false);
            BlackForOientationChangePortrait.SetActive(false);

            fullScreenManager.DoFullScreenCheck(cachedOptionData.landscape);

            // Only the virtual screen matching the book orientation is configured and the other is
            // deactivated; e.g. for landscape, SetupVirtualScreen receives false and the portrait
            // screen is turned off.
            if (cachedOptionData.landscape)
            {
                virtualScreenLandscape.wideScreenActive = cachedOptionData.supportSuperWideDisplays;
                virtualScreenLandscape.fixedFourToThree = cachedOptionData.useFixed43Aspect;
                virtualScreenLandscape.SetupVirtualScreen(!cachedOptionData.landscape);
                virtualScreenPortrait.gameObject.SetActive(false);
            }
            else
            {
                virtualScreenPortrait.wideScreenActive = cachedOptionData.supportSuperWideDisplays;
                virtualScreenPortrait.fixedFourToThree = cachedOptionData.useFixed43Aspect;
                virtualScreenPortrait.SetupVirtualScreen(!cachedOptionData.landscape);
                virtualScreenLandscape.gameObject.SetActive(false);
            }
            globalModel.ActivateOrientationUI(cachedOptionData.landscape);

            // Models are filled before variables, tags and scene names, and before the first scene
            // can start.
            FillBookData(cachedOptionData);

            foreach (BaseData.Variable variable in cachedOptionData.variables)
            {
                scriptFactory.CreateVariable(this, variable);
            }

            // Cleared so a repeated option load starts from an empty map instead of adding to
            // earlier tags.
            projectTags.Clear();
            foreach (ProjectData.Tag s in cachedOptionData.tags)
            {
                projectTags.Add(s.uuid, s.name);
            }


            // Cleared before filling, as the tags are; GetSceneNumberFromTCSceneNames relies on
            // list index equalling scene number.
            sceneNames.Clear();
            sceneNames.AddRange(cachedOptionData.scenes);

            if (onOptionDataFinished != null)
            {
                onOptionDataFinished();
            }

            // AR start is only honoured when the book has at least one AR scene; otherwise an
            // alert is sent and normal scenes are used.
            activateAR = cachedOptionData.startAppInArMode;

            if (activateAR && cachedOptionData.arScenesCount <= 0)
            {
                activateAR = false;
                Singleton<TBValidator>.Instance.SendAlert("No AR Scenes", "Book was set to start App in AR Mode, but there where no AR Scenes provided. Starting with normal scenes.");
            }

            // First of the two start conditions; if the hint template is still pending,
            // StartFirstSceneOrAR returns and HintTemplateWasCreated retries it.
            readyToStartFirstScene = true;

            StartFirstSceneOrAR();
        }

        /// <summary>
        /// Returns until both readyToStartFirstScene and hintTemplateCreated are true, so it runs
        /// to completion once whichever of the two callers arrives last.
        /// </summary>
        private void StartFirstSceneOrAR()
        {
            if (!readyToStartFirstScene || !hintTemplateCreated)
            {
                return;
            }

            // Defaults to the first scene when nothing saved or remembered applies.
            int target = 0;
            if (ReaderUtils.IsTCSimulator())
            {
                // The simulator resumes SimulatorViewModel.lastScene unless it is -1; if that
                // number is a valid AR scene, AR is forced and that scene is remembered as the
                // last AR scene.
                if (SimulatorViewModel.lastScene != -1)
                {
                    target = SimulatorViewModel.lastScene;
                }

                if (ReaderUtils.IsSceneNumberValidAndAR(target, bookModel.normalSceneCount, arModel.arSceneCount))
                {
                    activateAR = true;
                    sceneModel.ForceLastSceneNumber(target);
                }
                else
                {
                    // Otherwise the last AR scene number is set to normalSceneCount.
                    sceneModel.lastARSceneNumber = bookModel.normalSceneCount;
                }
            }
            else
            {
                // Outside the simulator the saved page is used only when the book opts in; with no
                // saved value this is 0.
                if (cachedOptionData.openBookToLatestScene)
                {
                    target = PlayerPrefs.GetInt(MireVioAPI.lastPagePlayerprefKey, 0);
                }
            }

            // Fires before the first scene is requested, not after it has loaded.
            if (MireVioAPI.OnFinishedLoadingBook != null)
            {
                MireVioAPI.OnFinishedLoadingBook();
            }

            // A normal scene is loaded unless the book is full AR or AR was requested; in those
            // cases AR is toggled on only if it is not already active.
            if (!arModel.IsARMode(ARMode.Full) && !activateAR)
            {
                sceneModel.LoadSpecificScene(target, false, null);
            }
            else
            {
                if (!arModel.IsARActive())
                {
                    arModel.ToggleAR();
                }
            }
        }

        /// <summary>
        /// Copies the option data into the models and coordinators; AR mode, languages, hints and
        /// navbar all depend on it, and it must run before StartFirstSceneOrAR.
        /// </summary>
        private void FillBookData(ProjectData data)
        {
            this.bookModel.bookVersion = data.bookVersion;
            this.bookModel.normalSceneCount = data.scenesCount;
            // Every book gets the same identifier from MireVioAPI.uniqueIdentifier.
            this.bookModel.uniqueBookID = MireVioAPI.uniqueIdentifier;

            List<string> alltargets = new List<string>();
            if (data.arTargets != null)
            {
                foreach (string s in data.arTargets.Keys)
                {
                    //We only save uuid. Removing format constrains 
                    string target = s.Remove(8);
                    if (!alltargets.Contains(target))
                    {
                        alltargets.Add(target);
                    }
                }
            }
            // Duplicates collapse above, then the ids are sorted with culture-sensitive string
            // comparison.
            alltargets.Sort(delegate (string x, string y)
            {
                return x.CompareTo(y);
            });

            parentalGateModel.imagePath = PathToCymevex + "images/ParentalGateBackground.png";

            arModel.arSceneCount = data.arScenesCount;
            arModel.licenseKey = data.arKey;
            // The simulator passes the mapping to the viewer coordinator and other non-standalone,
            // non-editor builds to the AR scene coordinator; standalone and editor builds outside
            // the simulator pass it to neither.
            if (ReaderUtils.IsTCSimulator())
            {
                if (viewerCoordinator && data.arTargets != null)
                {
                    viewerCoordinator.ReceiveTargetSceneMapping(data.arTargets, alltargets);
                }
            }
            else if (!ReaderUtils.IsStandaloneOrEditor())
            {
                if (arSceneCoordinator && data.arTargets != null)
                {
                    arSceneCoordinator.ReceiveTargetSceneMapping(data.arTargets, alltargets);
                }
            }

            // Example: 3 AR scenes and 0 normal scenes give Full; 3 and 5 give Mix; 0 AR scenes
            // always give None.
            if (this.arModel.arSceneCount == 0)
            {
                this.arModel.SetARMode(ARMode.None);
            }
            else if (data.scenesCount == 0)
            {
                this.arModel.SetARMode(ARMode.Full);
            }
            else
            {
                this.arModel.SetARMode(ARMode.Mix);
            }

            this.bookModel.SetBookOrientation(data.landscape);
            this.bookModel.allowSwiping = data.allowSwiping;
            this.bookModel.doubleSizeTextRendering = data.doubleSizeTextRendering;

            this.gameFactory.SetupGames(data);

            foreach (KeyValuePair<string, ProjectData.Language> l in data.languages)
            {
                // Keys have spaces removed, e.g. "a b" becomes "ab".
                this.rateModel.ratingsByLanguage.Add(l.Key.Replace(" ", ""), l.Value.rating);
            }
            this.languageModel.SetupLanguages(data.languages);

            // Without a hints block the HintFactory keeps its current values and
            // hintModel.hintsExists is left as it was.
            if (data.hints != null)
            {
                this.HintFactory.duration = data.hints.duration;
                this.HintFactory.fade = data.hints.fade;

                if (!string.IsNullOrEmpty(data.hints.icon))
                {
                    this.HintFactory.imagePath = data.hints.icon;
                }

                this.HintFactory.initialWait = data.hints.initialWait;

                // Books older than version 4 use the file's postponeWait; version 4 and up always
                // use 4.
                if (this.bookModel.bookVersion < 4)
                {
                    this.HintFactory.postponeWait = data.hints.postponeWait;
                }
                else
                {
                    this.HintFactory.postponeWait = 4;
                }

                this.HintFactory.repeat = data.hints.repeat;
                this.HintFactory.scale = data.hints.scale;

                hintModel.hintsExists = data.hints.active;
            }

            // With no hints the template counts as ready so the first scene is not blocked; when
            // hints exist, starting waits for HintTemplateWasCreated.
            if (!hintModel.hintsExists)
            {
                hintTemplateCreated = true;
            }

            this.navbarModel.hideARButton = data.hideArUiButton;
            this.navbarModel.InitUI(data);

            // Called whether or not hints exist.
            this.HintFactory.CreateTempalte(PathToCymevex);

            this.rateModel.ActivateRating();
            this.simulatorMachine.LoadState();

            this.windowsAppChanger.ChangeTitleBar(data.appName);
        }

        /// <summary>
        /// Sets the second start condition and retries, so it works whether it runs before or after
        /// the option data is applied.
        /// </summary>
        public void HintTemplateWasCreated()
        {
            hintTemplateCreated = true;
            StartFirstSceneOrAR();
        }

        /// <summary>
        /// Saves the current page only outside the simulator and when AR is not active, then
        /// returns the sleep timeout to the system setting for single apps.
        /// </summary>
        private void OnApplicationQuit()
        {
            if (!ReaderUtils.IsTCSimulator() && !this.arModel.IsARActive())
            {
                PlayerPrefs.SetInt(MireVioAPI.lastPagePlayerprefKey, sceneModel.CurrentSceneNumber());
            }

            if (ReaderUtils.IsSingleApp())
            {
                Screen.sleepTimeout = SleepTimeout.SystemSetting;
            }
        }

        /// <summary>
        /// On pause the page is saved whenever AR is inactive (there is no simulator check here)
        /// and sleep returns to the system setting; on resume single apps keep the screen awake
        /// again.
        /// </summary>
        private void OnApplicationPause(bool pause)
        {
            if (pause)
            {
                if (!arModel.IsARActive())
                {
                    PlayerPrefs.SetInt(MireVioAPI.lastPagePlayerprefKey, this.sceneModel.CurrentSceneNumber());
                }

                if (ReaderUtils.IsSingleApp())
                {
                    Screen.sleepTimeout = SleepTimeout.SystemSetting;
                }
            }
            else
            {
                if (ReaderUtils.IsSingleApp())
                {
                    Screen.sleepTimeout = SleepTimeout.NeverSleep;
                }
            }
        }

        /// <summary>
        /// Set from the option data, possibly cleared when the book has no AR scenes, and forced
        /// true by the simulator for an AR target.
        /// </summary>
        private bool activateAR = false;
        private bool readyToStartFirstScene = false;
        private bool hintTemplateCreated = false;
        #region Singleton

        /// <summary>
        /// Falls back to Resources.FindObjectsOfTypeAll, which also returns inactive objects, and
        /// takes the first match; it returns null when none exists, so callers such as MireVioAPI
        /// check the result.
        /// </summary>
        public static MireVio Instance
        {
            get
            {
                if (!instance)
                {
                    MireVio[] readers = Resources.FindObjectsOfTypeAll(typeof(MireVio)) as MireVio[];
                    instance = readers.Length > 0 ? readers[0] : null;
                }
                return instance;
            }
        }

        #endregion
    }
}
