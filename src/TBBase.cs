/*
 * Common base for the behaviours: Init caches the transform and sets a flag, and Awake or
 * EnsureInitialized run it only while that flag is unset.
 */
using UnityEngine;

namespace WelreNia
{
	public class TBBase : MonoBehaviour
	{
		#region Public variables
		public bool debugFlag;
		
		bool initializedBase;
		
		[HideInInspector]
		public Transform myTransform;
		#endregion
		
		#region Public functions
		/// <summary>
		/// Overrides must call base.Init, since only it sets the flag that stops Init from running
		/// again.
		/// </summary>
		protected virtual void Init()
		{
			if( debugFlag )
			{
				Debug.LogWarning("DebugFlag still enabled on " + gameObject.name);
			}
			myTransform = transform;
			initializedBase = true;
		}
		
		protected virtual void Awake()
		{
			if(!initializedBase)
			{
				Init();
			}
		}
		
		public virtual void OnDuplicate()
		{
		}
		
		/// <summary>
		/// Lets callers that may run before Awake get initialized state.
		/// </summary>
		public void EnsureInitialized()
		{
			if(!initializedBase)
			{
				Init();
			}
		}
		#endregion
	}
}
