using UnityEngine;

/// <summary>
/// A Trap placed on a board cell; its pickup comes with the stage-play issue.
/// </summary>
public class Trap : Block
{
	[HideInInspector]
	public CoinInfo ci;

	Board board;

	public void SetBoard(Board b)
	{
		board = b;
	}
}
