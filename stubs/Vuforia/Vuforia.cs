// Stand-in for the Vuforia AR engine (not shipped). Its licence check always refuses: there is no
// licence server, so whatever key VuforiaConfiguration holds, InitVuforia ends (one frame later, as
// the real engine initialises asynchronously) with INIT_LICENSE_ERROR_MISSING_KEY for an empty key and
// INIT_LICENSE_ERROR_INVALID_KEY for any other, sent to every RegisterVuforiaInitErrorCallback
// callback. Initialised and started callbacks are therefore never called, no tracker exists
// (GetTracker returns null) and the camera device does not start.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Vuforia
{
	public static class VuforiaUnity
	{
		public enum StorageType
		{
			STORAGE_ABSOLUTE = 2
		}

		public enum InitError
		{
			INIT_LICENSE_ERROR_MISSING_KEY = -4,
			INIT_LICENSE_ERROR_INVALID_KEY = -5
		}
	}

	public class VuforiaConfiguration
	{
		public class GenericVuforiaConfiguration
		{
			public string LicenseKey = string.Empty;
			// The reader writes the book's key before starting, so initialisation waits for
			// VuforiaRuntime.InitVuforia (as the app's configuration asset had it).
			public bool DelayedInitialization = true;
		}

		static readonly VuforiaConfiguration instance = new VuforiaConfiguration();
		public static VuforiaConfiguration Instance { get { return instance; } }

		readonly GenericVuforiaConfiguration vuforia = new GenericVuforiaConfiguration();
		public GenericVuforiaConfiguration Vuforia { get { return vuforia; } }
	}

	public class VuforiaRuntime
	{
		static readonly VuforiaRuntime instance = new VuforiaRuntime();
		public static VuforiaRuntime Instance { get { return instance; } }

		Action<VuforiaUnity.InitError> onInitError;
		bool initPending;

		// True only after a successful initialisation, which the licence check never allows.
		public bool HasInitialized { get { return false; } }

		public void RegisterVuforiaInitErrorCallback(Action<VuforiaUnity.InitError> callback)
		{
			onInitError += callback;
		}

		public void UnregisterVuforiaInitErrorCallback(Action<VuforiaUnity.InitError> callback)
		{
			onInitError -= callback;
		}

		public void InitVuforia()
		{
			if (initPending)
			{
				return;
			}
			initPending = true;
			GameObject runner = new GameObject("VuforiaInitialization");
			UnityEngine.Object.DontDestroyOnLoad(runner);
			runner.AddComponent<VuforiaInitRunner>();
		}

		internal void CheckLicence()
		{
			initPending = false;
			string key = VuforiaConfiguration.Instance.Vuforia.LicenseKey;
			VuforiaUnity.InitError error = string.IsNullOrWhiteSpace(key)
				? VuforiaUnity.InitError.INIT_LICENSE_ERROR_MISSING_KEY
				: VuforiaUnity.InitError.INIT_LICENSE_ERROR_INVALID_KEY;
			if (onInitError != null)
			{
				onInitError(error);
			}
		}
	}

	// Runs the licence check on the frame after InitVuforia, then removes itself.
	internal class VuforiaInitRunner : MonoBehaviour
	{
		void Update()
		{
			Destroy(gameObject);
			VuforiaRuntime.Instance.CheckLicence();
		}
	}

	public class VuforiaARController
	{
		static readonly VuforiaARController instance = new VuforiaARController();
		public static VuforiaARController Instance { get { return instance; } }

		Action onInitialized, onStarted, onBackgroundTextureChanged;

		public void RegisterVuforiaInitializedCallback(Action callback) { onInitialized += callback; }
		public void UnregisterVuforiaInitializedCallback(Action callback) { onInitialized -= callback; }
		public void RegisterVuforiaStartedCallback(Action callback) { onStarted += callback; }
		public void UnregisterVuforiaStartedCallback(Action callback) { onStarted -= callback; }
		public void RegisterBackgroundTextureChangedCallback(Action callback) { onBackgroundTextureChanged += callback; }
		public void UnregisterBackgroundTextureChangedCallback(Action callback) { onBackgroundTextureChanged -= callback; }
	}

	// The AR camera's Vuforia component; the reader only finds it and switches it on.
	public class VuforiaBehaviour : MonoBehaviour
	{
	}

	public class CameraDevice
	{
		public enum FocusMode
		{
			FOCUS_MODE_TRIGGERAUTO,
			FOCUS_MODE_CONTINUOUSAUTO
		}

		static readonly CameraDevice instance = new CameraDevice();
		public static CameraDevice Instance { get { return instance; } }

		// Without an initialised engine the camera can neither start, stop nor focus.
		public bool Start() { return VuforiaRuntime.Instance.HasInitialized; }
		public bool Stop() { return VuforiaRuntime.Instance.HasInitialized; }
		public bool SetFocusMode(FocusMode mode) { return VuforiaRuntime.Instance.HasInitialized; }
	}

	public interface Trackable
	{
		string Name { get; }
	}

	public interface ITrackableEventHandler
	{
	}

	public class TrackableBehaviour : MonoBehaviour
	{
		public enum Status
		{
			DETECTED,
			TRACKED,
			EXTENDED_TRACKED
		}

		readonly List<ITrackableEventHandler> handlers = new List<ITrackableEventHandler>();

		public Trackable Trackable { get; set; }
		public string TrackableName { get { return Trackable != null ? Trackable.Name : string.Empty; } }

		public void RegisterTrackableEventHandler(ITrackableEventHandler handler)
		{
			handlers.Add(handler);
		}
	}

	public class ImageTargetBehaviour : TrackableBehaviour
	{
	}

	public class DataSet
	{
		public static bool Exists(string path, VuforiaUnity.StorageType storageType)
		{
			return File.Exists(path);
		}

		public bool Load(string path, VuforiaUnity.StorageType storageType)
		{
			return Exists(path, storageType);
		}

		// A data set holds no trackables: nothing is ever recognised without the engine.
		public bool Contains(Trackable trackable)
		{
			return false;
		}
	}

	// Reached only through a tracker, and TrackerManager has none; the members hold no state.
	public class ObjectTracker
	{
		public bool Start() { return false; }
		public void Stop() { }
		public DataSet CreateDataSet() { return new DataSet(); }
		public bool ActivateDataSet(DataSet dataSet) { return false; }
		public bool DeactivateDataSet(DataSet dataSet) { return false; }
		public bool DestroyDataSet(DataSet dataSet, bool destroyTrackables) { return false; }
	}

	public class StateManager
	{
		public IEnumerable<TrackableBehaviour> GetTrackableBehaviours()
		{
			return new TrackableBehaviour[0];
		}
	}

	public class TrackerManager
	{
		static readonly TrackerManager instance = new TrackerManager();
		public static TrackerManager Instance { get { return instance; } }

		readonly StateManager stateManager = new StateManager();

		// Trackers exist only once the engine has initialised, which never happens here.
		public T GetTracker<T>() where T : class
		{
			return null;
		}

		public StateManager GetStateManager()
		{
			return stateManager;
		}
	}
}
