using UnityEngine;

/// <summary>
/// The game's own clock: the engine's frame time while the game runs, 0 while it is paused.
/// </summary>
public class TimeManager : ISingleton<TimeManager>
{
	[HideInInspector]
	public bool pause;

	public float deltaTime
	{
		get { return pause ? 0f : Time.deltaTime; }
	}
}
