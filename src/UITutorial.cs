using UnityEngine;

/// <summary>
/// The tutorial shown before a stage loads. Closing it, by its button or by back through its
/// Popup, destroys it and runs closeEvent.
/// </summary>
public class UITutorial : MonoBehaviour
{
	public delegate void CloseEvent();

	[HideInInspector]
	public CloseEvent closeEvent;

	void Start()
	{
		Popup popup = GetComponent<Popup>();
		popup.closeEvent = OnClickClose;
		if (Singleton.GetPopupManager())
		{
			Singleton.GetPopupManager().popup = popup;
		}
	}

	public void OnClickClose()
	{
		ISingleton<SoundManager>.Instance.PlaySound("button");
		if (Singleton.GetPopupManager())
		{
			Singleton.GetPopupManager().UpdatePopup();
		}
		Destroy(gameObject);
		if (closeEvent != null)
		{
			closeEvent();
		}
	}
}
