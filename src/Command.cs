/*
 * Base unit of work in a command chain. StartExecute marks the command busy and calls the
 * overridable Execute. A subclass ends the work by calling Complete, which clears the busy flag
 * and notifies listeners such as an executor.
 */
using UnityEngine;

namespace WelreNia
{
	public class Command : TBBase, System.IComparable<Command>
	{
		public delegate void CompleteCommandDelegate(bool skipped);

		public event CompleteCommandDelegate IsCommandComplete;
		
		public bool haltExecution = false;
		public bool isExecuting = false;
		public bool isSkipped = false;
		
		protected virtual void Execute(Parameter parameter)
		{
			if(debugFlag)
			{
				Debug.Log("EXecuting " + gameObject.name);
			}
		}
		
		protected virtual void Undo()
		{
		}
		
		void OnEnable()
		{
			isExecuting = false;
		}
		
		public void StartExecute(Parameter parameter = null)
		{
			// Re-entry is refused while a previous run has not called Complete.
			if(isExecuting)
				return;
			isExecuting = true;
			Execute(parameter);
		}
		
		protected void Complete(bool success = true)
		{
			// isSkipped is the inverse of success; the event receives the success flag itself.
			isSkipped = !success;
			isExecuting = false;
			if(IsCommandComplete!=null)
			{
				IsCommandComplete.Invoke(success);
			}
		}
		
		#region IComparable implementation
		public int CompareTo (Command other)
		{
			// Commands sort by GameObject name.
			return gameObject.name.CompareTo(other.gameObject.name);
		}
		#endregion
	}
}
