using UnityEngine;

/// <summary>
/// Lives on 3rdParty across scenes and answers the back key: it closes the open popup, else
/// pauses a stage, else opens the quit popup of the menu. Nothing answers while loading.
/// </summary>
public class PopupManager : MonoBehaviour
{
	[HideInInspector]
	public Popup popup;
	[HideInInspector]
	public bool loading;
	[HideInInspector]
	public GameObject quitPopup;
	[HideInInspector]
	public System.Action pauseEvent;

	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape) && !loading)
		{
			if (popup != null && popup.closeEvent != null)
			{
				popup.closeEvent();
			}
			else if (Stage.Instance != null)
			{
				if (pauseEvent != null)
				{
					pauseEvent();
				}
			}
			else if (quitPopup != null)
			{
				quitPopup.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Called once the open popup has closed: its parent becomes the open popup.
	/// </summary>
	public void UpdatePopup()
	{
		popup = popup != null ? popup.parentPopup : null;
	}
}
