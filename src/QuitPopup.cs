/*
 * Confirms quitting: on enable it hooks its Popup's close event to OnNo and registers that popup
 * with the popup manager; Yes quits, No hides it.
 */
using UnityEngine;

public class QuitPopup : MonoBehaviour
{
	void OnEnable()
	{
		Popup popup = gameObject.GetComponent<Popup>();
		popup.closeEvent = OnNo;
		if (Singleton.GetPopupManager())
		{
			Singleton.GetPopupManager().popup = popup;
		}
	}

	public void OnYes()
	{
		Application.Quit();
	}

	public void OnNo()
	{
		// Closing by the close event, No or Disable all run this same path.
		ISingleton<SoundManager>.Instance.PlaySound("button");

		if (Singleton.GetPopupManager())
		{
			Singleton.GetPopupManager().UpdatePopup();
		}
		gameObject.SetActive(false);
	}

	public void Disable()
	{
		OnNo();
	}
}
