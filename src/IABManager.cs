using UnityEngine;

/// <summary>
/// Buys the remove-ads product through the billing plugin. A paid answer removes the ads; any
/// answer takes down the loading dot that GetLife put up.
/// </summary>
public class IABManager : MonoBehaviour
{
	public static string REMOVE_ADS_PRODUCT = "remove_ads";

	void OnEnable()
	{
		IABEventListener.PurchaseSucceeded += OnPurchaseSucceeded;
		IABEventListener.PurchaseFailed += OnPurchaseFailed;
	}

	void OnDisable()
	{
		IABEventListener.PurchaseSucceeded -= OnPurchaseSucceeded;
		IABEventListener.PurchaseFailed -= OnPurchaseFailed;
	}

	public void OnClickBuy()
	{
		Debug.Log("Purchase: " + REMOVE_ADS_PRODUCT);
		IABPlugin.Purchase(REMOVE_ADS_PRODUCT);
	}

	void OnPurchaseSucceeded(string productId)
	{
		if (productId == REMOVE_ADS_PRODUCT)
		{
			Debug.Log("Purchase succeeded: " + productId);
			SaveGame.SetRemoveAds();
		}
		RemoveLoadingDot();
	}

	void OnPurchaseFailed(string error)
	{
		Debug.Log("Purchase failed: " + error);
		RemoveLoadingDot();
	}

	void RemoveLoadingDot()
	{
		GameObject obj = GameObject.Find("UILoadingDot");
		if (obj != null)
		{
			Destroy(obj);
		}
	}
}
