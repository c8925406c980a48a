using UnityEngine;

/// <summary>
/// A Item placed on a board cell; its pickup comes with the stage-play issue.
/// </summary>
public class Item : Block
{
	[HideInInspector]
	public CoinInfo ci;

	Board board;

	public void SetBoard(Board b)
	{
		board = b;
	}
}
