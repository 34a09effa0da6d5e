/*
 * Loads a game's assets from Reader.PathToCymevex plus folder: texture and movie loader paths,
 * audio clips, and an NGUI atlas through AtlasManager. Loading has two halves, the atlas and the
 * game assets, and each sets its own flag. LoadFinished passes on to the base only once both flags
 * are set, so whichever half finishes last completes the load. The atlas and audio are created on
 * the first LoadGame only; later calls just reload the atlas textures. Custom puzzle data replaces
 * the default texture and movie names with its own files.
 */
using System;
using UnityEngine;

namespace WelreNia
{
    public class StartGame : StartGameBase
    {

        public UIAtlas Atlas;

        public AtlasManager AtlasManager;

        public AudioLoadModule[] AudioLoadModules;

        public string[] TexturesNames;

        public string[] MoviesNames;

        public SingleTextureLoader[] textureLoaders;

        public SingleMovieLoader[] movieLoaders;

        private bool gameCreated;


        private bool atlasLoaded;

        private bool texturesLoaded;

        public string AtlasName = "Atlas001_001";

        public TCAnchor[] anchors;

        public TCStretch[] stretches;


        public override void LoadGame(GameData gameData = null)
        {
            base.LoadGame(gameData);

            // Puzzle data takes over the texture, movie and click/finish sound choices; any other
            // load pairs loaders with names by index.
            if (gameData != null && gameData.gameType == GameType.Puzzle)
            {
                SetCustomPuzzleGame(gameData);
            }
            else
            {
                for (int i = 0; i < textureLoaders.Length; i++)
                {
                    // Loaders beyond the name arrays keep their old path and extra names are
                    // ignored; for example, three texture loaders and two names leave index 2
                    // untouched.
                    if (i < TexturesNames.Length)
                    {
                        textureLoaders[i].pathToTexture = Reader.PathToCymevex + folder + TexturesNames[i];
                    }
                }

                for (int i = 0; i < movieLoaders.Length; i++)
                {
                    if (i < MoviesNames.Length)
                    {
                        movieLoaders[i].pathToTexture = Reader.PathToCymevex + folder + MoviesNames[i];
                    }
                }
            }
            // Both flags are reset before any completion path below runs, because AtlasFinished or
            // GameAssetsLoaded may be called synchronously further down.
            texturesLoaded = false;
            atlasLoaded = false;

            foreach (AudioLoadModule loadmodule in AudioLoadModules)
            {
                loadmodule.pathToFile = Reader.PathToCymevex + folder + loadmodule.fileName;
            }


            GameObject container = VirtualScreen.Instance.gameObject;

            foreach (var mStretch in stretches)
            {
                mStretch.container = container;
                mStretch.RePosition();
            }

            foreach (TCAnchor mAnchor in anchors)
            {
                mAnchor.container = container;
                mAnchor.RePosition();
            }
            // The helper is activated and its draw calls are built after the anchors and stretches
            // have been repositioned against the VirtualScreen object.
            activationHelper.SetActive(true);
            NGUITools.ImmediatelyCreateDrawCalls(activationHelper);

            if (!gameCreated)
            {
                if (!string.IsNullOrEmpty(AtlasName))
                {
                    AtlasManager.pathToCymevex = Reader.PathToCymevex;
                    AtlasManager.atlasFolder = folder;
                    // Registering only once keeps the manager's loader list free of duplicates.
                    if (!AtlasManager.gameLoaders.Contains(this))
                    {
                        AtlasManager.gameLoaders.Add(this);
                    }
                    AtlasManager.GetAtlas(AtlasName, " for games", false, Atlas);
                    AtlasManager.AllAtlasCreated();
                    AtlasManager.LoadTextures();
                }
                else
                {
                    // Without an atlas name, the atlas half counts as done straight away.
                    AtlasFinished();
                }

                // Audio clips are loaded only here, on the first load; later loads update the
                // paths above but do not call LoadClip.
                foreach (AudioLoadModule loadmodule in AudioLoadModules)
                {
                    loadmodule.pathToFile = Reader.PathToCymevex + folder + loadmodule.fileName;
                    loadmodule.LoadClip();
                }
                gameCreated = true;
            }
            else
            {
                if (!string.IsNullOrEmpty(AtlasName))
                {
                    AtlasManager.LoadTextures();
                }
                else
                {
                    AtlasFinished();
                }
            }

            // wenn null FinishedLoading direkt aufrufen!
            if (baseGameModel.OnLoadGameAssets != null)
            {
                baseGameModel.LoadGameAssets();
            }
            else
            {
                GameAssetsLoaded();
            }
        }

        /// <summary>
        /// Picks image or movie mode from how puzzleMedium ends, so puzzleMedium must not be null.
        /// In image mode, easy and hard go to texture loaders when they end in .png and to movie
        /// loaders otherwise. In movie mode, they go to movie loaders when they end in .mp4 and to
        /// texture loaders otherwise. A null easy or hard copies medium's path. For example, medium
        /// m.png, easy null and hard h.mp4 set texture loaders 1 and 0 to m.png and movie loader 2
        /// to h.mp4. Needs at least three loaders of each kind and two audio modules.
        /// </summary>
        private void SetCustomPuzzleGame(GameData gameData)
        {
            //images
            if (gameData.puzzleMedium.EndsWith(".png"))
            {
                textureLoaders[1].pathToTexture = Reader.PathToCymevex + folder + gameData.puzzleMedium;
                if (gameData.puzzleEasy != null)
                {
                    if (gameData.puzzleEasy.EndsWith(".png"))
                    {
                        textureLoaders[0].pathToTexture = Reader.PathToCymevex + folder + gameData.puzzleEasy;
                    }
                    else
                    {
                        movieLoaders[0].pathToTexture = Reader.PathToCymevex + folder + gameData.puzzleEasy;
                    }
                }
                else
                {
                    // Reuses medium's full path, so easy shows the same image.
                    textureLoaders[0].pathToTexture = textureLoaders[1].pathToTexture;
                }

                if (gameData.puzzleHard != null)
                {
                    if (gameData.puzzleHard.EndsWith(".png"))
                    {
                        textureLoaders[2].pathToTexture = Reader.PathToCymevex + folder + gameData.puzzleHard;
                    }
                    else
                    {
                        movieLoaders[2].pathToTexture = Reader.PathToCymevex + folder + gameData.puzzleHard;
                    }
                }
                else
                {
                    textureLoaders[2].pathToTexture = textureLoaders[1].pathToTexture;
                }
            }
            else
            {
                movieLoaders[1].pathToTexture = Reader.PathToCymevex + folder + gameData.puzzleMedium;
                if (gameData.puzzleEasy != null)
                {
                    if (gameData.puzzleEasy.EndsWith(".mp4"))
                    {
                        movieLoaders[0].pathToTexture = Reader.PathToCymevex + folder + gameData.puzzleEasy;
                    }
                    else
                    {
                        textureLoaders[0].pathToTexture = Reader.PathToCymevex + folder + gameData.puzzleEasy;
                    }
                }
                else
                {
                    movieLoaders[0].pathToTexture = movieLoaders[1].pathToTexture;
                }

                if (gameData.puzzleHard != null)
                {
                    if (gameData.puzzleHard.EndsWith(".mp4"))
                    {
                        movieLoaders[2].pathToTexture = Reader.PathToCymevex + folder + gameData.puzzleHard;
                    }
                    else
                    {
                        textureLoaders[2].pathToTexture = Reader.PathToCymevex + folder + gameData.puzzleHard;
                    }
                }
                else
                {
                    movieLoaders[2].pathToTexture = movieLoaders[1].pathToTexture;
                }
            }


            //sounds
            if (gameData.puzzleClick.NullOrEmptyOrWhiteSpaceOnly())
            {
                // Falls back to a fixed file name when NullOrEmptyOrWhiteSpaceOnly holds for the
                // given name; index 0 is the click sound and index 1 the finish sound.
                AudioLoadModules[0].fileName = "Puzzle.mp3";
            }
            else
            {
                AudioLoadModules[0].fileName = gameData.puzzleClick;
            }

            if (gameData.puzzleFinish.NullOrEmptyOrWhiteSpaceOnly())
            {
                AudioLoadModules[1].fileName = "Finished.mp3";
            }
            else
            {
                AudioLoadModules[1].fileName = gameData.puzzleFinish;
            }
        }

        public override void UnloadGame()
        {
            base.UnloadGame();

            if (baseGameModel)
            {
                baseGameModel.GameUnloaded();
            }

            if (!string.IsNullOrEmpty(AtlasName))
            {
                AtlasManager.UnloadTextures();
            }
            // Runs after the model is notified and the atlas textures are unloaded.
            Resources.UnloadUnusedAssets();
        }


        public override void TriggerGame()
        {
            base.TriggerGame();
            //START
            if (baseGameModel)
            {
                baseGameModel.GameStarted();
            }
        }

        /// <summary>
        /// Marks the atlas half done; the load completes only if the asset half is done too.
        /// </summary>
        public void AtlasFinished()
        {
            atlasLoaded = true;
            LoadFinished();
        }


        /// <summary>
        /// game asset are textures, moview, audio
        /// </summary>
        public void GameAssetsLoaded()
        {
            // TexturesLoadedFinished is raised before the combined check, so its listeners may run
            // while the atlas is still loading.
            texturesLoaded = true;

            if (TexturesLoadedFinished != null)
            {
                TexturesLoadedFinished();
            }

            LoadFinished();
        }

        protected override void LoadFinished()
        {
            // Returns until both atlasLoaded and texturesLoaded are true.
            if (!atlasLoaded || !texturesLoaded)
            {
                return;
            }
            base.LoadFinished();
        }
    }
}
