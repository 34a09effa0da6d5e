/*
 * Loads an AudioClip into the sibling AudioSource and tells connected speech animations, the
 * recorder model and trackers when loading ends. The clip comes from Resources synchronously or
 * from the AssetLoader singleton asynchronously, with LoadClipFinished and LoadClipError as
 * callbacks. OnEnable and OnDisable call LoadClip and UnloadClip when their flags allow. isLoading
 * is set before an asynchronous request and cleared in both callbacks, so that a repeated LoadClip
 * returns early while a load is running. An empty pathToFile skips loading, but listeners are
 * still notified.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

namespace WelreNia
{
	public class AudioLoadModule : TBBase {
		/// <summary>
		/// An empty path means there is nothing to load: LoadClip then only notifies listeners, and
		/// UnloadClip keeps the clip unless it is forced.
		/// </summary>
		public string pathToFile = string.Empty;
		public string fileName = string.Empty;

		public bool loadImmediatly;

		public bool loadFromResources;

		public bool loadOnEnable = true;
		public bool unloadOnDisable = true;

		public AudioRecorderModel recorderModel;

		AudioSource audioSource;

        bool isLoading = false;
		public bool failedLoading = false;
		public List<TBSpeechAnimation> connectedSpeechAnimations = new List<TBSpeechAnimation>();
		public List<AudioSourceControllerTracker> trackers = new List<AudioSourceControllerTracker>();

		private string loadingFailedMessageSimulator = string.Empty;

		/// <summary>
		/// The runtime loader created by LoadBytesFinished is kept so it can be destroyed before a
		/// new byte load or on unload.
		/// </summary>
		RuntimeAudioClipLoader.AudioLoader lastAudioLoader;

		protected override void Init ()
		{
			base.Init();
			audioSource = GetComponent<AudioSource>();
		}

		public bool IsLoading(){
			return isLoading;
		}

		private void OnEnable()
		{
			if (loadOnEnable)
			{
				LoadClip();
			}
		}

		private void OnDisable()
		{
			if (unloadOnDisable)
			{
				UnloadClip();
			}
		}

        /// <summary>
        /// Any byte-stream loader is destroyed first. The clip is then cleared only if there is a
        /// path or forceUnload is set, so a clip assigned with an empty path stays in place,
        /// because it could not be loaded again.
        /// </summary>
        public void UnloadClip(bool forceUnload = false)
        {
			EnsureInitialized();

			if (lastAudioLoader != null)
			{
				lastAudioLoader.Destroy();
			}
			lastAudioLoader = null;

			if (audioSource){
				if (pathToFile != string.Empty || forceUnload) { //if you want to unload a sound you have to specify the path.
					audioSource.clip = null;
				}
			} //otherwise you won't be able to reload it.
        }

		public void DeleteClip(){
			UnloadClip();
			System.IO.File.Delete(pathToFile);
		}

		/// <summary>
		/// If the object was deactivated during the load, the clip is not assigned and listeners
		/// are not told. isLoading is still cleared, so a later LoadClip can try again.
		/// </summary>
		void LoadClipFinished(AudioClip clip)
		{
			EnsureInitialized();

			if (gameObject.activeInHierarchy)
			{
				clip.name = fileName;
				if (!audioSource) {
					Debug.LogWarning("AudioSource missing for LoadModule " + gameObject.name);
					return;
				}
				audioSource.clip = clip;

				// An atlas whose EndTime is 0 gets the whole clip as its segment; for example, a
				// 3.5 s clip sets EndTime to 3.5.
				AudioAtlasModule atlas = GetComponent<AudioAtlasModule>();
				if (atlas && atlas.EndTime == 0) {
					atlas.EndTime = clip.length;
				}

				NotifyLoadFinished();
			}
			isLoading = false;
		}

		/// <summary>
		/// A failure still notifies every listener, so trackers that count completions reach their
		/// total.
		/// </summary>
		void LoadClipError(string error)
		{
			failedLoading = true;
			NotifyLoadFinished();
			isLoading = false;
		}

		/// <summary>
		/// Tells the speech animations, the recorder and the trackers that this sound's load is over.
		/// </summary>
		void NotifyLoadFinished()
		{
			for (int i = 0; i < connectedSpeechAnimations.Count; i++)
			{
				connectedSpeechAnimations[i].SoundLoaded();
			}

			if (recorderModel) {
				recorderModel.SoundLoaded();
			}

			for (int i = 0; i < trackers.Count; i++){
				trackers[i].AudioLoadDidFinish();
			}
		}

		void LoadBytesFinished(byte[] bytes){
			EnsureInitialized();
			if (gameObject.activeInHierarchy)
			{
				if (!audioSource) {
					Debug.LogWarning("AudioSource missing for LoadModule " + gameObject.name);
					return;
				}

				// The previous runtime loader is destroyed first, so each module keeps at most one
				// alive.
				if (lastAudioLoader != null)
				{
					lastAudioLoader.Destroy();
				}
				lastAudioLoader = null;
				audioSource.clip = null;

				RuntimeAudioClipLoader.AudioLoaderConfig config = new RuntimeAudioClipLoader.AudioLoaderConfig();
				config.DataStream = new System.IO.MemoryStream(bytes);
				config.PreferredDecoder = RuntimeAudioClipLoader.NativeOrManagerPreference.PreferNative;
				config.UnityAudioClipName = fileName;
				config.LoadMethod = RuntimeAudioClipLoader.LoadMethod.AllPartsInBackgroundThread;
				config.Is3D = false;
				config.AudioFormat = RuntimeAudioClipLoader.SelectDecoder.MP3;
				lastAudioLoader = new RuntimeAudioClipLoader.AudioLoader(config);
				lastAudioLoader.OnLoadingFailed += LoadingAudioFailed;
				audioSource.clip = lastAudioLoader.AudioClip;
				lastAudioLoader.StartLoading();
			}
		}

		/// <summary>
		/// Only trackers are informed here; speech animations and the recorder model are not told.
		/// </summary>
		void LoadingAudioFailed(Exception exception)
		{
			loadingFailedMessageSimulator = exception.Message;
			for (int i = 0; i < trackers.Count; i++)
			{
				trackers[i].AudioLoadDidFinish();
			}
		}

        /// <summary>
        /// Without reload, the call returns when a clip is present or a load is running. With
        /// reload = true that check is skipped, which SceneLoaded in AudioRecorder relies on after
        /// unloading.
        /// </summary>
        public void LoadClip(bool reload = false)
        {
			EnsureInitialized();

			if (!audioSource) {
				Debug.LogWarning("AudioSource missing for LoadModule " + gameObject.name);
				return;
			}

            if (!reload)
            {
                if (audioSource.clip || isLoading)
                {
                    return; //Clip is already fine, or is loading
                }
            } //otherwise you wont be able to reload it.

            if (pathToFile != string.Empty)
            {

				if (loadFromResources){
					
					// A resource load is synchronous; listeners are told right after it finishes.
					audioSource.clip = Resources.Load(pathToFile) as AudioClip;
					NotifyLoadFinished();
				} else {
					// This is set before the request so that a second LoadClip during the wait
					// returns early; both callbacks reset it.
					isLoading = true;

					if (loadImmediatly){
						Singleton<AssetLoader>.Instance.LoadAudioImmediatly(pathToFile, false, true, LoadClipFinished, LoadClipError);
					} else { 
						Singleton<AssetLoader>.Instance.LoadAudio(pathToFile, false, true, LoadClipFinished, LoadClipError);
					}
				}


            } else {
				// With no path there is nothing to wait for, so listeners are told at once and
				// tracker counts still advance.
				for (int i = 0; i < connectedSpeechAnimations.Count; i++)
				{
					connectedSpeechAnimations[i].SoundLoaded();
				}
				if (recorderModel) {
					recorderModel.SoundLoaded();
				}

				for (int i = 0; i < trackers.Count; i++){
					trackers[i].AudioLoadDidFinish();
				}
			}
        }

		void Update(){
		}
	}
}
