using UnityEngine;

/// <summary>
/// A trap block; its kill and its reset come with the stage-play issue.
/// </summary>
public class Trap2 : Block
{
	Board board;

	public void SetBoard(Board b)
	{
		board = b;
	}

	public void Reset()
	{
	}
}
