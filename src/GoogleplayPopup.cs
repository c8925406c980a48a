/*
 * Slides this panel in from the left each time it is enabled, and on close slides it back out
 * while the option panel slides in from the right. The achievement and leaderboard buttons open
 * the social screens once logged in and otherwise start a login. Closing ends with a one-shot
 * Disable callback, so the object deactivates only after its slide-out finishes.
 */
using UnityEngine;

public class GoogleplayPopup : MonoBehaviour
{

    TweenPosition tp;
    public GameObject option;
    void OnEnable()
    {
        tp = GetComponent<TweenPosition>();
        tp.from = new Vector3(-1280f, 0, 0f);
        tp.to = Vector3.zero;
        tp.duration = 0.5f;
        tp.ResetToBeginning();
        tp.enabled = true;
        // Drops any Disable callback still attached from an earlier close, so finishing the
        // slide-in cannot deactivate the panel.
        tp.onFinished.Clear();
    }

    public void OnAchievement()
    {
        ISingleton<SoundManager>.Instance.PlaySound("button");
        // Before login, this call only starts the login; the achievements are not shown in the
        // same tap.
        if (SocialAPI.bLogin == true)
            SocialAPI.ShowAchievementUI();
        else
            SocialAPI.LoginSocial();
    }
    public void OnLeaderboard()
    {
        ISingleton<SoundManager>.Instance.PlaySound("button");
        if (SocialAPI.bLogin == true)
            SocialAPI.ShowLeaderBoard();
        else
            SocialAPI.LoginSocial();
    }

    public void Disable()
    {
        gameObject.SetActive(false);
    }

    public void OnClickClose()
    {
        tp = GetComponent<TweenPosition>();
        tp.from = Vector3.zero;
        tp.to = new Vector3(-1280f, 0, 0f);
        tp.duration = 0.5f;
        tp.ResetToBeginning();
        tp.enabled = true;
        // The true argument makes Disable run once, on this slide-out's finish only.
        EventDelegate.Add(tp.onFinished, Disable, true);

        TweenPosition ptp = option.GetComponent<TweenPosition>();
        // Starting at 1280 while this panel heads to -1280 makes the two panels swap places over
        // the same 0.5 seconds.
        ptp.from = new Vector3(1280f, 0, 0f);
        ptp.to = Vector3.zero;
        ptp.duration = 0.5f;
        ptp.ResetToBeginning();
        ptp.enabled = true;

        ISingleton<SoundManager>.Instance.PlaySound("button");
        if (Singleton.GetPopupManager())
            Singleton.GetPopupManager().UpdatePopup();
    }
}
