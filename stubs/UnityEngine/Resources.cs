// Stand-in for UnityEngine's Resources, ScriptableObject and TextAsset (Unity engine API): prefabs from the player, data from JSON, blank placeholders.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	public class ScriptableObject : Object
	{
	}

	public class TextAsset : Object
	{
		internal string m_text = "";

		public string text { get { return m_text; } }
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> s_cache = new Dictionary<string, Object>();
		static readonly JsonSerializerOptions s_json = new JsonSerializerOptions { IncludeFields = true };

		public static Object Load(string path)
		{
			Object obj;
			if (s_cache.TryGetValue(path, out obj)) return obj;
			obj = find(path);
			if ((object)obj != null) s_cache[path] = obj;
			return obj;
		}

		internal static void clearCache() { s_cache.Clear(); }

		// 1) a prefab the player registered, 2) <path>.json naming its type, 3) a blank placeholder by extension
		static Object find(string path)
		{
			Func<GameObject> builder;
			if (EngineHost.Prefabs.TryGetValue(path, out builder)) return EngineHost.loadAsset(builder);

			string file = Path.Combine(EngineHost.ResourcesFolder, path.Replace('/', Path.DirectorySeparatorChar));
			string name = Path.GetFileName(path);
			if (File.Exists(file + ".json")) {
				string json = File.ReadAllText(file + ".json");
				string typeName;
				using (JsonDocument doc = JsonDocument.Parse(json)) typeName = doc.RootElement.GetProperty("type").GetString();
				Object data = (Object)JsonSerializer.Deserialize(json, findType(typeName), s_json);
				data.name = name;
				return data;
			}
			if (File.Exists(file + ".wav") || File.Exists(file + ".mp3") || File.Exists(file + ".ogg")) return new AudioClip { name = name };
			if (File.Exists(file + ".png") || File.Exists(file + ".jpg")) return new Texture2D { name = name };
			if (File.Exists(file + ".ttf")) return new Font { name = name };
			if (File.Exists(file + ".txt")) return new TextAsset { name = name, m_text = File.ReadAllText(file + ".txt") };
			return null;
		}

		static Type findType(string name)
		{
			foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies()) {
				Type t = asm.GetType(name);
				if (t != null) return t;
			}
			throw new TypeLoadException("no type '" + name + "' for a Resources data asset");
		}
	}
}
