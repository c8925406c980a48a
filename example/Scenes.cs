// The host's part: the scenes and prefabs that the engine would load, built in code.
using UnityEngine.SceneManagement;

public static class Scenes
{
	public static void Register()
	{
		MainScene.RegisterPrefabs();
		StagePrefabs.Register();
		SceneManager.RegisterScene("Main", MainScene.Make);
		for (int i = 1; i <= GlobalDefine.STAGE_COUNT; i++)
			SceneManager.RegisterScene(string.Format(GlobalDefine.STAGE_NAME_FORMAT, i), i == 2 ? PartsStage.Make : i == GlobalDefine.STAGE_COUNT ? StageScene.MakeLast : StageScene.Make);
	}
}
