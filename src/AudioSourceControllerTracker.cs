/*
 * Counts load completions from a set of AudioLoadModules and tells the scene once all of them have
 * reported and sound creation is marked finished. Adding a module also puts this tracker in the
 * module's trackers list, so the module's load notifications reach AudioLoadDidFinish. LoadAudio
 * and UnloadSounds reset the count.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Assertions;
namespace WelreNia
{
	public class AudioSourceControllerTracker : TBBase {
		int sourcesLoaded = 0;
		[SerializeField]List<AudioLoadModule> loadModules = new List<AudioLoadModule>();
		[SerializeField]bool creationProcessFinished;
		public TBScene scene;

		public void AddLoadModule(AudioLoadModule loadModule){
			if (!loadModule.trackers.Contains(this)){
				loadModule.trackers.Add(this);
			}
			loadModules.Add(loadModule);
		}

		public void RemoveLoadModules(AudioLoadModule[] modules){
			loadModules.RemoveRange(modules);
		}

		public void UnloadSounds(){
			sourcesLoaded = 0;
			foreach (AudioLoadModule loadModule in loadModules){
				AudioSourceController controller = loadModule.GetComponent<AudioSourceController>();
				// Stop(true) also unloads, so the controller's own stop handling runs as well.
				if (controller){ //called stop to ensure current behavior for stop, also when we unload
					controller.Stop(true);
				} else {
					loadModule.UnloadClip();
				}
			}		
		}

		public void LoadAudio(){
			sourcesLoaded = 0;
			// With no modules, no callback will ever arrive, so the scene is told at once.
			if (loadModules.Count == 0){
				scene.AllSoundsLoadDidFinish();
			} else {
				foreach (AudioLoadModule loadModule in loadModules) {
					loadModule.LoadClip(false);
				}
			}
		}

		/// <summary>
		/// Completions can arrive before creation ends; this catches the case where all modules
		/// have already reported.
		/// </summary>
		public void AllAudiosCreated(){
			creationProcessFinished = true;
			if (sourcesLoaded >= loadModules.Count){
				scene.AllSoundsLoadDidFinish();
			}
		}

		public void AudioLoadDidFinish(){
			// Each finished, failed or pathless load adds one, so three modules need three
			// reports.
			sourcesLoaded += 1;
			if (creationProcessFinished && sourcesLoaded >= loadModules.Count){
				scene.AllSoundsLoadDidFinish();
			}
		}
	}
}
