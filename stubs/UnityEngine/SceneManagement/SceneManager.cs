// Stand-in for UnityEngine.SceneManagement: scenes are built by the builders that the host
// registered under their names. RegisterScene, GetActiveScene and Scene are the host's part.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name;
	}

	public static class SceneManager
	{
		static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
		static string pending;
		static string active;

		/// <summary>
		/// The host's part: build makes the scene's objects in code.
		/// </summary>
		public static void RegisterScene(string name, Action build) { builders[name] = build; }

		/// <summary>
		/// At the end of the frame the objects not kept on load are destroyed and the scene is
		/// built.
		/// </summary>
		public static void LoadScene(string sceneName) { pending = sceneName; }

		public static Scene GetActiveScene() { return new Scene { name = active }; }

		internal static void LoadPending()
		{
			if (pending == null) return;
			string name = pending;
			pending = null;
			Action build;
			if (!builders.TryGetValue(name, out build))
			{
				Debug.Log("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
				return;
			}
			Runtime.UnloadScene();
			active = name;
			Runtime.BuildScene(build);
		}

		internal static void Clear()
		{
			pending = null;
			active = null;
		}
	}
}
