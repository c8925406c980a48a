using UnityEngine;

/// <summary>
/// The exit block laid over the goal cell. Once the goal is shown, a runner that reaches it is
/// on the exit, so it leaves through it instead of falling; it leaves facing exitUp.
/// </summary>
public class Exit : MonoBehaviour
{
	[HideInInspector]
	public Board board;
	public Road.LinkType exitUp;

	void OnTriggerStay(Collider other)
	{
		if (other.tag != "Player" || board == null || !board.showGoal)
		{
			return;
		}

		Player player = other.GetComponent<Player>();
		player.isExit = true;
		player.exit = this;
	}

	void OnTriggerExit(Collider other)
	{
		if (other.tag == "Player")
		{
			other.GetComponent<Player>().isExit = false;
		}
	}
}
