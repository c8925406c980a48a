/*
 * Plays stg_002 by tapping and stepping frames, then checks each moving part by where the runner
 * is and what the part reports. Some tests call the parts directly. The cart, lift and warp hand
 * the runner on from one cell to another, and the board's backup and block reset put the parts
 * back as they started.
 */
using UnityEngine;
using Xunit;

// The moving-parts stage (stg_002): the runner starts at (0,1) heading right, rides the cart
// from (2,1) to (4,1), jumps from (6,1) to (8,1), warps from (9,1) to (1,3), rides the lift from
// (3,3) down to (3,5), turns on the return tile at (6,5), and meets a turning monk on row 1.
public class MovingPartsTests : GameTest
{
	static Board OpenParts()
	{
		return OpenStage("stg_002").GetBoard(0, 0);
	}

	/// <summary>
	/// Takes the first Cart found, and these tests treat it as the stage's cart.
	/// </summary>
	static Cart TheCart()
	{
		return Object.FindObjectsOfType<Cart>()[0];
	}

	static bool At(int x, int y)
	{
		return Runner().GetRoadX() == x && Runner().GetRoadY() == y;
	}

	[Fact]
	public void TheCartCarriesTheRunnerToItsEndAndHandsItToTheRoadBeyond()
	{
		OpenParts();
		Host.Tap();
		Assert.True(Until(() => TheCart().GetState() == Cart.CartState.MOVETOEND, 2f));
		float x = Runner().transform.position.x;
		Host.Wait(0.2f);
		Assert.True(Runner().transform.position.x > x);
		Assert.True(Until(() => TheCart().GetState() == Cart.CartState.ENDSTOP, 2f));
		// When the cart stops, the runner is already one cell past the cart's end, at (5,1), and
		// it then goes on to the right.
		Assert.True(At(5, 1));
		Host.Wait(0.2f);
		Assert.Equal(Road.LinkType.RIGHT, Runner().GetDir());
	}

	[Fact]
	public void TheJumpPadCarriesTheRunnerOverTheGap()
	{
		OpenParts();
		Host.Tap();
		Assert.True(Until(() => At(6, 1), 4f));
		bool touchedGap = false;
		// touchedGap notes any frame spent on the gap cell (7,1) before (8,1) is reached, and the
		// jump must skip that cell.
		Assert.True(Until(() => { touchedGap |= At(7, 1); return At(8, 1); }, 1f));
		Assert.False(touchedGap);
		Assert.Equal(Stage.State.PLAY, Stage.Instance.GetState());
	}

	[Fact]
	public void AWarpSendsTheRunnerToItsPair()
	{
		OpenParts();
		Host.Tap();
		Assert.True(Until(() => At(9, 1), 5f));
		Assert.True(Until(() => At(1, 3), 1f));
		Assert.True(Runner().warpOut);
		Assert.Equal(Road.LinkType.RIGHT, Runner().GetDir());
	}

	[Fact]
	public void TheLiftCarriesTheRunnerAndItsCellDownAndBackUp()
	{
		Board board = OpenParts();
		Road liftRoad = board.GetRoad(3, 3);
		Host.Tap();
		Assert.True(Until(() => At(4, 5), 7f));
		// At (4,5) the lift road has moved from (3,3) to (3,5), so the board's cell lookup follows
		// it.
		Assert.Same(liftRoad, board.GetRoad(3, 5));
		Assert.Null(board.GetRoad(3, 3));
		Assert.Equal(-160f, board.lstLift[0].transform.localPosition.y);

		// Reaching (2,3) after the return tile means the lift has come back up, with its road at
		// (3,3) again.
		Assert.True(Until(() => At(2, 3), 4f));
		Assert.Same(liftRoad, board.GetRoad(3, 3));
	}

	[Fact]
	public void AReturnTileTurnsTheRunnerBack()
	{
		OpenParts();
		Host.Tap();
		Assert.True(Until(() => At(6, 5), 8f));
		Assert.True(Until(() => Runner().GetDir() == Road.LinkType.LEFT, 0.4f));
		Assert.True(At(6, 5));
	}

	[Fact]
	public void TheTurningMonkKillsTheRunnerAndTheResetPutsTheCartBack()
	{
		OpenParts();
		Host.Tap();
		Assert.True(Until(() => TheCart().GetState() == Cart.CartState.ENDSTOP, 3f));
		Assert.True(Until(() => Stage.Instance.GetState() == Stage.State.RESET, 12f));
		Assert.Equal(1, Runner().GetRoadY());
		Assert.True(Until(() => Stage.Instance.GetState() == Stage.State.STOP, 2f));
		Assert.Equal(Cart.CartState.BEFORESTART, TheCart().GetState());
		Assert.Equal(Stage.Instance.GetBoard(0, 0).GetCenterPos(2, 1), TheCart().transform.localPosition);
	}

	[Fact]
	public void MonstersReverseOnTheirTurnCellsAndOneFlipsAtRandomAndAWallOnlyHoldsThem()
	{
		Board board = OpenParts();
		Host.Tap();
		Monster[] monks = Object.FindObjectsOfType<Monster>();
		// The monk on row 1 is the one that patrols, and the other is the one that flips.
		Monster patrol = monks[0].GetRoadY() == 1 ? monks[0] : monks[1];
		Monster random = monks[0].GetRoadY() == 1 ? monks[1] : monks[0];
		board.AddRoad(12, 1, (GameObject)Resources.Load("Prefabs/Block/line_b0"), 0, Color.white, Color.white, 1, 2);
		patrol.LandOn(board.GetRoad(12, 1));
		// Landing on the added line_b road at (12,1) makes UpdateTransform return false and play
		// goes on. The patrol then turns left at x 13.
		Assert.False(patrol.UpdateTransform(0.5f));
		Assert.Equal(Stage.State.PLAY, Stage.Instance.GetState());
		Assert.True(Until(() => patrol.GetDir() == Road.LinkType.LEFT, 4f));
		Assert.Equal(13, patrol.GetRoadX());
		Road.LinkType up = random.GetUp();
		Assert.True(Until(() => random.GetUp() != up, 3f));
	}

	[Fact]
	public void ResettingRebuildsACartStoppedAtItsEndThereAndRestoresSwitchRoads()
	{
		Board board = OpenParts();
		Host.Tap();
		Assert.True(Until(() => TheCart().GetState() == Cart.CartState.ENDSTOP, 3f));
		// The backup is taken with the cart at its end, so resetting rebuilds the cart there:
		// start 4, end 2, in BEFORESTART. The line at (5,1) also comes back in place of line_b.
		board.Backup();
		board.AddRoad(5, 1, (GameObject)Resources.Load("Prefabs/Block/line_b0"), 0, Color.white, Color.white, 1, 2);
		Assert.Equal(Road.RoadType.line_b, board.GetRoad(5, 1).roadType);

		board.ResetBackup();
		Host.Wait(0.1f);
		Assert.Equal(Road.RoadType.line, board.GetRoad(5, 1).roadType);
		Cart cart = TheCart();
		Assert.Equal(Cart.CartState.BEFORESTART, cart.GetState());
		Assert.Equal(4, cart.startX);
		Assert.Equal(2, cart.endX);
		Assert.Equal("cart0(Clone)", cart.name);
	}

	[Fact]
	public void WarpingOutOnAMirroredPairFlipsTheRunner()
	{
		Board board = OpenParts();
		Warp warp = board.lstWarp[1];
		float scale = Runner().transform.localScale.y;
		// Warping with the pair's own direction keeps the y scale. Setting the pair's direction to
		// LEFT turns the runner left and negates its scale.
		Runner().Warp(warp);
		Assert.Equal(scale, Runner().transform.localScale.y);

		warp.dir = Road.LinkType.LEFT;
		Runner().Warp(warp);
		Assert.Equal(Road.LinkType.LEFT, Runner().GetDir());
		Assert.Equal(-scale, Runner().transform.localScale.y);
	}

	[Fact]
	public void AShieldBreaksTheSecondTrapUntilTheBoardIsReset()
	{
		Board board = OpenParts();
		Host.Tap();
		// The shield is used before (4,5). After the tap there, the shield is spent on the second
		// trap at (5,5), whose collider is left disabled while play goes on.
		Stage.Instance.UseProtect();
		Assert.True(Until(() => At(4, 5), 7f));
		Host.Tap();
		Assert.True(Until(() => !Runner().IsProtected(), 1f));
		Assert.Equal(Stage.State.PLAY, Stage.Instance.GetState());
		Trap2 trap = board.GetTrap2(5, 5)[0];
		Assert.False(trap.GetComponent<BoxCollider>().enabled);

		// ResetBlock turns the trap's collider back on.
		board.ResetBlock();
		Assert.True(trap.GetComponent<BoxCollider>().enabled);
	}
}
