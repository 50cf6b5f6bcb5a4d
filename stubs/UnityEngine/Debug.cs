// Stand-in for UnityEngine's Debug (Unity engine API): every log call prints its text as a line.

namespace UnityEngine
{
	public static class Debug
	{
		static string text(object message) { return message == null ? "Null" : message.ToString(); }

		public static void Log(object message) { EngineHost.Print(text(message)); }
		public static void LogWarning(object message) { EngineHost.Print(text(message)); }
	}
}
