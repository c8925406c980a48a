/*
 * Controls the main menu. Awake makes sure a "3rdParty" object exists, and Start reloads the save
 * and resets the shared popup manager. The OnClick handlers open windows, start play or offer
 * lives. Each window they open is registered as the popup manager's current popup, with a close
 * callback. Update swaps the life icon depending on whether ads were removed.
 */
using UnityEngine;

public class MainMenu : MonoBehaviour {
    public GameObject optionWindow;
    public UIScrollView scrollView;
    public GameObject stageBar;

    public GameObject stageListRoot;
    public StageList stageList;

    public Camera tableCamera;

    public GameObject mainMenuItems;

    public GameObject loading;

    public GameObject getLife;

    public UISprite life;

    public GameObject quitPopup;

    void Awake () {
        // The prefab is instantiated only when no object named "3rdParty" is found, and the
        // instance is renamed so that this lookup matches it next time.
        if (null == GameObject.Find("3rdParty")) {
            GameObject obj = (GameObject)Resources.Load("Prefabs/3rdParty");
            GameObject thirdparty = (GameObject)Instantiate(obj);
            thirdparty.name = "3rdParty";
        }
    }
    // Use this for initialization
    void Start () {
        SaveGame.ReloadSaveGame();
        if (Singleton.GetPopupManager()) {
            // Resets the shared manager: no current popup, loading off, and this scene's quit
            // popup assigned.
            Singleton.GetPopupManager().popup = null;
            Singleton.GetPopupManager().loading = false;
            Singleton.GetPopupManager().quitPopup = quitPopup;
        }

        SoundManager.Instance.Init();

        if(Singleton.checkAchievement.achievementChecked)
        {
            GameObject loadAchievement = GameObject.Find("LoadAchievement");
            loadAchievement.SetActive(false);
        }
        
    }

    public void OnClickOption() {
        optionWindow.SetActive(true);

        TweenPosition tp = mainMenuItems.GetComponent<TweenPosition>();
        tp.from = Vector3.zero;
        // Slides the menu items 1280 units to the right over 0.5 seconds while the option window
        // opens.
        tp.to = new Vector3(1280.0f, 0, 0);
        tp.duration = 0.5f;
        tp.ResetToBeginning();
        tp.enabled = true;

        Popup p = optionWindow.GetComponent<Popup>();
        Option option = optionWindow.GetComponent<Option>();
        // Closing through this Popup runs Option.OnClickClose, the option window's own close
        // handler.
        p.closeEvent = option.OnClickClose;

        if (Singleton.GetPopupManager()) {
            Singleton.GetPopupManager().popup = p;
        }

        SoundManager.Instance.PlaySound("button");
    }

    public void OnClickStage() {
        stageBar.SetActive(true);
        stageListRoot.SetActive(true);
        gameObject.SetActive(false);

        Popup popup = stageListRoot.GetComponent<Popup>();
        // The menu has hidden itself, and stageList.OnHome becomes the stage list's close
        // callback.
        popup.closeEvent = stageList.OnHome;
        if (Singleton.GetPopupManager()) {
            Singleton.GetPopupManager().popup = popup;
        }

        SoundManager.Instance.PlaySound("button");
    }

    public void OnClickPlay() {
        SoundManager.Instance.PlaySound("button");
            // Play starts when at least one life remains or ads were removed. With 0 lives and ads
            // present, an offline device gets the life popup and any other status goes straight to
            // an ad.
            if (SaveGame.GetLifeCount() > 0 || SaveGame.GetRemoveAds()) {
                int stageIndex = SaveGame.GetCurrentStage();
                StageLoader.LoadStage(stageIndex);
            }
            else {
                GameObject obj = GameObject.Find("callstate");
                // Expects an active object named "callstate" that carries an
                // InternetReachabilityVerifier.
                InternetReachabilityVerifier script = obj.GetComponent<InternetReachabilityVerifier>();
                if(script.status == InternetReachabilityVerifier.Status.Offline) 
                    OnGetLife();
                else
                    Singleton.GetUnityAdsManager().OnClickUnityAds();
            }
    }

    public void OnGetLife() {
        // With ads removed, this popup is never shown.
        if (false == SaveGame.GetRemoveAds()) {
            SoundManager.Instance.PlaySound("button");
            getLife.SetActive(true);
            Popup popup = getLife.GetComponent<Popup>();
            GetLife gl = getLife.GetComponent<GetLife>();
            popup.closeEvent = gl.Disable;

            if (Singleton.GetPopupManager()) {
                Singleton.GetPopupManager().popup = popup;
            }
        }
    }

    void Update() {
        if (SaveGame.GetRemoveAds()) {
            life.spriteName = "home_life03";
        }
        else {
            life.spriteName = "home_life01";
        }
    }
}
