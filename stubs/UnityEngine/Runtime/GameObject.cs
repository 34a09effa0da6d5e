// Stand-in for UnityEngine (engine not shipped): GameObject (components, activation, messages, lookup).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	/// <summary>
	/// Only Sphere, Cube and Quad exist here, with Unity's numbers; Unity's enum also has Capsule,
	/// Cylinder and Plane.
	/// </summary>
	public enum PrimitiveType { Sphere = 0, Cube = 3, Quad = 5 }

	public sealed class GameObject : Object
	{
		internal static readonly List<GameObject> s_All = new List<GameObject>();
		internal readonly List<Component> m_Components = new List<Component>();
		internal bool m_ActiveSelf = true;
		Transform m_Transform;
		string m_Tag = "Untagged";

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			m_Name = name ?? "";
			m_Transform = new Transform();
			Attach(m_Transform);
			s_All.Add(this);
		}

		public Transform transform { get { return m_Transform; } }
		public GameObject gameObject { get { return this; } }
		/// <summary>
		/// Any int is stored here; Unity accepts only layers 0 to 31 and logs an error for any
		/// other value.
		/// </summary>
		public int layer { get; set; }

		public string tag
		{
			get { return m_Tag; }
			// Any non-empty text is accepted here, while Unity throws a UnityException for a tag
			// that is not defined in the project's tag settings.
			set { m_Tag = string.IsNullOrEmpty(value) ? "Untagged" : value; }
		}

		public bool CompareTag(string tag) { return m_Tag == tag; }

		public bool activeSelf { get { return m_ActiveSelf; } }

		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = m_Transform; t != null; t = t.m_Parent)
					if (!t.m_GameObject.m_ActiveSelf) return false;
				return !m_Destroyed;
			}
		}

		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value || m_Destroyed) return;
			bool was = activeInHierarchy;
			m_ActiveSelf = value;
			bool now = activeInHierarchy;
			if (!was && now) Activate(this);
			else if (was && !now) Deactivate(this);
		}

		void Attach(Component c)
		{
			c.m_GameObject = this;
			m_Components.Add(c);
		}

		// Creates a component without running any callbacks (AddComponent and Instantiate use it).
		internal Component CreateComponent(Type type)
		{
			if (type == typeof(Transform)) return m_Transform;
			var c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			return c;
		}

		public Component AddComponent(Type componentType)
		{
			if (componentType == null || !typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract)
			{
				Debug.LogError("AddComponent asking for invalid type " + componentType);
				return null;
			}
			if (componentType == typeof(Transform)) return null;
			Component c = CreateComponent(componentType);
			if (activeInHierarchy) EngineLoop.AwakeAndEnable(c);
			return c;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_Components)
				if (!c.m_Destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		Component[] GetComponents(Type type)
		{
			var list = new List<Component>();
			Collect(type, list, false, false);
			return list.ToArray();
		}

		public T[] GetComponents<T>() { return Cast<T>(GetComponents(typeof(T))); }

		Component GetComponentInChildren(Type type, bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy) return null;
			return FindInChildren(type, includeInactive);
		}

		Component FindInChildren(Type type, bool includeInactive)
		{
			Component c = GetComponent(type);
			if (c != null) return c;
			foreach (Transform child in m_Transform.m_Children.ToArray())
			{
				GameObject go = child.m_GameObject;
				if (!includeInactive && !go.m_ActiveSelf) continue;
				c = go.FindInChildren(type, includeInactive);
				if (c != null) return c;
			}
			return null;
		}

		public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T), false); }
		public T GetComponentInChildren<T>(bool includeInactive) { return (T)(object)GetComponentInChildren(typeof(T), includeInactive); }

		Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			var list = new List<Component>();
			if (includeInactive || activeInHierarchy) Collect(type, list, true, includeInactive);
			return list.ToArray();
		}

		public T[] GetComponentsInChildren<T>() { return Cast<T>(GetComponentsInChildren(typeof(T), false)); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return Cast<T>(GetComponentsInChildren(typeof(T), includeInactive)); }

		public Component GetComponentInParent(Type type) { return FindInParent(type, false); }
		public T GetComponentInParent<T>() { return (T)(object)FindInParent(typeof(T), false); }
		public T GetComponentInParent<T>(bool includeInactive) { return (T)(object)FindInParent(typeof(T), includeInactive); }

		internal Component FindInParent(Type type, bool includeInactive)
		{
			for (Transform t = m_Transform; t != null; t = t.m_Parent)
			{
				if (!includeInactive && !t.m_GameObject.activeInHierarchy) continue;
				Component c = t.m_GameObject.GetComponent(type);
				if (c != null) return c;
			}
			return null;
		}

		void Collect(Type type, List<Component> list, bool recurse, bool includeInactive)
		{
			foreach (Component c in m_Components)
				if (!c.m_Destroyed && type.IsInstanceOfType(c)) list.Add(c);
			if (!recurse) return;
			foreach (Transform child in m_Transform.m_Children)
				if (includeInactive || child.m_GameObject.m_ActiveSelf) child.m_GameObject.Collect(type, list, true, includeInactive);
		}

		static T[] Cast<T>(Component[] arr)
		{
			var r = new T[arr.Length];
			for (int i = 0; i < arr.Length; i++) r[i] = (T)(object)arr[i];
			return r;
		}

		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!Deliver(methodName, value) && options == SendMessageOptions.RequireReceiver && activeInHierarchy)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		// Calls the named method (any access level) on every MonoBehaviour of this active object.
		bool Deliver(string methodName, object value)
		{
			if (!activeInHierarchy) return false;
			bool got = false;
			foreach (Component c in m_Components.ToArray())
			{
				if (!(c is MonoBehaviour mb) || c.m_Destroyed) continue;
				MethodInfo m = EngineLoop.FindMessage(c.GetType(), methodName, value);
				if (m == null) continue;
				got = true;
				EngineLoop.Call(mb, m, m.GetParameters().Length == 0 ? null : new[] { value ?? DefaultOf(m.GetParameters()[0].ParameterType) });
			}
			return got;
		}

		static object DefaultOf(Type t) { return t.IsValueType ? Activator.CreateInstance(t) : null; }

		public static GameObject CreatePrimitive(PrimitiveType type)
		{
			var go = new GameObject(type.ToString());
			go.AddComponent<MeshFilter>();
			go.AddComponent<MeshRenderer>();
			// No mesh is put in the MeshFilter and a Quad gets no collider here; Unity fills in
			// the primitive's mesh and gives a Quad a MeshCollider.
			if (type == PrimitiveType.Sphere) go.AddComponent<SphereCollider>();
			else if (type == PrimitiveType.Cube) go.AddComponent<BoxCollider>();
			return go;
		}

		// Activation of this object's subtree: Awake (first time) and OnEnable, parent before children.
		internal static void Activate(GameObject go)
		{
			foreach (Component c in go.m_Components.ToArray())
			{
				if (!go.activeInHierarchy) return;
				if (!c.m_Destroyed) EngineLoop.AwakeAndEnable(c);
			}
			foreach (Transform child in go.m_Transform.m_Children.ToArray())
				if (child.m_Parent == go.m_Transform && child.m_GameObject.activeInHierarchy) Activate(child.m_GameObject);
		}

		internal static void Deactivate(GameObject go)
		{
			foreach (Component c in go.m_Components.ToArray())
				if (!c.m_Destroyed) EngineLoop.Disable(c, true);
			foreach (Transform child in go.m_Transform.m_Children.ToArray())
				if (child.m_GameObject.m_ActiveSelf) Deactivate(child.m_GameObject);
		}

		internal void DestroyNow()
		{
			if (m_Destroyed) return;
			if (activeInHierarchy)
			{
				m_ActiveSelf = false;
				Deactivate(this);
			}
			DestroyTree();
			m_Transform.SetParentNoNotify(null, false);
		}

		void DestroyTree()
		{
			foreach (Transform child in m_Transform.m_Children.ToArray()) child.m_GameObject.DestroyTree();
			for (int i = m_Components.Count - 1; i >= 0; i--) m_Components[i].DestroyNow(false);
			m_Destroyed = true;
			s_All.Remove(this);
		}
	}
}
