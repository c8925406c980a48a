// Stand-in for UnityEngine.PlayerPrefs: saved values kept in a file. The file is named by the
// environment variable PLAYERPREFS_FILE, else it lies under the user's home. UseFile is the
// host's part.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, int> ints;
		static string file;

		/// <summary>
		/// The host's part: keeps the values in this file from now on, starting from what it holds.
		/// </summary>
		public static void UseFile(string path)
		{
			file = path;
			ints = new Dictionary<string, int>();
			if (!File.Exists(path)) return;
			foreach (string line in File.ReadAllLines(path))
			{
				int tab = line.LastIndexOf('\t');
				int value;
				if (tab > 0 && int.TryParse(line.Substring(tab + 1), out value))
					ints[line.Substring(0, tab)] = value;
			}
		}

		static void Load()
		{
			if (ints != null) return;
			string path = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE");
			if (string.IsNullOrEmpty(path))
				path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".playerprefs", "playerprefs.txt");
			UseFile(path);
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			Load();
			int value;
			return ints.TryGetValue(key, out value) ? value : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			Load();
			ints[key] = value;
			Save();
		}

		public static void Save()
		{
			Load();
			string dir = Path.GetDirectoryName(file);
			if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, int> pair in ints) lines.Add(pair.Key + "\t" + pair.Value);
			File.WriteAllLines(file, lines);
		}
	}
}
