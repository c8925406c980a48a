using UnityEngine;

/// <summary>
/// Google Play through the engine's Social: sign-in, the achievement and leaderboard views, and
/// reports, which are sent only once signed in.
/// </summary>
public static class SocialAPI
{
	public static string LEADERBOARD_ID = "LEADERBOARD_ID";

	public static bool bLogin = false;

	public static void LoginSocial()
	{
		Social.localUser.Authenticate((bool success) =>
		{
			bLogin = success;
			Debug.Log("Login: " + success);
		});
	}

	public static void ShowAchievementUI()
	{
		Social.ShowAchievementsUI();
	}

	public static void ShowLeaderBoard()
	{
		Social.ShowLeaderboardUI();
	}

	public static void SendBoardScore(int score)
	{
		if (bLogin)
		{
			Social.ReportScore(score, LEADERBOARD_ID, (bool success) => { });
		}
	}

	public static void SendAchievementComplete(string achievementID)
	{
		if (bLogin)
		{
			Social.ReportProgress(achievementID, 100.0, (bool success) => { });
		}
	}
}
