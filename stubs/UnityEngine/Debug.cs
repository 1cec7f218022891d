// Stand-in for Unity's UnityEngine.Debug (engine, not available here): the log goes to stderr.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		static string Text(object message) { return message == null ? "Null" : message.ToString(); }

		/// <summary>
		/// Unlike Unity, no stack trace is written.
		/// </summary>
		public static void Log(object message) { Console.Error.WriteLine(Text(message)); }

		public static void LogWarning(object message) { Console.Error.WriteLine("Warning: " + Text(message)); }

		public static void LogError(object message) { Console.Error.WriteLine("Error: " + Text(message)); }

		internal static void LogException(Exception exception) { Console.Error.WriteLine("Exception: " + exception); }

		public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }

		public static void LogWarningFormat(string format, params object[] args) { LogWarning(string.Format(format, args)); }
	}
}
