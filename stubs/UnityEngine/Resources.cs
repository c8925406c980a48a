// Stand-in for UnityEngine.Resources: prefabs and textures that the host registered under their
// path, and data files shipped in the build's Resources folder read as TextAsset. Register is
// the host's part.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<string, Func<Object>> builders = new Dictionary<string, Func<Object>>();
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		/// <summary>
		/// The host's part: build makes the asset the first time it is loaded; the objects it
		/// makes are assets, not scene objects.
		/// </summary>
		public static void Register(string path, Func<Object> build)
		{
			builders[path] = build;
			loaded.Remove(path);
		}

		public static Object Load(string path)
		{
			Object asset;
			if (loaded.TryGetValue(path, out asset) && asset != null) return asset;
			Func<Object> build;
			if (builders.TryGetValue(path, out build))
				asset = Runtime.BuildAsset(build);
			else
				asset = LoadFile(path);
			if (asset != null) loaded[path] = asset;
			return asset;
		}

		static Object LoadFile(string path)
		{
			string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
			if (!Directory.Exists(dir)) return null;
			foreach (string file in Directory.GetFiles(dir, Path.GetFileName(path) + ".*"))
				return new TextAsset(Path.GetFileName(path), File.ReadAllBytes(file));
			return null;
		}

		public static void UnloadAsset(Object asset)
		{
			foreach (KeyValuePair<string, Object> pair in loaded)
			{
				if (ReferenceEquals(pair.Value, asset))
				{
					loaded.Remove(pair.Key);
					return;
				}
			}
		}

		/// <summary>
		/// Forgets the loaded data files; registered prefabs stay as the host made them.
		/// </summary>
		public static void UnloadUnusedAssets()
		{
			foreach (string path in new List<string>(loaded.Keys))
			{
				if (loaded[path] is TextAsset) loaded.Remove(path);
			}
		}
	}
}
