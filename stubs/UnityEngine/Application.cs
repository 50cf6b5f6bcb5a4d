// Stand-in for UnityEngine's Application, Screen and their enums (Unity engine API), answering as an iPhone would.
using System;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor = 0,
		OSXPlayer = 1,
		WindowsPlayer = 2,
		WindowsEditor = 7,
		IPhonePlayer = 8,
		Android = 11,
	}

	public enum SystemLanguage
	{
		Chinese,
		English,
		French,
		German,
		Italian,
		Japanese,
		Korean,
		Portuguese,
		Russian,
		Spanish,
		Unknown,
	}

	public enum NetworkReachability
	{
		NotReachable = 0,
		ReachableViaCarrierDataNetwork = 1,
		ReachableViaLocalAreaNetwork = 2,
	}

	public enum ScreenOrientation
	{
		Unknown = 0,
		Portrait = 1,
		PortraitUpsideDown = 2,
		LandscapeLeft = 3,
		Landscape = 3,
		LandscapeRight = 4,
		AutoRotation = 5,
	}

	public static class Application
	{
		public static int targetFrameRate = -1;

		public static RuntimePlatform platform { get { return EngineHost.Platform; } }

		public static bool isEditor { get { return false; } }

		public static NetworkReachability internetReachability
		{
			get { return EngineHost.Offline ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork; }
		}

		public static string persistentDataPath
		{
			get
			{
				string path = Path.Combine(Path.GetTempPath(), "ninja-player");
				Directory.CreateDirectory(path);
				return path;
			}
		}

		public static SystemLanguage systemLanguage
		{
			get
			{
				string lang = Environment.GetEnvironmentVariable("PLAYER_LANGUAGE");
				return string.Equals(lang, "English", StringComparison.OrdinalIgnoreCase) ? SystemLanguage.English : SystemLanguage.Japanese;
			}
		}

		// nothing is drawn, so the shot is a blank file
		public static void CaptureScreenshot(string filename)
		{
			File.WriteAllBytes(Path.Combine(persistentDataPath, filename), new byte[0]);
		}

		public static void OpenURL(string url) { EngineHost.Print("url: " + url); }

		public static void Quit() { EngineHost.Print("quit"); }

		// applied at the end of the current frame
		public static void LoadLevel(string name) { EngineHost.s_pendingLevel = name; }

		public static string loadedLevelName { get { return EngineHost.CurrentScene; } }
	}

	public static class Screen
	{
		public static int width { get { return 1136; } }
		public static int height { get { return 640; } }

		public static ScreenOrientation orientation = ScreenOrientation.LandscapeLeft;
		public static bool autorotateToPortrait;
		public static bool autorotateToPortraitUpsideDown;
		public static bool autorotateToLandscapeLeft = true;
		public static bool autorotateToLandscapeRight = true;
	}
}
