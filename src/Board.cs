/*
 * Runs one room of a grid puzzle: every Road tile under this object is indexed into two 17x10
 * arrays, ground (roads) and overpass (overRoads), and placed pieces such as coins, traps,
 * switches and returns are tracked in per-kind GameObject lists. Start registers the board with
 * the Stage singleton and counts coins and beetles for it, then spawns lifts, monsters, warps,
 * carts and exits, regroups all child widgets into one UIPanel per depth, and snapshots cart,
 * switch and return state so ResetBackup can restore it after a death. Actors ask GetNextLink and
 * GetNextCart which neighbouring cell their linkOut leads to, and CheckLift and CheckLiftOut hand
 * them to lifts and back. The editor-facing Add, Edit and Remove methods build pieces from prefabs
 * at cell centres, using the same grid-to-local formula as GetCenterPos and CreateActor.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class Board : MonoBehaviour
{
	//w,	h,
	[HideInInspector]
	public int width;
	[HideInInspector]
	public int height;

	public float speed;
	//1/room
	Player player;
	/// <summary>
	/// Screen offset of the grid: every cell-centre formula subtracts (640 - startX) from x and
	/// adds (360 - startY) to y.
	/// </summary>
	public int startX;
	public int startY;
	/// <summary>
	/// Cell where InitPlayer spawns the player on the start board when no checkpoint has been
	/// reached.
	/// </summary>
	public int playerStartX;
	public int playerStartY;
	/// <summary>
	/// Initial travel direction and up side for the player; CreateActor may flip the up side for
	/// some pairs.
	/// </summary>
	public Road.LinkType startDir;
	public Road.LinkType startUp;
	/// <summary>
	/// -1 in both coordinates means no checkpoint; Start sets that, and InitPlayer falls back to
	/// the start cell only in that case.
	/// </summary>
	[HideInInspector]
	public int checkPointX;
	[HideInInspector]
	public int checkPointY;
	public Road.LinkType checkPointDir;
	public Road.LinkType checkPointUp;

	/// <summary>
	/// Edge length of one grid cell in local units; with 80, cell (2,1) and startX = startY = 0
	/// centre at (-440, 240).
	/// </summary>
	public int roadSize = 80;

	/// <summary>
	/// Ground tiles by cell, filled by UpdateRoad and AddRoad; indexing outside 0..16 by 0..9
	/// throws IndexOutOfRangeException.
	/// </summary>
	public Road[,] roads = new Road[17, 10];
	/// <summary>
	/// Overpass tiles by cell (exits, warps and other roads flagged isOverPass); GetNextLink looks
	/// here when the ground tile has no matching entry.
	/// </summary>
	public Road[,] overRoads = new Road[17, 10];

	//1/package
	List<GameObject>	lstCoin		  = new List<GameObject>();
	List<GameObject>	lstTrap		  = new List<GameObject>();
	List<GameObject>	lstDeco		  = new List<GameObject>();
	List<GameObject>	lstCornerShadow	  = new List<GameObject>();
	List<GameObject>	lstPanel	  = new List<GameObject>();
	List<GameObject>	lstSwitch	  = new List<GameObject>();
	List<GameObject>	lstReturn	  = new List<GameObject>();
	List<GameObject>	lstTrap2	  = new List<GameObject>();
	List<GameObject>	lstItem		  = new List<GameObject>();
	//1/object
	int coinCount;
	/// <summary>
	/// Number of monsterInfo entries of type COIN or TURN_COIN, counted by InitDynamicCoin and
	/// reported to the Stage in Start.
	/// </summary>
	int beetleCount;
	List<Monster>		lstMonster	  = new List<Monster>();
	List<Cart>		    lstCart		  = new List<Cart>();
	/// <summary>
	/// Lifts built from liftInfo; InitMonster passes every new monster to each of them, so they
	/// must exist before monsters are made.
	/// </summary>
	[HideInInspector]
	public List<Lift>	lstLift		  = new List<Lift>();
	[HideInInspector]
	public List<Warp>	lstWarp		  = new List<Warp>();

	/// <summary>
	/// Goal cells: entries whose prefab name contains "exit" become overpass tiles in InitExit, the
	/// rest are placed only when ShowGoal runs.
	/// </summary>
	public GoalInfo[] goalInfo;

	[HideInInspector]
	public bool showGoal = false;
	[HideInInspector]
	public Color	 editorColor0 = new Color(1, 1, 1);
	[HideInInspector]
	public Color	 editorColor1 = new Color(1, 1, 1);
	[HideInInspector]
	public string	 editorStrLayer0 = "0";
	[HideInInspector]
	public string	 editorStrLayer1 = "0";
	[HideInInspector]
	public string	 editorStrCoinLayer = "0";
	[HideInInspector]
	public Color	 editorCoinColor = new Color(1, 1, 1);
	[HideInInspector]
	public Color	 editColorMode0 = new Color(1, 1, 1);
	[HideInInspector]
	public Color	 editColorMode1 = new Color(1, 1, 1);
	[HideInInspector]
	public Color	 editColorMode2 = new Color(1, 1, 1);

	[HideInInspector]
	public int	  editorLayer0;
	[HideInInspector]
	public int	  editorLayer1;
	[HideInInspector]
	public int   editorCoinLayer;

	/// <summary>
	/// Ground tile that ShowGoal hid and removed from roads at the first goal cell; it stays in the
	/// scene inactive.
	/// </summary>
	[HideInInspector]
	public Road oldRoad;

	/// <summary>
	/// Spawn data per monster; InitMonster rebuilds monsters from it and each Monster keeps its
	/// entry's index in monsterInfoIndex.
	/// </summary>
	public MonsterInfo[] monsterInfo;
	public CartInfo[] cartInfo;
	public LiftInfo[] liftInfo;
	public WarpInfo[] warpInfo;

	/// <summary>
	/// One UIPanel per widget depth, created on first need by CreatePanel; InitPanel,
	/// CreateActorEffect and AddWidget all share this map.
	/// </summary>
	public Dictionary<int, UIPanel> dicPanels = new Dictionary<int, UIPanel>();

	/// <summary>
	/// Room coordinates under which Stage.AddBoard stores this board; a second board with the same
	/// pair destroys itself in Start.
	/// </summary>
	public int	  x;
	public int	  y;
	/// <summary>
	/// Marks the room the game opens in: it becomes the active board and receives the player at
	/// startup.
	/// </summary>
	public bool isStart;

	/// <summary>
	/// Snapshots taken by Backup and replayed by ResetBackup; Backup clears each list before
	/// refilling it.
	/// </summary>
	List<BackupSwitchInfo> lstBackupSwitchInfo = new List<BackupSwitchInfo>();
	List<BackupInfo> lstBackupReturnInfo = new List<BackupInfo>();
	List<Switch.RoadInfo> lstBackupRoadInfo = new List<Switch.RoadInfo>();
	List<CartInfo> lstBackupCartInfo = new List<CartInfo>();

	/// <summary>
	/// Set by InitExit and again by ShowGoal to the Exit component and its overpass tile.
	/// </summary>
	[HideInInspector]
	public Exit exitInfo;
	[HideInInspector]
	public Road exitRoad;

	/// <summary>
	/// Saved look of a Return piece; Backup fills only c0 and layer0 from its first widget and
	/// leaves c1 white and layer1 zero.
	/// </summary>
	public struct BackupInfo
	{
	  public int x;
	  public int y;

	  public int blockIndex;
	  public Color c0;
	  public Color c1;
	  public int   layer0;
	  public int   layer1;
	}

	/// <summary>
	/// Saved state of a Switch: its colours and depths, current link type, x scale and a reference
	/// to the live Switch that ResetBackup writes back to.
	/// </summary>
	public struct BackupSwitchInfo
	{
		public int x;
		public int y;

		public int blockIndex;
		public Color c0;
		public Color c1;
		public int   layer0;
		public int   layer1;

		/// <summary>
		/// Only the x component of localScale is stored and restored.
		/// </summary>
		public float scale;
		public Road.LinkType linkType;

		public Switch s;
	}

	/// <summary>
	/// Clears goal state before Start so a board never begins with the goal shown.
	/// </summary>
	void Awake()
	{
		showGoal = false;
		oldRoad = null;
	}
	void Start()
	{
		checkPointX = -1;
		checkPointY = -1;

		// If another board already sits at x,y this object is destroyed and goes no further.
		if (Stage.Instance.AddBoard(this, x, y) == false)
		{
			Debug.Log("this board already exists at x, y = " + x + ", " + y);
			DestroyImmediate(this.gameObject);
			return;
		}

		// The start board becomes the Stage's active board before its pieces are counted.
		if (isStart)
		{
			Stage.Instance.SetActiveBoard(this, true);
		}

		// Both counters must be zero before counting: UpdateBlock adds one per child Coin and
		// InitDynamicCoin one per coin-carrying monster, and the totals go to the Stage right
		// after.
		coinCount = 0;
		ResetCoin();
		InitDynamicCoin();
		UpdateBlock();
		Stage.Instance.AddCoin(coinCount);
		Stage.Instance.AddBeetle(beetleCount);

		// Lifts, monsters and warps are created before InitPanel so that the widgets of warps and
		// exits built under this board get grouped into the depth panels too.
		InitDynamicObjects();
		InitCart();

		InitExit();

		// Runs after every child is in place; it moves widgets under per-depth panels and rewrites
		// their depths.
		InitPanel();

		// Snapshot of the freshly built state, used by ResetBackup after a death.
		Backup();
		// With startFunction true, InitPlayer only creates the player on the start cell and plays
		// no spawn effect.
		if (isStart)
			StartCoroutine(InitPlayer(true));
	}

	/// <summary>
	/// Casts to Player, so an Actor of any other type throws InvalidCastException.
	/// </summary>
	public void SetPlayer(Actor _actor)
	{
		player = (Player)_actor;
	}
	
	public Player GetPlayer()
	{
		return player;
	}

	/// <summary>
	/// Registers each child Road at the cell it reports; a later child at the same cell replaces an
	/// earlier one in the array.
	/// </summary>
	public void UpdateRoad()
	{
		Road[] block = gameObject.GetComponentsInChildren<Road>();

		foreach (Road r in block)
		{
			// SetParent is given the road's own coordinates, so the road's position fields are not
			// changed by this call.
			r.SetParent(this, r.GetX(), r.GetY());
			if (r.isOverPass)
			{
				overRoads[r.GetX(), r.GetY()] = r;
			}
			else
			{
				roads[r.GetX(), r.GetY()] = r;
			}
		}


	}

	/// <summary>
	/// Called once from Start: entries are appended without clearing the lists first, and coinCount
	/// grows with every call, so a second call would add every child again.
	/// </summary>
	public void UpdateBlock()
	{
		UpdateRoad();

		Coin[] coin = gameObject.GetComponentsInChildren<Coin>();
		foreach (Coin c in coin)
		{
			c.SetBoard(this);
			lstCoin.Add(c.gameObject);
			coinCount++;
		}
		

		Trap[] trap = gameObject.GetComponentsInChildren<Trap>();
		foreach (Trap t in trap)
		{
			t.SetBoard(this);
			lstTrap.Add(t.gameObject);
		}

		Decoration[] deco = gameObject.GetComponentsInChildren<Decoration>();
		foreach (Decoration t in deco)
		{
			lstDeco.Add(t.gameObject);
		}

		CornerShadow[] cornerShadow = gameObject.GetComponentsInChildren<CornerShadow>();
		foreach (CornerShadow t in cornerShadow)
		{
			lstCornerShadow.Add(t.gameObject);
		}

		Panel[] panel = gameObject.GetComponentsInChildren<Panel>();
		foreach (Panel t in panel)
		{
			lstPanel.Add(t.gameObject);
		}

		// SetBoard comes before BackupRoadInfo so the switch already knows this board when it
		// records the roads it controls.
		Switch[] switchs = gameObject.GetComponentsInChildren<Switch>();
		foreach (Switch c in switchs)
		{
			c.SetBoard(this);
			c.BackupRoadInfo();
			lstSwitch.Add(c.gameObject);
		}

		Return[] returnBlock = gameObject.GetComponentsInChildren<Return>();
		foreach (Return t in returnBlock)
		{
			lstReturn.Add(t.gameObject);
		}

		Trap2[] trap2 = gameObject.GetComponentsInChildren<Trap2>();
		foreach (Trap2 t in trap2)
		{
			t.SetBoard(this);
			lstTrap2.Add(t.gameObject);
		}

		Item[] item = gameObject.GetComponentsInChildren<Item>();
		foreach (Item c in item)
		{
			c.SetBoard(this);
			lstItem.Add(c.gameObject);
		}
	}

	/// <summary>
	/// Only goals whose prefab path contains "exit" are handled here; other goal prefabs wait for
	/// ShowGoal.
	/// </summary>
	void InitExit()
	{
		foreach (GoalInfo gi in goalInfo)
		{
			string prefabName = "Prefabs/Block/" + gi.prefabName;

			GameObject prefab = (GameObject)Resources.Load(prefabName);

			bool isExit = prefabName.Contains("exit");

			if (isExit)
			{
				// The exit is placed as an overpass tile with layers -5 and 10, so the ground road
				// at that cell stays in roads beneath it.
				Road newR = AddRoad(gi.x, gi.y, prefab, 0, Color.white, Color.white, -5, 10, isExit);
				Exit r = newR.gameObject.GetComponent<Exit>();
				r.board = this;
				exitInfo = r;
				exitRoad = newR;

				UITexture exitUIWidget = newR.GetComponentInChildren<UITexture>();
				// The ground road under the exit, if any, takes Stage.lineExitTex and the exit
				// widget's scale so both draw at one size.
				Road cr = GetRoad(gi.x, gi.y);
				if (cr != null)
				{
					UITexture pathUIWidget = cr.GetComponentInChildren<UITexture>();

					pathUIWidget.mainTexture = Stage.Instance.lineExitTex;
					pathUIWidget.transform.localScale = exitUIWidget.transform.localScale;
				}
			}
		}

	}

	/// <summary>
	/// Hides every item by disabling all UITextures under each entry in lstItem; ShowItems reverses
	/// this.
	/// </summary>
	void HideItems()
	{
		foreach (GameObject itemObject in lstItem)
		{
			UITexture[] itemTextures = itemObject.GetComponentsInChildren<UITexture>();
			foreach (UITexture itemTexture in itemTextures)
			{
				itemTexture.enabled = false;
			}
		}
	}

	public void ShowItems()
	{
		foreach (GameObject itemObject in lstItem)
		{
			UITexture[] itemTextures = itemObject.GetComponentsInChildren<UITexture>();
			foreach (UITexture itemTexture in itemTextures)
			{
				itemTexture.enabled = true;
			}
		}
	}

	/// <summary>
	/// initialize when first round start, or player died
	/// </summary>
	public void ResetCoin()
	{
		// Start calls this before any counting; both counters start at zero again.
		coinCount = 0;
		beetleCount = 0;
	}

	/// <summary>
	/// initialize when player died
	/// </summary>
	public void ResetBlock()
	{
		// Clears the switch mark on every child Road and resets every Trap2 and lift; coins, carts
		// and switches are restored elsewhere.
		Road[] blocks = gameObject.GetComponentsInChildren<Road>();
		foreach (Road r in blocks)
		{
			r.SetMarkSwitch(false);
		}

		foreach (GameObject g in lstTrap2)
		{
			Trap2 t = g.GetComponent<Trap2>();
			t.Reset();
		}

		foreach (Lift l in lstLift)
		{
			l.Reset();
		}
	}

	GameObject Duplicate(GameObject source)
	{
		GameObject g = Instantiate(source) as GameObject;
		return g;
	}

	/// <summary>
	/// Places prefab as the tile at (x,y) in roads, or in overRoads when over is true, and drops
	/// whatever tile was there; c0 and layer0 go to the first child widget, c1 and layer1 to that
	/// widget's first child.
	/// </summary>
	public Road AddRoad(int x, int y, GameObject prefab, int roadIndex,
		Color c0, Color c1, int layer0, int layer1, bool over = false)
	{
		Road r = null;

		// A null prefab still runs the replacement below, so the cell is emptied: the old tile is
		// destroyed and null is stored.
		if (prefab != null)
		{
			GameObject newBlock = Duplicate(prefab);
			newBlock.transform.parent = transform;
			// Cell centre in board space; with roadSize 80, startX 0 and startY 0, cell (3,2)
			// gives (280 - 640, -200 + 360) = (-360, 160).
			Vector3 pos = new Vector3(x * roadSize + (roadSize * 0.5f), -(y * roadSize + (roadSize * 0.5f)), 0);
			pos.x -= (640-startX);
			pos.y += (360- startY);
			newBlock.transform.localPosition = pos;			
			newBlock.transform.localScale = Vector3.one;
			r = newBlock.GetComponent<Road>();
			r.isOverPass = over;
			r.SetParent(this, x, y);
			r.blockIndex = roadIndex;
		}

		if (over)
		{
			Road oldOverBlock = overRoads[x, y];
			// Outside play mode Destroy cannot be used, so the editor path calls DestroyImmediate.
			if (Application.isPlaying)
			{
				if (oldOverBlock)
					Destroy(oldOverBlock.gameObject);
			}
			else
			{
				if (oldOverBlock)
					DestroyImmediate(oldOverBlock.gameObject);
			}
			overRoads[x, y] = r;
		}
		else
		{
			Road oldBlock = roads[x, y];
			// In play mode the old ground tile is destroyed one frame later through DestroyRoad,
			// so it is still alive for the rest of the current frame.
			if (Application.isPlaying)
			{
				if (oldBlock)
				{
					StartCoroutine(DestroyRoad(oldBlock.gameObject));
				}

			}
			else
			{
				if (oldBlock)
					DestroyImmediate(oldBlock.gameObject);
			}
			roads[x, y] = r;
		}

		if (r != null)
		{
			if (r.transform.childCount > 0)
			{
				UIWidget rw = r.transform.GetChild(0).gameObject.GetComponent<UIWidget>();
				if (rw != null)
				{
					rw.color = c0;
					rw.depth = layer0;
					if (rw.transform.childCount > 0)
					{
						UIWidget rwc = rw.transform.GetChild(0).gameObject.GetComponent<UIWidget>();
						if (rwc != null)
						{
							rwc.color = c1;
							rwc.depth = layer1;
						}
					}
				}
			}
			// The Road also records its two layer values, beside the widget depths set just above.
			r.SetLayer(layer0, layer1);
		}
		return r;
	}

	/// <summary>
	/// Waits one frame, then destroys the object.
	/// </summary>
	IEnumerator DestroyRoad(GameObject go)
	{
		yield return null;
		Destroy(go);
	}

	/// <summary>
	/// No range check: x must be 0..16 and y 0..9.
	/// </summary>
	public Road GetRoad(int x, int y)
	{
		return roads[x, y];
	}

	public Road GetOverRoad(int x, int y)
	{
		// Only negative coordinates are rejected; values past 16 or 9 still throw.
		if (x < 0 || y < 0) return null;

		return overRoads[x, y];
	}

	// get entity
	public Coin[] GetCoin(int x, int y)
	{
		// Linear scan of lstCoin; destroyed entries compare equal to null and are skipped, and an
		// empty array comes back when nothing sits at the cell.
		List<Coin> lst = new List<Coin>();

		for (int i = 0; i < lstCoin.Count; i++)
		{
			GameObject go = lstCoin[i];
			if (go == null) continue;
			Coin c = go.GetComponent<Coin>();
			if (c.x == x && c.y == y)
				lst.Add(c);
		}
		return lst.ToArray();
	}

	/// <summary>
	/// Same scan as GetCoin over lstTrap; the other Get methods below follow this pattern for their
	/// own lists.
	/// </summary>
	public Trap[] GetTrap(int x, int y)
	{
		List<Trap> lst = new List<Trap>();

		for (int i = 0; i < lstTrap.Count; i++)
		{
			GameObject go = lstTrap[i];
			if (go == null) continue;
			Trap c = go.GetComponent<Trap>();
			if (c.x == x && c.y == y)
				lst.Add(c);
		}
		return lst.ToArray();
	}

	public Decoration[] GetDeco(int x, int y)
	{
		List<Decoration> lst = new List<Decoration>();

		for (int i = 0; i < lstDeco.Count; i++)
		{
			GameObject go = lstDeco[i];
			if (go == null) continue;
			Decoration c = go.GetComponent<Decoration>();
			if (c.x == x && c.y == y)
				lst.Add(c);
		}
		return lst.ToArray();
	}

	public CornerShadow[] GetCornerShadow(int x, int y)
	{
		List<CornerShadow> lst = new List<CornerShadow>();

		for (int i = 0; i < lstCornerShadow.Count; i++)
		{
			GameObject go = lstCornerShadow[i];
			if (go == null) continue;
			CornerShadow c = go.GetComponent<CornerShadow>();
			if (c.x == x && c.y == y)
				lst.Add(c);
		}
		return lst.ToArray();
	}

	public Panel[] GetPanel(int x, int y)
	{
		List<Panel> lst = new List<Panel>();

		for (int i = 0; i < lstPanel.Count; i++)
		{
			GameObject go = lstPanel[i];
			if (go == null) continue;
			Panel c = go.GetComponent<Panel>();
			if (c.x == x && c.y == y)
				lst.Add(c);
		}
		return lst.ToArray();
	}

	public Switch[] GetSwitch(int x, int y)
	{
		List<Switch> lst = new List<Switch>();

		for (int i = 0; i < lstSwitch.Count; i++)
		{
			GameObject go = lstSwitch[i];
			if (go == null) continue;
			Switch c = go.GetComponent<Switch>();
			if (c.x == x && c.y == y)
				lst.Add(c);
		}
		return lst.ToArray();
	}

	public Return[] GetReturn(int x, int y)
	{
		List<Return> lst = new List<Return>();

		for (int i = 0; i < lstReturn.Count; i++)
		{
			GameObject go = lstReturn[i];
			if (go == null) continue;
			Return c = go.GetComponent<Return>();
			if (c.x == x && c.y == y)
				lst.Add(c);
		}
		return lst.ToArray();
	}

	public Trap2[] GetTrap2(int x, int y)
	{
		List<Trap2> lst = new List<Trap2>();

		for (int i = 0; i < lstTrap2.Count; i++)
		{
			GameObject go = lstTrap2[i];
			if (go == null) continue;
			Trap2 c = go.GetComponent<Trap2>();
			if (c.x == x && c.y == y)
				lst.Add(c);
		}
		return lst.ToArray();
	}

	public Item[] GetItem(int x, int y)
	{
		List<Item> lst = new List<Item>();

		for (int i = 0; i < lstItem.Count; i++)
		{
			GameObject go = lstItem[i];
			if (go == null) continue;
			Item c = go.GetComponent<Item>();
			if (c.x == x && c.y == y)
				lst.Add(c);
		}
		return lst.ToArray();
	}

	/// <summary>
	/// Unlike grid pieces, a coin is placed by adding ci.worldPos to the prefab's own local
	/// position, so it can sit anywhere along a road.
	/// </summary>
	public void AddCoin(int x, int y, GameObject prefab, int blockIndex,
		CoinInfo ci, int depth, Color color)
	{
		GameObject newBlock = Duplicate(prefab);
		newBlock.transform.parent = transform;

		Vector3 pos = ci.worldPos;
		newBlock.transform.localPosition += pos;
		// The stored angle is turned by -90 degrees about z; a ct.rot of 90 leaves the coin
		// unrotated.
		newBlock.transform.localRotation = Quaternion.Euler(0, 0, ci.ct.rot - 90);
		newBlock.transform.localScale = Vector3.one;

		Coin c = newBlock.GetComponent<Coin>();
		c.SetBoard(this);
		c.x = x;
		c.y = y;
		c.blockIndex = blockIndex;
		c.ci = ci;
		// Counts toward coinCount but does not tell the Stage; Start reports the total once.
		coinCount++;
		lstCoin.Add(c.gameObject);

		if (c != null && c.transform.childCount > 0)
		{
			UIWidget rw = c.transform.GetChild(0).gameObject.GetComponent<UIWidget>();
			if (rw != null)
			{
				rw.depth = depth;
				rw.color = color;
			}
		}
	}

	/// <summary>
	/// Removes every coin at the cell; it walks backwards so RemoveAt does not shift entries that
	/// are still to be visited.
	/// </summary>
	public void RemoveCoin(int x, int y)
	{
		int count = lstCoin.Count;

		for (int i = count - 1; i >= 0; i--)
		{
			GameObject go = lstCoin[i];

			// Entries whose object was already destroyed are pruned from the list on the way.
			if (go == null)
			{
				lstCoin.RemoveAt(i);
				continue;
			}

			Coin c = go.GetComponent<Coin>();
			if (c.x == x && c.y == y)
			{
				DestroyImmediate(c.gameObject);
				lstCoin.RemoveAt(i);
			}
		}
	}

	/// <summary>
	/// Narrows the match to the coin whose CoinInfo key, index and blockIndex all match, so the
	/// other coins in the same cell stay.
	/// </summary>
	public void RemoveCoin(int x, int y, string key, int index, int blockIndex)
	{
		int count = lstCoin.Count;
		for (int i = count - 1; i >= 0; i--)
		{
			GameObject go = lstCoin[i];
			if (go == null)
			{
				lstCoin.RemoveAt(i);
				continue;
			}
			Coin c = go.GetComponent<Coin>();

			if (c.x == x && c.y == y && c.ci.key == key
				&& c.ci.index == index && c.ci.blockIndex == blockIndex)
			{
				DestroyImmediate(c.gameObject);
				lstCoin.RemoveAt(i);
			}
		}
	}

	/// <summary>
	/// Same placement as AddCoin (worldPos offset, rotation -90) but nothing is counted.
	/// </summary>
	public void AddTrap(int x, int y, GameObject prefab, int blockIndex,
		CoinInfo ci, int depth, Color color)
	{
		GameObject newBlock = Duplicate(prefab);
		newBlock.transform.parent = transform;

		Vector3 pos = ci.worldPos;
		newBlock.transform.localPosition += pos;

		newBlock.transform.localRotation = Quaternion.Euler(0, 0, ci.ct.rot - 90);
		newBlock.transform.localScale = Vector3.one;


		Trap c = newBlock.GetComponent<Trap>();
		c.SetBoard(this);
		c.x = x;
		c.y = y;
		c.blockIndex = blockIndex;
		c.ci = ci;
		lstTrap.Add(c.gameObject);

		if (c != null && c.transform.childCount > 0)
		{
			UIWidget rw = c.transform.GetChild(0).gameObject.GetComponent<UIWidget>();
			if (rw != null)
			{
				rw.depth = depth;
				rw.color = color;
			}
		}

	}

	/// <summary>
	/// Backward sweep like RemoveCoin: destroys every trap at the cell and prunes destroyed
	/// entries.
	/// </summary>
	public void RemoveTrap(int x, int y)
	{
		int count = lstTrap.Count;

		for (int i = count - 1; i >= 0; i--)
		{
			GameObject go = lstTrap[i];
			if (go == null)
			{
				lstTrap.RemoveAt(i);
				continue;
			}

			Trap c = go.GetComponent<Trap>();
			if (c.x == x && c.y == y)
			{
				DestroyImmediate(c.gameObject);
				lstTrap.RemoveAt(i);
			}
		}
	}

	/// <summary>
	/// Matches key, index and blockIndex as well, to remove one trap among several in a cell.
	/// </summary>
	public void RemoveTrap(int x, int y, string key, int index, int blockIndex)
	{
		int count = lstTrap.Count;

		for (int i = count - 1; i >= 0; i--)
		{
			GameObject go = lstTrap[i];
			if (go == null)
			{
				lstTrap.RemoveAt(i);
				continue;
			}

			Trap c = go.GetComponent<Trap>();
			if (c.x == x && c.y == y && c.ci.key == key
				&& c.ci.index == index && c.ci.blockIndex == blockIndex)
			{
				DestroyImmediate(c.gameObject);
				lstTrap.RemoveAt(i);
			}
		}
	}

	/// <summary>
	/// Decorations sit at the cell centre and take the colour and depth from the first child's
	/// UITexture.
	/// </summary>
	public void AddDeco(int x, int y, GameObject prefab, int blockIndex, Color chipColor, int layer)
	{
		GameObject newBlock = Duplicate(prefab);
		newBlock.transform.parent = transform;

		Vector3 pos = new Vector3(x * roadSize + (roadSize * 0.5f), -(y * roadSize + (roadSize * 0.5f)), 0);
		pos.x -= (640 - startX);
		pos.y += (360 - startY);
		newBlock.transform.localPosition = pos;
		newBlock.transform.localScale = Vector3.one;

		Decoration c = newBlock.GetComponent<Decoration>();
		c.x = x;
		c.y = y;
		c.blockIndex = blockIndex;
		lstDeco.Add(c.gameObject);

		if (c != null && c.transform.childCount > 0)
		{
			UIWidget rw = c.transform.GetChild(0).gameObject.GetComponent<UITexture>();
			if (rw != null)
			{
				rw.color = chipColor;
				rw.depth = layer;
			}
		}
	}

	/// <summary>
	/// Only decorations at the cell with the given blockIndex change; MarkAsChanged makes the
	/// widget redraw with the new colour and depth.
	/// </summary>
	public void EditDeco(int x, int y, int blockIndex, Color chipColor, int layer)
	{
		Decoration[] decos = GetDeco(x, y);

		foreach (Decoration d in decos)
		{
			if (d.blockIndex == blockIndex)
			{
				if (d.transform.childCount > 0)
				{
					UIWidget r = d.transform.GetChild(0).gameObject.GetComponent<UIWidget>();
					if (r != null)
					{
						r.color = chipColor;
						r.depth = layer;
						r.MarkAsChanged();
					}
				}
			}
		}
	}

	/// <summary>
	/// Destroys every decoration at the cell, walking backwards and pruning destroyed entries.
	/// </summary>
	public void RemoveDeco(int x, int y)
	{
		int count = lstDeco.Count;

		for (int i = count - 1; i >= 0; i--)
		{
			GameObject go = lstDeco[i];
			if (go == null)
			{
				lstDeco.RemoveAt(i);
				continue;
			}

			Decoration c = go.GetComponent<Decoration>();
			if (c.x == x && c.y == y)
			{
				DestroyImmediate(c.gameObject);
				lstDeco.RemoveAt(i);
			}
		}
	}

	/// <summary>
	/// Same cell-centre placement as AddDeco, with any UIWidget on the first child taking colour
	/// and depth.
	/// </summary>
	public void AddCornerShadow(int x, int y, GameObject prefab, int blockIndex, Color chipColor, int layer)
	{
		GameObject newBlock = Duplicate(prefab);
		newBlock.transform.parent = transform;

		Vector3 pos = new Vector3(x * roadSize + (roadSize * 0.5f), -(y * roadSize + (roadSize * 0.5f)), 0);
		pos.x -= (640 - startX);
		pos.y += (360 - startY);
		newBlock.transform.localPosition = pos;
		newBlock.transform.localScale = Vector3.one;

		CornerShadow c = newBlock.GetComponent<CornerShadow>();
		c.x = x;
		c.y = y;
		c.blockIndex = blockIndex;
		lstCornerShadow.Add(c.gameObject);

		if (c != null && c.transform.childCount > 0)
		{
			UIWidget rw = c.transform.GetChild(0).gameObject.GetComponent<UIWidget>();
			if (rw != null)
			{
				rw.color = chipColor;
				rw.depth = layer;
			}
		}

	}

	/// <summary>
	/// Restyles only the corner shadows with a matching blockIndex and marks them changed.
	/// </summary>
	public void EditCornerShadow(int x, int y, int blockIndex, Color chipColor, int layer)
	{
		CornerShadow[] cornerShadows = GetCornerShadow(x, y);

		foreach (CornerShadow d in cornerShadows)
		{
			if (d.blockIndex == blockIndex)
			{
				if (d.transform.childCount > 0)
				{
					UIWidget r = d.transform.GetChild(0).gameObject.GetComponent<UIWidget>();
					if (r != null)
					{
						r.color = chipColor;
						r.depth = layer;
						r.MarkAsChanged();
					}
				}
			}
		}
	}

	/// <summary>
	/// Destroys every corner shadow at the cell, walking backwards and pruning destroyed entries.
	/// </summary>
	public void RemoveCornerShadow(int x, int y)
	{
		int count = lstCornerShadow.Count;

		for (int i = count - 1; i >= 0; i--)
		{
			GameObject go = lstCornerShadow[i];
			if (go == null)
			{
				lstCornerShadow.RemoveAt(i);
				continue;
			}

			CornerShadow c = go.GetComponent<CornerShadow>();
			if (c.x == x && c.y == y)
			{
				DestroyImmediate(c.gameObject);
				lstCornerShadow.RemoveAt(i);
			}
		}
	}

	/// <summary>
	/// Panels always get blockIndex 0 and only a colour; their depth comes from the prefab.
	/// </summary>
	public void AddPanel(int x, int y, GameObject prefab, Color chipColor)
	{
		GameObject newBlock = Duplicate(prefab);
		newBlock.transform.parent = transform;

		Vector3 pos = new Vector3(x * roadSize + (roadSize * 0.5f), -(y * roadSize + (roadSize * 0.5f)), 0);
		pos.x -= (640 - startX);
		pos.y += (360 - startY);
		newBlock.transform.localPosition = pos;
		newBlock.transform.localScale = Vector3.one;

		Panel c = newBlock.GetComponent<Panel>();
		c.x = x;
		c.y = y;
		c.blockIndex = 0;
		lstPanel.Add(c.gameObject);

		if (c != null && c.transform.childCount > 0)
		{
			UIWidget rw = c.transform.GetChild(0).gameObject.GetComponent<UIWidget>();
			if (rw != null)
			{
				rw.color = chipColor;
			}
		}

	}

	/// <summary>
	/// Destroys every panel at the cell, walking backwards and pruning destroyed entries.
	/// </summary>
	public void RemovePanel(int x, int y)
	{
		int count = lstPanel.Count;

		for (int i = count - 1; i >= 0; i--)
		{
			GameObject go = lstPanel[i];
			if (go == null)
			{
				lstPanel.RemoveAt(i);
				continue;
			}

			Panel c = go.GetComponent<Panel>();
			if (c.x == x && c.y == y)
			{
				DestroyImmediate(c.gameObject);
				lstPanel.RemoveAt(i);
			}
		}
	}

	/// <summary>
	/// 중개 블럭 생성
	/// </summary>
	/// <param name="x"></param>
	/// <param name="y"></param>
	/// <param name="prefab"></param>
	public void AddSwitch(int x, int y, GameObject prefab, int blockIndex,
		Color c0, Color c1, int layer0, int layer1)
	{
		// Cell-centre placement as in the other Add methods, with the prefab's scale kept instead
		// of Vector3.one.
		GameObject newBlock = Duplicate(prefab);
		newBlock.transform.parent = transform;

		Vector3 pos = new Vector3(x * roadSize + (roadSize * 0.5f), -(y * roadSize + (roadSize * 0.5f)), 0);
		pos.x -= (640-startX);
		pos.y += (360 - startY);
		newBlock.transform.localPosition = pos;
		newBlock.transform.localScale = prefab.transform.localScale;
		Switch c = newBlock.GetComponent<Switch>();
		c.x = x;
		c.y = y;
		c.blockIndex = blockIndex;
		c.SetBoard(this);
		lstSwitch.Add(c.gameObject);

		if (c != null && c.transform.childCount > 0)
		{
			UIWidget rw = c.transform.GetChild(0).gameObject.GetComponent<UIWidget>();
			if (rw != null)
			{
				Vector3 p = rw.transform.localPosition;
				// The first widget is lifted by Stage.PLAYER_OFFSET on y, so the switch art lines
				// up with actors drawn at that offset.
				p.y += Stage.PLAYER_OFFSET;
				rw.transform.localPosition = p;
				rw.color = c0;
				rw.depth = layer0;
				if (rw.transform.childCount > 0)
				{
					UIWidget rwc = rw.transform.GetChild(0).gameObject.GetComponent<UIWidget>();
					if (rwc != null)
					{
						rwc.color = c1;
						rwc.depth = layer1;
					}
				}
			}
		}
	}
	/// <summary>
	/// Sets colours and depths again but not the PLAYER_OFFSET shift; only the outer widget is
	/// marked as changed.
	/// </summary>
	public void EditSwitch(int x, int y, int blockIndex, Color c0, Color c1, int layer0, int layer1)
	{
		Switch[] switchs = GetSwitch(x, y);
		foreach (Switch d in switchs)
		{
			if (d.blockIndex == blockIndex)
			{
				if (d.transform.childCount > 0)
				{
					UIWidget r = d.transform.GetChild(0).gameObject.GetComponent<UIWidget>();
					if (r != null)
					{
						r.color = c0;
						r.depth = layer0;
						r.MarkAsChanged();
						if (r.transform.childCount > 0)
						{
							UIWidget rwc = r.transform.GetChild(0).gameObject.GetComponent<UIWidget>();
							if (rwc != null)
							{
								rwc.color = c1;
								rwc.depth = layer1;
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// 중개 블럭 삭제
	/// </summary>
	/// <param name="x"></param>
	/// <param name="y"></param>
	public void RemoveSwitch(int x, int y)
	{
		// Destroys every switch at the cell; entries already stored in the Backup lists are left
		// as they are.
		int count = lstSwitch.Count;

		for (int i = count - 1; i >= 0; i--)
		{
			GameObject go = lstSwitch[i];
			if (go == null)
			{
				lstSwitch.RemoveAt(i);
				continue;
			}

			Switch c = go.GetComponent<Switch>();
			if (c.x == x && c.y == y)
			{
				DestroyImmediate(c.gameObject);
				lstSwitch.RemoveAt(i);
			}
		}
	}

	/// <summary>
	/// Returns the new component so callers such as ResetBackup can move it back under its old
	/// parent.
	/// </summary>
	public Return AddReturn(int x, int y, GameObject prefab, int blockIndex, Color returnColor,
		int layer)
	{
		GameObject newBlock = Duplicate(prefab);
		newBlock.transform.parent = transform;

		Vector3 pos = new Vector3(x * roadSize + (roadSize * 0.5f), -(y * roadSize + (roadSize * 0.5f)), 0);
		pos.x -= (640 - startX);
		pos.y += (360 - startY);
		newBlock.transform.localPosition = pos;
		newBlock.transform.localScale = Vector3.one;

		Return c = newBlock.GetComponent<Return>();
		c.x = x;
		c.y = y;
		c.blockIndex = blockIndex;
		lstReturn.Add(c.gameObject);

		if (c != null && c.transform.childCount > 0)
		{
			UIWidget rw = c.transform.GetChild(0).gameObject.GetComponent<UIWidget>();
			if (rw != null)
			{
				rw.color = returnColor;
				rw.depth = layer;
			}
		}
		return c;
	}

	/// <summary>
	/// Restyles only the returns at the cell with a matching blockIndex.
	/// </summary>
	public void EditReturn(int x, int y, int blockIndex, Color returnColor,
		int layer)
	{
		Return[] returnBlocks = GetReturn(x, y);

		foreach (Return d in returnBlocks)
		{
			if (d.blockIndex == blockIndex)
			{
				if (d.transform.childCount > 0)
				{
					UIWidget r = d.transform.GetChild(0).gameObject.GetComponent<UIWidget>();
					if (r != null)
					{
						r.color = returnColor;
						r.depth = layer;
						r.MarkAsChanged();
					}
				}
			}
		}
	}

	/// <summary>
	/// Destroys every return at the cell, walking backwards and pruning destroyed entries.
	/// </summary>
	public void RemoveReturn(int x, int y)
	{
		int count = lstReturn.Count;

		for (int i = count - 1; i >= 0; i--)
		{
			GameObject go = lstReturn[i];
			if (go == null)
			{
				lstReturn.RemoveAt(i);
				continue;
			}

			Return c = go.GetComponent<Return>();
			if (c.x == x && c.y == y)
			{
				DestroyImmediate(c.gameObject);
				lstReturn.RemoveAt(i);
			}
		}
	}

	/// <summary>
	/// Same cell-centre placement as AddReturn, with the widget shifted by PLAYER_OFFSET below.
	/// </summary>
	public void AddTrap2(int x, int y, GameObject prefab, int blockIndex, Color returnColor,
		int layer)
	{
		GameObject newBlock = Duplicate(prefab);
		newBlock.transform.parent = transform;

		Vector3 pos = new Vector3(x * roadSize + (roadSize * 0.5f), -(y * roadSize + (roadSize * 0.5f)), 0);
		pos.x -= (640 - startX);
		pos.y += (360 - startY);
		newBlock.transform.localPosition = pos;
		newBlock.transform.localScale = Vector3.one;

		Trap2 c = newBlock.GetComponent<Trap2>();
		c.x = x;
		c.y = y;
		c.blockIndex = blockIndex;
		c.SetBoard(this);
		lstTrap2.Add(c.gameObject);

		if (c != null && c.transform.childCount > 0)
		{
			UIWidget rw = c.transform.GetChild(0).gameObject.GetComponent<UIWidget>();
			if (rw != null)
			{
				// The offset is turned by the widget's own rotation, so the shift follows the
				// widget's local up rather than the board's y.
				Vector3 offset = new Vector3(0, Stage.PLAYER_OFFSET, 0);
				offset = rw.transform.localRotation * offset;
				rw.transform.localPosition += offset;
				rw.color = returnColor;
				rw.depth = layer;
			}
		}
	}

	/// <summary>
	/// Restyles only the Trap2 pieces at the cell with a matching blockIndex.
	/// </summary>
	public void EditTrap2(int x, int y, int blockIndex, Color returnColor,
		int layer)
	{
		Trap2[] returnBlocks = GetTrap2(x, y);

		foreach (Trap2 d in returnBlocks)
		{
			if (d.blockIndex == blockIndex)
			{
				if (d.transform.childCount > 0)
				{
					UIWidget r = d.transform.GetChild(0).gameObject.GetComponent<UIWidget>();
					if (r != null)
					{
						r.color = returnColor;
						r.depth = layer;
						r.MarkAsChanged();
					}
				}
			}
		}
	}

	/// <summary>
	/// Destroys every Trap2 at the cell, walking backwards and pruning destroyed entries.
	/// </summary>
	public void RemoveTrap2(int x, int y)
	{
		int count = lstTrap2.Count;

		for (int i = count - 1; i >= 0; i--)
		{
			GameObject go = lstTrap2[i];
			if (go == null)
			{
				lstTrap2.RemoveAt(i);
				continue;
			}

			Trap2 c = go.GetComponent<Trap2>();
			if (c.x == x && c.y == y)
			{
				DestroyImmediate(c.gameObject);
				lstTrap2.RemoveAt(i);
			}
		}
	}

	/// <summary>
	/// Placed like a coin from CoinInfo, but not counted and not styled when the first child has no
	/// UITexture.
	/// </summary>
	public void AddItem(int x, int y, GameObject prefab, int blockIndex,
	CoinInfo ci, int depth, Color color)
	{
		GameObject newBlock = Duplicate(prefab);
		newBlock.transform.parent = transform;

		Vector3 pos = ci.worldPos;
		newBlock.transform.localPosition += pos;
		newBlock.transform.localRotation = Quaternion.Euler(0, 0, ci.ct.rot - 90);
		newBlock.transform.localScale = Vector3.one;

		Item c = newBlock.GetComponent<Item>();
		c.SetBoard(this);
		c.x = x;
		c.y = y;
		c.blockIndex = blockIndex;
		c.ci = ci;
		lstItem.Add(c.gameObject);

		if (c != null && c.transform.childCount > 0)
		{
			UIWidget rw = c.transform.GetChild(0).gameObject.GetComponent<UITexture>();
			if (rw != null)
			{
				rw.depth = depth;
				rw.color = color;
			}
		}
	}

	/// <summary>
	/// Destroys every item at the cell, walking backwards and pruning destroyed entries.
	/// </summary>
	public void RemoveItem(int x, int y)
	{
		int count = lstItem.Count;

		for (int i = count - 1; i >= 0; i--)
		{
			GameObject go = lstItem[i];

			if (go == null)
			{
				lstItem.RemoveAt(i);
				continue;
			}

			Item c = go.GetComponent<Item>();
			if (c.x == x && c.y == y)
			{
				DestroyImmediate(c.gameObject);
				lstItem.RemoveAt(i);
			}
		}
	}

	/// <summary>
	/// Removes only the item whose key, index and blockIndex match.
	/// </summary>
	public void RemoveItem(int x, int y, string key, int index, int blockIndex)
	{
		int count = lstItem.Count;

		for (int i = count - 1; i >= 0; i--)
		{
			GameObject go = lstItem[i];
			if (go == null)
			{
				lstItem.RemoveAt(i);
				continue;
			}

			Item c = go.GetComponent<Item>();
			if (c.x == x && c.y == y && c.ci.key == key
				&& c.ci.index == index && c.ci.blockIndex == blockIndex)
			{
				DestroyImmediate(c.gameObject);
				lstItem.RemoveAt(i);
			}
		}
	}

	/// <summary>
	/// Same grid formula used for tiles and actors; cell (0,0) with roadSize 80 and startX = startY
	/// = 0 gives (-600, 320).
	/// </summary>
	public Vector3 GetCenterPos(int x, int y)
	{
		Vector3 pos = new Vector3(x * roadSize + (roadSize * 0.5f), -(y * roadSize + (roadSize * 0.5f)), 0);
		pos.x -= (640 - startX);
		pos.y += (360 - startY);
		return pos;
	}

	/// <summary>
	/// Runs before monsters are spawned: it clears every takeCoin flag and counts coin-carrying
	/// monsters.
	/// </summary>
	void InitDynamicCoin()
	{
		for (int i = 0; i < monsterInfo.Length; i++)
		{
		  MonsterInfo mi = monsterInfo[i];
		  // mi is a copy of the struct, so the flag is written through the array element itself.
		  monsterInfo[i].takeCoin = false;

		  if (mi.monsterType == MonsterType.COIN ||
			  mi.monsterType == MonsterType.TURN_COIN)
			beetleCount++;
		}
	}

	/// <summary>
	/// Lifts come first because InitMonster hands each new monster to every lift in lstLift.
	/// </summary>
	public void InitDynamicObjects()
	{
		InitLift();
		InitMonster();
		InitWarp();
	}

	/// <summary>
	/// Replaces the current player; a normal respawn hides the player behind a spawn effect for 0.9
	/// s while Stage.init is false.
	/// </summary>
	public IEnumerator InitPlayer(bool startFunction = false)
	{
		if (player != null)
		{
			Destroy(player.gameObject);
		}

		


		// Spawns at the start cell only on the start board and only while no checkpoint has been
		// reached.
		if (isStart && checkPointX < 0 && checkPointY < 0)//checkpoint가 없으면 스타트에서 생성
		{
			player = CreateActor(playerStartX, playerStartY, startDir, startUp, "Prefabs/Player", Stage.Instance.GetPlayerSpeed()) as Player;
			if (!startFunction)
			{
				
				// Stage.init stays false until the effect is removed, covering the 0.9 s wait and
				// one extra frame.
				Stage.Instance.init = false;
				//stop
				GameObject effect = CreateActorEffect(checkPointX, checkPointY, player.transform.localPosition, player.transform.localScale, player.transform.localRotation);
				//휴식
				player.gameObject.SetActive(false);
				
				yield return new WaitForSeconds(0.9f);
				player.gameObject.SetActive(true);
				yield return null;
				//게임재개
				Destroy(effect);

				Stage.Instance.init = true;
			}
		}
		else if (!startFunction)
		{
			// All other respawns use the checkpoint cell, direction and up side recorded on this
			// board.
			player = CreateActor(checkPointX, checkPointY, checkPointDir, checkPointUp, "Prefabs/Player", Stage.Instance.GetPlayerSpeed()) as Player;
			
			Stage.Instance.init = false;

			GameObject effect = CreateActorEffect(checkPointX, checkPointY, player.transform.localPosition, player.transform.localScale, player.transform.localRotation);
			//휴식
			player.gameObject.SetActive(false);
			
			yield return new WaitForSeconds(0.9f);
			player.gameObject.SetActive(true);
			yield return null;
			//게임재개
			Destroy(effect);

			Stage.Instance.init = true;
		}
	}

	/// <summary>
	/// Destroys the previous monsters, then rebuilds one per monsterInfo entry, copying turn and
	/// random-turn settings from it.
	/// </summary>
	void InitMonster()
	{
		for (int i = 0; i < lstMonster.Count; i++)
		{
			if (lstMonster[i] != null && lstMonster[i].gameObject != null)
				Destroy(lstMonster[i].gameObject);
		}
		lstMonster.Clear();

		for (int i = 0; i < monsterInfo.Length; i++)
		{
			MonsterInfo mi = monsterInfo[i];
			// Entries with takeCoin set get no monster on this rebuild.
			if (mi.takeCoin)
				continue;

			// Coin-carrying types use the Beetle prefab; every other type uses Monk.
			string prefabName = "Prefabs/Monk";
			if (mi.monsterType == MonsterType.COIN ||
				mi.monsterType == MonsterType.TURN_COIN)
			{
				prefabName = "Prefabs/Beetle";
			}

			Monster m = CreateActor(mi.x, mi.y, mi.startDir, mi.startUp, prefabName, mi.speed) as Monster;
			m.monsterType = mi.monsterType;
			m.turnStartX = mi.turnStartX;
			m.turnStartY = mi.turnStartY;
			m.turnStartDir = mi.turnStartDir;
			m.turnEndX = mi.turnEndX;
			m.turnEndY = mi.turnEndY;
			m.turnEndDir = mi.turnEndDir;
			lstMonster.Add(m);
			m.SetSpeed(mi.speed);
			m.monsterInfoIndex = i;
			m.randomTurn = mi.randomTurn;
			m.minRandomTime = mi.minRandomTime;
			m.maxRandomTime = mi.maxRandomTime;

			// Every lift is told about each monster as it is created.
			foreach (Lift l in lstLift)
			{
				l.InitMonster(m);
			}
		}
	}

	/// <summary>
	/// Spawns the effect prefab inside the panel for its widget depth, creating that panel when it
	/// is missing.
	/// </summary>
	GameObject CreateActorEffect(int _x, int _y, Vector3 pos, Vector3 scale, Quaternion rot)
	{
		GameObject go = (GameObject)Resources.Load("Prefabs/SpawnEffect");
		GameObject effect = Instantiate(go) as GameObject;

		UIWidget w = effect.GetComponentInChildren<UIWidget>();
		int d = w.depth;
		UIPanel p;
		if (!dicPanels.ContainsKey(d))
		{
			p = CreatePanel(d);
			dicPanels.Add(d, p);
		}
		p = dicPanels[d];

		effect.transform.parent = p.transform;
		w.ParentHasChanged();
		// Actors live under the board's parent while panels sit at the board's origin, so the
		// board's localPosition is subtracted to convert the actor position into panel space.
		effect.transform.localPosition = pos - this.transform.localPosition;
		effect.transform.localScale = scale;
		effect.transform.localRotation = rot;
		return effect;
	}

	/// <summary>
	/// Builds an actor from a Resources prefab as a sibling of the board, at the centre of cell
	/// (_x,_y), facing _startDir with _startUp as its up side.
	/// </summary>
	Actor CreateActor(int _x, int _y, Road.LinkType _startDir, Road.LinkType _startUp, string prefabName, float _speed)
	{
		GameObject oldActor = (GameObject)Resources.Load(prefabName);
		GameObject newActor = Instantiate(oldActor) as GameObject;

		newActor.transform.parent = transform.parent ;
		Vector3 pos = new Vector3(_x * roadSize + (roadSize * 0.5f), -(_y * roadSize + (roadSize * 0.5f)), 0);
		pos.x -= (640 - startX);
		pos.y += (360 - startY);
		newActor.transform.localPosition = pos;
		newActor.transform.localScale = Vector3.one;

		Actor a = newActor.GetComponent<Actor>();
		a.SetBoard(this);
		a.SetSpeed(_speed);
		// Eight direction and up pairs get their up side flipped, and the actor is then set
		// non-inverse; for example LEFT with TOP becomes LEFT with BOTTOM.
		bool invRev = false;
		if (_startDir == Road.LinkType.LEFT && _startUp == Road.LinkType.TOP)
		{
			_startUp = Road.LinkType.BOTTOM;
			invRev = true;
		}
		else if (_startDir == Road.LinkType.RIGHT && _startUp == Road.LinkType.BOTTOM)
		{
			_startUp = Road.LinkType.TOP;
			invRev = true;
		}
		else if (_startDir == Road.LinkType.TOP && _startUp == Road.LinkType.RIGHT)
		{
			_startUp = Road.LinkType.LEFT;
			invRev = true;
		}
		else if (_startDir == Road.LinkType.BOTTOM && _startUp == Road.LinkType.LEFT)
		{
			_startUp = Road.LinkType.RIGHT;
			invRev = true;
		}
		else if (_startDir == Road.LinkType.LEFTTOP && _startUp == Road.LinkType.RIGHTTOP)
		{
			_startUp = Road.LinkType.LEFTBOTTOM;
			invRev = true;
		}
		else if (_startDir == Road.LinkType.RIGHTBOTTOM && _startUp == Road.LinkType.LEFTBOTTOM)
		{
			_startUp = Road.LinkType.RIGHTTOP;
			invRev = true;
		}
		else if (_startDir == Road.LinkType.LEFTBOTTOM && _startUp == Road.LinkType.LEFTTOP)
		{
			_startUp = Road.LinkType.RIGHTBOTTOM;
			invRev = true;
		}
		else if (_startDir == Road.LinkType.RIGHTTOP && _startUp == Road.LinkType.RIGHTBOTTOM)
		{
			_startUp = Road.LinkType.LEFTTOP;
			invRev = true;
		}
		a.SetDir(_startDir);
		a.SetUp(_startUp);

		// The actor's first road is the ground tile at the cell; overpass tiles are not considered
		// here.
		Road r = roads[_x, _y];
		a.SetRoad(r);
		a.InitTime();
		if (invRev)
		{
			a.SetInverse(false);
		}
		a.UpdateTransform(0.5f);
		a.SetPlayerLayer(4);

		return a;
	}

	/// <summary>
	/// Destroys the previous carts and rebuilds them from cartInfo, skipping entries for which
	/// CreateCart returns null.
	/// </summary>
	void InitCart()
	{
		for (int i = 0; i < lstCart.Count; i++)
		{
			Destroy(lstCart[i].gameObject);
		}
		lstCart.Clear();

		for (int i = 0; i < cartInfo.Length; i++)
		{
			CartInfo ci = cartInfo[i];
			Cart c = CreateCart(ci, "Prefabs/Block/cart");
			if (c != null)
			{
				lstCart.Add(c);
			}
		}
	}

	Cart CreateCart(CartInfo ci, string prefabName)
	{
		// An entry whose four coordinates are all zero counts as unset and yields no cart.
		if (ci.endX == 0 && ci.startX == 0 && ci.endY == 0 && ci.startY == 0)
			return null;

		int xmove = Mathf.Abs(ci.endX - ci.startX);
		int ymove = Mathf.Abs(ci.endY - ci.startY);
		string newName = prefabName;
		// Mostly horizontal tracks use prefab suffix 0 and blockIndex 0, otherwise 1; a tie goes
		// to 1. From (1,2) to (5,3), xmove 4 beats ymove 1, giving cart0.
		if (xmove > ymove)
		{
			newName += "0";
		}
		else
		{
			newName += "1";
		}

		GameObject oldCart = (GameObject)Resources.Load(newName);
		GameObject newCart = Instantiate(oldCart) as GameObject;
		newCart.transform.parent = transform;
		newCart.transform.localScale = Vector3.one;

		Cart c = newCart.GetComponent<Cart>();
		if (xmove > ymove)
		{
			c.blockIndex = 0;
		}
		else
		{
			c.blockIndex = 1;
		}
		c.SetBoard(this);
		c.startX = ci.startX;
		c.startY = ci.startY;
		c.endX = ci.endX;
		c.endY = ci.endY;
		// Fixed size and depth for every cart; ResetBackup relies on depth 4 when it moves carts
		// under dicPanels[4].
		c.size = 34;
		c.speed = ci.speed;
		c.Init();

		UIWidget r = c.GetComponentInChildren<UIWidget>();
		r.depth = 4;

		return c;
	}

	/// <summary>
	/// Destroys the previous lifts and rebuilds one per liftInfo entry.
	/// </summary>
	void InitLift()
	{
		for (int i = 0; i < lstLift.Count; i++)
		{
			Destroy(lstLift[i].gameObject);
		}
		lstLift.Clear();

		for (int i = 0; i < liftInfo.Length; i++)
		{
			LiftInfo li = liftInfo[i];
			Lift l = CreateLift(li, i);
			if (l != null)
			{
				lstLift.Add(l);
			}
		}
	}

	/// <summary>
	/// The lift gets an empty GameObject at the board origin; it receives its info index and
	/// waitTime, and Init runs after both are set.
	/// </summary>
	Lift CreateLift(LiftInfo li, int index)
	{
		GameObject newLift = new GameObject("Lift");
		newLift.transform.parent = transform;
		newLift.transform.localPosition = Vector3.zero;
		newLift.transform.localScale = Vector3.one;

		Lift l = newLift.AddComponent<Lift>();
		l.board = this;
		l.x = 0;
		l.y = 0;

		l.liftIinfoIndex = index;
		l.waitTime = li.waitTime;

		l.Init();

		return l;
	}

	void InitWarp()
	{
		// Warps are created only while lstWarp is empty, so later calls keep the existing warps
		// instead of rebuilding them.
		if (lstWarp.Count == 0 && warpInfo != null)
		{
			for (int i = 0; i < warpInfo.Length; i++)
			{
				WarpInfo wi = warpInfo[i];
				Warp w = CreateWarp(wi, i);
				if (w != null)
				{
					lstWarp.Add(w);
				}
			}
		}


	}

	/// <summary>
	/// Puts a line0 ground road under the warp cell, then the named warp prefab as an overpass tile
	/// at the same cell.
	/// </summary>
	Warp CreateWarp(WarpInfo wi, int index)
	{
		string prefabName = "Prefabs/Block/line0";
		GameObject prefab = (GameObject)Resources.Load(prefabName);
		Road childRoad = AddRoad(wi.x, wi.y, prefab, 0, wi.color0, wi.color1, 0, 0);


		prefabName = "Prefabs/Block/" + wi.name;
		prefab = (GameObject)Resources.Load(prefabName);
		// Layers -5 and 10 match the exit tiles made in InitExit.
		Road newR = AddRoad(wi.x, wi.y, prefab, 0, Color.white, Color.white, -5, 10, true);
		Warp r = newR.gameObject.GetComponent<Warp>();
		r.x = wi.x;
		r.y = wi.y;
		r.board = this;
		r.childRoad = childRoad;
		r.warpIndex = wi.warpTo;

		UIWidget warpingUIWidget = newR.gameObject.GetComponentInChildren<UIWidget>();
		UITexture pathUIWidget = childRoad.GetComponentInChildren<UITexture>();



		// The ground line takes Stage.lineExitTex and the warp widget's scale, as roads under
		// exits do.
		pathUIWidget.mainTexture = Stage.Instance.lineExitTex;
		pathUIWidget.transform.localScale = warpingUIWidget.transform.localScale;

		return r;
	}

	/// <summary>
	/// Steps one cell from the road along actor.linkOut; diagonals move on both axes, so from (3,4)
	/// RIGHTTOP reaches (4,3).
	/// </summary>
	public Road GetNextLink(Road road, Actor actor)
	{
		int tx = road.GetX();
		int ty = road.GetY();
		switch (actor.linkOut)
		{
			case Road.LinkType.LEFT:
				tx--;
				break;
			case Road.LinkType.RIGHT:
				tx++;
				break;
			case Road.LinkType.TOP:
				ty--;
				break;
			case Road.LinkType.BOTTOM:
				ty++;
				break;
			case Road.LinkType.LEFTTOP:
				tx--;
				ty--;
				break;
			case Road.LinkType.RIGHTTOP:
				tx++;
				ty--;
				break;
			case Road.LinkType.LEFTBOTTOM:
				tx--;
				ty++;
				break;
			case Road.LinkType.RIGHTBOTTOM:
				tx++;
				ty++;
				break;
		}


		// The neighbour cell is not range-checked, so a step past the 17x10 grid throws
		// IndexOutOfRangeException.
		Road nextRoad = roads[tx, ty];
		if (nextRoad != null)
		{
			foreach (Road.LinkInfo li in nextRoad.linkInfo)
			{
				if (Actor.GetInverseDir(li.linkIn) == actor.linkOut)
				{
					// A match counts only when both tiles agree on IsLiftIn; on a mismatch null is
					// returned at once, without trying the overpass.
					if (road.IsLiftIn() == nextRoad.IsLiftIn())
					{
						return nextRoad;
					}
					else
					{
						return null;
					}
				}
			}
		}
		// Reached when the ground cell is empty or has no entry facing back; the overpass tile
		// gets the same tests.
		nextRoad = overRoads[tx, ty];
		if (nextRoad == null)
			return null;

		foreach (Road.LinkInfo li in nextRoad.linkInfo)
		{
			if (Actor.GetInverseDir(li.linkIn) == actor.linkOut)
			{
				if (road.IsLiftIn() == nextRoad.IsLiftIn())
				{
					return nextRoad;
				}
				else
				{
					return null;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Same neighbour lookup from a bare cell, without the lift agreement test.
	/// </summary>
	public Road GetNextLink(int x, int y, Actor actor)
	{
		int tx = x;
		int ty = y;

		switch (actor.linkOut)
		{
			case Road.LinkType.LEFT:
				tx--;
				break;
			case Road.LinkType.RIGHT:
				tx++;
				break;
			case Road.LinkType.TOP:
				ty--;
				break;
			case Road.LinkType.BOTTOM:
				ty++;
				break;
			case Road.LinkType.LEFTTOP:
				tx--;
				ty--;
				break;
			case Road.LinkType.RIGHTTOP:
				tx++;
				ty--;
				break;
			case Road.LinkType.LEFTBOTTOM:
				tx--;
				ty++;
				break;
			case Road.LinkType.RIGHTBOTTOM:
				tx++;
				ty++;
				break;
		}


		Road nextRoad = roads[tx, ty];
		if (nextRoad != null)
		{
			foreach (Road.LinkInfo li in nextRoad.linkInfo)
			{
				if (Actor.GetInverseDir(li.linkIn) == actor.linkOut)
				{
					return nextRoad;
				}
			}
		}
		nextRoad = overRoads[tx, ty];
		if (nextRoad == null)
			return null;

		foreach (Road.LinkInfo li in nextRoad.linkInfo)
		{
			if (Actor.GetInverseDir(li.linkIn) == actor.linkOut)
			{
				return nextRoad;
			}
		}
		return null;
	}

	/// <summary>
	/// Finds a cart waiting at the next cell: one still at its start (BEFORESTART) or stopped at
	/// its end (ENDSTOP).
	/// </summary>
	public Cart GetNextCart(Road road, Actor actor)
	{
		int tx = road.GetX();
		int ty = road.GetY();
		switch (actor.linkOut)
		{
			case Road.LinkType.LEFT:
				tx--;
				break;
			case Road.LinkType.RIGHT:
				tx++;
				break;
			case Road.LinkType.TOP:
				ty--;
				break;
			case Road.LinkType.BOTTOM:
				ty++;
				break;
			case Road.LinkType.LEFTTOP:
				tx--;
				ty--;
				break;
			case Road.LinkType.RIGHTTOP:
				tx++;
				ty--;
				break;
			case Road.LinkType.LEFTBOTTOM:
				tx--;
				ty++;
				break;
			case Road.LinkType.RIGHTBOTTOM:
				tx++;
				ty++;
				break;
		}


		// Start and end are checked separately, so a cart can be returned from either end of its
		// track.
		for (int i = 0; i < lstCart.Count; i++)
		{
			Cart c = lstCart[i];
			if (c.startX == tx && c.startY == ty)
			{
				if (c.GetState() == Cart.CartState.BEFORESTART)
				{
					return c;
				}
			}
			if (c.endX == tx && c.endY == ty)
			{
				if (c.GetState() == Cart.CartState.ENDSTOP)
				{
					return c;
				}
			}
		}

		return null;
	}

	/// <summary>
	/// Sets the player's input inversion only during PLAY; it is never cleared here.
	/// </summary>
	public void SetPlayerInverse()
	{
		if (Stage.Instance.GetState() == Stage.State.PLAY && player != null)
			player.inputInverse = true;

	}

	/// <summary>
	/// Forwards to the Stage only in play mode, so calls made in the editor do nothing.
	/// </summary>
	public void GetCoin(bool _coin)
	{
		if (Application.isPlaying)
		{
			Stage.Instance.GetCoin(_coin);
		}
	}

	/// <summary>
	/// Reads goalInfo[0] first, so an empty goalInfo throws.
	/// </summary>
	public void ShowGoal()
	{
		showGoal = true;
		int px = goalInfo[0].x;
		int py = goalInfo[0].y;


		// The ground tile at the first goal cell is hidden and removed from roads, so the AddRoad
		// below finds nothing there to destroy.
		oldRoad = roads[px, py];
		if (oldRoad != null)
		{
		  oldRoad.gameObject.SetActive(false);
		  roads[px, py] = null;
		}

		foreach (var t in goalInfo)
		{
			string prefabName = "Prefabs/Block/" + t.prefabName;

			GameObject prefab = (GameObject)Resources.Load(prefabName);
			bool isExit = prefabName.Contains("exit");

			if (isExit)
			{
				// Exit tiles were already created by InitExit, so only references and textures are
				// refreshed here.
				Road newR = overRoads[t.x, t.y];

				Exit r = newR.gameObject.GetComponent<Exit>();
				r.board = this;
				exitInfo = r;
				exitRoad = newR;

				UIWidget exitUIWidget = newR.GetComponentInChildren<UIWidget>();
				Road cr = GetRoad(t.x, t.y);
				if (cr != null)
				{
					UITexture pathUIWidget = cr.GetComponentInChildren<UITexture>();

					pathUIWidget.mainTexture = Stage.Instance.lineExitTex;
					pathUIWidget.transform.localScale = exitUIWidget.transform.localScale;
				}
			}
			else
			{
				// Non-exit goal tiles are added to the ground array with the goal's colours.
				AddRoad(t.x, t.y, prefab, 0, t.color0, t.color1, 0, 0, isExit);
			}
		}
	}

	/// <summary>
	/// Every death counts a try and takes a life; a new round starts at once when lives remain or
	/// ads are removed.
	/// </summary>
	public void PlayerDie()
	{
		Stage.Instance.SetState(Stage.State.RESET);
		Stage.Instance.AddTryCount();
		SaveGame.DecLifeCount(1);

		if (SaveGame.GetLifeCount() > 0  || SaveGame.GetRemoveAds())
		{
			Stage.Instance.ResetStage(this);
		}
		else
		{
			// With no lives left a scene object named "callstate" must exist; it supplies
			// reachability status.
			GameObject gob = GameObject.Find("callstate");
			InternetReachabilityVerifier IRV = gob.GetComponent<InternetReachabilityVerifier>();

			if (IRV.status == InternetReachabilityVerifier.Status.Offline)
			{
				Stage.Instance.ShowNoLife();

				// Setting isShowingAds makes Update wait until the no-life popup closes before
				// resetting.
				isShowingAds = true;
			}
			else
			{
				Singleton.GetUnityAdsManager().OnClickUnityAds();

				Stage.Instance.ShowNoLife();

				isShowingAds = true;
			}
		}
	}

	/// <summary>
	/// True while the no-life popup is open; Update polls it.
	/// </summary>
	bool isShowingAds = false;
	/// <summary>
	/// Stops and saves the stage, then either plays the ending from this board's transform or shows
	/// the stage-clear screen.
	/// </summary>
	public void PlayerExit()
	{
		Stage.Instance.SetState(Stage.State.STOP);
		Stage.Instance.SaveStage();

		if (Stage.Instance.ending)
		{
			if (Singleton.GetPopupManager())
				Singleton.GetPopupManager().loading = true;

			Stage.Instance.ending.SetActive(true);
			Ending e = Stage.Instance.ending.GetComponent<Ending>();
			e.startTransform = this.transform;
			e.StartEnding();
		}
		else
		{
			Stage.Instance.ShowStageClear();
		}
	}

	// move to lift
	public bool CheckLift(Road _road, Actor _actor)
	{
		// Returns true when the actor may enter the road's cell and hands the actor to the first
		// lift that contains it; an empty lift list also gives true.
		for (int i = 0; i < lstLift.Count; i++)
		{
			// One lift refusing the cell rejects the move, even if a later lift would accept it.
			if (!lstLift[i].Test(_road.GetX(), _road.GetY()))
			{
				return false;
			}
			// Lifts after the accepting one are not tested.
			if (lstLift[i].IsIn(_road.GetX(), _road.GetY()))
			{
				lstLift[i].SetActor(_actor);
				break;
			}
		}

		return true;
	}

	/// <summary>
	/// Leaving for a road outside any lift releases the first lift that holds an actor; at most one
	/// lift is released per call.
	/// </summary>
	public void CheckLiftOut(Road _road, Actor _actor)
	{
		for (int i = 0; i < lstLift.Count; i++)
		{
			if (lstLift[i].GetActor() != null &&
				!_road.IsLiftIn())
			{
				lstLift[i].ReleaseActor();
				break;
			}
		}
	}

	public void ChangeRoadPos(int oldX, int oldY, int newX, int newY)
	{
		// Without this the new cell would be filled and then nulled as the old one, losing the
		// tile.
		if (oldX == newX && oldY == newY)
		{
			return;
		}

		Road r = roads[oldX, oldY];
		if (r != null)
		{
			// Only the ground road gets its x and y fields updated; a tile already at the new cell
			// is overwritten without being destroyed.
			r.x = newX;
			r.y = newY;
			roads[newX, newY] = r;
			roads[oldX, oldY] = null;
		}

		// The overpass tile moves slot but keeps its old coordinate fields.
		r = overRoads[oldX, oldY];
		if (r != null)
		{
			overRoads[newX, newY] = r;
			overRoads[oldX, oldY] = null;
		}
	}

	#region editor script

	/// <summary>
	/// Returns 1 for cross, dc and any type not listed; 2 for line, dline, corner_e, dcn_e and
	/// line_b; 4 for every other listed type.
	/// </summary>
	public static int GetBlockCountFromRoadType(Road.RoadType roadType)
	{
		int count = 1;

		switch (roadType)
		{
			case Road.RoadType.line:
				count = 2;
				break;
			case Road.RoadType.corner_a:
				count = 4;
				break;
			case Road.RoadType.forkroad:
				count = 4;
				break;
			case Road.RoadType.cross:
				count = 1;
				break;
			case Road.RoadType.corner_b0:
				count = 4;
				break;
			case Road.RoadType.corner_b1:
				count = 4;
				break;
			case Road.RoadType.rev_a:
				count = 4;
				break;
			case Road.RoadType.rev_b:
				count = 4;
				break;
			case Road.RoadType.dcn_g1:
				count = 4;
				break;
			case Road.RoadType.dline:
				count = 2;
				break;
			case Road.RoadType.dcn_g2:
				count = 4;
				break;
			case Road.RoadType.dcn_a:
				count = 4;
				break;
			case Road.RoadType.corner_c:
				count = 4;
				break;
			case Road.RoadType.corner_d:
				count = 4;
				break;
			case Road.RoadType.corner_e:
				count = 2;
				break;
			case Road.RoadType.corner_f:
				count = 4;
				break;
			case Road.RoadType.dc:
				count = 1;
				break;
			case Road.RoadType.df_a:
				count = 4;
				break;
			case Road.RoadType.df_b:
				count = 4;
				break;
			case Road.RoadType.df_c:
				count = 4;
				break;
			case Road.RoadType.dcn_b1:
				count = 4;
				break;
			case Road.RoadType.dcn_b2:
				count = 4;
				break;
			case Road.RoadType.dcn_c:
				count = 4;
				break;
			case Road.RoadType.dcn_d:
				count = 4;
				break;
			case Road.RoadType.dcn_e:
				count = 2;
				break;
			case Road.RoadType.dcn_f:
				count = 4;
				break;
			case Road.RoadType.line_b:
				count = 2;
				break;
			case Road.RoadType.df_d:
				count = 4;
				break;
			case Road.RoadType.corner_g:
				count = 4;
				break;
		}

		return count;
	}
	#endregion

	/// <summary>
	/// Removes and destroys the given item; the loop stops right after, because changing a list
	/// during foreach throws on the next step.
	/// </summary>
	public void GetItem(GameObject itemObject)
	{
		foreach (GameObject go in lstItem)
		{
			if (go == itemObject)
			{
				lstItem.Remove(go);
				Destroy(go);
				break;
			}
		}
	}

	void OnApplicationQuit()
	{
	}

	#region renew panel

	/// <summary>
	/// 패널 생성시 한 번만 호출(Start함수)
	/// </summary>
	void InitPanel()
	{
		// Collects every widget under the board, including coins, roads, carts and exit or warp
		// overlays built before this call.
		UIWidget[] widgets = GetComponentsInChildren<UIWidget>();

		// Highest depth first, so panels are created and filled in descending depth order.
		widgets = widgets.OrderBy((w) => -w.depth).ToArray();

		for (int i = 0; i < widgets.Length; i++)
		{
			UIWidget w = widgets[i];
			int depth = w.depth;
			UIPanel p;
			if (!dicPanels.ContainsKey(depth))
			{
				p = CreatePanel(depth);
				dicPanels.Add(depth, p);
			}
			p = dicPanels[depth];

			// The widget's parent and grandparent must exist; a widget sitting directly under the
			// board makes the grandparent lookup throw.
			Coin coinComp = w.transform.parent.GetComponent<Coin>();
			Road blkComp = w.transform.parent.GetComponent<Road>();
			Cart cartComp = w.transform.parent.GetComponent<Cart>();
			Switch swiComp = w.transform.parent.GetComponent<Switch>();
			Switch swichild = w.transform.parent.parent.GetComponent<Switch>();
			Return retComp = w.transform.parent.GetComponent<Return>();
			UITexture itemUT = w.transform.parent.GetComponent<UITexture>();

			// Coins, roads, carts and returns move as whole objects into the panel; switch parts
			// and item textures of the same depth stay where they are; any other widget moves
			// alone.
			if (coinComp) coinComp.transform.parent = p.transform;
			else if (blkComp) blkComp.transform.parent = p.transform;
			else if (cartComp) cartComp.transform.parent = p.transform;
			else if (retComp) retComp.transform.parent = p.transform;
			else if (swiComp != null) { }
			else if (swichild != null) { }
			else if (itemUT != null && itemUT.depth == w.depth) { }
			else w.transform.parent = p.transform;

			w.ParentHasChanged();
		}

		// Depths are rewritten only after panel assignment, so each widget keeps the panel of its
		// original depth.
		for (int i = 0; i < widgets.Length; i++)
		{
			UIWidget w = widgets[i];
			if (w.material == null) continue;
			// Widgets sharing a material end up with equal depth values inside their panel.
			w.depth = w.material.GetInstanceID();
		}

		// Switching each panel off and on after sorting makes it start over with the new order.
		foreach (UIPanel p in dicPanels.Values)
		{
			p.SortWidgets();
			p.gameObject.SetActive(false);
			p.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Orders two widgets by material name; when either material is null, a null left side gives -1
	/// and otherwise 1, even if both are null.
	/// </summary>
	public static int CompareFunc(UIWidget left, UIWidget right)
	{
		int retVal = 0;
		Material lm = left.material;
		Material rm = right.material;
		if (lm != null && rm != null)
		{
			retVal = lm.name.CompareTo(rm.name);
		}
		else
		{
			retVal = lm == null ? -1 : 1;
		}
		return retVal;
	}

	/// <summary>
	/// Creates a panel named "Panel" plus the depth at the board origin with unit scale.
	/// </summary>
	private UIPanel CreatePanel(int depth)
	{
		string name = "Panel" + depth;

		GameObject g = new GameObject(name, new Type[] { typeof(UIPanel) });
		UIPanel p = g.GetComponent<UIPanel>();
		p.depth = depth;
		// Uses the board's layer so the same camera draws the panel.
		g.layer = gameObject.layer;
		g.transform.parent = transform;
		g.transform.localPosition = Vector3.zero;
		g.transform.rotation = Quaternion.identity;
		g.transform.localScale = Vector3.one;

		return p;
	}

	/// <summary>
	/// Adds the widget to the panel for its current depth, creating and registering that panel if
	/// needed.
	/// </summary>
	public void AddWidget(UIWidget w)
	{
		int depth = w.depth;
		UIPanel p = null;
		if (dicPanels.ContainsKey(depth))
		{
			p = dicPanels[depth];
		}
		else
		{
			p = CreatePanel(depth);
			dicPanels.Add(depth, p);
		}

		p.AddWidget(w);
		w.panel = p;
		// The two writes cancel out, leaving depth at its original number while still going
		// through the depth setter twice.
		w.depth += 10;
		w.depth -= 10;

	}
	#endregion

	/// <summary>
	/// Rebuilds a Return from prefab return_N, where N is its oldBlockIndex, keeping the current
	/// colour, depth (white and 4 when no widget) and parent; an index of -1 leaves it alone.
	/// </summary>
	void ResetReturn(Return r)
	{
		if (r.oldBlockIndex > -1)
		{
			int mode = r.oldBlockIndex;

			UIWidget rw = r.transform.GetChild(0).gameObject.GetComponent<UIWidget>();
			Color returnColor = Color.white;
			int layer = 4;
			if (rw != null)
			{
				returnColor = rw.color;
				layer = rw.depth;
			}

			string prefabName = "Prefabs/Block/return_" + mode.ToString();
			GameObject returnPrefab = (GameObject)Resources.Load(prefabName);
			int x = r.x;
			int y = r.y;
			Transform p = r.transform.parent;
			RemoveReturn(r.x, r.y);
			Return newReturn = AddReturn(x, y, returnPrefab, mode, returnColor, layer);
			newReturn.transform.parent = p;
		}
	}

	/// <summary>
	/// Records the state ResetBackup needs: cart tracks, switch link types, scales and colours, the
	/// roads each switch controls, and return colours.
	/// </summary>
	public void Backup()
	{
		lstBackupCartInfo.Clear();
		for (int i = 0; i < lstCart.Count; i++)
		{
			Cart c = lstCart[i];
			CartInfo ci = new CartInfo();
			ci.speed = c.speed;

			// A cart at its start or heading to its end is saved as is.
			if (c.state == Cart.CartState.BEFORESTART || c.state == Cart.CartState.MOVETOEND)
			{
				ci.startX = c.startX;
				ci.startY = c.startY;
				ci.endX = c.endX;
				ci.endY = c.endY;
			}
			else // moveToStart or endStop
			{
				// A cart heading back or stopped at its end is saved reversed, so it is rebuilt
				// waiting at the end it is at or moving to: track (1,1) to (5,1) in ENDSTOP is
				// saved as (5,1) to (1,1).
				ci.startX = c.endX;
				ci.startY = c.endY;
				ci.endX = c.startX;
				ci.endY = c.startY;
			}

			lstBackupCartInfo.Add(ci);
		}

		lstBackupSwitchInfo.Clear();
		lstBackupRoadInfo.Clear();
		for (int i = 0; i < lstSwitch.Count; i++)
		{
			BackupSwitchInfo bi = new BackupSwitchInfo();
			Switch s = lstSwitch[i].GetComponent<Switch>();
			bi.x = s.x;
			bi.y = s.y;
			bi.blockIndex = s.blockIndex;
			bi.c0 = Color.white;
			bi.layer0 = 0;
			bi.c1 = Color.white;
			bi.layer1 = 0;
			// Only the x scale is stored, and ResetBackup writes back only x.
			bi.scale = s.transform.localScale.x;
			bi.linkType = s.GetCurrentLinkType();
			if (s.transform.childCount > 0)
			{
				UIWidget rw = s.transform.GetChild(0).gameObject.GetComponent<UIWidget>();
				if (rw != null)
				{
					bi.c0 = rw.color;
					bi.layer0 = rw.depth;
					if (rw.transform.childCount > 0)
					{
						UIWidget rwc = rw.transform.GetChild(0).gameObject.GetComponent<UIWidget>();
						if (rwc != null)
						{
							bi.c1 = rwc.color;
							bi.layer1 = rwc.depth;
						}
					}
				}
			}

			bi.s = s;
			lstBackupSwitchInfo.Add(bi);

			// The switch refreshes its own road snapshot first, so the copies taken next match the
			// current tiles.
			s.BackupRoadInfo();
			List<Switch.RoadInfo> rilist = s.GetRoadInfo();
			for (int j = 0; j < rilist.Count; j++)
			{
				Switch.RoadInfo ri = rilist[j];
				lstBackupRoadInfo.Add(ri);
			}
		}

		// Returns keep only the first widget's colour and depth; blockIndex picks the prefab on
		// restore.
		lstBackupReturnInfo.Clear();
		for (int i = 0; i < lstReturn.Count; i++)
		{
			BackupInfo bi = new BackupInfo();
			Return rn = lstReturn[i].GetComponent<Return>();
			bi.x = rn.x;
			bi.y = rn.y;
			bi.blockIndex = rn.blockIndex;
			bi.c0 = Color.white;
			bi.layer0 = 0;
			bi.c1 = Color.white;
			bi.layer1 = 0;
			if (rn.transform.childCount > 0)
			{
				UIWidget rw = rn.transform.GetChild(0).gameObject.GetComponent<UIWidget>();
				if (rw != null)
				{
					bi.c0 = rw.color;
					bi.layer0 = rw.depth;
				}
			}
			lstBackupReturnInfo.Add(bi);
		}
	}

	/// <summary>
	/// Restores the state saved by Backup: carts are rebuilt, switches get their link type and
	/// scale back, switched roads and returns are rebuilt from prefabs under their old parents.
	/// </summary>
	public void ResetBackup()
	{
		// carts
		for (int i = 0; i < lstCart.Count; i++)
		{
			Destroy(lstCart[i].gameObject);
		}
		lstCart.Clear();

		for (int i = 0; i < lstBackupCartInfo.Count; i++)
		{
			CartInfo ci = lstBackupCartInfo[i];
			Cart c = CreateCart(ci, "Prefabs/Block/cart");
			if (c != null)
			{
				lstCart.Add(c);
			}
			// dicPanels[4] must exist, which InitPanel only guarantees when some widget had depth
			// 4 at Start; otherwise KeyNotFoundException is thrown.
			c.transform.parent = dicPanels[4].transform;
			UIWidget[] uiw = c.GetComponentsInChildren<UIWidget>();
			foreach (UIWidget u in uiw)
			{
				u.ParentHasChanged();
			}
		}

		// switchs
		for (int i = 0; i < lstBackupSwitchInfo.Count; i++)
		{
			// The Switch reference is reused, so a switch destroyed since Backup cannot be
			// restored here.
			BackupSwitchInfo bi = lstBackupSwitchInfo[i];
			bi.s.SetCurrLinkType(bi.linkType);
			Vector3 scale = bi.s.transform.localScale;
			scale.x = bi.scale;
			bi.s.transform.localScale = scale;
			Debug.Log(bi.linkType);
			Debug.Log(bi.scale);
		}

		// switch child
		for (int i = 0; i < lstBackupRoadInfo.Count; i++)
		{
			// A ground road must still stand at the recorded cell, since its parent is reused for
			// the rebuilt one.
			Switch.RoadInfo ri = lstBackupRoadInfo[i];
			Road r = GetRoad(ri.x, ri.y);
			Transform parent = r.transform.parent;

			GameObject objRoad = (GameObject)Resources.Load(ri.prefabName);
			// AddRoad replaces the current tile; in play mode the old one is destroyed a frame
			// later.
			Road newBlock = AddRoad(ri.x, ri.y, objRoad, ri.blockIndex, ri.color0, ri.color1, ri.layer0, ri.layer1);
			newBlock.transform.parent = parent;
		}

		// Only cells that still hold a return are rebuilt; the first one there supplies the
		// parent.
		for (int i = 0; i < lstBackupReturnInfo.Count; i++)
		{
			BackupInfo bi = lstBackupReturnInfo[i];
			Return[] blocks = GetReturn(bi.x, bi.y);
			if (blocks.Length > 0)
			{
				Return r = blocks[0];
				Transform parent = r.transform.parent;

				// Every return at the cell is removed before the single saved one is added back.
				RemoveReturn(bi.x, bi.y);

				string prefabName = "Prefabs/Block/return_" + bi.blockIndex;
				GameObject returnPrefab = (GameObject)Resources.Load(prefabName);
				Return newReturn = AddReturn(bi.x, bi.y, returnPrefab, bi.blockIndex, bi.c0, bi.layer0);
				newReturn.transform.parent = parent;

				// 리턴이 컬러가 꺼진다 --> 강제 초기화
				UIWidget[] uiws = newReturn.GetComponentsInChildren<UIWidget>();
				foreach (UIWidget w in uiws)
				{
					w.ParentHasChanged();
				}
			}
		}
	}



	/// <summary>
	/// While the no-life popup is up, waits each frame until it closes, then resets the stage and
	/// clears the popup manager's loading flag.
	/// </summary>
	void Update()
	{

		if (isShowingAds)
		{
			if (!Stage.Instance.IsShowNoLife())
			{
				Stage.Instance.ResetStage(this);
				isShowingAds = false;
				if (Singleton.GetPopupManager())
					Singleton.GetPopupManager().loading = false;
			}
		}
	}

	#region 차이 확인하기.
	
  /// <summary>
  /// Editable spawn data for one monster; the turn fields are copied unchanged onto the Monster in
  /// InitMonster.
  /// </summary>
  [Serializable]
	public struct MonsterInfo
	{
	  public int x;
	  public int y;
	  public Road.LinkType startDir;
	  public Road.LinkType startUp;
	  public float speed;

	  public MonsterType monsterType;
	  public int turnStartX;
	  public int turnStartY;
	  public Road.LinkType turnStartDir;
	  public int turnEndX;
	  public int turnEndY;
	  public Road.LinkType turnEndDir;
	  public Color color;


	  /// <summary>
	  /// Cleared for every entry by InitDynamicCoin in Start; InitMonster skips entries where it is
	  /// set.
	  /// </summary>
	  [HideInInspector]
	  public bool takeCoin;
	  public bool randomTurn;
	  public float minRandomTime;
	  public float maxRandomTime;
	}

	/// <summary>
	/// Track of one cart; all four coordinates zero means no cart, and Backup may store it
	/// reversed.
	/// </summary>
	[Serializable]
	public struct CartInfo
	{
	  public int startX;
	  public int startY;
	  public int endX;
	  public int endY;
	  public float speed;
	}

	/// <summary>
	/// Lift data; CreateLift reads only waitTime here and passes the entry's index to the Lift.
	/// </summary>
	[Serializable]
	public struct LiftInfo
	{
	  public int x;
	  public int y;
	  public int width;
	  public int height;
	  public float speed;

	  public int startX;
	  public int startY;
	  public int endX;
	  public int endY;
	  public int moveX;
	  public int moveY;
	  public float waitTime;
	}

	/// <summary>
	/// One warp cell; name selects the prefab under Prefabs/Block and warpTo is copied into the
	/// Warp's warpIndex.
	/// </summary>
	[Serializable]
	public struct WarpInfo
	{
	  public int x;
	  public int y;
	  public string name;
	  public int warpTo;
	  public Color color0;
	  public Color color1;
	}
	/// <summary>
	/// One goal tile; a prefab name containing "exit" makes it an exit built in InitExit, other
	/// names are placed by ShowGoal with color0 and color1.
	/// </summary>
	[Serializable]
	public struct GoalInfo
	{
	  public int x;
	  public int y;
	  public string prefabName;
	  public Color color0;
	  public Color color1;
	}
	#endregion
}
