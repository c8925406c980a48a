/*
 * Presses Play, or a stage in the list, and follows what opens next. That is the tutorial, then a
 * loading screen and the stage's scene, or a lives popup or an ad when no lives are left. It also
 * checks a prompt on reaching stages 17 and 21.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

// From the menu into a stage.
public class PlayTests : GameTest
{
	[Fact]
	public void PlayShowsTheTutorialThenLoadingThenTheSavedStage()
	{
		// Current stage 4 counts from zero, so the loading text reads STAGE 5 and stg_005 loads.
		SaveGame.SetCurrentStage(4);
		Host.Start();
		Host.Click("Play");
		Assert.NotNull(Find("UITutorial(Clone)"));
		Assert.Equal("Main", Scene());

		Host.Click("TutorialClose");
		Host.Wait(0.1f);
		Assert.Null(Find("UITutorial(Clone)"));
		Assert.Equal("STAGE 5", Object.FindObjectsOfType<Loading>()[0].loadingText.text);
		Host.Wait(0.6f);
		Assert.Equal("stg_005", Scene());
	}

	[Fact]
	public void PlayWithoutLivesOpensTheLifePopupOfflineAndAnAdOnline()
	{
		PlayerPrefs.SetInt(GlobalDefine.LIFE_COUNT, 0);
		Host.Start();
		InternetReachabilityVerifier.SetOnline(false);
		Host.Click("Play");
		Assert.Equal("GetLife", Singleton.GetPopupManager().popup.name);
		Assert.Null(Find("UITutorial(Clone)"));
		Host.Click("LifeClose");

		// Online, Play with no lives shows an ad and sets lives to the ad reward.
		InternetReachabilityVerifier.SetOnline(true);
		int shown = Advertisement.shownCount;
		Host.Click("Play");
		Host.Wait(0.1f);
		Assert.Equal(shown + 1, Advertisement.shownCount);
		Assert.Equal(GlobalDefine.SHOW_ADS_REWARD_LIFE_COUNT, SaveGame.GetLifeCount());
	}

	[Fact]
	public void PickingAStageLoadsItWithLivesAndOffersLivesOverTheListWithout()
	{
		SaveGame.SetClear(0, 1);
		SaveGame.SetClear(1, 1);
		Host.Start();
		Host.Click("Stage");
		Host.Wait(0.1f);
		PlayerPrefs.SetInt(GlobalDefine.LIFE_COUNT, 0);
		InternetReachabilityVerifier.SetOnline(false);
		Host.Click("2");
		PopupManager popups = Singleton.GetPopupManager();
		Assert.Equal("GetLifeCountMain(Clone)", popups.popup.name);
		Host.Command("back");
		Assert.Null(Find("GetLifeCountMain(Clone)"));
		Assert.Equal("StageListRoot", popups.popup.name);

		PlayerPrefs.SetInt(GlobalDefine.LIFE_COUNT, 3);
		// Clicking 4 opens no tutorial, while 3 goes through the tutorial to stg_003.
		Host.Click("4");
		Assert.Null(Find("UITutorial(Clone)"));
		Host.Click("3");
		Host.Click("TutorialClose");
		Host.Wait(0.7f);
		Assert.Equal("stg_003", Scene());
	}

	[Fact]
	public void ReviewAsksAtStage17UntilAnsweredAndAtStage21UntilAccepted()
	{
		Host.Start();
		Assert.True(ReviewAsked(17));
		Host.Click("ReviewCancel");
		Host.Wait(0.1f);
		Assert.True(SaveGame.GetReviewCancel());
		Assert.Equal("stg_017", Scene());

		// After a cancel the prompt does not come back at 17. At 21 it asks again, and an OK then
		// stops it there too.
		StageLoader.LoadHome();
		Host.Wait(0.1f);
		Assert.False(ReviewAsked(17));
		StageLoader.LoadHome();
		Host.Wait(0.1f);
		Assert.True(ReviewAsked(21));
		Host.Click("ReviewOK");
		Host.Wait(0.1f);
		Assert.True(SaveGame.GetReviewOK());
		Assert.Equal("stg_021", Scene());

		StageLoader.LoadHome();
		Host.Wait(0.1f);
		Assert.False(ReviewAsked(21));
	}

	/// <summary>
	/// Sets the current stage one below the given number, plays through the tutorial, and reports
	/// whether the prompt object is in the scene.
	/// </summary>
	static bool ReviewAsked(int stage)
	{
		SaveGame.SetCurrentStage(stage - 1);
		Host.Click("Play");
		Host.Click("TutorialClose");
		Host.Wait(0.7f);
		return Find("Review") != null;
	}
}
