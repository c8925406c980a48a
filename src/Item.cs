using UnityEngine;

/// <summary>
/// A shield item on a board cell: touching it gives the runner a shield that takes one crash.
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

	void OnTriggerEnter(Collider other)
	{
		if (other.tag != "Player")
		{
			return;
		}

		Stage.Instance.UseProtect();
		ISingleton<SoundManager>.Instance.PlaySound("item");
		board.GetItem(gameObject);
	}
}
