/*
 * Shows a how-to panel with two pages, always reopening on page one and sliding in from the left.
 * Closing slides it out to the left and brings the option panel in from the right, then
 * deactivates it through a one-shot finish callback.
 */
using UnityEngine;

public class How : MonoBehaviour
{

    TweenPosition tp;
    public GameObject how1;
    public GameObject how2;
    public GameObject option;
    void OnEnable()
    {
        // Resets to the first page so a reopened panel never keeps the page it was closed on.
        OnHow1();
       
        tp = GetComponent<TweenPosition>();
        tp.from = new Vector3(-1280f, 0, 0f);
        tp.to = Vector3.zero;
        tp.duration = 0.5f;
        tp.ResetToBeginning();
        tp.enabled = true;
        // Removes a Disable callback left by an earlier close, so the slide-in does not hide the
        // panel.
        tp.onFinished.Clear();
    }

    public void OnHow1()
    {
        how1.SetActive(true);
        how2.SetActive(false);
    }

    public void OnHow2()
    {
        how1.SetActive(false);
        how2.SetActive(true);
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
        // Runs once, deactivating the panel when the slide to -1280 completes.
        EventDelegate.Add(tp.onFinished, Disable, true);

        TweenPosition ptp = option.GetComponent<TweenPosition>();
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
