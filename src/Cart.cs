using UnityEngine;

/// <summary>
/// A cart that carries the runner from its start cell to its end cell; the ride comes with the
/// moving-parts issue.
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

	public CartState GetState()
	{
		return state;
	}

	public void SetBoard(Board b)
	{
		board = b;
	}

	public void Init()
	{
		state = CartState.BEFORESTART;
	}

	public void EnterPlayer(Actor actor)
	{
	}

	public void Update(float deltaTime)
	{
	}
}
