using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The stage HUD: acorn and beetle counts, the pause button, and the touch area. Its behaviour
/// comes with the stage-play issue.
/// </summary>
public class UIGame : MonoBehaviour
{
	public UILabel coinLable;
	public UILabel beetleLable;
	public GameObject coinCountParent;
	public GameObject beetleCountParent;
	public GameObject pauseButton;

	public void Pause()
	{
	}

	public IEnumerator Reset(Action<Board> callback, Board board)
	{
		yield break;
	}

	public void EnableDontTouch(bool enable)
	{
	}
}
