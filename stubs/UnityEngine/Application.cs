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

		public static NetworkReachability internetReachability
		{
			// Answers from EngineHost.Offline alone, giving local-network reachability whenever it
			// is false and never the carrier case, unlike Unity, which reports the device's actual
			// connection.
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
				// Japanese for every value of PLAYER_LANGUAGE except English in any letter case,
				// and also when it is unset, unlike Unity, which reports the device's language.
				return string.Equals(lang, "English", StringComparison.OrdinalIgnoreCase) ? SystemLanguage.English : SystemLanguage.Japanese;
			}
		}

		// nothing is drawn, so the shot is a blank (black) PNG of the screen's size
		public static void CaptureScreenshot(string filename)
		{
			File.WriteAllBytes(Path.Combine(persistentDataPath, filename), blankPng(Screen.width, Screen.height));
		}

		static byte[] blankPng(int width, int height)
		{
			var png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			var header = new MemoryStream();
			header.Write(bigEndian(width), 0, 4);
			header.Write(bigEndian(height), 0, 4);
			header.Write(new byte[] { 8, 2, 0, 0, 0 }, 0, 5);   // 8-bit RGB
			pngChunk(png, "IHDR", header.ToArray());
			var pixels = new MemoryStream();
			using (var zlib = new System.IO.Compression.ZLibStream(pixels, System.IO.Compression.CompressionLevel.Optimal)) {
				byte[] row = new byte[1 + width * 3];   // filter byte, then black pixels
				for (int y = 0; y < height; y++) zlib.Write(row, 0, row.Length);
			}
			pngChunk(png, "IDAT", pixels.ToArray());
			pngChunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void pngChunk(Stream png, string type, byte[] data)
		{
			byte[] body = new byte[4 + data.Length];
			System.Text.Encoding.ASCII.GetBytes(type, 0, 4, body, 0);
			Array.Copy(data, 0, body, 4, data.Length);
			uint crc = 0xFFFFFFFFu;
			foreach (byte b in body) {
				crc ^= b;
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320u ^ (crc >> 1) : crc >> 1;
			}
			png.Write(bigEndian(data.Length), 0, 4);
			png.Write(body, 0, body.Length);
			png.Write(bigEndian((int)~crc), 0, 4);
		}

		static byte[] bigEndian(int value)
		{
			return new byte[] { (byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value };
		}

		public static void Quit() { EngineHost.Print("quit"); }

		// applied at the end of the current frame
		public static void LoadLevel(string name) { EngineHost.s_pendingLevel = name; }

		public static string loadedLevelName { get { return EngineHost.CurrentScene; } }
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 1136x640 in this stub, unlike Unity, which reports the real screen size in
		/// pixels.
		/// </summary>
		public static int width { get { return 1136; } }
		public static int height { get { return 640; } }

		public static ScreenOrientation orientation = ScreenOrientation.LandscapeLeft;
		public static bool autorotateToPortrait;
		public static bool autorotateToPortraitUpsideDown;
		public static bool autorotateToLandscapeLeft = true;
		public static bool autorotateToLandscapeRight = true;
	}
}
