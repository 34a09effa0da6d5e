/*
 * Reads files through Unity's WWW and turns them into textures, audio clips, raw bytes or text, or
 * copies them to disk. The two copy methods and LoadAudioImmediatly block the calling thread by
 * polling isDone, so their results exist before they return. The other Load methods start a
 * coroutine on this singleton that yields the WWW and, on a later frame, calls either the
 * completion or the failure callback. A null path makes those coroutines end without calling
 * either callback. Each WWW is disposed once its result has been read.
 */
using Errors;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using WelreNia.API;

namespace WelreNia
{

    /// <summary>
    /// Coroutines are started on this instance, so pending loads stop if the singleton's GameObject
    /// is disabled or destroyed.
    /// </summary>
    public class AssetLoader : Singleton<AssetLoader>
    {
        /// <summary>
        /// Copies pathToJson to persistentDataPath/uniqueIdentifier/subfolder/fileName and creates
        /// the folder when it is missing. It returns that target path whether or not the copy
        /// worked, so callers must check success.
        /// </summary>
        public string CopyToPersistenData(string pathToJson, string subfolder, string fileName, out bool success)
        {
            string dataPath = Application.persistentDataPath + "/" + MireVioAPI.uniqueIdentifier + "/" + subfolder;

            bool existsSource = Singleton<AssetExist>.Instance.FileExists(pathToJson);

            // An earlier copy with the same name is deleted before the download starts, so after a
            // failed copy no file exists at the returned path.
            if (Directory.Exists(dataPath))
            {
                DirectoryInfo info = new DirectoryInfo(dataPath);
                var files = info.GetFiles();

                foreach (FileInfo file in files)
                {
                    if (file.Name == fileName)
                    {
                        file.Delete();
                    }
                }
            }
            else
            {
                Directory.CreateDirectory(dataPath);
            }

            string url = pathToJson;
            // In the editor the raw path is turned into a file URL so WWW reads it from disk; on
            // other platforms pathToJson is used exactly as given.
            if (Application.isEditor)
            {
                url = "file://" + pathToJson;
            }

            WWW www = new WWW(url);
            // The next loop polls the download on the calling thread, so the method returns only
            // after WWW has finished and the frame is held until then.
            www.threadPriority = ThreadPriority.High;
            while (!www.isDone) ;

            if (string.IsNullOrEmpty(www.error))
            {
                success = true;
                File.WriteAllBytes(dataPath + "/" + fileName, www.bytes);
                Debug.Log("Successfully copied file");
            }
            else
            {
                success = false;
                Debug.Log("Error while copying " + fileName + " from " + pathToJson + " Error: " + www.error);
            }
            www.Dispose();

            return dataPath + "/" + fileName;
        }

        /// <summary>
        /// Does the same blocking copy, but to an arbitrary newFilePath, with no folder creation
        /// and no prior delete. The folder must already exist, because File.WriteAllBytes does not
        /// create it. Outside the editor the source path goes through ReaderUtils.PrepareFilePath.
        /// </summary>
        public string CopyToSystem(string pathToFile, string newFilePath, out bool success)
        {
            var preparePath = ReaderUtils.PrepareFilePath(pathToFile);
            if (Application.isEditor)
            {
                preparePath = "file://" + pathToFile;
            }

            WWW www = new WWW(preparePath);
            www.threadPriority = ThreadPriority.BelowNormal;
            // Wait for download to complete
            while (!www.isDone) ;
            if (string.IsNullOrEmpty(www.error))
            {
                success = true;
                File.WriteAllBytes(newFilePath, www.bytes);
            }
            else
            {
                success = false;
                Debug.Log("Error while copying " + newFilePath + " from " + pathToFile + " Error: " + www.error);
            }
            www.Dispose();
            // The given path is returned on failure too, so read success before using the file.
            return newFilePath;
        }

        /// <summary>
        /// Returns at once; the callbacks run later from the coroutine, once the download has
        /// ended.
        /// </summary>
        public void LoadTexture(string pathToFile, Action<Texture2D, Parameter> OnAssetLoadComplete, Action<string> OnAssetLoadFailed, FilterMode filterMode, Parameter parameter = null)
        {
            StartCoroutine(Co_LoadTexture(pathToFile, OnAssetLoadComplete, OnAssetLoadFailed, filterMode, parameter));
        }

        private IEnumerator Co_LoadTexture(string pathToTexture, Action<Texture2D, Parameter> OnAssetLoadComplete, Action<string> OnAssetLoadFailed, FilterMode filterMode, Parameter parameter = null)
        {
            if (pathToTexture != null)
            {
                string url = ReaderUtils.PrepareFilePath(pathToTexture);

                WWW www = new WWW(url);
                www.threadPriority = ThreadPriority.BelowNormal;

                // Yielding the WWW suspends the coroutine until the download is done, without
                // blocking the frame.
                yield return www;

                if (string.IsNullOrEmpty(www.error))
                {
                    // The initial 4x4 size does not last, because LoadImageIntoTexture resizes the
                    // texture to the decoded image and fills it. Clamp wrap keeps edge pixels from
                    // repeating across borders.
                    Texture2D texture = new Texture2D(4, 4, TextureFormat.ARGB32, false);
                    texture.filterMode = filterMode;
                    texture.wrapMode = TextureWrapMode.Clamp;
                    www.LoadImageIntoTexture(texture);
                    if (texture == null)
                    {
                        OnAssetLoadFailed("Failed to load texture1 from: " + pathToTexture + " -> url: " + url + " == www.url: " + www.url + ": texture is null");
                    }
                    else
                    {
                        OnAssetLoadComplete(texture, parameter);
                    }
                }
                else
                {
                    // The failure callback receives the raw WWW error text, and the same error is
                    // also written to the log with both paths for tracing.
                    OnAssetLoadFailed(www.error);
                    Debug.Log("Failed to load texture2 from: " + pathToTexture + " -> url: " + url + " == www.url: " + www.url + ": " + www.error);
                }
                www.Dispose();
            }
        }

        public void LoadBitTexture(string pathToFile, Action<Texture2D, Parameter> OnAssetLoadComplete, Action<string> OnAssetLoadFailed, FilterMode filterMode, Parameter parameter = null)
        {
            StartCoroutine(Co_LoadBitTexture(pathToFile, OnAssetLoadComplete, OnAssetLoadFailed, filterMode, parameter));
        }

        /// <summary>
        /// Works like Co_LoadTexture, but turns a grayscale image into a white mask whose alpha
        /// comes from the red channel.
        /// </summary>
        private IEnumerator Co_LoadBitTexture(string pathToTexture, Action<Texture2D, Parameter> OnAssetLoadComplete, Action<string> OnAssetLoadFailed, FilterMode filterMode, Parameter parameter = null)
        {
            if (pathToTexture != null)
            {
                string url = ReaderUtils.PrepareFilePath(pathToTexture);

                WWW www = new WWW(url);
                www.threadPriority = ThreadPriority.BelowNormal;

                yield return www;

                if (string.IsNullOrEmpty(www.error))
                {
                    Texture2D texture = www.texture;
                    texture.filterMode = filterMode;
                    texture.wrapMode = TextureWrapMode.Clamp;

                    //Flip from GrayScale to a nice RGBA Texture
                    Color[] colorArray = texture.GetPixels();
                    // Example: a gray pixel (0.3, 0.3, 0.3, 1) becomes (1, 1, 1, 0.3), so dark
                    // areas turn transparent and light areas become opaque white.
                    for (int i = 0; i < colorArray.Length; i++)
                    {
                        colorArray[i].a = colorArray[i].r;
                        colorArray[i].r = 1;
                        colorArray[i].g = 1;
                        colorArray[i].b = 1;
                    }
                    texture.SetPixels(colorArray);
                    // Apply uploads the edited pixels to the GPU; without it the texture would
                    // still render the original gray image.
                    texture.Apply();


                    if (texture == null)
                    {
                        OnAssetLoadFailed("Failed to load texture1 from: " + pathToTexture + " -> url: " + url + " == www.url: " + www.url + ": texture is null");
                    }
                    else
                    {
                        OnAssetLoadComplete(texture, parameter);
                    }
                }
                else
                {
                    OnAssetLoadFailed(www.error);
                    Debug.Log("Failed to load texture2 from: " + pathToTexture + " -> url: " + url + " == www.url: " + www.url + ": " + www.error);
                }
                www.Dispose();
            }
        }

        /// <summary>
        /// Starts Co_LoadAudio and returns; one callback runs later, or neither runs if the path is
        /// null.
        /// </summary>
        public void LoadAudio(string pathToFile, bool compressed, bool stream, Action<AudioClip> OnAssetLoadComplete, Action<string> OnAssetLoadFailed)
        {
            StartCoroutine(Co_LoadAudio(pathToFile, compressed, stream, OnAssetLoadComplete, OnAssetLoadFailed));
        }

        private IEnumerator Co_LoadAudio(string pathToAudio, bool compressed, bool stream, Action<AudioClip> OnAssetLoadComplete, Action<string> OnAssetLoadFailed)
        {
            if (pathToAudio != null)
            {
                string url = ReaderUtils.PrepareFilePath(pathToAudio);

                WWW www = new WWW(url);
                www.threadPriority = ThreadPriority.BelowNormal;
                yield return www;
                if (string.IsNullOrEmpty(www.error))
                {
                    // A true compressed picks GetAudioClipCompressed, and otherwise GetAudioClip
                    // uses the given stream flag. Both request a 2D clip, because threeD is passed
                    // as false.
                    AudioClip audio = compressed ? www.GetAudioClipCompressed(false) : www.GetAudioClip(false, stream);
                    if (audio == null)
                    {
                        OnAssetLoadFailed("Failed to load audio1 from: " + pathToAudio + " -> url: " + url + " == www.url: " + www.url + ": audio is null");
                    }
                    else
                    {
                        OnAssetLoadComplete(audio);
                    }
                }
                else
                {
                    OnAssetLoadFailed(www.error);
                    Debug.Log("Failed to load audio2 from: " + pathToAudio + " -> url: " + url + " == www.url: " + www.url + ": " + www.error);
                }

                www.Dispose();
                yield return null;
            }
        }

        public void LoadBytes(string pathToFile, Action<byte[]> OnAssetLoadComplete, Action<string> OnAssetLoadFailed)
        {
            StartCoroutine(Co_LoadBytes(pathToFile, OnAssetLoadComplete, OnAssetLoadFailed));
        }

        /// <summary>
        /// Hands over the downloaded bytes unchanged; a null byte array counts as a failure.
        /// </summary>
        private IEnumerator Co_LoadBytes(string pathToFile, Action<byte[]> OnAssetLoadComplete, Action<string> OnAssetLoadFailed)
        {
            if (pathToFile != null)
            {
                string url = ReaderUtils.PrepareFilePath(pathToFile);

                WWW www = new WWW(url);
                www.threadPriority = ThreadPriority.BelowNormal;
                yield return www;
                if (string.IsNullOrEmpty(www.error))
                {
                    byte[] audio = www.bytes;
                    if (audio == null)
                    {
                        OnAssetLoadFailed("Failed to load audio1 from: " + pathToFile + " -> url: " + url + " == www.url: " + www.url + ": audio is null");
                    }
                    else
                    {
                        OnAssetLoadComplete(audio);
                    }
                }
                else
                {
                    OnAssetLoadFailed(www.error);
                    Debug.Log("Failed to load audio2 from: " + pathToFile + " -> url: " + url + " == www.url: " + www.url + ": " + www.error);
                }

                www.Dispose();
                yield return null;
            }
        }

        public void LoadText(string pathToFile, Action<string> OnAssetLoadComplete, Action<string> OnAssetLoadFailed)
        {
            StartCoroutine(Co_LoadText(pathToFile, OnAssetLoadComplete, OnAssetLoadFailed));
        }

        private IEnumerator Co_LoadText(string pathToText, Action<string> OnAssetLoadComplete, Action<string> OnAssetLoadFailed)
        {
            if (pathToText != null)
            {
                string url = ReaderUtils.PrepareFilePath(pathToText);

                WWW www = new WWW(url);
                www.threadPriority = ThreadPriority.BelowNormal;
                yield return www;
                if (string.IsNullOrEmpty(www.error))
                {
                    string text = www.text;
                    // Empty text counts as a failure just like null text, so an empty file never
                    // reaches the completion callback.
                    if (string.IsNullOrEmpty(text))
                    {
                        OnAssetLoadFailed("Failed to load text1 from: " + pathToText + " -> url: " + url + " == www.url: " + www.url + ": text is null");
                    }
                    else
                    {
                        OnAssetLoadComplete(text);
                    }
                }
                else
                {
                    OnAssetLoadFailed(www.error);
                    Debug.Log("Failed to load text2 from: " + pathToText + " -> url: " + url + " == www.url: " + www.url + ": " + www.error);
                }

                www.Dispose();
                yield return null;
            }
        }

        /// <summary>
        /// Synchronous form of LoadAudio: the download is polled on the calling thread, and
        /// whichever callback applies runs before this method returns.
        /// </summary>
        public void LoadAudioImmediatly(string pathToFile, bool compressed, bool stream, Action<AudioClip> OnAssetLoadComplete, Action<string> OnAssetLoadFailed)
        {
            if (pathToFile != null)
            {
                string url = ReaderUtils.PrepareFilePath(pathToFile);

                WWW www = new WWW(url);
                www.threadPriority = ThreadPriority.BelowNormal;
                // The frame cannot advance while this loop runs, so every log line from one call
                // shows the same frame number.
                while (!www.isDone)
                {
                    Debug.Log(Time.frameCount + "Loading");
                }
                if (string.IsNullOrEmpty(www.error))
                {
                    AudioClip audio = compressed ? www.GetAudioClipCompressed(false) : www.GetAudioClip(false, stream);
                    if (audio == null)
                    {
                        OnAssetLoadFailed("Failed to load audio1 from: " + pathToFile + " -> url: " + url + " == www.url: " + www.url + ": audio is null");
                    }
                    else
                    {
                        OnAssetLoadComplete(audio);
                    }
                }
                else
                {
                    OnAssetLoadFailed(www.error);
                    Debug.Log("Failed to load audio2 from: " + pathToFile + " -> url: " + url + " == www.url: " + www.url + ": " + www.error);
                }

                www.Dispose();
            }
        }
    }
}
