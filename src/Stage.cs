/*
 * Runs one puzzle stage as a singleton component. It registers boards by grid position, tracks the
 * board the player is on, and counts coins and beetles so the goal appears once both are gone.
 * Awake loads the effect prefabs and builds the UI, which most later calls rely on through uiGame
 * and uiPopup. Player taps come in through Input, which starts play and then flips the player on
 * each tap. A reset runs through a UI coroutine that calls back into ResetStage2, and SaveStage
 * stores the clear result.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class Stage : ISingletonDestroy<Stage>
{
	public static int PLAYER_OFFSET = 7;
	public static int DEFAULT_LIFE_COUNT = 30;
	public static int DEFAULT_PROTECT_COUNT = 30;
	public static int DEFAULT_LIGHT_COUNT = 30;

	/// <summary>
	/// Input moves STOP to PLAY and does nothing in RESET; OnApplicationPause reacts only in PLAY.
	/// </summary>
	public enum State
	{
		STOP = 0,
		PLAY,
		RESET
	}

	// Drawing depths, lowest first.
	public enum RenderPriority
	{
		BOARD = 0,
		CART,
		LINE_OVERPASS,
		ACTOR
	}

	/// <summary>
	/// Starts as STOP, the enum's zero value.
	/// </summary>
	State			state;
	Board			activeBoard;
	List<Board>		lstBoard = new List<Board>();
	int				coinCount;
	int				beetleCount;
	CameraMove		cameraMove;
	UIGame			uiGame;
	UIPopup 		uiPopup;
	GameObject 		uiBackground;
	bool			showItem;

	public GameObject beetleEffectPrefab;
	public GameObject coinEffectPrefab;
	public GameObject playerEffectPrefab;
	public GameObject shieldPrefab;
	public GameObject shieldEffectPrefab;
	public Texture lineExitTex;
	public GameObject exitEffectPrefab;

	public int tryCount;
	public string lineExitTexName;
	/// <summary>
	/// Within this class it is only ever set to true, never cleared.
	/// </summary>
	public bool	boardChanged;	// for ending.

	public GameObject ending;
	/// <summary>
	/// Becomes true 0.1 seconds after Start; until then Input ignores taps.
	/// </summary>
	public bool 	init;

	public RoadHelper 	roadHelper;
	/// <summary>
	/// Defaults to 1 and is replaced by the speed of the most recently added start board.
	/// </summary>
	float			playerSpeed = 1.0f;
	
    public State GetState() { return state; }
	
	public void SetState(State _state) { state = _state; }

	void Awake()
	{
		coinCount = 0;
		lstBoard.Clear();

		// find camera
		Transform			trCamera = null;
		// If several cameras are on the UI layer, the last one found wins; if none is, CameraMove
		// gets a null camera.
		Camera[] cameras = GameObject.FindObjectsOfType< Camera >();
		foreach( Camera cam in cameras)
		{
			if( cam.gameObject.layer == LayerMask.NameToLayer("UI"))
				trCamera = cam.transform;
		}
		cameraMove = gameObject.AddComponent< CameraMove >();
		cameraMove.cam = trCamera;

		// effect load
		beetleEffectPrefab = Resources.Load("Prefabs/BeetleEffect") as GameObject;
		coinEffectPrefab = Resources.Load("Prefabs/CoinEffect") as GameObject;
		playerEffectPrefab = Resources.Load("Prefabs/PlayerEffect") as GameObject;
		shieldPrefab = Resources.Load("Prefabs/Shield") as GameObject; 
		shieldEffectPrefab = Resources.Load("Prefabs/ShieldEffect") as GameObject;
		lineExitTex = Resources.Load("Textures/line_exit") as Texture2D;
		exitEffectPrefab = Resources.Load("Prefabs/ExitEffect") as GameObject;
		lineExitTexName = "line_exit";

		// Must run before the popup manager setup below, which reads uiGame.Pause.
		InitUI();

		// preload
		GameObject loadDummy = Resources.Load( "Prefabs/SpawnEffect" ) as GameObject;
		// The spawn effect is instantiated once and left inactive, so its assets are loaded before
		// first real use.
		GameObject load = (GameObject)GameObject.Instantiate( loadDummy );
		load.SetActive( false );

		GameObject pRoadHelper = Resources.Load("Prefabs/RoadHelper") as GameObject;
		// Holds the component on the prefab asset itself, not on a scene instance.
		roadHelper = pRoadHelper.GetComponent<RoadHelper>();
		
		if ( Singleton.GetPopupManager() != null )
		{
			Singleton.GetPopupManager().loading = false;
			Singleton.GetPopupManager().popup = null;
			Singleton.GetPopupManager().pauseEvent = uiGame.Pause;
		}
	}
		
	void Collect()
	{
		GC.Collect();
	}
	
	/// <summary>
	/// Linear scan that rejects a second board at the same x,y and returns false; the first board
	/// added at a coordinate stays.
	/// </summary>
	public bool AddBoard(Board _board, int _x, int _y)
	{
		// 이미 해당 위치에 있으면 추가하지 않는다.
		foreach (Board board in lstBoard)
		{
			if (board.x == _x && board.y == _y)
				return false;
		}
		
		lstBoard.Add(_board);
		
		if (_board.isStart)
			playerSpeed = _board.speed;
		
		return true;
	}
	
	// call from Player
	public void SetActiveBoard(Board board, bool backup = true)
	{
		// boardChanged is set only when moving from one existing board to a different one, not on
		// the first assignment. With backup on, every board snapshots its state; ResetStage2
		// passes false to keep its restored state.
		if (activeBoard != null && board != activeBoard)
			boardChanged = true;
		
		activeBoard = board;
		
		// 보스맵은 제외.
		if( backup )
		foreach (Board boardActor in lstBoard)
		{
			boardActor.Backup();
		}
	}
	
	public Board GetActiveBoard()
	{
		return activeBoard;
	}

	void Start()
	{
		StartCoroutine( Init() );
	}
	
	IEnumerator Init()
	{
		yield return new WaitForSeconds( 0.1f );
		init = true;
	}
	
	/// <summary>
	/// Taps are ignored while no board is active.
	/// </summary>
	public void Input()
	{
		if(!init)
			return;

		// 대기 중일 때
        if (activeBoard)
		{
	        if (GetState() == State.STOP)
	        {
				SetState(State.PLAY);	
	        }
	        else if (GetState() == State.PLAY)
	        {
				activeBoard.SetPlayerInverse();
			}
			else if (GetState() == State.RESET)
			{
			}
        }
	}
	
	public Player GetPlayer()
	{
		// Throws if no board is active yet.
		return activeBoard.GetPlayer();
	}
	
	public Board GetBoard(int x, int y)
	{
		foreach (Board board in lstBoard)
		{
			if (board.x == x && board.y == y)
				return board;
		}
		
		return null;
	}
	
	// board 당 속도를 리턴한다.
	public float GetTravelTime(float speed)
	{
		// Seconds to cross one board: speed 2 gives 0.5; speed 0 gives float infinity.
		return 1f / speed;
	}
	
	public void AddCoin(int count)
	{
		coinCount += count;
		UpdateCoinCount();
	}
	
	public void AddBeetle(int count)
	{
		beetleCount += count;
		UpdateBeetleCount();
		// The beetle counter is only ever shown here, never hidden.
		if( beetleCount > 0 )
			uiGame.beetleCountParent.SetActive(true);
	}
	
	void UpdateCoinCount()
	{
		// Shows the count after a colon, for example ": 5".
		uiGame.coinLable.text = ": " + coinCount.ToString();
	}
	
	void UpdateBeetleCount()
	{
		uiGame.beetleLable.text = ": " + beetleCount.ToString();
	}
	
	public void DisableUIButton()
	{
		uiGame.coinCountParent.SetActive(false);
		uiGame.beetleCountParent.SetActive(false);
		uiGame.pauseButton.SetActive(false);
	}
	
	/// <summary>
	/// true takes a coin and false takes a beetle.
	/// </summary>
	public void GetCoin(bool _coin)
	{
		if (_coin)
		{
			coinCount--;
			Debug.Log("Coin count: " + coinCount.ToString());
			UpdateCoinCount();
		}
		else
		{
			beetleCount--;
			Debug.Log("Beetle count: " + beetleCount.ToString());
			UpdateBeetleCount();
		}
		
		// The goal appears only when both counts land exactly on zero, and only on the first board
		// with goal info.
		if (coinCount == 0 && beetleCount == 0)
		{
			foreach (Board board in lstBoard)
			{
				if (board.goalInfo.Length > 0)
				{
					board.ShowGoal();
					break;
				}
			}
		}
	}
	
	public void MoveCamera( Transform prev, Transform next )
	{
		cameraMove.MoveTo( prev, next );
	}
    
	/// <summary>
	/// Callback passed to uiGame.Reset. Each board gets its coins, blocks, lifts and dynamic
	/// objects reset. A revealed goal at goalInfo[0] gets its original road put back. Only the
	/// board passed in re-creates the player and becomes active, without a backup, before every
	/// board restores its backup.
	/// </summary>
	public void ResetStage2( Board board )
	{
		// 보드 체크완료 플래그 초기화, 코인 다시생성
		foreach (Board boardActor in lstBoard)
		{
			boardActor.ResetCoin();
			
			// goal 초기화
			if( boardActor.showGoal )
			{
				int x = boardActor.goalInfo[0].x;
				int y = boardActor.goalInfo[0].y;
				if( boardActor.oldRoad != null )
				{
					boardActor.oldRoad.gameObject.SetActive( true );
					boardActor.roads[x, y] = boardActor.oldRoad;
				}
			}
			boardActor.showGoal = false;
			
			// player 초기화
			boardActor.ResetBlock();
			for( int i = 0; i < boardActor.lstLift.Count; i ++ )
				boardActor.lstLift[i].ReleaseActor();
			
			boardActor.InitDynamicObjects();
			
			if( board == boardActor )
			{
				StartCoroutine( boardActor.InitPlayer( false ) );
				SetActiveBoard(boardActor, false);
			}
			
			boardActor.ResetBackup();
		}
	}

	public void ResetStage( Board board )
	{
		// Marks the popup manager as loading while the reset transition runs.
		if( Singleton.GetPopupManager() )
			Singleton.GetPopupManager().loading = true;

		StartCoroutine( uiGame.Reset( ResetStage2, board ) );
	}
	
	// 현재 스테이지 속도 정보를 가져온다.
	public float GetPlayerSpeed()
	{
		return playerSpeed;
	}

	void InitUI()
	{
		GameObject uiObject = Resources.Load( "Prefabs/UI/UI" ) as GameObject;
		GameObject ui = (GameObject)GameObject.Instantiate( uiObject );
		uiGame = ui.GetComponent< UIGame >();
		uiPopup = ui.GetComponentInChildren< UIPopup >();
		
		GameObject background = Resources.Load( "Prefabs/UI/UIBackground" ) as GameObject;
		GameObject uiBackground = (GameObject)GameObject.Instantiate( background );	
		// A mask of zero makes the main camera draw no layers.
		Camera.main.cullingMask = 0;
	}
	
	void InitEnding( Transform parentTransform )
	{
		// Built once and kept. It is placed 3840 units along x in the parent's local space and
		// starts hidden.
		if( ending == null )
		{
			GameObject endingParent = Resources.Load( "Prefabs/Ending/Ending" ) as GameObject;
			ending = GameObject.Instantiate( endingParent ) as GameObject;
			ending.transform.parent = parentTransform;
			ending.transform.localPosition = new Vector3( 3840f, 0f, 0f );
			ending.transform.localScale = Vector3.one;
			ending.SetActive( false );
		}
	}
	
	public void AddTryCount()
	{
		tryCount ++;
	}
	
	public void ShowStageSelect()
	{
		uiPopup.ShowUI( UIPopup.PopupType.StageSelect );
	}

	public void HidePopup()
	{
		uiPopup.ShowUI( UIPopup.PopupType.None );
	}
	
	public void ShowStageClear()
	{
		// A clear with zero failed tries counts as Perfect.
		UIPopup.PopupType   popupType = tryCount == 0? UIPopup.PopupType.Perfect : UIPopup.PopupType.Clear;
		int	stageNumber = SaveGame.GetCurrentStage();
		if( popupType == UIPopup.PopupType.Perfect )
		{
			// With STAGE_COUNT 122, stage index 121 and above count as the last stage.
			if( ( GlobalDefine.STAGE_COUNT - 1 <= stageNumber ) )
				popupType = UIPopup.PopupType.Ending;
		}
			
		uiPopup.ShowUI( popupType );
		
		uiGame.pauseButton.SetActive( false );
	}

	public void SaveStage()
	{
		int				clearStage = SaveGame.GetCurrentStage();
		// 2 means perfect and 1 means cleared. Max keeps the best result, so a saved 2 followed by
		// a new 1 stays 2. The score, by contrast, is always overwritten with this run's tryCount.
		int				clearState = ( tryCount == 0? 2 : 1 );
		int				prevClearState = SaveGame.GetClear(clearStage);
		clearState = Mathf.Max( clearState, prevClearState );
		SaveGame.SetClear( clearStage, clearState );
		SaveGame.SetScore( clearStage, tryCount );
		SaveGame.SendLeaderBoard();
		SaveGame.SendAchievement();
	}
	
	public void EnableDontTouch( bool enable )
	{
		uiGame.EnableDontTouch( enable );
	}
	
	public void UseProtect()
	{
		if( activeBoard )
		{
			Player		player = activeBoard.GetPlayer();
			// Does nothing if no board is active or the player is already protected.
			if( !player.IsProtected() )
				player.SetProtected( true );
		}
	}
	
	public bool IsShowItems()
	{
		return showItem;
	}
	
	public void DisablePlayer()
	{
		Player			player = GetPlayer();
		player.gameObject.SetActive( false );
	}
	
	void OnApplicationPause( bool pauseStatus )
	{
		// Unity calls this when the app is suspended; the game is paused only if play is running.
		if( pauseStatus )
		{
			if( state == State.PLAY )
				uiGame.Pause();
		}
	}
	
	public void ShowNoLife()
	{
		// pause나 in game menu보다 상위에서 걸쳐야한다.
		uiPopup.noLife.SetActive( true );
		Popup popup = uiPopup.noLife.GetComponent< Popup >();
		// Closing this popup sends the player home. Registering it with the popup manager puts it
		// on top of pause and in-game menus.
		popup.closeEvent = uiPopup.Home;
		if( Singleton.GetPopupManager() )
			Singleton.GetPopupManager().popup = popup;
	}
	
	public bool IsShowNoLife()
	{
		return uiPopup.noLife.activeSelf;
	}
}
