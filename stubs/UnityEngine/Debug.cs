// Stand-in for Unity's UnityEngine.Debug: a line to standard output for each message.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static bool isDebugBuild = true;

		public static void Log(object message)
		{
			Console.WriteLine(message == null ? "Null" : message.ToString());
		}

		public static void LogWarning(object message)
		{
			Log("Warning: " + message);
		}

		public static void LogError(object message)
		{
			Log("Error: " + message);
		}

		public static void LogException(Exception exception)
		{
			// Only the first line of the stack trace is printed, while Unity logs the whole trace.
			string[] trace = (exception.StackTrace ?? "").Split('\n');
			Log(exception.GetType().Name + ": " + exception.Message + (trace[0].Length > 0 ? "\n" + trace[0].TrimEnd() : ""));
		}
	}
}
