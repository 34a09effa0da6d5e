/*
 * Builds UIAtlas objects and tracks the loading of their textures. An AtlasManager owns its own
 * AtlasFactory. It uses the factory to instantiate an atlas from atlasPrefab with an unlit
 * transparent material, fill the atlas sprite list from deserialized AtlasData, and start one
 * texture load per atlas through AssetLoader. The factory counts pending loads, and each finished
 * or failed load lowers the count. When the count reaches zero, every registered manager's
 * TextureLoadDidFinish is called. A manager notifies its listeners once AllAtlasCreated has been
 * called and no load is pending, whichever of the two happens last.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace WelreNia
{
    public class AtlasFactory
    {
        /// <summary>
        /// Holds the managers notified when the pending texture count returns to zero;
        /// AtlasManager.Init adds itself here once.
        /// </summary>
        public List<AtlasManager> atlasManagers = new List<AtlasManager>();

        public GameObject atlasPrefab;
        /// <summary>
        /// Lists the names of sprites that get half-size borders in CreateSpriteData; AtlasManager
        /// refills it before building each new atlas.
        /// </summary>
        public List<string> borderSprites = new List<string>();

        /// <summary>
        /// The 3D variant picks a different shader, and the child object is named atlasName plus
        /// variant, so "Menu" with "_hd" gives "Menu_hd". atlasPrefab must carry a UIAtlas
        /// component, or the material assignment below throws.
        /// </summary>
        public UIAtlas CreateAtlas(string atlasName, GameObject atlasParent, bool is3DScene, string variant)
        {
            Shader atlasShader = null;
            if (is3DScene)
            {
                atlasShader = Shader.Find("Unlit/Transparent Colored TCUnitySort");
            }
            else
            {
                atlasShader = Shader.Find("Unlit/Transparent Colored");
            }

            Material atlasMaterial = new Material(atlasShader);

            GameObject newAtlas = atlasParent.AddChild(atlasPrefab, atlasName + variant, true);
            UIAtlas spriteAtlas = newAtlas.GetComponent<UIAtlas>();
            spriteAtlas.spriteMaterial = atlasMaterial;

            return spriteAtlas;
        }

        /// <summary>
        /// Appends one sprite entry per key of data.sprites to the atlas's existing sprite list; it
        /// does not clear the list first.
        /// </summary>
        public void FillAtlasWithData(UIAtlas atlas, string path, string quality, AtlasData data)
        {
            var texFilter = FilterMode.Point;

            if(data.image.StartsWith("ProjectUI") || data.image.StartsWith("Text_"))
            { 
                texFilter = FilterMode.Bilinear;
            }
            if(MireVio.Instance.DoesBookSupportFullBilinear())
            {
                texFilter = FilterMode.Bilinear;
            }

            foreach (string spriteName in data.sprites.Keys)
            {
                CreateSpriteData(spriteName, atlas, data.sprites[spriteName]);
            }
        }

        /// <summary>
        /// Every sprite gets a 1-pixel border on each side, but sprites named in borderSprites get
        /// borders of half their size minus one. For example, a 10x6 frame gets left and right
        /// borders of 4 and top and bottom borders of 2, which leaves a 2x2 stretchable center.
        /// </summary>
        private void CreateSpriteData(string spriteName, UIAtlas atlas, AtlasData.TBSpriteData data)
        {
            UISpriteData sprite = new UISpriteData();
            sprite.name = spriteName;
            sprite.x = data.frame.x;
            sprite.y = data.frame.y;
            sprite.width = data.frame.w;
            sprite.height = data.frame.h;
            sprite.borderRight = 1;
            sprite.borderLeft = 1;
            sprite.borderBottom = 1;
            sprite.borderTop = 1;

            if (borderSprites != null && borderSprites.Contains(sprite.name))
            {
                sprite.borderBottom = (data.frame.h / 2) - 1;
                sprite.borderTop = (data.frame.h / 2) - 1;
                sprite.borderLeft = (data.frame.w / 2) - 1;
                sprite.borderRight = (data.frame.w / 2) - 1;
            }
            atlas.spriteList.Add(sprite);
        }

        /// <summary>
        /// Counts the texture loads started by SetAtlasTexture; it is raised there and lowered once
        /// per success or error callback.
        /// </summary>
        private int texturesBeingLoaded = 0;
        public void SetAtlasTexture(UIAtlas atlas, string textureFilePath, FilterMode filterMode)
        {
            texturesBeingLoaded++;

            // The atlas travels in the Parameter bag under the "Atlas" key, because the shared
            // callbacks have no other way to tell which atlas a texture belongs to.
            Parameter param = new Parameter();
            param.variables.Add("Atlas", atlas);
            AssetLoader.Instance.LoadTexture(textureFilePath, OnFinishAssetLoad, OnErrorAssetLoad, filterMode, param);
        }

        /// <summary>
        /// Returns true while at least one texture load is still pending, and false once every load
        /// has reported back.
        /// </summary>
        public bool AreAtlasTexturesLoaded()
        {
            return texturesBeingLoaded > 0;
        }

        void OnFinishAssetLoad(UnityEngine.Texture2D content, Parameter parameter)
        {
            object value = null;
            if (parameter.variables.TryGetValue("Atlas", out value))
            {
                UIAtlas atlas = (UIAtlas)value;
                // The bool cast uses Unity's object test, so an atlas destroyed during the load is
                // skipped, while the pending count is still closed below.
                if ((bool)atlas)
                {
                    atlas.spriteMaterial.SetTexture("_MainTex", content);
                }
            }
            CloseTextureLoadTask();
        }

        void OnErrorAssetLoad(string error)
        {
            UnityEngine.Debug.Log(error);
            CloseTextureLoadTask();
        }

        /// <summary>
        /// Runs once per load result, success or error, so the count returns to zero even when some
        /// textures fail to load.
        /// </summary>
        private void CloseTextureLoadTask()
        {
            texturesBeingLoaded--;
            if (texturesBeingLoaded == 0)
            {
                for (int i = 0; i < atlasManagers.Count; i++)
                {
                    atlasManagers[i].TextureLoadDidFinish();
                }
            }
            else if (texturesBeingLoaded < 0)
            {
                Debug.LogError("Atlas being Loaded got negative. Check for Errors in Atlas Loading mechanism");
            }
        }
    }

    /// <summary>
    /// Keeps named atlases for the scene. GetAtlas creates or reuses an atlas and fills its sprites
    /// at once from a JSON file. LoadTextures and UnloadTextures attach and detach the PNG
    /// textures. TextureLoadDidFinish informs game loaders, scene factories and scenes once
    /// everything is ready.
    /// </summary>
    public class AtlasManager : TBBase
    {
        public GameObject atlasPrefab;

        [SerializeField]
        private AtlasDictionary atlases = new AtlasDictionary();

        [SerializeField]
        private bool creationProcessFinished = false;

        /// <summary>
        /// Each manager owns a separate factory, so the pending-load count is kept per manager.
        /// </summary>
        private AtlasFactory factory = new AtlasFactory();

        private int atlasesBeingLoaded = 0;

        public string pathToCymevex = string.Empty;
        public string atlasFolder = string.Empty;
        /// <summary>
        /// Recomputed from ReaderUtils.IsHD() before each path is built, so a value set here in the
        /// inspector is overwritten.
        /// </summary>
        public string quality = "_hd";
        public string SDSuffix = "_sd";
        public string HDSuffix = "_hd";
        public List<StartGame> gameLoaders = new List<StartGame>();
        public List<TBScene> scenes = new List<TBScene>();
        public List<TBSceneFactory> sceneFactories = new List<TBSceneFactory>();
        public List<string> BorderSprites = new List<string>();

        /// <summary>
        /// Registers this manager with its factory at most once and passes on the prefab. This must
        /// run before GetAtlas creates an atlas, because CreateAtlas instantiates atlasPrefab.
        /// </summary>
        protected override void Init()
        {
            base.Init();

            if (!factory.atlasManagers.Contains(this))
            {
                factory.atlasManagers.Add(this);
            }
            factory.atlasPrefab = atlasPrefab;
        }

        /// <summary>
        /// Returns the cached atlas for atlasName when one exists. Otherwise it builds a new atlas,
        /// or reuses the given one after clearing its sprites, caches it and loads its sprite data
        /// synchronously. No texture is attached here; that happens in LoadTextures.
        /// </summary>
        public UIAtlas GetAtlas(string atlasName, string processType, bool is3DScene = false, UIAtlas atlas = null)
        {
            quality = (ReaderUtils.IsHD()) ? HDSuffix : SDSuffix;

            // The passed atlas is saved first, because TryGetValue always assigns its out argument
            // and would lose it on a miss.
            UIAtlas originalAtlas = atlas;
            if (atlases.TryGetValue(atlasName, out atlas))
            {
                return atlas;
            }

            // The factory's border list is refreshed from this manager's BorderSprites, so
            // CreateSpriteData checks the right names.
            factory.borderSprites.Clear();
            factory.borderSprites.AddRange(BorderSprites);

            if (originalAtlas == null)
            {
                atlas = factory.CreateAtlas(atlasName, gameObject, is3DScene, quality);
            }
            else
            {
                atlas = originalAtlas;
                atlas.spriteList.Clear();
            }
            atlases.Add(atlasName, atlas);

            LoadAtlasData(atlasName, processType);

            return atlas;
        }

        public bool HasAnyAtlas()
        {
            return atlases.Count > 0;
        }

        /// <summary>
        /// Clears each atlas material's texture but keeps the atlases and their sprite data, so
        /// LoadTextures can attach the textures again later.
        /// </summary>
        public void UnloadTextures()
        {
            foreach (UIAtlas atlas in atlases.Values)
            {
                atlas.spriteMaterial.mainTexture = null;
            }
        }

        public void LoadTextures()
        {
            quality = (ReaderUtils.IsHD()) ? HDSuffix : SDSuffix;
            
            // Example: pathToCymevex "Book/", atlasFolder "Atlas/" and key "ProjectUI_Menu" on an
            // HD device give "Book/Atlas/ProjectUI_Menu_hd.png". That file loads with bilinear
            // filtering because of its prefix; other keys use point filtering unless the book
            // supports full bilinear.
            foreach (KeyValuePair<string, UIAtlas> kvp in atlases.ToDictionary())
            {
                var texFilter = FilterMode.Point;

                if (kvp.Key.StartsWith("ProjectUI") || kvp.Key.StartsWith("Text_"))
                {
                    texFilter = FilterMode.Bilinear;
                }
                if (MireVio.Instance.DoesBookSupportFullBilinear())
                {
                    texFilter = FilterMode.Bilinear;
                }

                factory.SetAtlasTexture(kvp.Value, pathToCymevex + atlasFolder + kvp.Key + quality + ".png", texFilter);
            }
        }

        /// <summary>
        /// Marks creation as complete and checks right away. Listeners fire now if no texture load
        /// is pending, or later through the factory when the last load ends.
        /// </summary>
        public void AllAtlasCreated()
        {
            creationProcessFinished = true;
            TextureLoadDidFinish();
        }

        /// <summary>
        /// Builds the JSON path the same way as the texture path, with a .json extension, then
        /// deserializes it synchronously and validates it. It adds the sprites to the cached atlas
        /// of that name, so GetAtlas must have added atlases[fileName] first.
        /// </summary>
        private void LoadAtlasData(string fileName, string processType)
        {
            atlasesBeingLoaded++;

            quality = (ReaderUtils.IsHD()) ? HDSuffix : SDSuffix;
            string path = pathToCymevex + atlasFolder + fileName + quality + ".json";
            TBValidator.Instance.JsonExists(path, "atlas.json " + processType);

            AtlasData data = null;

            Debug.Log("Starting AtlasData deserialize");

            // On Android single-app builds the JSON is first copied into persistent data under
            // Atlas/, and the copy is deserialized in place of the original path.
            if (ReaderUtils.IsRunning(RuntimePlatform.Android) && ReaderUtils.IsSingleApp())
            {
                bool success = true;
                string newPath = AssetLoader.Instance.CopyToPersistenData(path, "Atlas/", fileName + quality + ".json", out success);
                AtlasDataDeserializer dataDeserializer = new AtlasDataDeserializer();
                data = dataDeserializer.Deserialize(newPath);
            }
            else
            {
                AtlasDataDeserializer dataDeserializer = new AtlasDataDeserializer();
                data = dataDeserializer.Deserialize(path);
            }

            Debug.Log("Finished AtlasData deserialize");

            TBValidator.Instance.ValidateAtlas(data, fileName);

            string spriteName = data.image;
            if (spriteName.Contains("_sd"))
            {
                spriteName = spriteName.Replace("_sd.png", string.Empty);
            }
            else if (spriteName.Contains("_hd"))
            {
                spriteName = spriteName.Replace("_hd.png", string.Empty);
            }
            else
            {
                spriteName = spriteName.Replace(".png", string.Empty);
            }

            factory.FillAtlasWithData(atlases[fileName], pathToCymevex + atlasFolder, string.Empty, data);
        }

        /// <summary>
        /// Notifies game loaders, then scene factories, then scenes. It is called from
        /// AllAtlasCreated and from the factory when the pending count reaches zero, so it fires
        /// again if textures are reloaded later.
        /// </summary>
        public void TextureLoadDidFinish()
        {
            if (creationProcessFinished && !factory.AreAtlasTexturesLoaded())
            {
                for (int i = 0; i < gameLoaders.Count; i++)
                {
                    gameLoaders[i].AtlasFinished();
                }

                for (int i = 0; i < sceneFactories.Count; i++)
                {
                    sceneFactories[i].AllAtlasLoaded();
                }

                for (int i = 0; i < scenes.Count; i++)
                {
                    scenes[i].AllAtlasLoadDidFinish();
                }
            }
        }
    }
}
