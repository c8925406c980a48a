/*
 * Puts any collider tagged Player that enters this trigger into the jump state.
 */
using UnityEngine;

public class PlayerJump : MonoBehaviour {

	void OnTriggerEnter(Collider other)
	{
		if(other.tag == "Player")
		{
			Player player = other.GetComponent<Player>();
			player.SetState(Actor.ActorState.JUMP);
		}
	}
}
