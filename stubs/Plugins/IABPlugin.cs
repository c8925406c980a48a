// Stand-in for the in-app billing plugin's purchase call, the billing service (not rebuilt): every
// purchase is answered "not paid" through IABEventListener.PurchaseFailed on the next frame. Only
// a test's own call to AnswerPaidOnce makes the next purchase answer paid.
using UnityEngine;

public static class IABPlugin
{
	static bool paidOnce;

	public static void AnswerPaidOnce() { paidOnce = true; }

	public static void Purchase(string productId)
	{
		bool paid = paidOnce;
		paidOnce = false;
		Runtime.Later(() =>
		{
			if (paid)
				IABEventListener.OnPurchaseSucceeded(productId);
			else
				IABEventListener.OnPurchaseFailed("not paid: " + productId);
		});
	}
}
