using UnityEngine;

/// <summary>
/// A warp hole laid over a road cell: once the runner has sunk halfway into it, the runner comes
/// out of the warp that warpIndex names, heading that warp's dir on its up side.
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

	void Update()
	{
		if (Stage.Instance.GetActiveBoard() != board)
		{
			return;
		}

		Player player = board.GetPlayer();
		if (player == null || !player.gameObject.activeSelf || !player.IsWarping() || player.warpOut)
		{
			return;
		}
		if (player.GetRoadX() != x || player.GetRoadY() != y)
		{
			return;
		}

		UITexture tex = player.GetComponentInChildren<UITexture>();
		if (tex.fillAmount <= 0.5f)
		{
			Warp target = board.lstWarp[warpIndex];
			Debug.Log("Warp: (" + x + "," + y + ") to (" + target.x + "," + target.y + ")");
			player.warpIn = true;
			player.Warp(target);
		}
	}
}
