/*
 * Builds up and tears down each kind of cell content on board (0,0) of the demo stage through
 * Board's editing calls. Each Add takes a cell, a prefab loaded from Prefabs/Block, a depth and
 * colours, and the matching Get returns what is at the cell. Edit changes depth and colour in
 * place, and Remove clears the cell or, for coins, traps and items, one entry picked by key and
 * index. Roads differ: adding one replaces the cell's road, and a separate over layer moves with
 * it.
 */
using UnityEngine;
using Xunit;

// The level editor's calls on Board, on a board of the demo stage.
public class LevelEditingTests : GameTest
{
	static GameObject Prefab(string block)
	{
		return (GameObject)Resources.Load("Prefabs/Block/" + block);
	}

	/// <summary>
	/// Every info is centred on cell (8,7), so the item's world position can be checked against
	/// that cell's centre.
	/// </summary>
	static CoinInfo Info(Board board, string key, int index)
	{
		return new CoinInfo { worldPos = board.GetCenterPos(8, 7), key = key, index = index };
	}

	/// <summary>
	/// Depth and colour are read from the block's first child, which is the widget the Add and Edit
	/// calls set.
	/// </summary>
	static UIWidget Widget(Component block)
	{
		return block.transform.GetChild(0).GetComponent<UIWidget>();
	}

	[Fact]
	public void CoinsTrapsAndItemsGoByCellOrByKeyIndexAndBlock()
	{
		Board board = OpenStage().GetBoard(0, 0);
		board.AddCoin(8, 7, Prefab("acorn"), 0, Info(board, "a", 0), 5, Color.white);
		board.AddCoin(8, 7, Prefab("acorn"), 0, Info(board, "a", 1), 5, Color.white);
		board.AddTrap(8, 7, Prefab("trap0"), 0, Info(board, "t", 0), 5, Color.white);
		board.AddTrap(8, 7, Prefab("trap0"), 0, Info(board, "t", 1), 5, Color.white);
		board.AddItem(8, 7, Prefab("item0"), 0, Info(board, "i", 0), 5, Color.white);
		board.AddItem(8, 7, Prefab("item0"), 0, Info(board, "i", 1), 5, Color.white);
		Assert.Equal(2, board.GetCoin(8, 7).Length);
		Assert.Equal(5, Widget(board.GetTrap(8, 7)[0]).depth);
		Assert.Equal(board.transform.TransformPoint(board.GetCenterPos(8, 7)), board.GetItem(8, 7)[1].transform.position);

		// Removing by key and index drops only that entry: coin a/1 goes and a/0 stays, and trap
		// t/0 goes and t/1 stays.
		board.RemoveCoin(8, 7, "a", 1, 0);
		board.RemoveTrap(8, 7, "t", 0, 0);
		board.RemoveItem(8, 7, "i", 0, 0);
		Assert.Equal(0, board.GetCoin(8, 7)[0].ci.index);
		Assert.Equal(1, board.GetTrap(8, 7)[0].ci.index);
		Assert.Single(board.GetItem(8, 7));

		// The overloads that take only a cell clear every entry left at that cell.
		board.RemoveCoin(8, 7);
		board.RemoveTrap(8, 7);
		board.RemoveItem(8, 7);
		Assert.Empty(board.GetCoin(8, 7));
		Assert.Empty(board.GetTrap(8, 7));
		Assert.Empty(board.GetItem(8, 7));
	}

	[Fact]
	public void DecorationsShadowsSwitchesReturnsAndSecondTrapsAreAddedEditedAndRemoved()
	{
		Board board = OpenStage().GetBoard(0, 0);
		Color red = new Color(1f, 0f, 0f);
		board.AddDeco(2, 2, Prefab("deco0"), 1, Color.white, 1);
		board.AddCornerShadow(2, 2, Prefab("shadow0"), 1, Color.white, 1);
		board.AddSwitch(2, 2, Prefab("switch0"), 1, Color.white, Color.white, 1, 2);
		board.AddReturn(2, 2, Prefab("return_0"), 1, Color.white, 1);
		board.AddTrap2(2, 2, Prefab("trap2_0"), 1, Color.white, 1);
		board.AddPanel(2, 2, Prefab("panel0"), red);
		Assert.Equal(red, Widget(board.GetPanel(2, 2)[0]).color);
		// A second trap's widget sits PLAYER_OFFSET below its block's origin.
		Assert.Equal(-Stage.PLAYER_OFFSET, Widget(board.GetTrap2(2, 2)[0]).transform.localPosition.y, 3);

		board.EditDeco(2, 2, 1, red, 7);
		board.EditCornerShadow(2, 2, 1, red, 7);
		board.EditSwitch(2, 2, 1, red, red, 7, 8);
		board.EditReturn(2, 2, 1, red, 7);
		board.EditTrap2(2, 2, 1, red, 7);
		// An edit with a third argument of 2 must leave the deco added with 1 at depth 7 and red,
		// as the loop checks.
		board.EditDeco(2, 2, 2, Color.white, 9);
		foreach (Component block in new Component[] { board.GetDeco(2, 2)[0], board.GetCornerShadow(2, 2)[0], board.GetSwitch(2, 2)[0], board.GetReturn(2, 2)[0], board.GetTrap2(2, 2)[0] })
		{
			Assert.Equal(7, Widget(block).depth);
			Assert.Equal(red, Widget(block).color);
		}
		// The switch's second depth lands on the widget one level deeper.
		Assert.Equal(8, Widget(board.GetSwitch(2, 2)[0]).transform.GetChild(0).GetComponent<UIWidget>().depth);

		board.RemoveDeco(2, 2);
		board.RemoveCornerShadow(2, 2);
		board.RemoveSwitch(2, 2);
		board.RemoveReturn(2, 2);
		board.RemoveTrap2(2, 2);
		board.RemovePanel(2, 2);
		Assert.Empty(board.GetDeco(2, 2));
		Assert.Empty(board.GetCornerShadow(2, 2));
		Assert.Empty(board.GetSwitch(2, 2));
		Assert.Empty(board.GetReturn(2, 2));
		Assert.Empty(board.GetTrap2(2, 2));
		Assert.Empty(board.GetPanel(2, 2));
	}

	[Fact]
	public void AddingARoadReplacesTheOldOneAndMovingACellMovesBothLayers()
	{
		Board board = OpenStage().GetBoard(0, 0);
		Road old = board.GetRoad(12, 4);
		Road road = board.AddRoad(12, 4, Prefab("corner_a0"), 0, Color.white, Color.white, 3, 4);
		Assert.Same(road, board.GetRoad(12, 4));
		// The replaced road only compares equal to null once a frame has passed.
		Host.Wait(0.1f);
		Assert.True(old == null);

		// The trailing true adds this road to the over layer and leaves the cell's road in place.
		Road over = board.AddRoad(12, 4, Prefab("exit0"), 0, Color.white, Color.white, 3, 4, true);
		board.ChangeRoadPos(12, 4, 12, 2);
		Assert.Same(road, board.GetRoad(12, 2));
		Assert.Same(over, board.GetOverRoad(12, 2));
		Assert.Null(board.GetRoad(12, 4));
		// The moved road's own Y follows the move.
		Assert.Equal(2, road.GetY());
	}

	[Fact]
	public void BlockCountsFollowTheRoadType()
	{
		Assert.Equal(2, Board.GetBlockCountFromRoadType(Road.RoadType.line));
		Assert.Equal(4, Board.GetBlockCountFromRoadType(Road.RoadType.corner_a));
		Assert.Equal(1, Board.GetBlockCountFromRoadType(Road.RoadType.cross));
		Assert.Equal(2, Board.GetBlockCountFromRoadType(Road.RoadType.corner_e));
		Assert.Equal(2, Board.GetBlockCountFromRoadType(Road.RoadType.dcn_e));
		Assert.Equal(1, Board.GetBlockCountFromRoadType(Road.RoadType.exit));
		Assert.Equal(1, Board.GetBlockCountFromRoadType(Road.RoadType.warp));
	}
}
