/*
 * Helpers for building and searching object hierarchies. They create children with reset local
 * transforms and the parent's layer, find components on an object, its direct children or its
 * ancestors, and set single axes of a transform. The axis setters read the whole vector, change
 * one component and write it back, because Transform's vector properties return copies that cannot
 * be edited in place.
 */
using UnityEngine;
using System.Collections.Generic;

namespace WelreNia
{
  public static class GameObjectExtension
  {
    public static GameObject AddChild(this GameObject parent, string name)
    {
      GameObject go = new GameObject();
      // With a null parent the object stays at the scene root; it is only named and keeps its
      // default layer.
      if (parent != null)
      {
        Transform t = go.transform;
        t.parent = parent.transform;
        t.localPosition = Vector3.zero;
        t.localRotation = Quaternion.identity;
        t.localScale = Vector3.one;
        go.layer = parent.layer;
      }
      go.name = name;
      return go;
    }

    public static GameObject AddChild(this GameObject parent, GameObject prefab, bool startEnabled = false)
    {
      // Deactivating the prefab itself before cloning makes the clone start inactive, so its Awake
      // and OnEnable wait until it is activated. The prefab stays inactive afterwards, which
      // affects later instantiations.
      if(!startEnabled)
      {
        prefab.SetActive(false);
      }
      GameObject go = GameObject.Instantiate(prefab, parent.transform) as GameObject;
      Transform t = go.transform;
      // Reset to identity local values so the clone sits at the parent's origin whatever the
      // prefab's own transform is.
      t.localPosition = Vector3.zero;
      t.localRotation = Quaternion.identity;
      t.localScale = Vector3.one;
      go.layer = parent.layer;
      return go;
    }

    /// <summary>
    /// Unlike the overload without a name, this one starts enabled unless told otherwise.
    /// </summary>
    public static GameObject AddChild(this GameObject parent, GameObject prefab, string name, bool startEnabled = true)
    {
      if(!startEnabled)
      {
        prefab.SetActive(false);
      }
      GameObject go = GameObject.Instantiate(prefab, parent.transform) as GameObject;
      go.name = name;
      Transform t = go.transform;
      t.localPosition = Vector3.zero;
      t.localRotation = Quaternion.identity;
      t.localScale = Vector3.one;
      go.layer = parent.layer;
      return go;
    }

    public static Component CreateChildComponent(this GameObject gObj, System.Type type, string name)
    {
      GameObject go = new GameObject(name);
      Transform myT = go.transform;
      // The object is parented first and then reset, so the identity values are relative to the
      // new parent.
      myT.parent = gObj.transform;
      myT.ResetLocalValues();
      return go.AddComponent(type);
    }

    /// <summary>
    /// Walks up from the object itself through each parent and returns the nearest T, or null once
    /// the root has been passed.
    /// </summary>
    public static T GetComponentInParent<T>(this GameObject gObj, bool includeInactive) where T : Component
    {
      Transform t = gObj.transform;
      T temp = t.GetComponent<T>();
      while(temp == null)
      {
        if(t.parent != null)
        {
          t = t.parent;
          temp = t.GetComponent<T>();
        }
        else
        {
          break;
        }
      }
      return temp;
    }

    public static Component GetOrAddComponent(this GameObject gObj, System.Type type)
    {
      Component comp = gObj.GetComponent(type);
      // Adds the component only when none of that type is present, so repeated calls return the
      // same instance.
      if(!comp)
      {
        return gObj.AddComponent(type);
      }
      return comp;
    }

    public static T GetOrAddComponent<T>(this GameObject gObj) where T : Component
    {
      T comp = gObj.GetComponent<T>();
      if(!comp)
      {
        return gObj.AddComponent<T>();
      }
      return comp;
    }

    public static T GetComponentInDirectChildren<T>(this GameObject gObj) where T : Component
    {
      Transform thisTransform = gObj.transform;
      // Checks only the first level of children, in hierarchy order; neither grandchildren nor the
      // object itself are checked.
      for(int i = 0; i<thisTransform.childCount; i++)
      {
        T comp = thisTransform.GetChild(i).GetComponent<T>();
        if(comp != null)
        {
          return comp;
        }
      }
      return null;
    }

    public static T[] GetComponentsInDirectChildren<T>(this GameObject gObj) where T : Component
    {
      Transform thisTransform = gObj.transform;
      List<T> returnValue = new List<T>();
      for(int i = 0; i<thisTransform.childCount; i++)
      {
        // Collects at most one T from each direct child, namely the first one GetComponent finds;
        // children without one are skipped.
        if(thisTransform.GetChild(i).GetComponent<T>() != null)
        {
          returnValue.Add(thisTransform.GetChild(i).GetComponent<T>());
        }
      }
      
      return returnValue.ToArray();
    }

    public static T GetComponentInParent<T>(this GameObject gObj) where T : Component
    {
      Transform t = gObj.transform;
      T temp = t.GetComponent<T>();
      if(temp != null)
      {
        return temp;
      }
      Transform t2 = t;
      while(t2.parent != null)
      {
        t2 = t2.parent;
        T temp2 = t2.GetComponent<T>();
        if(temp2 != null)
        {
          return temp2;
        }
      }
      
      return null;
    }

    /// <summary>
    /// For example, SetLocalPositionY(t, 2) on (1, 0, 3) gives (1, 2, 3).
    /// </summary>
    public static void SetLocalPositionX(this Transform t, float x) { Vector3 v = t.localPosition; v.x = x; t.localPosition = v; }
    public static void SetLocalPositionY(this Transform t, float y) { Vector3 v = t.localPosition; v.y = y; t.localPosition = v; }
    public static void SetLocalPositionZ(this Transform t, float z) { Vector3 v = t.localPosition; v.z = z; t.localPosition = v; }
    public static void SetLocalScaleX(this Transform t, float x) { Vector3 v = t.localScale; v.x = x; t.localScale = v; }
    public static void SetLocalScaleY(this Transform t, float y) { Vector3 v = t.localScale; v.y = y; t.localScale = v; }
    /// <summary>
    /// Euler setters round-trip through localEulerAngles, which is derived from the rotation, so
    /// untouched axes can come back as equivalent angles rather than the values originally written.
    /// </summary>
    public static void SetLocalEulerX(this Transform t, float x) { Vector3 v = t.localEulerAngles; v.x = x; t.localEulerAngles = v; }
    public static void SetLocalEulerY(this Transform t, float y) { Vector3 v = t.localEulerAngles; v.y = y; t.localEulerAngles = v; }
    public static void SetLocalEulerZ(this Transform t, float z) { Vector3 v = t.localEulerAngles; v.z = z; t.localEulerAngles = v; }
    /// <summary>
    /// Unlike the other setters, this one works in world space.
    /// </summary>
    public static void SetEulerZ(this Transform t, float z) { Vector3 v = t.eulerAngles; v.z = z; t.eulerAngles = v; }

    /// <summary>
    /// Local identity values: zero position, no rotation, unit scale.
    /// </summary>
    public static void ResetLocalValues(this Transform t)
    {
      t.localPosition = Vector3.zero;
      t.localRotation = Quaternion.identity;
      t.localScale = Vector3.one;
    }
  }
}
