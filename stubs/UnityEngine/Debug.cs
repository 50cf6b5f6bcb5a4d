// Stand-in for UnityEngine's Debug (Unity engine API): every log call prints its text as a line.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		static string text(object message) { return message == null ? "Null" : message.ToString(); }

		public static void Log(object message) { EngineHost.Print(text(message)); }
		public static void Log(object message, Object context) { Log(message); }
		public static void LogWarning(object message) { EngineHost.Print(text(message)); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogError(object message) { EngineHost.Print(text(message)); }
		public static void LogError(object message, Object context) { LogError(message); }
		public static void LogException(Exception exception) { EngineHost.printError(exception); }
	}
}
