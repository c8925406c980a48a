/*
 * Sets up one stage button on the stage map and handles clicks on it. InitItem styles the ring,
 * line, clear marker and buttons from the stage's clear state and attaches decorations. OnClick
 * loads the stage through StageLoader when lives remain or ads are removed. Otherwise it shows a
 * get-life popup while offline, or hands off to the Unity Ads manager. The popup's GetLife reports
 * back through OnDisableGetLife, which destroys it.
 */
using UnityEngine;
using System;

public class StageMenuItem : MonoBehaviour 
{
    public UILabel stageNum;
    public UISprite clearType;
    public UISprite background;
    public UISprite stageLine;
    public UISprite stageLine0;
    public UISprite stageLinePerfect;
    public UISprite perfectBackground;
    [HideInInspector]
    public GameObject parentObject;
    [HideInInspector]
    public MainMenu mainMenu;

    /// <summary>
    /// Zero-based index passed to StageLoader; the label shows this value plus one.
    /// </summary>
    private int stageNumber;
    private Transform camTransform;
    /// <summary>
    /// Get-life popup spawned by OnClick, kept so OnDisableGetLife can destroy it.
    /// </summary>
    private GameObject getLifeInstance;

    public void InitItem(int _stageNum, StageClearType stageClearType, GameObject decoInstance, UIDraggableCamera cam)
    {
        stageNumber = _stageNum;
        stageNum.text = (_stageNum + 1).ToString();
        camTransform = cam.transform;

        // A disabled stage turns off every child UIButton component.
        UIButton[] buttons = GetComponentsInChildren<UIButton>();
        foreach (UIButton button in buttons)
        {
            if (stageClearType == StageClearType.Disable)
            {
                button.enabled = false;
            }
        }

        // stageLine0 is always hidden when present, and the first stage also hides its connecting
        // line; without stageLine0, stageLine's visibility is left unchanged.
        if (stageLine0 != null)
        {
            stageLine0.gameObject.SetActive(false);
            stageLine.gameObject.SetActive(_stageNum != 0);
        }   

        switch (stageClearType)
        {
            case StageClearType.Disable:
                background.spriteName = "stage_ring03";
                clearType.gameObject.SetActive(false);
                stageLine.spriteName = "stage_line03";
                stageLinePerfect.gameObject.SetActive(false);
                break;
            case StageClearType.Current:
                background.spriteName = "stage_ring01";
                clearType.gameObject.SetActive(true);
                // Stage index STAGE_COUNT - 1 and beyond shows a beetle marker, the others an
                // acorn; suffixes 01, 02 and 03 go with Current, Clear and Perfect.
                clearType.spriteName = GlobalDefine.STAGE_COUNT - 1 <= _stageNum ? "stage_beetle01" : "stage_acorn01";
                stageLine.spriteName = "stage_line02";
                stageLinePerfect.gameObject.SetActive(false);
                break;
            case StageClearType.Clear:
                background.spriteName = "stage_ring01";
                clearType.gameObject.SetActive(true);
                clearType.spriteName = GlobalDefine.STAGE_COUNT - 1 <= _stageNum ? "stage_beetle02" : "stage_acorn02";
                stageLine.spriteName = "stage_line02";
                stageLinePerfect.gameObject.SetActive(false);
                break;
            case StageClearType.Perfect:
                perfectBackground.gameObject.SetActive(true);
                background.spriteName = "stage_ring01";
                clearType.gameObject.SetActive(true);
                clearType.spriteName = GlobalDefine.STAGE_COUNT - 1 <= _stageNum ? "stage_beetle03" : "stage_acorn03";
                stageLine.spriteName = "stage_line02";
                stageLinePerfect.gameObject.SetActive(false);

                // Perfect stages keep the same ring sprite in every button state.
                UIButton uiButton = background.GetComponent<UIButton>();

                uiButton.normalSprite = "stage_ring01";
                uiButton.hoverSprite = "stage_ring01";
                uiButton.disabledSprite = "stage_ring01";

                // Only the first background button that tweens stageNum gets the fixed color for
                // normal, hover and disabled states.
                UIButton[] backgroundButtons = background.GetComponents<UIButton>();
                foreach (UIButton button in backgroundButtons)
                {
                    if (button.tweenTarget.name == "stageNum")
                    {
                        Color color = new Color(249f / 255f, 212f / 255f, 1f / 255f);

                        button.defaultColor = color;
                        button.hover = color;
                        button.disabledColor = color;
                        break;
                    }
                }

                break;
        }

        if (decoInstance != null)
        {
            decoInstance.transform.parent = background.transform;
            decoInstance.transform.localPosition = Vector3.zero;
            decoInstance.transform.localScale = Vector3.one;
        }

        // The last stage, while SaveGame.GetClear returns 0 and no decoration was passed in, gets
        // the animated current-stage decoration instead.
        if (decoInstance == null 
            && (_stageNum + 1) == GlobalDefine.STAGE_COUNT 
            && SaveGame.GetClear(_stageNum) == 0)
        {
            GameObject go = (GameObject)Resources.Load("Prefabs/MainMenu/CurrentStageDecoAni");
            GameObject goInstance = GameObject.Instantiate(go) as GameObject;
            goInstance.transform.parent = background.transform;
            goInstance.transform.localPosition = Vector3.zero;
            goInstance.transform.localScale = Vector3.one;
        }

        // Lets drags that start on the ring scroll the map camera.
        UIDragCamera uiDragCam = background.GetComponent<UIDragCamera>();
        uiDragCam.draggableCamera = cam;
    }

    public void OnClick()
    {
        ISingleton<SoundManager>.Instance.PlaySound("button");

        if (SaveGame.GetLifeCount() > 0 || SaveGame.GetRemoveAds())
        {
            // Frees unused assets and forces a collection before the stage loads.
            Resources.UnloadUnusedAssets();
            GC.Collect();

            StageLoader.LoadStage(stageNumber);
        }
        else
        {            
            GameObject callState = GameObject.Find("callstate");
            // Needs a callstate object with an InternetReachabilityVerifier in the scene.
            InternetReachabilityVerifier callstateScript = callState.GetComponent<InternetReachabilityVerifier>();

            if(callstateScript.status == InternetReachabilityVerifier.Status.Offline)
            {
                GameObject go = (GameObject)Resources.Load("Prefabs/GetLifeCountMain");
                GameObject goInstance = GameObject.Instantiate(go) as GameObject;
                goInstance.transform.parent = camTransform;
                goInstance.transform.localScale = Vector3.one;
                goInstance.transform.localPosition = Vector3.zero;

                Popup popup = goInstance.GetComponent<Popup>();

                // Adds a Popup component if the prefab lacks one.
                if (popup == null)
                {
                    popup = goInstance.AddComponent<Popup>();
                }

                goInstance.SetActive(true);

                GetLife getLife = goInstance.GetComponent<GetLife>();
                // GetLife's onDisableEvent is wired to OnDisableGetLife, and closing the popup
                // calls getLife.Disable.
                getLife.onDisableEvent = this.OnDisableGetLife;

                // Puts the popup and all its children on parentObject's layer.
                GlobalDefine.SetLayerRecursively(goInstance, parentObject.layer);    

                popup.closeEvent = getLife.Disable;

                Popup parentPopup = mainMenu.stageListRoot.GetComponent<Popup>();

                // The stage list root's Popup becomes the parent of this popup.
                popup.parentPopup = parentPopup;

                if (Singleton.GetPopupManager())
                {
                    Singleton.GetPopupManager().popup = popup;
                }

                getLifeInstance = goInstance;
            }
            else
            {
                // When the verifier is not offline, the Unity Ads manager handles the click
                // instead of the popup.
                Singleton.GetUnityAdsManager().OnClickUnityAds();
            }
        }
    }

    private void OnDisableGetLife()
    {
        // Guards against a second call after the instance is already gone.
        if (getLifeInstance != null)
        {
            Destroy(getLifeInstance);
            getLifeInstance = null;
        }
    }
}
