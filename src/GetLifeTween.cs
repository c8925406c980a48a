/*
 * A sliding variant of the life popup. Enabling it tweens it in from the left. OnClickClose tweens
 * it back out while sliding the option panel in from the right, and the popup hides itself once
 * the exit tween finishes.
 */
using UnityEngine;

public class GetLifeTween : GetLife {
    TweenPosition tp;

    public GameObject option;

    public override void Disable () {
        // Unlike the base version, this plays no button sound.
        gameObject.SetActive(false);
        if (null != onDisableEvent) {
            onDisableEvent();
        }
        if (Singleton.GetPopupManager()) {
            Singleton.GetPopupManager().UpdatePopup();
        }
    }

    public override void OnEnable () {
        base.OnEnable();

        tp = GetComponent<TweenPosition>();

        tp.from = new Vector3(-1280.0f, -113.0f, 0);
        tp.to = new Vector3(0.0f, -113.0f, 0);
        tp.duration = 0.5f;
        tp.ResetToBeginning();
        tp.enabled = true;
        // Clearing onFinished drops any callback still registered by a close, so the opening tween
        // cannot hide the popup when it ends.
        tp.onFinished.Clear();
    }

    public void OnClickClose() {

        tp = GetComponent<TweenPosition>();

        tp.from = new Vector3(0.0f, -113.0f, 0);
        tp.to = new Vector3(-1280.0f, -113.0f, 0);
        tp.duration = 0.5f;
        tp.ResetToBeginning();
        tp.enabled = true;


        // Passing true registers Disable as a one-shot, so it runs once when this exit tween ends.
        EventDelegate.Add(tp.onFinished, Disable, true);

        TweenPosition tp2 = option.GetComponent<TweenPosition>();
        tp2.from = new Vector3(1280.0f, 0, 0);
        tp2.to = Vector3.zero;
        tp2.duration = 0.5f;
        tp2.ResetToBeginning();
        tp2.enabled = true;

        SoundManager.Instance.PlaySound("button");
    }
}
