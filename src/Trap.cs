using UnityEngine;

/// <summary>
/// A trap on a board cell: touching it crashes the runner, unless a shield takes the hit.
/// </summary>
public class Trap : Block
{
	[HideInInspector]
	public CoinInfo ci;

	Board board;

	/// <summary>
	/// Set once a shield took the hit, so staying in contact does not crash the runner.
	/// </summary>
	bool useShield = false;

	public void SetBoard(Board b)
	{
		board = b;
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.tag != "Player" || useShield)
		{
			return;
		}

		Player player = other.GetComponent<Player>();
		if (player.IsProtected())
		{
			player.SetProtected(false);
			useShield = true;
			return;
		}

		Actor.Crash(player.transform, board);
	}

	void OnTriggerExit(Collider other)
	{
		if (other.tag == "Player")
		{
			useShield = false;
		}
	}
}
