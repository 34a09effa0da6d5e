// Stand-in for UnityEngine (engine not shipped): Object base class (identity, null semantics, Destroy, Instantiate, Find).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class UnityException : Exception
	{
		public UnityException() { }
		public UnityException(string message) : base(message) { }
	}

	public class Object
	{
		static int s_NextId = 1;
		/// <summary>
		/// Ids count up from 1 in creation order here; Unity guarantees only that an id is unique,
		/// and objects it creates at runtime get negative ids.
		/// </summary>
		int m_Id = s_NextId++;
		internal string m_Name = "";
		internal bool m_Destroyed;
		internal bool m_PendingDestroy;

		public Object() { }

		public string name
		{
			get { return this is Component c && c.m_GameObject != null ? c.m_GameObject.m_Name : m_Name; }
			set { if (this is Component c && c.m_GameObject != null) c.m_GameObject.m_Name = value; else m_Name = value ?? ""; }
		}

		public int GetInstanceID() { return m_Id; }

		public override int GetHashCode() { return m_Id; }

		public override bool Equals(object other)
		{
			if (other is Object o) return this == o;
			return other == null && !this;
		}

		public override string ToString() { return m_Destroyed ? "null" : name + " (" + GetType().FullName + ")"; }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_Destroyed; }

		public static implicit operator bool(Object exists) { return !IsNull(exists); }

		public static bool operator ==(Object x, Object y)
		{
			bool xn = IsNull(x), yn = IsNull(y);
			if (xn || yn) return xn && yn;
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y) { return !(x == y); }

		// Copy of a non-GameObject, non-Component object for Instantiate; stand-ins may override for deep state.
		internal virtual Object EngineClone()
		{
			Object copy = (Object)MemberwiseClone();
			copy.m_Id = s_NextId++;
			return copy;
		}

		public static void Destroy(Object obj) { Destroy(obj, 0f); }

		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj)) return;
			EngineLoop.ScheduleDestroy(obj, t);
		}

		public static void DestroyImmediate(Object obj)
		{
			if (IsNull(obj)) return;
			if (obj is GameObject go) go.DestroyNow();
			else if (obj is Component c)
			{
				if (c is Transform) { Debug.LogError("Destroying the transform component is not allowed."); return; }
				c.DestroyNow(true);
			}
			else
				obj.m_Destroyed = true;
		}

		// The stand-in has one scene that is never unloaded, so every object already survives.
		public static void DontDestroyOnLoad(Object target) { }

		public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace)
		{
			return InstantiateCore(original, parent, instantiateInWorldSpace, null, null);
		}

		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Instantiate((Object)original, parent, false); }

		static Object InstantiateCore(Object original, Transform parent, bool worldStays, Vector3? pos, Quaternion? rot)
		{
			if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
			if (srcGo == null)
			{
				Object copy = original.EngineClone();
				copy.m_Destroyed = false;
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject clone = Cloner.CloneHierarchy(srcGo, map);
			clone.m_Name = srcGo.m_Name + "(Clone)";
			Transform src = srcGo.transform, t = clone.transform;
			if (pos.HasValue)
			{
				t.SetParentNoNotify(parent, false);
				t.position = pos.Value;
				t.rotation = rot.Value;
			}
			else if (parent != null)
			{
				t.SetParentNoNotify(parent, false);
				if (worldStays) { t.position = src.position; t.rotation = src.rotation; }
			}
			else if (src.parent != null)
			{
				t.position = src.position;
				t.rotation = src.rotation;
			}
			if (clone.activeInHierarchy) GameObject.Activate(clone);
			return original is GameObject ? clone : (Object)map[original];
		}

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

		public static Object FindObjectOfType(Type type)
		{
			Object[] all = FindObjectsOfType(type);
			return all.Length > 0 ? all[0] : null;
		}

		public static T[] FindObjectsOfType<T>() where T : Object { return (T[])FindObjectsOfType(typeof(T)); }

		public static Object[] FindObjectsOfType(Type type) { return EngineFindAll(type, false); }

		// All live scene objects of a type (array of that element type); includeInactive also gives inactive ones.
		internal static Object[] EngineFindAll(Type type, bool includeInactive)
		{
			var found = new List<Object>();
			foreach (GameObject go in GameObject.s_All)
			{
				if (go.m_Destroyed || (!includeInactive && !go.activeInHierarchy)) continue;
				if (type.IsInstanceOfType(go)) found.Add(go);
				foreach (Component c in go.m_Components)
					if (!c.m_Destroyed && type.IsInstanceOfType(c)) found.Add(c);
			}
			Object[] arr = (Object[])Array.CreateInstance(typeof(Object).IsAssignableFrom(type) ? type : typeof(Object), found.Count);
			for (int i = 0; i < arr.Length; i++) arr[i] = found[i];
			return arr;
		}
	}
}
