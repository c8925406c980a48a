// The host's part: the moving-parts stage served for stg_002. One board: a cart, a jump pad over a
// gap, a warp pair, a lift, return tiles, a trap on the bottom side of row 5, a switch over a
// road, a turning monk on the runner's way and a monk that turns at random on a row of its own.
// Placed with Board's level-editing calls.
using UnityEngine;
using LinkType = Road.LinkType;

public static class PartsStage
{
	public static void Make()
	{
		Transform boards = StageScene.Frame();

		Board board = StageScene.NewBoard("Board0", boards, 0);
		board.isStart = true;
		board.playerStartX = 0;
		board.playerStartY = 1;
		board.startDir = LinkType.RIGHT;
		board.startUp = LinkType.TOP;

		foreach (int x in new[] { 0, 1, 5, 6, 8, 10, 11, 12, 13, 14 })
			StageScene.Road(board, x, 1, "line0");
		board.cartInfo = new[] { new Board.CartInfo { startX = 2, startY = 1, endX = 4, endY = 1, speed = 4f } };
		GameObject pad = Build.Object("JumpPad", board.transform);
		pad.transform.localPosition = board.GetCenterPos(6, 1);
		pad.AddComponent<BoxCollider>().size = new Vector3(10f, 10f, 1f);
		pad.AddComponent<PlayerJump>();
		board.warpInfo = new[]
		{
			new Board.WarpInfo { x = 9, y = 1, name = "warp0", warpTo = 1, color0 = Color.white, color1 = Color.white },
			new Board.WarpInfo { x = 1, y = 3, name = "warp0", warpTo = 0, color0 = Color.white, color1 = Color.white },
		};
		board.AddReturn(14, 1, (GameObject)Resources.Load("Prefabs/Block/return_0"), 0, Color.white, 4);
		board.AddSwitch(5, 2, (GameObject)Resources.Load("Prefabs/Block/switch0"), 0, Color.white, Color.white, 3, 4);
		board.GetSwitch(5, 2)[0].blockPos = new[] { new Switch.BlockPosition { x = 5, y = 1 } };

		StageScene.Road(board, 2, 3, "line0");
		StageScene.Road(board, 3, 3, "line0");
		board.liftInfo = new[]
		{
			new Board.LiftInfo { x = 3, y = 3, width = 1, height = 1, speed = 8f, startX = 3, startY = 3, endX = 3, endY = 5, moveY = 2, waitTime = 1f },
		};
		for (int x = 4; x <= 6; x++)
			StageScene.Road(board, x, 5, "line0");
		board.AddReturn(6, 5, (GameObject)Resources.Load("Prefabs/Block/return_0"), 0, Color.white, 4);
		board.AddTrap2(5, 5, (GameObject)Resources.Load("Prefabs/Block/trap2_0"), 0, Color.white, 3);

		for (int x = 4; x <= 9; x++)
			StageScene.Road(board, x, 7, "line0");
		board.monsterInfo = new[]
		{
			new Board.MonsterInfo
			{
				x = 11, y = 1, startDir = LinkType.RIGHT, startUp = LinkType.TOP, speed = 1f, monsterType = MonsterType.TURN,
				turnStartX = 10, turnStartY = 1, turnStartDir = LinkType.RIGHT, turnEndX = 13, turnEndY = 1, turnEndDir = LinkType.LEFT,
			},
			new Board.MonsterInfo
			{
				x = 6, y = 7, startDir = LinkType.RIGHT, startUp = LinkType.TOP, speed = 1f, monsterType = MonsterType.TURN,
				turnStartX = 4, turnStartY = 7, turnStartDir = LinkType.RIGHT, turnEndX = 9, turnEndY = 7, turnEndDir = LinkType.LEFT,
				randomTurn = true, minRandomTime = 1f, maxRandomTime = 2f,
			},
		};
	}
}
