/*
 * Plays the final stage to a perfect clear and checks the ending. The ending object blocks touches
 * and keeps the popup manager loading until the ending panel appears and the UI camera has moved.
 * A clear with a try, or a clear with no tries of another stage, gets the ordinary panels instead.
 */
using UnityEngine;
using Xunit;

// The last stage (stg_122) holds the ending.
public class EndingTests : GameTest
{
	[Fact]
	public void APerfectClearOfTheLastStagePlaysTheEndingThenItsPopup()
	{
		SaveGame.SetCurrentStage(GlobalDefine.STAGE_COUNT - 1);
		Stage stage = OpenStage("stg_122");
		Host.Tap();
		Assert.True(Until(() => Find("Ending(Clone)") != null, 12f));
		Assert.NotNull(Find("DontTouch"));
		Assert.Null(Find("Pause"));
		Assert.True(Singleton.GetPopupManager().loading);
		// A tap during the ending must not start play, so the stage stays STOP.
		Host.Tap();
		Assert.Equal(Stage.State.STOP, stage.GetState());

		Assert.True(Until(() => Find("EndingPanel") != null, 4f));
		Assert.False(Singleton.GetPopupManager().loading);
		Assert.Null(Find("DontTouch"));
		Assert.Equal(3840f, Find("UI Camera").transform.position.x, 1);
		Assert.Equal(2, SaveGame.GetClear(GlobalDefine.STAGE_COUNT - 1));
	}

	[Fact]
	public void OnlyAPerfectClearOfTheLastStageShowsTheEndingPopup()
	{
		SaveGame.SetCurrentStage(GlobalDefine.STAGE_COUNT - 1);
		Stage stage = OpenStage("stg_122");
		stage.AddTryCount();
		stage.ShowStageClear();
		Assert.NotNull(Find("ClearPanel"));

		SaveGame.SetCurrentStage(GlobalDefine.STAGE_COUNT - 2);
		stage.tryCount = 0;
		stage.ShowStageClear();
		Assert.NotNull(Find("PerfectPanel"));
	}
}
