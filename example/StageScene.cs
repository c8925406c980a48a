// The host's part: the demo stage that serves every stg_NNN. Two boards side by side hold a loop
// over rows 4 and 5 that the runner starts on the inner side of. On the outer side wait a wall
// and a fork's branch into the void (right board, row 4) and a trap (left board, row 5); a shield
// item lies on the inner side of row 5. Two acorns, a beetle patrolling row 4 of the left board,
// and the exit on row 5. The pieces are placed with Board's level-editing calls.
using UnityEngine;
using LinkType = Road.LinkType;

public static class StageScene
{
	/// <summary>
	/// The last stage: the demo stage with the ending waiting to the right of its boards.
	/// </summary>
	public static void MakeLast()
	{
		Make();
		Stage stage = Object.FindObjectsOfType<Stage>()[0];
		GameObject ending = (GameObject)Object.Instantiate(Resources.Load("Prefabs/Ending/Ending"));
		ending.transform.parent = GameObject.Find("Boards").transform;
		ending.transform.localPosition = new Vector3(3840f, 0f, 0f);
		ending.transform.localScale = Vector3.one;
		ending.SetActive(false);
		stage.ending = ending;
	}

	public static void Make()
	{
		Transform boards = Frame();
		Board left = NewBoard("Board0", boards, 0);
		left.isStart = true;
		left.playerStartX = 12;
		left.playerStartY = 4;
		left.startDir = LinkType.RIGHT;
		left.startUp = LinkType.BOTTOM;
		Road(left, 11, 4, "corner_a2");
		for (int x = 12; x <= 15; x++)
		{
			Road(left, x, 4, "line0");
			Road(left, x, 5, "line0");
		}
		Road(left, 11, 5, "corner_a1");
		left.AddCornerShadow(11, 4, (GameObject)Resources.Load("Prefabs/Block/shadow0"), 0, Color.white, 0);
		left.AddDeco(10, 4, (GameObject)Resources.Load("Prefabs/Block/deco0"), 0, Color.white, 0);
		Piece(left, 13, 4, "acorn", 0f);
		Piece(left, 14, 5, "trap0", -10f);
		left.goalInfo = new[] { new Board.GoalInfo { x = 13, y = 5, prefabName = "exit0", color0 = Color.white, color1 = Color.white } };
		left.monsterInfo = new[]
		{
			new Board.MonsterInfo
			{
				x = 15, y = 4, startDir = LinkType.LEFT, startUp = LinkType.BOTTOM, speed = 1f, monsterType = MonsterType.TURN_COIN,
				turnStartX = 12, turnStartY = 4, turnStartDir = LinkType.RIGHT, turnEndX = 15, turnEndY = 4, turnEndDir = LinkType.LEFT,
			},
		};

		Board right = NewBoard("Board1", boards, 1);
		Road(right, 0, 4, "line0");
		Road(right, 1, 4, "line0");
		Road(right, 2, 4, "line_b0");
		Road(right, 3, 4, "forkroad0");
		Road(right, 4, 4, "corner_a3");
		for (int x = 0; x <= 3; x++)
			Road(right, x, 5, "line0");
		Road(right, 4, 5, "corner_a0");
		Piece(right, 1, 5, "acorn", 0f);
		Piece(right, 2, 5, "item0", 10f);
	}

	/// <summary>
	/// The cameras and the Stage of a stage scene; returns the parent of its boards.
	/// </summary>
	public static Transform Frame()
	{
		Build.Camera("Main Camera", null, 0).tag = "MainCamera";
		Transform ui = Build.Object("UI Root", null).transform;
		ui.gameObject.layer = Build.UILayer;
		Build.Camera("UI Camera", ui, Build.UILayer);
		Build.Add<Stage>("Stage", ui);
		return Build.Object("Boards", ui).transform;
	}

	public static Board NewBoard(string name, Transform parent, int x)
	{
		Board board = Build.Add<Board>(name, parent);
		board.transform.localPosition = new Vector3(x * 1280f, 0f, 0f);
		board.x = x;
		board.width = 16;
		board.height = 9;
		board.speed = 3f;
		board.roadSize = 80;
		board.goalInfo = new Board.GoalInfo[0];
		board.monsterInfo = new Board.MonsterInfo[0];
		board.cartInfo = new Board.CartInfo[0];
		board.liftInfo = new Board.LiftInfo[0];
		board.warpInfo = new Board.WarpInfo[0];
		return board;
	}

	public static void Road(Board board, int x, int y, string block)
	{
		GameObject prefab = (GameObject)Resources.Load("Prefabs/Block/" + block);
		board.AddRoad(x, y, prefab, 0, Color.white, Color.white, 1, 2);
	}

	/// <summary>
	/// A coin, trap or item at the cell's centre, raised by offset across the road.
	/// </summary>
	static void Piece(Board board, int x, int y, string block, float offset)
	{
		GameObject prefab = (GameObject)Resources.Load("Prefabs/Block/" + block);
		Vector3 worldPos = board.transform.TransformPoint(board.GetCenterPos(x, y) + new Vector3(0f, offset, 0f));
		CoinInfo ci = new CoinInfo { worldPos = worldPos, key = block, blockIndex = 0 };
		ci.ct.rot = 90f;
		if (prefab.GetComponent<Coin>() != null)
			board.AddCoin(x, y, prefab, 0, ci, 3, Color.white);
		else if (prefab.GetComponent<Trap>() != null)
			board.AddTrap(x, y, prefab, 0, ci, 3, Color.white);
		else
			board.AddItem(x, y, prefab, 0, ci, 3, Color.white);
	}
}
