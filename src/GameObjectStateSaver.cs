/*
 * Records the activeSelf flag of every object under chosen parents, and can later restore those
 * flags or tell whether they have changed. The two lists are parallel: index i of the object list
 * pairs with index i of the state list. Save and Load can both be run from the component's context
 * menu in the editor.
 */
using System.Collections.Generic;
using UnityEngine;

namespace WelreNia
{
  public class GameObjectStateSaver : MonoBehaviour
  {
    public GameObject[] parentsToSave;

    [HideInInspector]
    public List<GameObject> allGameObjects = new List<GameObject>();

    [HideInInspector]
    public List<bool> allGameObjectsState = new List<bool>();

    [ContextMenu("Save")]
    public void SaveGameObjectState()
    {
      allGameObjects.Clear();
      allGameObjectsState.Clear();
      
      //First save all objects
      for(int i = 0; i < parentsToSave.Length; i++)
      {
        if(parentsToSave[i] != null)
        {
          // Passing true includes inactive descendants, and each parent is recorded as well, since
          // GetComponentsInChildren also returns its own Transform.
          Transform[] children = parentsToSave[i].GetComponentsInChildren<Transform>(true);
          foreach (Transform t in children)
          {
            allGameObjects.Add(t.gameObject);
          }
        }
      }

      //Then save states
      for(int i = 0; i < allGameObjects.Count; i++)
      {
        if(allGameObjects[i] != null)
        {
          allGameObjectsState.Add(allGameObjects[i].activeSelf);
        }
      }
    }

    [ContextMenu("Load")]
    public bool LoadGameObjectState()
    {
      if(!IsSaveCorrupted())
      {
        for(int i = 0; i < allGameObjects.Count; i++)
        {
          if(allGameObjects[i] != null)
          {
            allGameObjects[i].SetActive(allGameObjectsState[i]);
          }
        }
        return true;
      }
      return false;
    }

    public bool IsSaveCorrupted()
    {
      // Only the two counts are compared; lists of equal length are treated as correctly paired.
      return !(allGameObjects.Count == allGameObjectsState.Count);
    }

    public bool StateChanged()
    {
      if(!IsSaveCorrupted())
      {
        for(int i = 0; i < allGameObjects.Count; i++)
        {
          if(allGameObjects[i] != null)
          {
            if(allGameObjects[i].activeSelf != allGameObjectsState[i])
            {
              return true;
            }
          }
          else
          {
            // A destroyed object counts as a change, and so does a mismatched save through the
            // final return.
            return true;
          }
        }
        return false;
      }
      return true;
    }
  }
}
