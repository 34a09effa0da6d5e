/*
 * Base for a named state whose Enter, Leave and Reset do nothing unless overridden.
 */
using UnityEngine;

namespace WelreNia {
	public abstract class State : TBBase {
	
		public string stateName = string.Empty;

		public virtual void Enter() { }
		public virtual void Leave() { }
		public virtual void Reset() { }
	}


	public class NullState : State 
	{
	
	}
}
