// Stand-in for PreviewLabs.PlayerPrefs, a file-backed replacement of Unity's PlayerPrefs (strings kept in
// PlayerPrefs.txt under Application.persistentDataPath, written on Save), and for PlayerPrefsX, the string
// lists kept in it.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

namespace PreviewLabs
{
	public static class PlayerPrefs
	{
		private static Dictionary<string, string> m_Values;
		private static string m_File;

		private static Dictionary<string, string> Values()
		{
			string aFile = Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
			if (m_Values == null || aFile != m_File)
			{
				m_File = aFile;
				m_Values = File.Exists(aFile)
					? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(aFile))
					: new Dictionary<string, string>();
			}
			return m_Values;
		}

		public static void SetString(string key, string value) { Values()[key] = value; }

		public static string GetString(string key)
		{
			string aValue;
			return Values().TryGetValue(key, out aValue) ? aValue : "";
		}

		public static void DeleteKey(string key) { Values().Remove(key); }

		public static void Save()
		{
			string aJson = JsonSerializer.Serialize(Values());
			File.WriteAllText(m_File, aJson);
		}
	}
}

public static class PlayerPrefsX
{
	public static List<string> GetStringList(string _Key)
	{
		string aText = PreviewLabs.PlayerPrefs.GetString(_Key);
		return aText == "" ? new List<string>() : JsonSerializer.Deserialize<List<string>>(aText);
	}

	public static void SetStringList(string _Key, List<string> _L)
	{
		PreviewLabs.PlayerPrefs.SetString(_Key, JsonSerializer.Serialize(_L));
	}
}
