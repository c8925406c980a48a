/*
 * Drives a popup that offers extra lives. Update redraws it every frame from saved state.
 * GetFreeLife and PurchaseRemoveAds hand the request to the ads and purchase managers. Disable
 * hides the popup, then notifies onDisableEvent and asks the popup manager to refresh.
 */
using UnityEngine;

public class GetLife : MonoBehaviour {

    public GameObject lifeCount;
    public UILabel lifeCountLabel;
    public delegate void OnDisableEvent();

    /// <summary>
    /// Hidden from the Inspector, so it is set only from code; Disable invokes it after the popup
    /// is deactivated.
    /// </summary>
    [HideInInspector]
    public OnDisableEvent onDisableEvent;

    public UISprite lifeSprite;
    public UISprite showAdsSprite;

    public GameObject infinitySprite;

    public UISprite background;
    public Transform free;
    public Transform purchase;
    public GameObject price;

    // Use this for initialization
    public virtual void OnEnable () {
    }

    public virtual void Disable () {
        SoundManager.Instance.PlaySound("button");
        // The object is deactivated before the callback runs, so a handler already sees the popup
        // hidden.
        gameObject.SetActive(false);
        if (null != onDisableEvent) {
            onDisableEvent();
        }
        if (Singleton.GetPopupManager()) {
            Singleton.GetPopupManager().UpdatePopup();
        }
    }

    public void GetFreeLife() {
        // An ad is offered only while ads have not been removed and the saved count is below
        // LIMIT_LIFE_COUNT; at 100 lives the button does nothing.
        if (false == SaveGame.GetRemoveAds() && GlobalDefine.LIMIT_LIFE_COUNT > SaveGame.GetLifeCount()) {
            SoundManager.Instance.PlaySound("button");
            Singleton.GetUnityAdsManager().OnClickUnityAds();
        }
    }

    public void PurchaseRemoveAds() {
            GameObject obj = (GameObject)Resources.Load("Prefabs/UI/UILoadingDot");
            GameObject loadingdot = (GameObject)Instantiate(obj);
            // Naming the instance replaces the "(Clone)" suffix Unity gives instantiated objects.
            loadingdot.name = "UILoadingDot";
            SoundManager.Instance.PlaySound("button");
            Singleton.GetIABManager().OnClickBuy();
    }
	
    void Update () {
    if (SaveGame.GetRemoveAds()){
            lifeCountLabel.gameObject.SetActive(false);
            UIButton btn = showAdsSprite.GetComponent<UIButton>();
            btn.SetState(UIButtonColor.State.Disabled, true);
            infinitySprite.SetActive(true);
	}
	else{
            lifeCountLabel.gameObject.SetActive(true);
            int life = SaveGame.GetLifeCount();
            lifeCountLabel.text = " : " + life;

            if (null != lifeSprite) {
                // One or more lives shows "life 01"; zero or fewer shows "life 04".
                if (life > 0) {
                    lifeSprite.spriteName = "life 01";
                }
                else {
                    lifeSprite.spriteName = "life 04";
                }
            }
        }
    }
}
