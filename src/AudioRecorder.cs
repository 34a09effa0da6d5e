/*
 * Records from the default microphone and trims the result to the samples actually captured. It
 * then plays the recording through the sibling AudioSource and saves it as a WAV named from the
 * language, the book ID and the current scene. The saved path is passed to the scene and to the
 * sibling AudioLoadModule, and SceneLoaded later reloads a scene's recording through that module.
 * Android record permission is checked and requested through AGPermissions. Update turns the
 * recorder model off once the microphone stops, for instance when maxRecordtime runs out.
 */
using System;
using UnityEngine;
using System.IO;
using DeadMosquito.AndroidGoodies;
namespace WelreNia
{
	public class AudioRecorder : TBBase {
		// Variables
		private int minFrequency;


		bool hasPermission;

		public TBSceneCoordinator sceneCoordinator;
		public AudioSource audioSource;
		/// <summary>
		/// This is in seconds: the microphone clip is allocated for this length, and the
		/// non-looping recording ends when the clip is full.
		/// </summary>
		public int maxRecordtime = 60;
		/// <summary>
		/// Sample rate in Hz, used both for recording and for the trimmed clip.
		/// </summary>
		int maxFrequency = 8000;

		public BookModel bookModel;
		public AudioRecorderModel recorderModel;
		public LanguageModel languageModel;

		AudioLoadModule loadModule;
		AudioClip tempClip;

		protected override void Init ()
		{
			base.Init();
			audioSource = GetComponent<AudioSource>();
			loadModule = GetComponent<AudioLoadModule>();
		}

		public void RequestRecordPermission(){
			if (!HasRecordPermission()) {
				AGPermissions.RequestPermissions (new string[1] { "android.permission.RECORD_AUDIO" }, Finished);
			}
		}

		public void NativeAudioRecorderHasRecordPermission(string response){
			Debug.Log("NativeAudioRecorderHasRecordPermission: " + response);
			// bool.Parse accepts only true/false text in any letter case and throws on anything
			// else.
			hasPermission = bool.Parse(response);
		}

		public bool HasRecordPermission(){
			return AGPermissions.IsPermissionGranted ("android.permission.RECORD_AUDIO");
		}

		void Finished(AGPermissions.PermissionRequestResult[] result){
			
		}


		//Check this before you call StartRecording
		public bool ReadyForRecording(){
			EnsureInitialized();
			return audioSource && Microphone.devices.Length>0;
		}

		/// <summary>
		/// Starts the microphone
		/// </summary>
		public void StartRecording(){
			EnsureInitialized();
			if (audioSource && Microphone.devices.Length>0)
			{
				if(minFrequency == 0 && maxFrequency == 0) 
				{ 
					maxFrequency = 8000; 
				}
				// A null device name selects the default microphone.
				tempClip = Microphone.Start(null, false, maxRecordtime, maxFrequency);
			}
		}

		/// <summary>
		/// Stops the recording and saves the wav file.
		/// </summary>
		public void StopRecording()
		{
			if (Microphone.IsRecording(null))
			{
				// The position is read before Microphone.End, while the device still reports it.
				// It gives the number of captured samples; for example, 3 s at 8000 Hz gives
				// 24000.
				int lastSample = Microphone.GetPosition(null);
				Microphone.End(null);
				if (tempClip)
				{
					// Trim Clip
					AudioClip trimmedClip = null;
					float[] soundData = new float[lastSample];
					tempClip.GetData(soundData, 0);

					// The new clip holds exactly lastSample samples, which drops the unfilled tail
					// of the maxRecordtime buffer.
					trimmedClip = AudioClip.Create("Recording", lastSample, 1, maxFrequency, false);
					trimmedClip.SetData(soundData, 0);

					audioSource.clip = trimmedClip;

					SaveFile(trimmedClip);
				}
			} else {
				SaveFile(tempClip);
			}
		}

		/// <summary>
		/// Unloads the current clip, points the load module at the scene's recording and forces a
		/// reload even if a clip is present.
		/// </summary>
		public void SceneLoaded(string audioPath){
			EnsureInitialized();
			if (audioSource && loadModule){
				loadModule.UnloadClip();
				loadModule.pathToFile = audioPath;
				loadModule.LoadClip(true);
			}
		}

		/// <summary>
		/// Picks input samples by rounding down the scaled index. For example, going from 44100 Hz
		/// to 8000 Hz gives a factor of 5.5125, so output i reads input floor(i*5.5125). The result
		/// is written back into the same clip from offset 0.
		/// </summary>
		AudioClip DownSampleClip(AudioClip audioClip, int newFrequency){
			float[] soundData = new float[audioClip.samples * audioClip.channels];
			audioClip.GetData(soundData, 0);

			float sampleFactor = (float)audioClip.frequency / (float)newFrequency;

			float clipLength = audioClip.length;
			int downSampledSamples = Mathf.FloorToInt(clipLength*newFrequency);
			int downSampleLength = downSampledSamples*audioClip.channels;
			float[] downSampledSoundData = new float[downSampleLength];

			for (int i = 0; i<downSampleLength; i++){
				downSampledSoundData[i] = soundData[Mathf.FloorToInt(i*sampleFactor)];
			}
			audioClip.SetData(downSampledSoundData, 0);
			return audioClip;
		}

		// Save the file to path
		void SaveFile(AudioClip clip){
			EnsureInitialized();
			string filename = String.Empty;
			if (sceneCoordinator.currentTBScene){
				// The name is the language plus the book ID, a directory separator and the scene
				// name. On success, the filename filled in by SavWav.Save is stored on the scene
				// and in the load module.
				if (SavWav.Save(languageModel.CurrentLanguage()+bookModel.uniqueBookID+Path.AltDirectorySeparatorChar+sceneCoordinator.currentTBScene.sceneName, clip, out filename)){
					sceneCoordinator.currentTBScene.SetRecordedAudio(filename);
					if (audioSource && loadModule){
						loadModule.pathToFile = filename;
					}
				}
			}
		}

		private void Update()
		{
			if (recorderModel.IsRecording() && !Microphone.IsRecording(null))    
			{
				recorderModel.SetRecorderActive(false);
			}
		}
	}
}
