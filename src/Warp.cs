using UnityEngine;

/// <summary>
/// A warp hole laid over a road cell; it sends the runner to the warp that warpIndex names. The
/// sending comes with the moving-parts issue.
/// </summary>
public class Warp : MonoBehaviour
{
	[HideInInspector]
	public int x;
	[HideInInspector]
	public int y;
	[HideInInspector]
	public Board board;
	[HideInInspector]
	public Road childRoad;
	[HideInInspector]
	public int warpIndex;

	public Road.LinkType up;
	public Road.LinkType dir;
}
