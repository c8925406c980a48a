/*
 * Writes save data, lives and ad rewards through SaveGame and checks what they become. Values are
 * kept across a reload of the same prefs file, and lives are held between zero and the limit.
 * Achievements and scores are sent only after sign-in, and lives are given only for a finished ad.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

// Save data and the ad reward.
public class SaveGameTests : GameTest
{
	[Fact]
	public void SaveKeepsClearsScoresStageAndFlagsAcrossAReload()
	{
		string file = System.IO.Path.GetTempFileName();
		PlayerPrefs.UseFile(file);
		SaveGame.SetClear(3, 2);
		SaveGame.SetClear(4, 1);
		SaveGame.SetScore(3, 4);
		// The second, higher score for stage 3 does not replace 4.
		SaveGame.SetScore(3, 6);
		SaveGame.SetCurrentStage(5);
		SaveGame.SetReviewCancel();

		PlayerPrefs.UseFile(file);
		SaveGame.ReloadSaveGame();
		Assert.Equal(2, SaveGame.lstSave[3]);
		Assert.Equal(1, SaveGame.lstSave[4]);
		Assert.Equal(4, SaveGame.GetScore(3));
		Assert.Equal(5, SaveGame.GetCurrentStage());
		Assert.True(SaveGame.GetReviewCancel());
		Assert.False(SaveGame.GetReviewOK());
		// Thirty matches ten points for each clear state: (2 + 1) × 10.
		Assert.Equal(30, SaveGame.GetLeaderBoardScore());
	}

	[Fact]
	public void LivesStayBetweenZeroAndTheLimitAndRemoveAdsMakesThemUnlimited()
	{
		Assert.Equal(GlobalDefine.DEFAULT_LIFE_COUNT, SaveGame.GetLifeCount());
		for (int i = 0; i < 10; i++)
			SaveGame.IncLifeCount(GlobalDefine.SHOW_ADS_REWARD_LIFE_COUNT);
		Assert.Equal(GlobalDefine.LIMIT_LIFE_COUNT, SaveGame.GetLifeCount());

		// Taking more than the limit stops at zero, and taking from zero stays at zero.
		SaveGame.DecLifeCount(GlobalDefine.LIMIT_LIFE_COUNT + 5);
		Assert.Equal(0, SaveGame.GetLifeCount());
		SaveGame.DecLifeCount(1);
		Assert.Equal(0, SaveGame.GetLifeCount());

		SaveGame.SetRemoveAds();
		// With ads removed, lives read as −1.
		Assert.Equal(-1, SaveGame.GetLifeCount());
	}

	[Fact]
	public void AchievementsAreSentForTheClearsReachedOnceSignedIn()
	{
		for (int i = 0; i < 10; i++)
			SaveGame.SetClear(i, 2);
		SaveGame.SendAchievement();
		// Before sign-in nothing is reported.
		Assert.Empty(Social.reportedAchievements);

		SocialAPI.LoginSocial();
		SaveGame.SendAchievement();
		SaveGame.SendLeaderBoard();
		// Ten stages at state 2 reach the 10-clear achievement but not the 20-clear one, and 10 ×
		// 2 × 10 gives 200 points.
		Assert.True(Social.reportedAchievements.ContainsKey("ACHIEVEMENT_ID_STAGE_10_CLEAR"));
		Assert.False(Social.reportedAchievements.ContainsKey("ACHIEVEMENT_ID_STAGE_20_CLEAR"));
		Assert.Equal(200, Social.reportedScores[SocialAPI.LEADERBOARD_ID]);
	}

	[Fact]
	public void OnlyAFinishedAdGivesLivesAndEveryResultRestoresMusicAndOverlay()
	{
		Host.Start();
		UnityAdsManager ads = Singleton.GetUnityAdsManager();
		ads.OnClickUnityAds();
		Assert.False(Music().playing);
		Assert.NotNull(Find("UILoadingDot"));
		Host.Wait(0.1f);
		Assert.Equal(30, SaveGame.GetLifeCount());
		Assert.True(Music().playing);
		Assert.Null(Find("UILoadingDot"));

		Advertisement.nextResult = ShowResult.Skipped;
		ads.OnClickUnityAds();
		Host.Wait(0.1f);
		Assert.Equal(30, SaveGame.GetLifeCount());
		Assert.True(Music().playing);
		Assert.Null(Find("UILoadingDot"));

		// Offline, the click shows the network status popup and plays no ad.
		InternetReachabilityVerifier.SetOnline(false);
		int shown = Advertisement.shownCount;
		ads.OnClickUnityAds();
		Assert.NotNull(Find("UINetworkStatus(Clone)"));
		Assert.Equal(shown, Advertisement.shownCount);
	}
}
