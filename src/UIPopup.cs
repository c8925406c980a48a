using UnityEngine;

/// <summary>
/// The stage's popups: pause (StageSelect), the results (Clear, Perfect, Ending) and no life.
/// A result lowers the music for a moment, and back or its button goes home.
/// </summary>
public class UIPopup : MonoBehaviour
{
	public enum PopupType { None, StageSelect, Perfect, Clear, Ending }

	public GameObject stageSelect;
	public GameObject perfect;
	public GameObject clear;
	public GameObject ending;
	public GameObject noLife;

	public void ShowUI(PopupType type)
	{
		stageSelect.SetActive(type == PopupType.StageSelect);
		perfect.SetActive(type == PopupType.Perfect);
		clear.SetActive(type == PopupType.Clear);
		ending.SetActive(type == PopupType.Ending);

		GameObject result = type == PopupType.Perfect ? perfect : type == PopupType.Clear ? clear : type == PopupType.Ending ? ending : null;
		if (result != null)
		{
			Debug.Log("Stage result: " + type);
			ISingleton<SoundManager>.Instance.PauseBGMandPlayBGM(1.0f);
			Popup popup = result.GetComponent<Popup>();
			popup.closeEvent = Home;
			if (Singleton.GetPopupManager())
			{
				Singleton.GetPopupManager().popup = popup;
			}
		}
	}

	public void Home()
	{
		ISingleton<SoundManager>.Instance.PlaySound("button");
		TimeManager.Instance.pause = false;
		StageLoader.LoadHome();
	}
}
