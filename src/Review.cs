using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The review prompt of the loading screen: OK or Cancel is remembered in the save, then the
/// stage loads.
/// </summary>
public class Review : MonoBehaviour
{
	[HideInInspector]
	public string sceneName;
	[HideInInspector]
	public int stageIndex;

	public void OnClickOK()
	{
		ISingleton<SoundManager>.Instance.PlaySound("button");
		SaveGame.SetReviewOK();
		SceneManager.LoadScene(sceneName);
	}

	public void OnClickCancel()
	{
		ISingleton<SoundManager>.Instance.PlaySound("button");
		SaveGame.SetReviewCancel();
		SceneManager.LoadScene(sceneName);
	}
}
