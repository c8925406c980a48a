// The host's part: the scenes and prefabs that the engine would load, built in code.
using UnityEngine.SceneManagement;

public static class Scenes
{
	public static void Register()
	{
		MainScene.RegisterPrefabs();
		SceneManager.RegisterScene("Main", MainScene.Make);
	}
}
