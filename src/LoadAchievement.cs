using UnityEngine;

/// <summary>
/// Shown on the main menu until the achievements were checked once: it signs in, sends the
/// leaderboard score and the achievements reached, then hides itself. MainMenu hides it at once
/// on later visits.
/// </summary>
public class LoadAchievement : MonoBehaviour
{
	void Start()
	{
		SocialAPI.LoginSocial();
	}

	void Update()
	{
		if (SocialAPI.bLogin)
		{
			SaveGame.SendLeaderBoard();
			SaveGame.SendAchievement();
			Singleton.checkAchievement.achievementChecked = true;
			gameObject.SetActive(false);
		}
	}
}
