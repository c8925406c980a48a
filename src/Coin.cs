using UnityEngine;

/// <summary>
/// An acorn on a board cell: the runner picks it up by touching it.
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

	void OnTriggerEnter(Collider other)
	{
		if (other.tag != "Player")
		{
			return;
		}

		board.GetCoin(true);

		GameObject goInstance = GameObject.Instantiate(Stage.Instance.coinEffectPrefab) as GameObject;
		goInstance.transform.parent = transform.parent;
		goInstance.transform.position = transform.position;
		goInstance.transform.localScale = Vector3.one;

		ISingleton<SoundManager>.Instance.PlaySound("acorn");
		Destroy(gameObject);
	}
}
