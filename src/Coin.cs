using UnityEngine;

/// <summary>
/// A Coin placed on a board cell; its pickup comes with the stage-play issue.
/// </summary>
public class Coin : Block
{
	[HideInInspector]
	public CoinInfo ci;

	Board board;

	public void SetBoard(Board b)
	{
		board = b;
	}
}
