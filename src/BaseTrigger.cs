/*
 * Starts a chain of commands gathered from its GameObject and reports when that chain ends.
 * Ignition builds a Parameter if none is given and calls Ignite. Ignite fills the command list
 * through ExecutorFiller and hands it to a SerialCommandExecutor on the same GameObject. The
 * executor's completion calls Complete, which raises IsTriggerComplete.
 */
using UnityEngine;

namespace WelreNia
{
	public class BaseTrigger : TBBase
	{
		public delegate void CompleteTriggerDelegate(bool success = false);

		public event CompleteTriggerDelegate IsTriggerComplete;

		protected SerialCommandExecutor executor;

		public ExecutionFillMethod fillMethod = ExecutionFillMethod.ChildComponent;
		
		// Public way to start if attached
		[ContextMenu("Ignite")]
		public virtual void Ignition()
		{
			Ignition(new Parameter());
		}
		
		public virtual void Ignition(Parameter parameter)
		{
			Ignite( parameter );
		}
		
		protected void Ignite(Parameter parameter)
		{
			// A second ignition while the chain is still running is ignored rather than restarting
			// it.
			if(executor!=null && executor.isExecuting())
			{
				return;
			}
			ExecutorFiller filler = gameObject.GetOrAddComponent<ExecutorFiller>();
			filler.fill = fillMethod;
			Command[] children = filler.GetCommands();
			if(children.Length<=0)
			{
				return;
			}
			if(parameter==null)
			{
				parameter = new Parameter();
			}
			executor = gameObject.GetOrAddComponent<SerialCommandExecutor>();
			// Each start adds one Complete handler and Complete removes one, so repeated ignitions
			// do not stack callbacks.
			executor.IsExecutorComplete += new SerialCommandExecutor.CompleteExecutorDelegate(this.Complete);
			executor.StartCommandChain(children,parameter);
		}
		
		protected void Complete()
		{
			if(executor!=null)
			{
				executor.IsExecutorComplete -= new SerialCommandExecutor.CompleteExecutorDelegate(this.Complete);
			}
			if (this.IsTriggerComplete != null)
			{
				// The event is always raised with false here.
				this.IsTriggerComplete(false);
			}
		}
	}
}
