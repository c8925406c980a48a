using System.Collections;
using UnityEngine;

/// <summary>
/// The ending after the last stage: the HUD goes away and taps are blocked, the camera glides
/// from the board the runner left to the ending, its tweens play, then the result shows.
/// </summary>
public class Ending : MonoBehaviour
{
	[HideInInspector]
	public Transform startTransform;

	public float playTime = 3.0f;

	public void StartEnding()
	{
		Debug.Log("Ending");
		Stage.Instance.DisableUIButton();
		Stage.Instance.EnableDontTouch(true);
		Stage.Instance.MoveCamera(startTransform, transform);
		foreach (UITweener tween in GetComponentsInChildren<UITweener>(true))
		{
			tween.ResetToBeginning();
			tween.enabled = true;
		}
		StartCoroutine(PlayEnding());
	}

	IEnumerator PlayEnding()
	{
		yield return new WaitForSeconds(playTime);
		Stage.Instance.EnableDontTouch(false);
		Stage.Instance.ShowStageClear();
		if (Singleton.GetPopupManager())
		{
			Singleton.GetPopupManager().loading = false;
		}
	}
}
