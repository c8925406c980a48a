using UnityEngine;

/// <summary>
/// Reaches the services on the "3rdParty" object that MainMenu makes once; each getter is null
/// while that object does not exist.
/// </summary>
public static class Singleton
{
	public static CheckAchievement checkAchievement = new CheckAchievement();

	static GameObject thirdParty;

	static T Get<T>()
	{
		if (thirdParty == null)
		{
			thirdParty = GameObject.Find("3rdParty");
		}
		if (thirdParty == null)
		{
			return default(T);
		}
		return thirdParty.GetComponent<T>();
	}

	public static PopupManager GetPopupManager()
	{
		return Get<PopupManager>();
	}

	public static UnityAdsManager GetUnityAdsManager()
	{
		return Get<UnityAdsManager>();
	}

	public static IABManager GetIABManager()
	{
		return Get<IABManager>();
	}
}
