/*
 * Drives the main menu's windows by clicks and back commands and checks the state each one leaves.
 * It covers the stage list built from the save, the option toggles for music and sound, and the
 * how-to pages. It also covers lives gained by ad or purchase, the sign-in step before Google Play
 * views, and back walking popups down to the quit prompt.
 */
using UnityEngine;
using Xunit;

// The windows of the main menu.
public class MenuWindowTests : GameTest
{
	[Fact]
	public void StageListMarksStagesFromTheSaveAndScrollsToTheCurrentOne()
	{
		// Stage 0 gets clear state 2, stages 1 to 8 get state 1, and stage 9 is current and
		// uncleared.
		for (int i = 0; i < 9; i++)
			SaveGame.SetClear(i, i == 0 ? 2 : 1);
		SaveGame.SetCurrentStage(9);
		Host.Start();
		Host.Click("Stage");
		Host.Wait(0.1f);
		StageList list = Object.FindObjectsOfType<StageList>()[0];
		Assert.Equal(GlobalDefine.STAGE_COUNT, list.lstStage.Count);
		// Items 0, 1 and 9 show the three clear sprites for state 2, state 1 and no clear. Item
		// 10, past the current stage, shows the ring sprite with its button disabled.
		StageMenuItem[] items = { Item(list, 0), Item(list, 1), Item(list, 9), Item(list, 10) };
		Assert.Equal("stage_acorn03", items[0].clearType.spriteName);
		Assert.Equal("stage_acorn02", items[1].clearType.spriteName);
		Assert.Equal("stage_acorn01", items[2].clearType.spriteName);
		Assert.Equal("stage_ring03", items[3].background.spriteName);
		Assert.False(items[3].background.GetComponent<UIButton>().enabled);
		// 9 / 4 is 2 in integer division, so the expected camera x is 2 × 516 − 150 = 882.
		Assert.Equal(9 / 4 * 516f - 150f, list.camTransform.localPosition.x);

		Host.Click("Home");
		Assert.True(Find("MainMenu") != null);
		Assert.Null(Find("StageList"));
	}

	static StageMenuItem Item(StageList list, int index)
	{
		return list.lstStage[index].GetComponent<StageMenuItem>();
	}

	[Fact]
	public void OptionsTurnMusicAndSoundOffAndOnWithTheirButtons()
	{
		Host.Start();
		Host.Click("Option");
		Host.Wait(0.6f);
		Assert.Equal(new Vector3(1280f, 0f, 0f), Find("MenuItems").transform.localPosition);
		Host.Click("BGM");
		Assert.False(Music().playing);
		Assert.Equal("option_bgm 03", Find("BGM").GetComponent<UISprite>().spriteName);
		Host.Click("BGM");
		Assert.True(Music().playing);
		Assert.Equal("option_bgm 01", Find("BGM").GetComponent<UISprite>().spriteName);

		Host.Click("Sound");
		Assert.Equal("option_sound 03", Find("Sound").GetComponent<UISprite>().spriteName);
		// With sound off, opening How must add no play of the button sound.
		int clicks = Plays("button");
		Host.Click("How");
		Assert.Equal(clicks, Plays("button"));

		// The first back closes How, the second closes Option, and the menu items slide back to
		// zero.
		Host.Command("back");
		Host.Command("back");
		Host.Wait(0.6f);
		Assert.Null(Find("OptionWindow"));
		Assert.Equal(Vector3.zero, Find("MenuItems").transform.localPosition);
	}

	[Fact]
	public void HowToPlayTurnsItsPagesAndCloses()
	{
		Host.Start();
		Host.Click("Option");
		Host.Click("How");
		Assert.NotNull(Find("HowPage1"));
		Host.Click("How2");
		Assert.Null(Find("HowPage1"));
		Assert.NotNull(Find("HowPage2"));
		Host.Click("HowClose");
		Host.Wait(0.6f);
		Assert.Null(Find("HowWindow"));
		Assert.Equal("OptionWindow", Singleton.GetPopupManager().popup.name);
	}

	[Fact]
	public void GetLivesShowsTheCountAddsLivesForAnAdAndTheUnpaidPurchaseChangesNothing()
	{
		// Starting from 90 lives, an ad tops lives up to the limit, which the label shows as 100.
		PlayerPrefs.SetInt(GlobalDefine.LIFE_COUNT, 90);
		Host.Start();
		Host.Command("click Life");
		Assert.Equal(" : 90", Find("LifeCountLabel").GetComponent<UILabel>().text);
		Host.Command("click LifeAds");
		Assert.Equal(GlobalDefine.LIMIT_LIFE_COUNT, SaveGame.GetLifeCount());
		Assert.Equal(" : 100", Find("LifeCountLabel").GetComponent<UILabel>().text);

		// An unpaid purchase leaves no loading dot and does not remove ads.
		Host.Command("click LifePurchase");
		Assert.Null(Find("UILoadingDot"));
		Assert.False(SaveGame.GetRemoveAds());

		// A paid answer removes ads, and the lives window then shows the infinity mark in place of
		// the count.
		IABPlugin.AnswerPaidOnce();
		Host.Command("click LifePurchase");
		Assert.True(SaveGame.GetRemoveAds());
		Assert.NotNull(Find("LifeInfinity"));
		Assert.Null(Find("LifeCountLabel"));
	}

	[Fact]
	public void GooglePlaySignsInFirstThenShowsItsViews()
	{
		Host.Start();
		SocialAPI.bLogin = false;
		Host.Click("Option");
		Host.Click("GooglePlay");
		Host.Click("Achievement");
		// The first click only signs in, and the views open on the clicks after it.
		Assert.True(SocialAPI.bLogin);
		Assert.Empty(Social.shownViews);
		Host.Click("Achievement");
		Host.Click("Leaderboard");
		Assert.Equal(new[] { "achievements", "leaderboard" }, Social.shownViews);
	}

	[Fact]
	public void BackClosesTheOpenPopupForItsParentThenAsksToQuit()
	{
		Host.Start();
		Host.Click("Option");
		Host.Click("GooglePlay");
		Host.Command("back");
		Assert.Equal("OptionWindow", Singleton.GetPopupManager().popup.name);
		Host.Command("back");
		Assert.Null(Singleton.GetPopupManager().popup);
		Host.Command("back");
		Assert.NotNull(Find("QuitPopup"));
		Host.Click("No");
		Assert.Null(Find("QuitPopup"));
		Assert.False(Application.quitRequested);
		Host.Command("back");
		Host.Click("Yes");
		Assert.True(Application.quitRequested);
	}
}
