/*
 * Static helpers load, activate, prepare and destroy Vuforia datasets through the ObjectTracker,
 * and a per-target handler forwards tracking changes. ARCoordinator calls LoadDataSet, then
 * PrepareImageTargets, then ActivateDataSet. PrepareImageTargets attaches a
 * TBTrackableEventHandler to each target of the dataset, and that handler reports found or lost
 * tracking to the nearest ARSceneCoordinator above it.
 */
using System;
using UnityEngine;
using Vuforia;

namespace WelreNia
{
    public static class DataSetHelper
    {
        /// <summary>
        /// Returns null when no dataset exists at the path or loading fails; otherwise returns a
        /// loaded, not yet active dataset created by the ObjectTracker.
        /// </summary>
        public static DataSet LoadDataSet(string dataSetPath, VuforiaUnity.StorageType storageType)
        {
            if (!DataSet.Exists(dataSetPath, storageType))
            {
                Debug.LogError("Data set " + dataSetPath + " does not exist.");
                return null;
            }

            var tracker = TrackerManager.Instance.GetTracker<ObjectTracker>();
            DataSet dataSet = tracker.CreateDataSet();

            Debug.Log("DataSet " + (dataSet != null));

            if (!dataSet.Load(dataSetPath, storageType))
            {
                Debug.LogError("Failed to load data set " + dataSetPath + ".");
                return null;
            }

            return dataSet;
        }

        public static void ActivateDataSet(DataSet dataSet)
        {
            var tracker = TrackerManager.Instance.GetTracker<ObjectTracker>();
            tracker.ActivateDataSet(dataSet);
        }

        public static void PrepareImageTargets(DataSet dataSet, Transform parent)
        {
            var trackabelBheviours = TrackerManager.Instance.GetStateManager().GetTrackableBehaviours();
            // Every trackable behaviour known to the state manager is visited, but only those
            // belonging to this dataset are changed.
            foreach (ImageTargetBehaviour tb in trackabelBheviours)
            {
                if (dataSet.Contains(tb.Trackable))
                {
                    // Example: a target named "Page3" becomes "Trackable_Page3", a child of parent
                    // rotated -90 degrees about X.
                    tb.gameObject.name = "Trackable_" + tb.Trackable.Name;
                    tb.transform.parent = parent;
                    tb.transform.localEulerAngles = new Vector3(-90, 0, 0);

                    tb.gameObject.AddComponent<TBTrackableEventHandler>();
                }
            }
        }

        /// <summary>
        /// Deactivation comes first, and the tracker's destroy result is returned.
        /// </summary>
        public static bool DestroyDataSet(DataSet dataSet)
        {
            var tracker = TrackerManager.Instance.GetTracker<ObjectTracker>();
            tracker.DeactivateDataSet(dataSet);
            bool success = tracker.DestroyDataSet(dataSet, true);

            return success;
        }
    }

    public class TBTrackableEventHandler : TBBase, ITrackableEventHandler
    {
        /// <summary>
        /// Found lazily on the first state change by searching this object and its parents, then
        /// cached.
        /// </summary>
        public ARSceneCoordinator AR;

        private TrackableBehaviour mTrackableBehaviour;

        protected override void Init()
        {
            base.Init();
            
            // Registration happens only when a TrackableBehaviour sits on the same object;
            // otherwise no state changes arrive.
            mTrackableBehaviour = GetComponent<TrackableBehaviour>();
            if (mTrackableBehaviour) {
                mTrackableBehaviour.RegisterTrackableEventHandler(this);
            }
        }

        public void OnTrackableStateChanged(
                                        TrackableBehaviour.Status previousStatus,
                                        TrackableBehaviour.Status newStatus)
        {
            
            if (AR == null)
                AR = gameObject.GetComponentInParent<ARSceneCoordinator>();

            if (AR != null)
            {
                // Detected, tracked and extended-tracked count as found; every other status is
                // reported as lost.
                if (newStatus == TrackableBehaviour.Status.DETECTED ||
                    newStatus == TrackableBehaviour.Status.TRACKED ||
                    newStatus == TrackableBehaviour.Status.EXTENDED_TRACKED)
                {
                    AR.OnTrackingFound(mTrackableBehaviour);
                }
                else
                {
                    AR.OnTrackingLost(mTrackableBehaviour);
                }
            }
            else
            {
                Debug.LogWarning("Did not find a ARCoordinator Observer");
            }
        }

    }

}
