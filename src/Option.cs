/*
 * Drives an options panel that shows BGM, sound and ad-removal toggles from saved settings, slides
 * itself in and out with a TweenPosition, and opens the help, get-life and Google Play windows.
 * RefreshOption is the shared step. Toggles and restore results call it so that the Android and
 * iOS button sets show sprites matching PlayerPrefs and the saved ad flag. Opening a sub-window
 * slides this panel to x = +1280 and registers that window's Popup with the popup manager. Closing
 * slides the panel to -1280, deactivates it when the tween ends, and slides the main menu items
 * back in from +1280.
 */
using UnityEngine;

public class Option : MonoBehaviour 
{
	public UIButton bgmCheck, soundCheck, removeADs;
	public UIButton bgmCheck_ios, soundCheck_ios, removeADs_ios;
	TweenPosition tp;
	public GameObject mainMenuItems;
	public GameObject howWindow;
	public GameObject getLifeWindow;
	public UIButton gameCenter;

	public GameObject googlePlayWindow;
	
	//iOS_Check
	public GameObject background_aos;
	public GameObject background_ios;

	void Start () 
	{
	}

	/// <summary>
	/// Each activation forces the Android background on and the iOS one off, then slides the panel
	/// from x = -1280 to 0 over half a second. Clearing onFinished keeps any earlier callback, such
	/// as Disable from OnClickClose, from firing when this slide-in ends.
	/// </summary>
	void OnEnable()
	{
		background_ios.SetActive(false);
		background_aos.SetActive(true);

		RefreshOption();
		tp = GetComponent<TweenPosition>();
		tp.from = new Vector3(-1280, 0, 0);
		tp.to = Vector3.zero;
		tp.duration = 0.5f;
		tp.ResetToBeginning();
		tp.enabled = true;
		tp.onFinished.Clear();
	}
	
	public void RefreshOption()
	{
		//설정값 가져오기
		int bgm = PlayerPrefs.GetInt(GlobalDefine.OPTION_BGM, 1);
		int sound = PlayerPrefs.GetInt(GlobalDefine.OPTION_SOUND, 1);
		bool isRemoveAds = SaveGame.GetRemoveAds();

		string fileName;

		// A value above zero means on, and a missing key defaults to 1, so both settings start on.
		// Each control picks a normal/pressed sprite pair from its state and writes it to both the
		// Android and iOS buttons and to their UISprite components.
		fileName = bgm > 0 ? "option_bgm 01" : "option_bgm 03";
		bgmCheck.normalSprite = bgmCheck_ios.normalSprite = fileName;
		bgmCheck.hoverSprite = bgmCheck_ios.hoverSprite = fileName;
		bgmCheck.disabledSprite = bgmCheck_ios.disabledSprite = fileName;
		bgmCheck.pressedSprite = bgmCheck_ios.pressedSprite = bgm > 0 ? "option_bgm 02" : "option_bgm 04";
		UISprite bgmSprite = bgmCheck.GetComponent<UISprite>();
		bgmSprite.spriteName = fileName;
		bgmSprite = bgmCheck_ios.GetComponent<UISprite>();
		bgmSprite.spriteName = fileName;

		fileName = sound > 0 ? "option_sound 01" : "option_sound 03";
		soundCheck.normalSprite = soundCheck_ios.normalSprite = fileName;
		soundCheck.hoverSprite = soundCheck_ios.hoverSprite = fileName;
		soundCheck.disabledSprite = soundCheck_ios.disabledSprite = fileName;
		soundCheck.pressedSprite = soundCheck_ios.pressedSprite = sound > 0 ? "option_sound 02" : "option_sound 04";
		UISprite soundSprite = soundCheck.GetComponent<UISprite>();
		soundSprite.spriteName = fileName;
		soundSprite = soundCheck_ios.GetComponent<UISprite>();
		soundSprite.spriteName = fileName;

		// With ads removed, all four states use "option_life 03", so pressing looks the same as
		// not pressing. Otherwise the button uses 01 when normal and 02 when pressed.
		fileName = isRemoveAds ? "option_life 03" : "option_life 01";
		removeADs.normalSprite = removeADs_ios.normalSprite = fileName;
		removeADs.hoverSprite = removeADs_ios.hoverSprite = fileName;
		removeADs.disabledSprite = removeADs_ios.disabledSprite = fileName;
		removeADs.pressedSprite = removeADs_ios.pressedSprite = isRemoveAds ? "option_life 03" : "option_life 02";
		UISprite removeSprite = removeADs.GetComponent<UISprite>();
		removeSprite.spriteName = fileName;
		removeSprite = removeADs_ios.GetComponent<UISprite>();
		removeSprite.spriteName = fileName;

		// The gameCenter button gets the same Google sprites whatever the saved settings are.
		gameCenter.normalSprite = "option_google 01";
		gameCenter.hoverSprite = "option_google 01";
		gameCenter.disabledSprite = "option_google 01";
		gameCenter.pressedSprite = "option_google 02";
		UISprite gameCenterSprite = gameCenter.GetComponent<UISprite>();
		gameCenterSprite.spriteName = "option_google 01";
	}

	public void OnClickBGM()
	{
		int bgm = PlayerPrefs.GetInt(GlobalDefine.OPTION_BGM, 1);
		// The toggle uses 1 - value, so 1 becomes 0 and 0 becomes 1.
		bgm = 1 - bgm;
		PlayerPrefs.SetInt(GlobalDefine.OPTION_BGM, bgm);
		RefreshOption();

		// The value is read again after saving; BGM is paused at 0 and played otherwise.
		bgm = PlayerPrefs.GetInt(GlobalDefine.OPTION_BGM, 1);
		if(bgm == 0)
		{
			ISingleton<SoundManager>.Instance.PauseBGM();
		}
		else
		{
			ISingleton<SoundManager>.Instance.PlayBGM();
		}
	}
	
	public void OnClickSound()
	{
		int sound = PlayerPrefs.GetInt(GlobalDefine.OPTION_SOUND, 1);
		sound = 1 - sound;
		PlayerPrefs.SetInt(GlobalDefine.OPTION_SOUND, sound);
		// Unlike OnClickBGM, no SoundManager call follows this change.
		RefreshOption();
	}

	public void Disable()
	{
		gameObject.SetActive(false);
	}

	// 확인을 클릭하면 창이 닫힙니다.
	public void OnClickClose()
	{
		tp = GetComponent<TweenPosition>();
		tp.from = new Vector3(0, 0, 0);
		tp.to = new Vector3(-1280, 0, 0);
		tp.duration = 0.5f;
		tp.ResetToBeginning();
		tp.enabled = true;
		// Passing true adds Disable as a one-shot callback, so the panel is deactivated once when
		// the slide-out ends.
		EventDelegate.Add(tp.onFinished, Disable, true);

		// The main menu slides in from +1280 while this panel leaves to the left, and both tweens
		// last 0.5 s.
		TweenPosition mainMenuItems_tp = mainMenuItems.GetComponent<TweenPosition>();
		mainMenuItems_tp.from = new Vector3(1280, 0, 0);
		mainMenuItems_tp.to = new Vector3(0, 0, 0);
		mainMenuItems_tp.duration = 0.5f;
		mainMenuItems_tp.ResetToBeginning();
		mainMenuItems_tp.enabled = true;
		ISingleton<SoundManager>.Instance.PlaySound("button");
		
		// Because the manager is checked first, closing still works when no popup manager exists.
		if(Singleton.GetPopupManager())
		{
			Singleton.GetPopupManager().UpdatePopup();
		}
	}

    public void OnClickHow()
	{
		// The sub-window is activated first, and then this panel slides from 0 to +1280.
		// OnClickGetLife and OnClickGameCenter follow the same steps.
		howWindow.SetActive(true);
		
		// 나 자신을 이동시킨다
		TweenPosition tp = GetComponent<TweenPosition>();
		tp.from = new Vector3(0,0,0);
		tp.to = new Vector3(1280, 0, 0);
		tp.duration = 0.5f;
		tp.ResetToBeginning();
		tp.enabled = true;

		//PopupManager 등록.
		Popup popup = howWindow.GetComponent<Popup>();
		How script = howWindow.GetComponent<How>();
		// The Popup's closeEvent is set to the How script's close handler before the Popup is
		// handed to the popup manager.
		popup.closeEvent = script.OnClickClose;
		if(Singleton.GetPopupManager())
		{
			Singleton.GetPopupManager().popup = popup;
		}
		
		ISingleton<SoundManager>.Instance.PlaySound("button");
	}
    public void OnClickGetLife()
	{
		// With ads removed, the click does nothing: no window opens, no tween runs and no sound
		// plays.
		if(!SaveGame.GetRemoveAds())
		{
			getLifeWindow.SetActive(true);
			
			// 나 자신을 이동시킨다
			TweenPosition tp = GetComponent<TweenPosition>();
			tp.from = new Vector3(0,0,0);
			tp.to = new Vector3(1280, 0, 0);
			tp.duration = 0.5f;
			tp.ResetToBeginning();
			tp.enabled = true;

			
			//PopupManager 등록.
			Popup popup = getLifeWindow.GetComponent<Popup>();
			GetLifeTween script = getLifeWindow.GetComponent<GetLifeTween>();
			popup.closeEvent = script.OnClickClose;
			if(Singleton.GetPopupManager())
			{
				Singleton.GetPopupManager().popup = popup;
			}		
			ISingleton<SoundManager>.Instance.PlaySound("button");
		}
	}
	
	public void OnClickRemoveAds()
	{
		
	}
	
	public void OnClickGameCenter()
	{
		googlePlayWindow.SetActive(true);
		
		// 나 자신을 이동시킨다
		TweenPosition tp = GetComponent<TweenPosition>();
		tp.from = new Vector3(0,0,0);
		tp.to = new Vector3(1280, 0, 0);
		tp.duration = 0.5f;
		tp.ResetToBeginning();
		tp.enabled = true;

		//PopupManager 등록.
		Popup popup = googlePlayWindow.GetComponent<Popup>();
		GoogleplayPopup script = googlePlayWindow.GetComponent<GoogleplayPopup>();
		popup.closeEvent = script.OnClickClose;
		if(Singleton.GetPopupManager())
		{
			Singleton.GetPopupManager().popup = popup;
		}		
		ISingleton<SoundManager>.Instance.PlaySound("button");
	}
	
	public void OnClickRestore()
	{
	}

	public void RestoreEnd(string err)
	{
		RestoreUpdate(err);
	}

	public void RestoreUpdate(string err)
	{
		// A loading indicator found by name is destroyed if present, and then the refresh lets the
		// ad-removal sprite show a restored purchase.
		GameObject obj = GameObject.Find("UILoadingDot");
		if(obj != null)
			Destroy(obj);
		
		RefreshOption();
		
		// Removing this handler from both restore events means a later failure or finish does not
		// call it again. In C#, removing a handler that was never added does nothing.
		IABEventListener.RestoreFailed -= RestoreUpdate;
		IABEventListener.RestoreFinished -= RestoreUpdate;
	}
}
