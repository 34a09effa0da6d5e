using UnityEngine;

namespace WelreNia
{
	/// <summary>
	/// Be aware this will not prevent a non singleton constructor
	///   such as `T myT = new T();`
	/// To prevent that, add `protected T () {}` to your singleton class.
	/// 
	/// As a note, this is made as MonoBehaviour because we need Coroutines.
	/// </summary>
	public class Singleton<T> : TBBase where T : Singleton<T>
	{
		private static bool applicationIsQuitting = false;
		
		private static T instance_BackingField;
		public static T Instance {
			get {
				// After quit, every access returns null instead of creating an object during
				// teardown, so callers in OnDestroy must handle null.
				if (Singleton<T>.applicationIsQuitting) {
					Debug.LogWarning("[Singleton] Instance '"+ typeof(T) +
					                 "' already destroyed on application quit."+
					                 " Won't create again - returning null.");
					return null;
				}

				// Lookup order: cached instance, then scene search, then a new GameObject.
				if ( Singleton<T>.instance_BackingField == null) {
					Singleton<T>.instance_BackingField = (T) FindObjectOfType(typeof(T));
					// With duplicates the first found is kept and nothing is created.
					if (FindObjectsOfType(typeof(T)).Length > 1) {
						Debug.LogError("[Singleton] Something went really wrong "+
						               " - there should never be more than 1 singleton!"+
						               " Reopening the scene might fix it.");
						return Singleton<T>.instance_BackingField;
					}
					
					if (Singleton<T>.instance_BackingField == null) {
						GameObject singleton = new GameObject("(singleton) "+ typeof(T));
						Singleton<T>.instance_BackingField = singleton.AddComponent<T>();
						Debug.Log("[Singleton] An instance of " + typeof(T) + 
						          " is needed in the scene, so '" + singleton +
						          "' was created.");
					} else {
						Debug.Log("[Singleton] Using instance already created: " +
						          Singleton<T>.instance_BackingField.gameObject.name);
					}
				}
				
				return Singleton<T>.instance_BackingField;
			}
		}
		void OnApplicationQuit() {
			// The flag is static per T and is not reset in the shown code.
			Singleton<T>.applicationIsQuitting = true;
		}
	}
}
