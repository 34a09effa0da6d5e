using System.Collections.Generic;
using UnityEngine;

namespace WelreNia
{

    /// <summary>
    /// A class that can destroy objects in LateUpdate.
    /// </summary>
    public class DelayedObjectDestroyer : TBBase
    {
        /// <summary>
        /// A list of objects to destroy.
        /// </summary>
        public List<Transform> toDestroyObjects = new List<Transform>();

        /// <summary>
        /// Deletion is deferred to LateUpdate so objects are not destroyed while Update handlers
        /// may still use them.
        /// </summary>
        private void LateUpdate()
        {
            if (toDestroyObjects.Count != 0)
            {
                DeleteObjects();
            }
        }

        /// <summary>
        /// Deletes all objects.
        /// </summary>
        public void DeleteObjects()
        {
            //Get the reference to current scene to perform deletion and clean up
            TBScene currentScene = null;
            if (toDestroyObjects.Count > 0) //Do not throw an exception when the list is empty
            {
                // All queued objects are assumed to belong to the scene of the first live entry; one
                // outside any TBScene leaves currentScene null and fails below.
                foreach (Transform queued in toDestroyObjects)
                {
                    if (queued)
                    {
                        currentScene = queued.GetComponentInParent<TBScene>();
                        break;
                    }
                }
            }

            foreach (Transform toDestroyTransform in toDestroyObjects)
            {
                //Make sure to delete only legal objects
                if (toDestroyTransform && toDestroyTransform.gameObject)
                {
                    //Remove from NodeSorter
                    TBNode[] nodes = toDestroyTransform.GetComponentsInChildren<TBNode>(true);
                    foreach (TBNode node in nodes)
                    {
                        node.RemoveFromSorter();

                        //Remove from TBNode list
                        currentScene.RemoveNode(node.uuid);
                    }

                    //Remove from TBAnimation list
                    TBAnimationController[] anims = toDestroyTransform.GetComponentsInChildren<TBAnimationController>(true);
                    // Each tracker is cleaned up before Destroy, so scene lists hold no destroyed
                    // components afterwards.
                    currentScene.allAnimations.RemoveRange(anims);

                    //Call scripts made by TBA
                    TigerScript[] script = toDestroyTransform.GetComponentsInChildren<TigerScript>(true);
                    foreach (TigerScript sc in script)
                    {
                        //Unregister Input
                        if (sc.myScriptManager)
                        {
                            sc.myScriptManager.UnloadScript(sc);
                        }
                    }

                    //Remove from movie tracker (unloading happens inside OnDestroy())
                    MovieLoader[] movies = toDestroyTransform.GetComponentsInChildren<MovieLoader>(true);
                    currentScene.movieTracker.RemoveMovieLoaders(movies);

                    //Remove from sound tracker (unloading of single removes loading module)
                    AudioLoadModule[] loadModules = toDestroyTransform.GetComponentsInChildren<AudioLoadModule>(true);
                    currentScene.audioTracker.RemoveLoadModules(loadModules);

                    //Remove from hint coordinator
                    Hint[] hint = toDestroyTransform.GetComponentsInChildren<Hint>(true);
                    foreach (Hint h in hint)
                    {
                        if (currentScene.hintCoordinator.allHintAnims.Contains(h))
                        {
                            currentScene.hintCoordinator.allHintAnims.Remove(h);
                        }
                    }

                    //DESTROY TRANSFORM AND ALL COMPONENTS
                    GameObject.Destroy(toDestroyTransform.gameObject);
                }
            }

            // Cleared after the loop because the list cannot be changed while it is enumerated.
            toDestroyObjects.Clear();
        }

        /// <summary>
        /// Adds an <see cref="Transform"/> object for deletion.
        /// </summary>
        /// <param name="toDeleteObject">To delete object.</param>
        public void AddToDelete(Transform toDeleteObject)
        {
            // Keeps the queue free of nested entries, so each subtree is cleaned and destroyed
            // once.
            bool existsAsParent = true;
            List<Transform> toRemove = new List<Transform>();

            foreach (Transform trans in toDestroyObjects)
            {
                //Is the new given object already a child?
                if (toDeleteObject.IsChildOf(trans))
                {
                    //We do not need it. We will destroy the parent instead
                    existsAsParent = false;
                }

                //Is the lists object a child of the given?
                if (trans != toDeleteObject && trans.IsChildOf(toDeleteObject))
                {
                    //Remove child from list
                    toRemove.Add(trans);
                }
            }

            // Queued descendants of the new object are dropped; the new object's destruction
            // covers them.
            toDestroyObjects.RemoveRange(toRemove);

            if (existsAsParent)
            {
                toDestroyObjects.Add(toDeleteObject);
            }
        }
    }
}
