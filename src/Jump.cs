/*
 * Carries the player through a jump: EnableJump works out the landing cell and end point from the
 * facing, Update moves the player there while swelling this object's scale, and Land hands the
 * player to the road at that cell.
 */
using UnityEngine;

/// <summary>
/// The runner's jump from a pad: it flies distance cells ahead in jumpTime, its picture rising and
/// falling, then lands on the road there and runs on, or falls where there is none.
/// </summary>
public class Jump : MonoBehaviour
{
	public int distance = 2;
	public float jumpTime = 0.5f;
	public float height = 0.5f;

	Player player;
	Vector3 from;
	Vector3 to;
	int landX;
	int landY;
	float currTime;

	public void EnableJump(bool enable, Player p)
	{
		transform.localScale = Vector3.one;
		player = enable ? p : null;
		if (!enable)
		{
			return;
		}

		Road.LinkType dir = p.GetDir();
		// Diagonal facings count on both axes, and rows grow downward, so TOP gives dy -1.
		int dx = dir == Road.LinkType.LEFT || dir == Road.LinkType.LEFTTOP || dir == Road.LinkType.LEFTBOTTOM ? -1
			: dir == Road.LinkType.RIGHT || dir == Road.LinkType.RIGHTTOP || dir == Road.LinkType.RIGHTBOTTOM ? 1 : 0;
		int dy = dir == Road.LinkType.TOP || dir == Road.LinkType.LEFTTOP || dir == Road.LinkType.RIGHTTOP ? -1
			: dir == Road.LinkType.BOTTOM || dir == Road.LinkType.LEFTBOTTOM || dir == Road.LinkType.RIGHTBOTTOM ? 1 : 0;
		landX = p.GetRoadX() + dx * distance;
		landY = p.GetRoadY() + dy * distance;
		from = p.transform.localPosition;
		// Local y points up while rows grow down, hence -dy; facing RIGHT with roadSize 80 and
		// distance 2, the end point lies 160 units right of the start.
		to = from + new Vector3(dx, -dy, 0f) * Stage.Instance.GetActiveBoard().roadSize * distance;
		currTime = 0f;
		Debug.Log("Jump: from (" + p.GetRoadX() + "," + p.GetRoadY() + ") to (" + landX + "," + landY + ")");
	}

	void Update()
	{
		if (player == null || Stage.Instance.GetState() != Stage.State.PLAY)
		{
			return;
		}

		currTime += ISingleton<TimeManager>.Instance.deltaTime;
		float t = Mathf.Clamp01(currTime / jumpTime);
		player.transform.localPosition = Vector3.Lerp(from, to, t);
		// The sine peaks mid-jump: t 0.5 gives scale 1 + height, 1.5 by default.
		transform.localScale = Vector3.one * (1f + height * Mathf.Sin(t * Mathf.PI));
		if (t >= 1f)
		{
			Land();
		}
	}

	void Land()
	{
		Player p = player;
		// Clearing player first stops Update from landing again and restores the scale.
		EnableJump(false, p);

		Board board = Stage.Instance.GetActiveBoard();
		bool onBoard = landX >= 0 && landY >= 0 && landX < board.width && landY < board.height;
		// A landing cell outside the board gives LandOn null.
		p.LandOn(onBoard ? board.GetRoad(landX, landY) : null);
	}
}
