using UnityEngine;

/// <summary>
/// The exit block laid over the goal cell; the runner leaves through it facing exitUp.
/// </summary>
public class Exit : MonoBehaviour
{
	[HideInInspector]
	public Board board;
	public Road.LinkType exitUp;
}
