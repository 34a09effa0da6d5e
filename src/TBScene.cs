/*
 * Owns one scene: a dictionary of its nodes keyed by uuid, its animations, and the loading of
 * background, atlas textures, audio and movies. Load starts every loader; each loader reports back
 * through a completion callback that sets its own flag and calls AllFilesLoaded. Once those four
 * flags and creationFinished are all set, widgets are refreshed and tBSceneLoadingDidFinish fires
 * once per load cycle. Unload clears the asset flags and releases textures, sounds and movies,
 * while Activate prepares the camera, start trigger, hints, rating prompt and script start event.
 */
using System.Collections.Generic;
using UnityEngine;

using WelreNia;
using System;
using System.Linq;

namespace WelreNia
{
    public class TBScene : TBBase
    {
        /// <summary>
        /// With sceneName, forms the PlayerPrefs key for recorded audio.
        /// </summary>
        public string uniqueSceneID = string.Empty;
        public string sceneName = string.Empty;
        public bool is3DScene;
        public bool isAR;
        public AtlasManager atlasManager;
        public AudioSourceControllerTracker audioTracker;
        public MovieLoaderTracker movieTracker;
        /// <summary>
        /// Scene extent in TC units; TBNode divides by it for responsive positions and physics
        /// setup receives it.
        /// </summary>
        public Vector2 size = Vector2.one;
        public Vector2 region = Vector2.zero;
        public GameObject root;
        public GameObject orthoRoot;

        public string pathToCymevex = string.Empty;

        public GameObject startTrigger;

        public UITexture backgroundTexture;
        public string backgroundImage;

        public UITexture arBackgroundTexture;
        public string arBackgroundImage;

        public TextbladeConfig BladeConfig;
        public PhysicSceneConfig PhysicConfig;

        /// <summary>
        /// Node registry keyed by uuid, filled through AddNode and read by LookForNode.
        /// </summary>
        [SerializeField]
        private AllNodesDictionary allNodes = new AllNodesDictionary();
        public List<TBSpeechAnimation> speechAnimations = new List<TBSpeechAnimation>();
        public List<TBAnimationController> allAnimations = new List<TBAnimationController>();
        public bool showPreviousButton;
        public bool showNextButton;
        public bool showMenuButton;

        public HintSceneCoordinator hintCoordinator;
        public ClickAreaVisualizationManager clickVisualizar;


        public CustomUIElement[] customUIElements;

        private string pathToRecordedAudio = string.Empty;

        public bool creationFinished;
        public TransitionVariable previousTransition;
        public TransitionVariable nextTransition;

        public string SDSuffix = "_sd";
        public string HDSuffix = "_hd";

        /// <summary>
        /// Completion flags checked together by AllFilesLoaded; allFilesLoaded stops the finish
        /// event from firing twice.
        /// </summary>
        private bool atlasLoaded;
        private bool backgroundLoaded;
        private bool audioLoaded;
        private bool movieLoaded;
        private bool allFilesLoaded;
        public bool allowReviewPopup;
        public bool backgroundIsCover;

        public RateAppModel rateModel;
        public TigerScriptManager scriptManager;

        public event System.Action<TBScene> tBSceneLoadingDidFinish;

        /// <summary>
        /// Returns null for an unknown key.
        /// </summary>
        public TBNode LookForNode(string key)
        {
            if (allNodes.ContainsKey(key))
            {
                return allNodes[key];
            }
            return null;
        }

        public TBNode[] GetAllNodes()
        {
            return allNodes.Values.ToArray();
        }

        /// <summary>
        /// A node is listed once even if it carries several of the given tags, because the inner
        /// loop breaks on the first match.
        /// </summary>
        public TBNode[] GetAllNodesWithTag(string[] tagNames)
        {
            List<TBNode> returnArray = new List<TBNode>();

            TBNode[] allNodes = GetAllNodes();
            foreach (TBNode node in allNodes)
            {
                foreach (string tagName in tagNames)
                {
                    if (node.tags.Contains(tagName))
                    {
                        returnArray.Add(node);
                        break;
                    }
                }
            }

            return returnArray.ToArray();
        }

        /// <summary>
        /// Same single-match rule, applied to the allAnimations list.
        /// </summary>
        public TBAnimationController[] GetAllAnimationsWithTag(string[] tagNames)
        {
            List<TBAnimationController> anims = new List<TBAnimationController>();
            foreach (TBAnimationController anim in allAnimations)
            {
                foreach (string tagName in tagNames)
                {
                    if (anim.tags.Contains(tagName))
                    {
                        anims.Add(anim);
                        break;
                    }
                }
            }
            return anims.ToArray();
        }

        /// <summary>
        /// A repeated key keeps the first node and only logs an error.
        /// </summary>
        public void AddNode(string key, TBNode node)
        {
            if (allNodes.ContainsKey(key) == false)
            {
                allNodes.Add(key, node);
            }
            else
            {
                Debug.LogError("There already was a node " + key + " in the scene. This should not happen");
            }
        }

        public void RemoveNode(string key)
        {
            if (allNodes.ContainsKey(key))
            {
                allNodes.Remove(key);
            }
        }

        /// <summary>
        /// Adds this scene to the manager's scenes list only if it is not already there.
        /// </summary>
        public void AssignAtlasManager(AtlasManager atlasManager)
        {
            this.atlasManager = atlasManager;
            if (!atlasManager.scenes.Contains(this))
                atlasManager.scenes.Add(this);
        }

        public AudioSourceControllerTracker GetAudioTracker()
        {
            return audioTracker;
        }


        public MovieLoaderTracker GetMovieTracker()
        {
            return movieTracker;
        }

        /// <summary>
        /// Stores the path both in memory and in PlayerPrefs under "uniqueSceneID/sceneName".
        /// </summary>
        public void SetRecordedAudio(string pathToFile)
        {
            pathToRecordedAudio = pathToFile;
            PlayerPrefs.SetString(uniqueSceneID + "/" + sceneName, pathToFile);
        }

        /// <summary>
        /// The in-memory path serves as the default when PlayerPrefs holds no entry for this key.
        /// </summary>
        public string GetRecordedAudio()
        {
            pathToRecordedAudio = PlayerPrefs.GetString(uniqueSceneID + "/" + sceneName, pathToRecordedAudio);
            return pathToRecordedAudio;
        }

        /// <summary>
        /// Collects every animation controller, inactive ones included. Without an atlas manager
        /// the atlas step counts as finished at once, so the completion check is not held back.
        /// </summary>
        public void AllLoadProcessesCreated()
        {
            allAnimations.AddRange(GetComponentsInChildren<TBAnimationController>(true));
            if (atlasManager)
            {
                atlasManager.AllAtlasCreated();
            }
            else
            {
                AllAtlasLoadDidFinish();
            }
            GetAudioTracker().AllAudiosCreated();
        }

        public void AllAtlasLoadDidFinish()
        {
            atlasLoaded = true;
            AllFilesLoaded();
        }

        public void AllSoundsLoadDidFinish()
        {
            audioLoaded = true;
            AllFilesLoaded();
        }

        public void AllMoviesLoadDidFinish()
        {
            movieLoaded = true;
            AllFilesLoaded();
        }

        public void FinishedCreation()
        {
            creationFinished = true;
            AllFilesLoaded();
        }

        /// <summary>
        /// The five flags are set by separate callbacks in any order; each callback calls here, and
        /// only the last one passes. Example: atlas, audio, movie and creation done but background
        /// pending means nothing fires until the background callback.
        /// </summary>
        private void AllFilesLoaded()
        {
            if (atlasLoaded && backgroundLoaded && audioLoaded && movieLoaded && creationFinished && !allFilesLoaded)
            {
                allFilesLoaded = true;
                UIWidget[] wids = gameObject.GetComponentsInChildren<UIWidget>();
                foreach (UIWidget wid in wids)
                {
                    wid.MarkAsChanged();
                }

                if (tBSceneLoadingDidFinish != null)
                {
                    tBSceneLoadingDidFinish(this);
                }
            }
        }

        /// <summary>
        /// creationFinished is not cleared here, so after a later Load the finish event waits only
        /// for the four asset flags.
        /// </summary>
        public void Unload()
        {
            allFilesLoaded = false;
            if (clickVisualizar)
            {
                clickVisualizar.ShowClickAreas(false);
            }
            allAnimations.Clear();
            // The list is rebuilt from the hierarchy before unloading, so every current controller
            // is unloaded.
            allAnimations.AddRange(GetComponentsInChildren<TBAnimationController>(true));
            foreach (TBAnimationController anim in allAnimations)
            {
                anim.UnloadAnimation();
            }
            backgroundLoaded = false;
            atlasLoaded = false;
            audioLoaded = false;
            movieLoaded = false;
            root.SetActive(false);
            if (orthoRoot)
            {
                orthoRoot.SetActive(false);
            }
            if (audioTracker)
            {
                audioTracker.UnloadSounds();
            }
            if (backgroundTexture)
            {
                backgroundTexture.mainTexture = null;
            }
            if (atlasManager)
            {
                atlasManager.UnloadTextures();
            }
            if (movieTracker)
            {
                movieTracker.UnloadMovies();
            }

            // Runs after the texture references above are cleared, so those assets can be freed.
            Resources.UnloadUnusedAssets();

            List<string> exceptions = new List<string>();
            exceptions.Add("Speaker");
            exceptions.Add("UserSpeaker");
            // Fades every audio slot except those named "Speaker" and "UserSpeaker".
            Singleton<AudioSlotManager>.Instance.FadeAllSlotsExcept(0f, 1f, exceptions);
        }

        /// <summary>
        /// An atlas manager with no atlases counts as finished immediately. Physics is set up only
        /// when PhysicConfig is assigned.
        /// </summary>
        public void Load()
        {
            LoadBackgroundTexture();
            if (atlasManager && atlasManager.HasAnyAtlas())
            {
                atlasManager.LoadTextures();
            }
            else
            {
                AllAtlasLoadDidFinish();
            }
            audioTracker.LoadAudio();
            root.SetActive(true);
            if (orthoRoot)
            {
                orthoRoot.SetActive(true);
            }
            movieTracker.LoadMovie();

            if (PhysicConfig != null)
            {
                PhysicsSceneCoordinator.Instance.SetupPhysicScene(size);
                PhysicsSceneCoordinator.Instance.SetupChamber(PhysicConfig);
            }
        }

        public void SetupCustomUI()
        {
            for (int i = 0; i < customUIElements.Length; i++)
            {
                customUIElements[i].SetElement();
            }
        }



        /// <summary>
        /// A missing texture or empty image name still reports completion with a null texture, so
        /// backgroundLoaded gets set.
        /// </summary>
        public void LoadBackgroundTexture()
        {
            if (backgroundTexture != null)
            {
                if (!string.IsNullOrEmpty(backgroundImage))
                {
                    if (Singleton<AssetExist>.Instance.FileExists(pathToCymevex + "images/" + backgroundImage))
                    {
                        Singleton<AssetLoader>.Instance.LoadTexture(pathToCymevex + "images/" + backgroundImage, OnFinishBackgroundTextureLoad, OnErrorAssetLoad, FilterMode.Bilinear, null);
                    }
                    else
                    {
                        // When the exact file is absent, the HD or SD suffix goes before ".png",
                        // so "bg.png" becomes "bg_hd.png" on HD.
                        string suffix = ReaderUtils.IsHD() ? HDSuffix : SDSuffix;
                        Singleton<AssetLoader>.Instance.LoadTexture(pathToCymevex + "images/" + backgroundImage.Replace(".png", suffix + ".png"), OnFinishBackgroundTextureLoad, OnErrorAssetLoad, FilterMode.Bilinear, null);
                    }
                }
                else
                {
                    OnFinishBackgroundTextureLoad(null, null);
                }
            }
            else
            {
                OnFinishBackgroundTextureLoad(null, null);
            }

            if (arBackgroundTexture != null)
            {
                if (!string.IsNullOrEmpty(arBackgroundImage))
                {
                    Singleton<AssetLoader>.Instance.LoadTexture(pathToCymevex + "ar/" + arBackgroundImage, OnFinishARBackgroundTextureLoad, OnErrorAssetLoad, FilterMode.Bilinear, null);
                }
                else
                {
                    // Without an AR image, a plain white texture from Resources is used.
                    Texture2D tex = Resources.Load<Texture2D>("Textures/PlainWhite");
                    OnFinishARBackgroundTextureLoad(tex, null);
                }
            }
        }

        /// <summary>
        /// Assigns the loaded texture. For a cover background it fits the image to the book
        /// orientation and stores the result as the node's original layout, then marks the
        /// background as loaded.
        /// </summary>
        void OnFinishBackgroundTextureLoad(Texture2D content, Parameter parameter)
        {
            if (backgroundTexture != null)
            {
                backgroundTexture.mainTexture = content;

                if (backgroundIsCover)
                {
                    if (MireVio.Instance.bookModel.IsBookLandscape())
                    {
                        // We set the anchor to center and deactivate the keepaspectratio
                        // We set the correct texture size, for not cutting of the image
                        // after doing that we set the to be by heigth

                        backgroundTexture.customPivotOffset = new Vector2(0.5f, backgroundTexture.customPivotOffset.y);
                        backgroundTexture.keepAspectRatio = UIWidget.AspectRatioSource.Free;
                        backgroundTexture.MakePixelPerfect();
                        // In landscape, MakePixelPerfect first sizes the widget to the texture.
                        // Wider-than-tall images then fix height at 1536, so a 1000×500 texture
                        // becomes 3072×1536; others fix width at 2048.
                        if (backgroundTexture.aspectRatio > 1f)
                        {
                            backgroundTexture.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
                            backgroundTexture.height = 1536;
                        }
                        else
                        {
                            backgroundTexture.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;
                            backgroundTexture.width = 2048;
                        }
                    }
                    else
                    {
                        // We set the anchor to center and deactivate the keepaspectratio
                        // We set the correct texture size, for not cutting of the image
                        // after doing that we set the to be by width

                        backgroundTexture.customPivotOffset = new Vector2(backgroundTexture.customPivotOffset.x, 0.5f);
                        backgroundTexture.keepAspectRatio = UIWidget.AspectRatioSource.Free;
                        backgroundTexture.MakePixelPerfect();
                        // In portrait, taller-than-wide images fix width at 1536; others fix
                        // height at 2048.
                        if (backgroundTexture.aspectRatio < 1f)
                        {
                            backgroundTexture.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;
                            backgroundTexture.width = 1536;
                        }
                        else
                        {
                            backgroundTexture.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
                            backgroundTexture.height = 2048;
                        }
                    }

                    // Writing the fitted layout into the node's originals makes ResetToOriginal
                    // restore the cover layout instead of the pre-fit one.
                    TBNode backgroundTextureNode = backgroundTexture.GetComponent<TBNode>();
                    backgroundTextureNode.originalLocalPosition = backgroundTexture.transform.localPosition;
                    backgroundTextureNode.originalAnchor = backgroundTexture.customPivotOffset;
                    backgroundTextureNode.originalAnchor.z = 0.5f;
                    backgroundTextureNode.originalSize = new IntVector2(backgroundTexture.width, backgroundTexture.height);
                }
                backgroundTexture.ForceUpdate();
            }
            backgroundLoaded = true;
            AllFilesLoaded();

        }

        /// <summary>
        /// Hides the AR background while the view model reports no AR target shown. This callback
        /// sets no flag of its own.
        /// </summary>
        void OnFinishARBackgroundTextureLoad(Texture2D content, Parameter parameter)
        {
            if (arBackgroundTexture != null)
            {
                arBackgroundTexture.mainTexture = content;
                arBackgroundTexture.ForceUpdate();

                if (viewModel.IsARTargetShown() == false)
                {
                    arBackgroundTexture.gameObject.SetActive(false);
                }

            }
            AllFilesLoaded();
        }

        /// <summary>
        /// Shared error callback for both texture loads. It marks the background as loaded so the
        /// completion check can still pass.
        /// </summary>
        void OnErrorAssetLoad(string error)
        {
            backgroundLoaded = true;
            AllFilesLoaded();
            Debug.Log(error);

        }

        /// <summary>
        /// 3D scenes switch the reader camera's UICamera to world-depth events, and other scenes to
        /// UI events. The rating prompt needs both allowReviewPopup and a rate model.
        /// </summary>
        public void Activate()
        {
            UICamera cam = MireVio.Instance.ReaderCamera.GetComponent<UICamera>();
            if (cam)
            {
                if (is3DScene)
                {
                    cam.eventType = UICamera.EventType.WorldDepth_3D;
                }
                else
                {
                    cam.eventType = UICamera.EventType.UI_3D;
                }
            }
            if (startTrigger)
            {
                startTrigger.SetActive(true);
            }
            if (hintCoordinator)
            {
                hintCoordinator.SceneStarted();
            }

            if (allowReviewPopup && rateModel!=null)
            {
                rateModel.ShowRating();
            }

            if (scriptManager)
            {
                EventSceneStartScriptInfo info = new EventSceneStartScriptInfo();
                scriptManager.TriggerEvent(info);
            }
        }

        /// <summary>
        /// A scene counts as loaded while its root is active in the hierarchy; with no root it is
        /// not loaded.
        /// </summary>
        public bool IsLoaded()
        {
            if (root)
            {
                return root.activeInHierarchy;
            }
            return false;
        }

        /// <summary>
        /// Queried by the AR background callback to decide whether the AR background stays visible.
        /// </summary>
        public SimulatorViewModel viewModel;


    }
}
