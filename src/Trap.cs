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

		Crash(player, board);
	}

	void OnTriggerExit(Collider other)
	{
		if (other.tag == "Player")
		{
			useShield = false;
		}
	}

	/// <summary>
	/// The runner crashes: the stage stops, and the crash effect tells the board PlayerDie once it
	/// has played.
	/// </summary>
	public static void Crash(Player player, Board board)
	{
		Stage.Instance.SetState(Stage.State.RESET);
		Stage.Instance.DisablePlayer();

		GameObject goInstance = GameObject.Instantiate(Stage.Instance.playerEffectPrefab) as GameObject;
		goInstance.transform.parent = player.transform.parent;
		goInstance.transform.localPosition = player.transform.localPosition;
		goInstance.transform.localRotation = player.transform.localRotation;
		goInstance.transform.localScale = player.transform.localScale;

		TextureSequence effect = goInstance.GetComponentInChildren<TextureSequence>();
		effect.eventObject = board.gameObject;
		effect.eventName = "PlayerDie";

		ISingleton<SoundManager>.Instance.PlaySound("crash");
	}
}
