/*
 * Shows a Unity ad on request and grants lives when an ad finishes. Without a connection,
 * OnClickUnityAds shows a network prompt; otherwise it shows an ad behind a loading overlay with
 * the music paused. The result callback set in Awake resumes the music, removes the overlay and,
 * only for a finished ad, runs the completion action, which Awake sets to adding reward lives.
 */
using UnityEngine;

using UnityEngine.Advertisements;

public class UnityAdsManager : MonoBehaviour {

	System.Action FuncShowAdsComplete	= null;         // 초기화? 나중에 할당

    string  GameID = "YOUR_UNITY_ADS_GAME_ID";    // 유니티 대쉬보드에서 발급해준 게임 ID

    ShowOptions _ShowOpt = new ShowOptions();		

	//-------------------------------------------------

	public void OnClickUnityAds()
	{
        // The reachability checker is looked up by object name on every click.
        GameObject netstate = GameObject.Find("callstate");
        InternetReachabilityVerifier netcheck = netstate.GetComponent < InternetReachabilityVerifier > ();
        if (netcheck.status == InternetReachabilityVerifier.Status.Offline) {
            GameObject obj = (GameObject)Resources.Load("Prefabs/UI/UINetworkStatus");
            Instantiate(obj);
        }
        else {

            // If no ad is ready, nothing is shown and no overlay is created.
            if (false == Advertisement.IsReady()) {    // 광고가 준비되지 않은 경우
                Debug.Log(" Ads CoolTime ");
                return;
            }

            GameObject obj = (GameObject)Resources.Load("Prefabs/UI/UILoadingDot");

            GameObject go = Instantiate(obj) as GameObject;
            // The fixed name lets the result callback find and remove the overlay.
            go.name = "UILoadingDot";

            Debug.Log(" Ads Start ");
            Advertisement.Show( null, _ShowOpt );

            // 광고가 올라올 때, 소리 내지 않게 함.
            SoundManager.Instance.PauseBGM();
        }

	}

     void Awake()
     {
         Advertisement.Initialize(GameID);
        _ShowOpt.resultCallback = OnFinishAdsShowCallBack;
        Init(ShowAdsComplete);
     }
	
	//-------------------------------------------------
	/// <summary>
	/// 단지 함수할당용
	/// </summary>
	/// <param name="FuncShowAdsCompleteCallback"></param>
	public void Init	( System.Action FuncShowAdsCompleteCallback )
	{
		this.FuncShowAdsComplete	= FuncShowAdsCompleteCallback;
	}

    /// <summary>
    /// 광고가 끝났을 때
    /// </summary> 
    private void OnFinishAdsShowCallBack(ShowResult result)
    {
        
        
        if (ShowResult.Finished == result)
        {
			 Debug.Log(" Ads End ");

			if ( null != this.FuncShowAdsComplete )
			{
				this.FuncShowAdsComplete();
			}
        }

        // Music resumes and the overlay is removed for every result, including skipped or failed
        // ads.
        SoundManager.Instance.PlayBGM();

        GameObject obj = GameObject.Find("UILoadingDot");
        if (obj != null)
        {
            Destroy(obj);
        }
    }
	
	private void ShowAdsComplete() 
	{
		Debug.Log( "Added life count(" + GlobalDefine.SHOW_ADS_REWARD_LIFE_COUNT +")" );    // 테스트 
        SaveGame.IncLifeCount(GlobalDefine.SHOW_ADS_REWARD_LIFE_COUNT);
	}



	//-------------------------------------------------
}
