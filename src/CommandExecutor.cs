/*
 * Abstract contract for objects that run command chains and report progress back through
 * OnCommandComplete.
 */
using UnityEngine;

namespace WelreNia
{
	public abstract class CommandExecutor : TBBase
	{
		public abstract void OnCommandComplete( bool skipped );
		public abstract void StartCommandChain(Parameter parameter = null);
		public abstract void StartCommandChain(Command[] commands, Parameter parameter = null);
		public abstract bool isExecuting();
	}
}
