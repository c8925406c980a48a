/// <summary>
/// NORMAL and TURN monsters kill the runner; COIN and TURN_COIN carry a beetle. TURN kinds reverse
/// on their turn roads.
/// </summary>
public enum MonsterType
{
	NORMAL,
	TURN,
	COIN,
	TURN_COIN,
}
