// Stand-in for the in-app billing plugin's event listener: the events the game subscribes to.
using System;

public class IABEventListener
{
	public static event Action<string> RestoreFailed;
	public static event Action<string> RestoreFinished;
}
