// Stand-in for the in-app billing plugin's event listener: the events the game subscribes to,
// raised by the plugin's stand-in IABPlugin.
using System;

public class IABEventListener
{
	public static event Action<string> RestoreFailed;
	public static event Action<string> RestoreFinished;
	public static event Action<string> PurchaseSucceeded;
	public static event Action<string> PurchaseFailed;

	internal static void OnPurchaseSucceeded(string productId)
	{
		if (PurchaseSucceeded != null) PurchaseSucceeded(productId);
	}

	internal static void OnPurchaseFailed(string error)
	{
		if (PurchaseFailed != null) PurchaseFailed(error);
	}
}
