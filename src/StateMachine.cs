/*
 * Collects the State components under it, enters the start state, and switches states by index,
 * reference, name or type, calling Leave on the old state before Enter on the new. When safeState
 * is set, each entered state's name is written to PlayerPrefs under a key built from the object's
 * name. LoadState restores the current state from that key without calling Enter.
 */
using UnityEngine;

namespace WelreNia {
	public class StateMachine : TBBase {

		public bool safeState;
		public State startSavedState;
		public State startState;

		public State CurrentState
		{
			get
			{
				return currentState;
			}
		}
		private State currentState;
		private State[] cachedStates;

		public bool initialized = false;

		protected override void Init()
		{
			base.Init();

			// Includes State components on this object and all its descendants; ChangeState(int)
			// indexes this array.
			cachedStates = myTransform.GetComponentsInChildren<State>();
			initialized = true;

			// Saving is suspended while entering the start state, so LoadState reads the previous
			// session's value.
			if (startState != null){
				bool saveState = safeState;
				safeState = false;
				EnterState(startState);
				safeState = saveState;
			}

			LoadState();
		}

		public void LoadState()
		{
			if (!initialized)
			{
				Init();
			}

			if (safeState)
			{
				// A saved name that matches no cached state leaves the current state unchanged;
				// with no saved key, startSavedState becomes current without Enter.
				if (PlayerPrefs.HasKey("Statemachine_" + gameObject.name))
				{
					string savedStateName = PlayerPrefs.GetString("Statemachine_" + gameObject.name);
					for (int i = 0; i < cachedStates.Length; i++)
					{
						if (cachedStates[i].stateName == savedStateName)
						{
							currentState = cachedStates[i];
							return;
						}
					}

				}
				else
				{
					currentState = startSavedState;
				}
			}
		}

		public State GetState(string stateName)
		{
			if (!initialized)
			{
				Init();
			}

			for (int i = 0; i < cachedStates.Length; i++)
			{
				if (cachedStates[i].stateName == stateName)
				{
					return cachedStates[i];
				}
			}
			return null;
		}

		public void ChangeState(int index)
		{
			if (!initialized)
			{
				Init();
			}

			if (index < cachedStates.Length)
			{
				LeaveState();
				EnterState(cachedStates[index]);
			}else
			{
				Debug.LogWarning("Not enough states for index " + index + " " + gameObject.name);
			}
		}

		public void ChangeState(State newState)
		{
			if (!initialized)
			{
				Init();
			}
			newState.EnsureInitialized();

			// Re-entering the current state is skipped only here, not in the index, name or type
			// overloads.
			if (newState == CurrentState)
			{
				return;
			}

			// A state from elsewhere only draws a warning and is still entered.
			if (newState.myTransform.parent != myTransform)
			{
				Debug.LogWarning("State " + newState.stateName +" is not a State of "+ gameObject.name);
			}

			LeaveState();
			EnterState(newState);
		}

		public void ChangeState(string newStatename)
		{
			if (!initialized)
			{
				Init();
			}

			for (int i = 0; i < cachedStates.Length; i++)
			{
				if(cachedStates[i].stateName == newStatename)
				{
					LeaveState();
					EnterState(cachedStates[i]);
					return;
				}
			}
			Debug.LogWarning("State " + newStatename + " was not present in " + gameObject.name);
		}

		public bool IsInState(string stateName)
		{
			if (CurrentState != null)
			{
				return CurrentState.stateName == stateName;
			}
			return false;
		}

		public bool IsInState(State state)
		{
			return CurrentState == state;
		}

		private void EnterState(State newState)
		{
			if (!initialized)
			{
				Init();
			}

			// A null state leaves the current state as it was, even after the caller has already
			// called Leave on it.
			if (newState == null)
			{
				return;
			}

			currentState = newState;
			CurrentState.Enter();

			if (safeState)
			{
				PlayerPrefs.SetString("Statemachine_" + gameObject.name, newState.stateName);
			}
		}

		public void ChangeState<T>() where T : State
		{
			if (!initialized)
			{
				Init();
			}

			LeaveState();
			EnterState<T>();
		}

		private void EnterState<T>() where T : State
		{
			bool foundState = false;
			for (int i = 0; i < cachedStates.Length; i++)
			{
				// Every cached state of type T is entered in turn, so the last match ends up
				// current; the child search runs only when none matched.
				if (cachedStates[i] is T)
				{
					foundState = true;
					EnterState(cachedStates[i]);
				}
			}

			if (!foundState)
			{
				T state = myTransform.GetComponentInChildren<T>();
				EnterState(state);
			}
		}

		private void LeaveState()
		{
			if (!initialized)
			{
				Init();
			}

			if(CurrentState == null)
			{
			return;
			}
			State leaveState = CurrentState;
			leaveState.Leave();
		}

		/// <summary>
		/// Calls Enter again on the current state, without Leave and without saving.
		/// </summary>
		public void IgniteStateAgain()
		{
			if (CurrentState != null)
			{
				CurrentState.Enter();
			}
		}
	}
}
