using UnityEngine;

/// <summary>
/// The stage's popups: pause, results and no life. Its behaviour comes with the stage-play
/// issue.
/// </summary>
public class UIPopup : MonoBehaviour
{
	public enum PopupType { None, StageSelect, Perfect, Clear, Ending }

	public GameObject noLife;

	public void ShowUI(PopupType type)
	{
	}

	public void Home()
	{
	}
}
