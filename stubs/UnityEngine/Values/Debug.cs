// Stand-in for UnityEngine (engine not shipped): Debug logging to standard output with its level.
using System;
using System.Reflection;

namespace UnityEngine
{
	public static class Debug
	{
		static void Write(string level, object message)
		{
			Console.Out.WriteLine("[" + level + "] " + (message == null ? "Null" : message.ToString()));
		}

		public static void Log(object message) { Write("Log", message); }
		public static void LogWarning(object message) { Write("Warning", message); }
		public static void LogError(object message) { Write("Error", message); }

		public static void LogException(Exception exception)
		{
			while (exception is TargetInvocationException && exception.InnerException != null)
				exception = exception.InnerException;
			if (exception == null) { Write("Exception", null); return; }
			string line = exception.GetType().Name + ": " + exception.Message;
			string trace = exception.StackTrace;
			if (!string.IsNullOrEmpty(trace))
			{
				// The whole trace follows on its own lines, as the engine's log shows it.
				foreach (string frame in trace.Split('\n'))
					if (!frame.Contains(" System.Reflection.") && !frame.Contains(" InvokeStub_")) line += "\n" + frame.TrimEnd();
			}
			Write("Exception", line);
		}
	}
}
