/*
 * Central play control for one AudioSource, wiring in optional sibling modules for loading, slot
 * volume and mute, looping for a set time, an own time slot, an atlas segment and a start delay.
 * Play either starts a Delay, which later calls DelayFinished, or goes straight to StartPlay.
 * StartPlay loads the clip, applies slot values, sets the start position and then starts each
 * module that is present. Stop resets these modules in turn and can unload the clip. When a
 * listener is set, Update reports the end of playback through OnFinishedPlaying;
 * AudioPlayForTimeModule calls AudioFinished itself.
 */
using System;
using UnityEngine;

namespace WelreNia
{
	public class AudioSourceController : TBBase
	{
		/// <summary>
		/// This is invoked through AudioFinished, which also clears startedPlaying so that Update
		/// does not report the same finish again.
		/// </summary>
		public Action OnFinishedPlaying;

		public bool unloadOnStop = false;

		public bool stopOnMute = false;

		public Delay delay;

		AudioSource audioSource;
		AudioLoadModule loadModule;
		AudioSlotObserverModule slotModule;
		AudioPlayForTimeModule playForTimeModule;
		public AudioTimeSlot audioTimeSlot;
		AudioAtlasModule atlasModule;

		bool startedPlaying = false;

		bool ignoreIsPlayingAfterDelay = false;
		bool isPaused = false;

		public bool IsPaused(){
			return isPaused;
		}

		/// <summary>
		/// A play-for-time module counts as looping even though Init turns off the source's own
		/// loop; IsRawLoop returns the source flag.
		/// </summary>
		public bool IsLooped ()
		{
			EnsureInitialized();
			if (playForTimeModule) { return true; }
			return audioSource.loop;
		}

		public bool IsRawLoop()
		{
			EnsureInitialized();
			return audioSource.loop;
		}

		/// <summary>
		/// With an atlas whose EndTime is set, the segment duration is used; without a clip the
		/// result is 0.
		/// </summary>
		public float GetClipLength(){
			EnsureInitialized();
			if (audioSource.clip)
			{
				if (atlasModule && atlasModule.EndTime != 0){
					return atlasModule.GetDuration();
				}
				return audioSource.clip.length;
			}
			return 0;
		}

		/// <summary>
		/// This is also true between passes of AudioPlayForTimeModule, when the source itself has
		/// stopped.
		/// </summary>
		public bool IsPlaying(){
			EnsureInitialized();
			if (audioSource.isPlaying) {
				return true;
			}
			if (playForTimeModule && playForTimeModule.IsPlaying()){
				return true;
			}
			return false;
		}

		public bool IsLoaded(){
			bool isLoaded = true;
			EnsureInitialized();
			return audioSource.clip == isLoaded;
		}


		/// <summary>
		/// Returns the volume relative to the slot maximum: a source volume of 0.3 with a slot at
		/// 0.6 gives 0.5, and a slot at 0 gives 0.
		/// </summary>
		public float GetVolume(){
			EnsureInitialized();
			if (slotModule){
				float max = slotModule.GetMaxVolume();
				if (max != 0){
					return (audioSource.volume / max);
				} else {
					return 0;
				}
			} else {
				return audioSource.volume;
			}
		}

		public float GetRawVolume()
		{
			EnsureInitialized();
			return audioSource.volume;
		}

		public bool HasClip(bool includeLoading = false)
		{
			EnsureInitialized();
			if (audioSource.clip != null) {
				return true;
			}
			if (includeLoading && loadModule && loadModule.IsLoading()){
				return true;
			}
			return false;
		}

		public bool CanLoadClip(){
			EnsureInitialized();
			if (loadModule && !String.IsNullOrEmpty(loadModule.pathToFile)) {
				return true;
			} else {
                return false;
			}
		}


		protected override void Init()
		{
			base.Init();
			if (audioSource == null)
			{
				audioSource = gameObject.GetOrAddComponent<AudioSource>();
			}
			audioSource.spatialBlend = 0; //2D sound

			//Start Play yourself
			bool startPlaying = audioSource.playOnAwake;
			//if APComponent starts muted, the AudioSource might be playing endless loop while the APComponent does not know that, and will never stop it.
			if (audioSource.isPlaying) { // This is done to ensure, the right status, when the component start muted.
				audioSource.Stop();
			} else {
				audioSource.playOnAwake = false;
			}
			loadModule = GetComponent<AudioLoadModule>();
			slotModule = GetComponent<AudioSlotObserverModule>();
			playForTimeModule = GetComponent<AudioPlayForTimeModule>();
			atlasModule = GetComponent<AudioAtlasModule>();
			audioTimeSlot = GetComponent<AudioTimeSlot>();

			if (playForTimeModule)
			{
				// The play-for-time module restarts the clip itself, so the source must not loop
				// on its own.
				audioSource.loop = false;
			}

			// Playing is held back until every module has been looked up, so StartPlay sees all of
			// them.
			if (startPlaying) {
				Play ();
			}
		}

		public void Play(bool ignoreIsPlaying = false){
			EnsureInitialized();
			if (delay != null && delay.HasDelay())
			{
				// The flag is stored because StartPlay only runs later, from DelayFinished.
				ignoreIsPlayingAfterDelay = ignoreIsPlaying;
				delay.StartDelayFromBeginning();
			} else {
				StartPlay(ignoreIsPlaying);
			}
		}

		public void DelayFinished(float deltaTime){
			EnsureInitialized();
			StartPlay(ignoreIsPlayingAfterDelay);
			// After starting, the playback position is moved forward by the given time.
			audioSource.time += deltaTime;
		}

		void StartPlay(bool ignoreIsPlaying = false){
			EnsureInitialized();

			if (gameObject.activeInHierarchy)
			{
				if (loadModule)
				{
					loadModule.LoadClip();
				}

				if (slotModule)
				{
					slotModule.SetToSlotValues();
				}

				// A playing source is restarted only with ignoreIsPlaying, but the modules below
				// are told to Play in either case.
				if (!IsPlaying() || ignoreIsPlaying)
				{
					if (atlasModule) {
						if (ignoreIsPlaying){
							audioSource.time = atlasModule.StartTime;
						} else {
							float duration = atlasModule.GetDuration();
							// When not forced, the position goes back to the atlas start if it is
							// still inside the segment or the source is stopped. For example, with
							// start 2, duration 1 and time 2.4, the position is reset to 2.
							if (audioSource.time - atlasModule.StartTime < duration || !audioSource.isPlaying)
							{
								audioSource.time = atlasModule.StartTime;
							}
							else if (duration != 0)
							{
								Debug.LogWarning("This should never happen. Because the AudioAtlasModule should reset the audiosource.time to a value lower than duration, before starting play again " + audioSource.time + " " + audioSource.isPlaying + " " + duration + " " + gameObject.name);
								return;
							}
						}
					}  else {
						audioSource.time = 0;
					}
					isPaused = false;
					audioSource.Play();
					startedPlaying = true;
				}

				if (playForTimeModule)
				{
					playForTimeModule.Play();
				}

				if (audioTimeSlot){
					audioTimeSlot.source = audioSource;
					audioTimeSlot.Play();
				}

				if (atlasModule) {
					atlasModule.Play();
				}
			}
		}

		/// <summary>
		/// The time is set after StartPlay, which replaces the start position chosen there;
		/// AudioPlayForTimeModule uses this to carry overshoot into the next pass.
		/// </summary>
		public void Play(float startPlayTime, bool ignoreIsPlaying = false){
			EnsureInitialized();
			StartPlay(ignoreIsPlaying);
			audioSource.time = startPlayTime;
		}

		public TimeSlot GetTimeSlot(string timeSlotName){
			EnsureInitialized();
			TimeSlot ret = null;
			// An AudioTimeSlot on this object takes precedence over the named global time slot.
			if (audioTimeSlot) {
				ret = audioTimeSlot;
			}
			else { 
				ret = Singleton<TimeSettings>.Instance.GetTimeSlot(timeSlotName);
			}
			return ret;
		}

		public void Stop(bool forceUnload = false){
			EnsureInitialized();

			if (delay) {
				delay.StopDelay ();
			}

			if (playForTimeModule) {
				playForTimeModule.Stop ();
			}

			if (audioTimeSlot) {
				audioTimeSlot.Stop ();
			}

			if (atlasModule) {
				atlasModule.Stop();
			}

			audioSource.time = 0;
			audioSource.Stop ();
			isPaused = false;
			// Clearing startedPlaying keeps Update from reporting a finish after a manual stop.
			startedPlaying = false;
			if (loadModule) {
				// The clip is unloaded only when configured or forced;
				// AudioSourceControllerTracker forces it with Stop(true).
				if (unloadOnStop ||forceUnload) {
					loadModule.UnloadClip ();
				}
			}
		}

		public void ToggleStop(){
			if (IsPlaying()) {
				Stop ();
			} else {
				Play ();
			}
		}

		public void Pause(){
			EnsureInitialized();
			// While a delay is still waiting, the pause goes to the delay through SetProgress
			// instead of to the source.
			if (delay != null && delay.IsWaiting())
			{
				delay.SetProgress(delay.GetCurrentTime(), false);
			} else if (IsPlaying()) {
				isPaused = true;
				audioSource.Pause ();
				if (audioTimeSlot) {
					audioTimeSlot.source = audioSource;
					audioTimeSlot.Pause ();
				}
			}
		}

		public void Unpause(){
			EnsureInitialized();
			if (delay != null && delay.IsWaiting())
			{
				delay.SetProgress(delay.GetCurrentTime(), true);
			}else if (isPaused) {
				isPaused = false;
				audioSource.UnPause ();
				if (audioTimeSlot) {
					audioTimeSlot.source = audioSource;
					audioTimeSlot.UnPause ();
				}
			}
		}

		/// <summary>
		/// Resumes when paused, pauses when playing, and otherwise starts playback.
		/// </summary>
		public void TogglePause(){
			if (isPaused) {
				Unpause ();
			} else if (IsPlaying()) {
				Pause ();
			} else {
				Play ();
			}
		}

		// Should be called if slot values changed.
		public void UpdateVolume()
		{
			EnsureInitialized();
			if (slotModule)
			{
				// For example, a factor of 0.5 with a slot maximum of 0.8 sets the source volume
				// to 0.4.
				audioSource.volume = currentAudioFactor * slotModule.GetMaxVolume();
			}
		}
			

		// AudioFactor is serialized for debugging purposes only
		[SerializeField]float currentAudioFactor = 1f;  //volume factor if that sound is playing and there are sudden changes to the volume
		/// <summary>
		/// With a slot, newVolume is scaled by the slot maximum; for example, 0.5 with a slot at
		/// 0.8 sets the source to 0.4 and the factor to 0.5.
		/// </summary>
		public void SetVolume(float newVolume)
		{
			EnsureInitialized();
			float newVol = newVolume;
			if (slotModule){
				float maxVol = slotModule.GetMaxVolume();
				newVol = newVolume*maxVol;
				if (maxVol != 0){
					currentAudioFactor = newVol/maxVol;
				} else {
					currentAudioFactor = 0;
				}
			} else { 
				currentAudioFactor = 0;
			}
			audioSource.volume = newVol;
		}

		public void SetMute(bool mute)
		{
			EnsureInitialized();
			audioSource.mute = mute;
			// With stopOnMute set, muting also stops and resets playback.
			if (stopOnMute && mute) {
				Stop ();
			}
		}

		public void AudioFinished(){
			startedPlaying = false;
			if (OnFinishedPlaying != null) {
				OnFinishedPlaying ();
			}
		}

		void Update(){
			if (OnFinishedPlaying != null) {
				// A sound counts as finished when it was started, is not paused and is no longer
				// playing. This is only checked when someone listens.
				if (startedPlaying && !isPaused && !IsPlaying ()) {
					AudioFinished ();
				}
			}

		}

	}
}
