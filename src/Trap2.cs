using UnityEngine;

/// <summary>
/// A trap block on one side of a road: touching it crashes the runner. A shield that takes the
/// hit breaks the trap until the stage is reset.
/// </summary>
public class Trap2 : Block
{
	Board board;

	public void SetBoard(Board b)
	{
		board = b;
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.tag != "Player")
		{
			return;
		}

		Player player = other.GetComponent<Player>();
		if (player.IsProtected())
		{
			player.SetProtected(false);
			Break(true);
			return;
		}

		Actor.Crash(player.transform, board);
	}

	void Break(bool broken)
	{
		GetComponent<BoxCollider>().enabled = !broken;
		foreach (UIWidget w in GetComponentsInChildren<UIWidget>(true))
		{
			w.enabled = !broken;
		}
	}

	public void Reset()
	{
		Break(false);
	}
}
