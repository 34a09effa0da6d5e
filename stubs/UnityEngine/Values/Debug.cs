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
				int nl = trace.IndexOf('\n');
				line += " (" + (nl >= 0 ? trace.Substring(0, nl) : trace).Trim() + ")";
			}
			Write("Exception", line);
		}
	}
}
