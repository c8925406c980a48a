/*
 * Plays the demo stage by taps and stepped frames and checks how the stage answers: the runner's
 * cell, direction and side, the counters and goal, and what each clear saves. It also checks how
 * falls and crashes cost tries and lives and send the runner back to a checkpoint. Some tests call
 * Stage directly, without taps, to set up a case.
 */
using UnityEngine;
using Xunit;

// The demo stage: a loop over rows 4 and 5 of two boards, the runner starting at (12,4) of board 0
// heading right on the loop's inner side. On the outer side wait the wall at (2,4) and the fork
// at (3,4) of board 1 and the trap at (14,5) of board 0.
public class StageTests : GameTest
{
	[Fact]
	public void StageStartsWithBoardsCountsAndARunnerWaitingForATap()
	{
		Stage stage = OpenStage();
		Assert.NotNull(stage.GetBoard(0, 0));
		Assert.NotNull(stage.GetBoard(1, 0));
		// The demo stage starts with two acorns and one beetle.
		Assert.Equal(": 2", Find("CoinLabel").GetComponent<UILabel>().text);
		Assert.Equal(": 1", Find("BeetleLabel").GetComponent<UILabel>().text);
		Assert.Equal(Stage.State.STOP, stage.GetState());
		Assert.Equal(12, Runner().GetRoadX());
		// Without a tap the stage stays STOP and the runner does not move.
		Host.Wait(1f);
		Assert.Equal(12, Runner().GetRoadX());

		Host.Tap();
		Assert.Equal(Stage.State.PLAY, stage.GetState());
	}

	[Fact]
	public void RunnerCrossesATileAtTheBoardSpeedAndATapFlipsItsSide()
	{
		OpenStage();
		Host.Tap();
		// A third of a second moves the runner one cell, from 12 to 13.
		Host.Wait(1f / 3f);
		Assert.Equal(13, Runner().GetRoadX());
		Assert.Equal(Road.LinkType.BOTTOM, Runner().GetUp());
		float scale = Runner().transform.localScale.y;

		// The tap flips the runner's up side from BOTTOM to TOP and negates its y scale.
		Host.Tap();
		Host.Wait(Host.FrameTime);
		Assert.Equal(Road.LinkType.TOP, Runner().GetUp());
		Assert.Equal(-scale, Runner().transform.localScale.y);

		// A curve keeps its unscaled speed for an up on neither side, and a half-diagonal's long
		// lane is scaled by 0.9 whichever way it is entered.
		Assert.Equal(RoadSpeed.curveSpeed0, RoadSpeed.GetRoadSpeed(Road.LinkType.LEFT, Road.LinkType.TOP, Road.LinkType.LEFTTOP));
		Assert.Equal(RoadSpeed.curveSpeed0, RoadSpeed.GetRoadSpeed(Road.LinkType.LEFT, Road.LinkType.BOTTOM, Road.LinkType.LEFTBOTTOM));
		Assert.Equal(RoadSpeed.GetRoadSpeed(Road.LinkType.RIGHTTOP, Road.LinkType.LEFT, Road.LinkType.RIGHTBOTTOM),
			RoadSpeed.GetRoadSpeed(Road.LinkType.RIGHTBOTTOM, Road.LinkType.LEFT, Road.LinkType.RIGHTTOP));
	}

	[Fact]
	public void ATapAtTheForkTakesItsBranchIntoTheVoidAndTheRunnerFallsSpinning()
	{
		Stage stage = OpenStage();
		Host.Tap();
		// The fork is at (3,4) of board 1, and a tap there turns the runner TOP, off the loop.
		Assert.True(Until(() => stage.GetActiveBoard() == stage.GetBoard(1, 0) && Runner().GetRoadX() == 3, 3f));
		Host.Tap();
		Host.Wait(Host.FrameTime);
		Assert.Equal(Road.LinkType.TOP, Runner().GetDir());
		RotationPlayer spin = Runner().GetComponentInChildren<RotationPlayer>();
		Assert.True(Until(() => spin.enabled, 1f));
		float z = spin.transform.rotation.eulerAngles.z;
		Host.Wait(0.1f);
		Assert.NotEqual(z, spin.transform.rotation.eulerAngles.z);
		Assert.True(Until(() => stage.GetState() == Stage.State.RESET, 4f));
		// The fall counts as one try.
		Assert.Equal(1, stage.tryCount);
	}

	[Fact]
	public void CollectingEveryAcornAndBeetleShowsTheGoalAndTheExitClearsPerfect()
	{
		SocialAPI.bLogin = true;
		Stage stage = OpenStage();
		Host.Tap();
		Board left = stage.GetBoard(0, 0);
		Assert.True(Until(() => left.showGoal, 10f));
		Assert.Equal(": 0", Find("CoinLabel").GetComponent<UILabel>().text);
		Assert.Equal(": 0", Find("BeetleLabel").GetComponent<UILabel>().text);

		// With everything collected, the exit gives a perfect clear: state 2 and a leaderboard
		// score of 20.
		Assert.True(Until(() => Find("PerfectPanel") != null, 10f));
		Assert.Equal(2, SaveGame.GetClear(0));
		Assert.Equal(20, Social.reportedScores[SocialAPI.LEADERBOARD_ID]);
		Host.Click("PerfectHome");
		Host.Wait(0.1f);
		Assert.Equal("Main", Scene());
	}

	[Fact]
	public void GoalShowsOnlyOnceAcornsAndBeetlesAreBothGone()
	{
		Stage stage = OpenStage();
		Board left = stage.GetBoard(0, 0);
		// true takes an acorn and false takes the beetle. The goal shows only after both kinds are
		// gone, and the road at (13,5) is then removed.
		stage.GetCoin(true);
		stage.GetCoin(true);
		Assert.False(left.showGoal);
		stage.GetCoin(false);
		Assert.True(left.showGoal);
		Assert.Null(left.GetRoad(13, 5));
	}

	[Fact]
	public void SavingAClearKeepsTheHigherStateAndTheFewestTries()
	{
		Stage stage = OpenStage();
		// With no tries the clear saves state 2, and after a try the second save keeps 2 rather
		// than lowering it.
		stage.SaveStage();
		stage.AddTryCount();
		stage.SaveStage();
		Assert.Equal(2, SaveGame.GetClear(0));

		SaveGame.SetCurrentStage(1);
		// For stage 1 with one try, the clear is state 1 with a score of 1.
		stage.SaveStage();
		Assert.Equal(1, SaveGame.GetClear(1));
		Assert.Equal(1, SaveGame.GetScore(1));
	}

	[Fact]
	public void CrashingIntoTheTrapCostsALifeAndATryAndResetsTheStage()
	{
		Stage stage = OpenStage();
		Host.Tap();
		// Tapping on row 5 of board 1 turns the runner onto the outer side and into the trap.
		Assert.True(Until(() => stage.GetActiveBoard() == stage.GetBoard(1, 0) && Runner().GetRoadY() == 5, 4f));
		Host.Tap();
		Assert.True(Until(() => stage.GetState() == Stage.State.RESET, 3f));
		Assert.Same(stage.GetBoard(0, 0), stage.GetActiveBoard());
		Assert.False(Runner().gameObject.activeSelf);
		Assert.True(Until(() => stage.GetState() == Stage.State.STOP, 2f));
		Assert.Equal(GlobalDefine.DEFAULT_LIFE_COUNT - 1, SaveGame.GetLifeCount());
		Assert.Equal(1, stage.tryCount);
		Host.Wait(1f);
		// The runner restarts at (15,5) of board 0, facing left.
		Assert.Equal(15, Runner().GetRoadX());
		Assert.Equal(5, Runner().GetRoadY());
		Assert.Equal(Road.LinkType.LEFT, Runner().GetDir());
	}

	[Fact]
	public void TheLastLifeLostShowsTheNoLifePopupAndOnlineAnAdAndClosingItPlaysOn()
	{
		PlayerPrefs.SetInt(GlobalDefine.LIFE_COUNT, 1);
		Stage stage = OpenStage();
		int shown = UnityEngine.Advertisements.Advertisement.shownCount;
		Host.Tap();
		Assert.True(Until(() => stage.GetActiveBoard() == stage.GetBoard(1, 0), 3f));
		Host.Tap();
		Assert.True(Until(() => stage.IsShowNoLife(), 3f));
		// Losing the last life shows the no-life popup and, online, one ad, after which lives read
		// 15.
		Assert.Equal(shown + 1, UnityEngine.Advertisements.Advertisement.shownCount);
		Host.Wait(1f);
		Assert.Equal(Stage.State.RESET, stage.GetState());
		Assert.Equal(15, SaveGame.GetLifeCount());

		Host.Click("NoLifeClose");
		Assert.False(stage.IsShowNoLife());
		Assert.True(Until(() => stage.init && stage.GetState() == Stage.State.STOP, 2f));
		// After the popup closes, the runner is placed at (1,4) with its up side BOTTOM and waits
		// for a tap.
		Assert.Equal(1, Runner().GetRoadX());
		Assert.Equal(4, Runner().GetRoadY());
		Assert.Equal(Road.LinkType.BOTTOM, Runner().GetUp());
		Host.Tap();
		Assert.Equal(Stage.State.PLAY, stage.GetState());
	}

	[Fact]
	public void TheShieldItemTakesOneCrash()
	{
		Stage stage = OpenStage();
		Host.Tap();
		// The runner picks up the shield on the way. The crash after the next tap uses it up, with
		// no try and no reset.
		Assert.True(Until(() => Runner().IsProtected(), 5f));
		Assert.NotNull(Find("Shield(Clone)"));
		Host.Tap();
		Assert.True(Until(() => !Runner().IsProtected(), 3f));
		Assert.Equal(Stage.State.PLAY, stage.GetState());
		Assert.Equal(0, stage.tryCount);
		Host.Wait(0.1f);
		Assert.Null(Find("Shield(Clone)"));
	}

	[Fact]
	public void CrossingTheEdgeMovesTheCameraAndSetsTheCheckpointThere()
	{
		Stage stage = OpenStage();
		Board right = stage.GetBoard(1, 0);
		Host.Tap();
		Assert.True(Until(() => stage.GetActiveBoard() == right, 3f));
		// Entering board 1 makes (1,4) its checkpoint.
		Assert.Equal(1, right.checkPointX);
		Assert.Equal(4, right.checkPointY);

		Host.Tap();
		Assert.True(Until(() => stage.GetState() == Stage.State.RESET, 2f));
		// At the reset the runner is still at x 2. Once stopped, it is back at x 1 of board 1,
		// with the UI camera at 1280.
		Assert.Equal(2, Runner().GetRoadX());
		Assert.True(Until(() => stage.GetState() == Stage.State.STOP, 4f));
		Host.Wait(1f);
		Assert.Same(right, stage.GetActiveBoard());
		Assert.Equal(1, Runner().GetRoadX());
		Assert.Equal(1280f, Find("UI Camera").transform.position.x, 1);
	}

	[Fact]
	public void PauseByBackOrButtonStopsTheRunnerUntilResumedAndLeavingTheAppPauses()
	{
		Stage stage = OpenStage();
		Host.Tap();
		Host.Command("back");
		int x = Runner().GetRoadX();
		Host.Wait(1f);
		Assert.Equal(x, Runner().GetRoadX());
		Assert.NotNull(Find("PausePanel"));

		Host.Click("Resume");
		Assert.Null(Find("PausePanel"));
		Host.Click("Pause");
		// Back while the pause panel is open closes it, and the runner moves on.
		Host.Command("back");
		Assert.Null(Find("PausePanel"));
		Host.Wait(0.5f);
		Assert.NotEqual(x, Runner().GetRoadX());

		// Leaving the app opens the pause panel and pauses the music, and returning plays the
		// music again.
		Runtime.SendApplicationPause(true);
		Assert.NotNull(Find("PausePanel"));
		Assert.False(Music().playing);
		Runtime.SendApplicationPause(false);
		Assert.True(Music().playing);
	}
}
