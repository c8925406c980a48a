using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The stage HUD: acorn and beetle counts, the pause button, and the touch area whose press is
/// the player's tap.
/// </summary>
public class UIGame : MonoBehaviour
{
	public UILabel coinLable;
	public UILabel beetleLable;
	public GameObject coinCountParent;
	public GameObject beetleCountParent;
	public GameObject pauseButton;
	public GameObject dontTouch;
	public Popup pausePopup;

	/// <summary>
	/// A tap on the touch area, unless it is blocked or the game is paused.
	/// </summary>
	public void OnTouch()
	{
		if (dontTouch.activeSelf || TimeManager.Instance.pause)
		{
			return;
		}
		Stage.Instance.Input();
	}

	/// <summary>
	/// Stops game time and shows the pause popup, which back or its resume button closes.
	/// </summary>
	public void Pause()
	{
		ISingleton<SoundManager>.Instance.PlaySound("button");
		TimeManager.Instance.pause = true;
		Stage.Instance.ShowStageSelect();
		pausePopup.closeEvent = Resume;
		if (Singleton.GetPopupManager())
		{
			Singleton.GetPopupManager().popup = pausePopup;
		}
	}

	public void Resume()
	{
		ISingleton<SoundManager>.Instance.PlaySound("button");
		Stage.Instance.HidePopup();
		TimeManager.Instance.pause = false;
		if (Singleton.GetPopupManager())
		{
			Singleton.GetPopupManager().UpdatePopup();
		}
	}

	/// <summary>
	/// Waits for the crash effect, resets the stage through callback, then waits for a tap.
	/// </summary>
	public IEnumerator Reset(Action<Board> callback, Board board)
	{
		yield return new WaitForSeconds(0.5f);
		callback(board);
		Stage.Instance.SetState(Stage.State.STOP);
		if (Singleton.GetPopupManager())
		{
			Singleton.GetPopupManager().loading = false;
		}
	}

	public void EnableDontTouch(bool enable)
	{
		dontTouch.SetActive(enable);
	}
}
