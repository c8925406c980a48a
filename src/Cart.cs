using UnityEngine;

/// <summary>
/// A cart on rails from its start cell to its end cell. The runner that reaches the cell where it
/// waits rides it to the other end and goes on to the road beyond, or falls if there is none.
/// </summary>
public class Cart : Block
{
	public enum CartState { BEFORESTART, MOVETOEND, ENDSTOP, MOVETOSTART }

	[HideInInspector]
	public CartState state;
	[HideInInspector]
	public int startX;
	[HideInInspector]
	public int startY;
	[HideInInspector]
	public int endX;
	[HideInInspector]
	public int endY;
	[HideInInspector]
	public int size;
	[HideInInspector]
	public float speed;

	Board board;
	Actor rider;
	float currTime;

	public CartState GetState()
	{
		return state;
	}

	public void SetBoard(Board b)
	{
		board = b;
	}

	/// <summary>
	/// Waits at its start cell.
	/// </summary>
	public void Init()
	{
		state = CartState.BEFORESTART;
		currTime = 0f;
		transform.localPosition = board.GetCenterPos(startX, startY);
	}

	public void EnterPlayer(Actor actor)
	{
		rider = actor;
		state = state == CartState.ENDSTOP ? CartState.MOVETOSTART : CartState.MOVETOEND;
		currTime = 0f;
		rider.SetState(Actor.ActorState.CART);
		rider.SetDir(GetTravelDir());
		Debug.Log("Cart: " + state);
	}

	void Update()
	{
		if (Stage.Instance.GetState() == Stage.State.PLAY)
		{
			Update(ISingleton<TimeManager>.Instance.deltaTime);
		}
	}

	/// <summary>
	/// Moves toward the stop it heads for at speed cells a second, with its rider on its side.
	/// </summary>
	public void Update(float deltaTime)
	{
		if (state != CartState.MOVETOEND && state != CartState.MOVETOSTART)
		{
			return;
		}

		bool toEnd = state == CartState.MOVETOEND;
		Vector3 from = toEnd ? board.GetCenterPos(startX, startY) : board.GetCenterPos(endX, endY);
		Vector3 to = toEnd ? board.GetCenterPos(endX, endY) : board.GetCenterPos(startX, startY);
		int cells = Mathf.Max(Mathf.Abs(endX - startX), Mathf.Abs(endY - startY));

		currTime += deltaTime;
		float ratio = cells > 0 && speed > 0f ? currTime * speed / cells : 1f;
		transform.localPosition = Vector3.Lerp(from, to, ratio);

		if (rider != null)
		{
			rider.transform.position = transform.position + rider.GetRoad().GetOffset(rider.GetUp());
		}

		if (ratio >= 1f)
		{
			state = toEnd ? CartState.ENDSTOP : CartState.BEFORESTART;
			Debug.Log("Cart: " + state);
			if (toEnd)
			{
				ReleasePlayer(endX, endY);
			}
			else
			{
				ReleasePlayer(startX, startY);
			}
		}
	}

	void ReleasePlayer(int x, int y)
	{
		Actor actor = rider;
		rider = null;
		if (actor == null)
		{
			return;
		}

		actor.linkOut = actor.GetDir();
		actor.LandOn(board.GetNextLink(x, y, actor));
	}

	Road.LinkType GetTravelDir()
	{
		int dx = endX - startX;
		int dy = endY - startY;
		if (state == CartState.MOVETOSTART)
		{
			dx = -dx;
			dy = -dy;
		}
		if (Mathf.Abs(dx) > Mathf.Abs(dy))
		{
			return dx > 0 ? Road.LinkType.RIGHT : Road.LinkType.LEFT;
		}
		return dy > 0 ? Road.LinkType.BOTTOM : Road.LinkType.TOP;
	}
}
