/*
 * Moves an actor along a grid of road tiles and poses it by each road's interpolation. Update
 * moves the actor only while the stage is in PLAY. On a road, UpdateStep splits the frame's time
 * into sub-steps of 2% of the tile's travel time and checks U-turns at the tile midpoint. When
 * time runs past the tile's end, it hands the actor to the next road, a cart or a lift, or ends
 * the route through LeaveRoad. SetRoad and SetLink set the entry, exit and up links for a tile,
 * and SetInverse flips the actor's up side or switches branches at turn points. Draw depth follows
 * the position along the tile, from corner shadows and overpasses.
 */
using UnityEngine;

public class Actor : MonoBehaviour {
    /// <summary>
    /// Update acts on ROAD, CART and FALLING only; in any other state this class's Update leaves
    /// the actor where it is.
    /// </summary>
    public enum ActorState { ROAD, CART, FALLING_READY, FALLING_WAIT, FALLING, JUMP, EXIT };

    /// <summary>
    /// Grid cell of the current road, copied from it in SetRoad and used for board lookups of
    /// returns and corner shadows.
    /// </summary>
    protected int x;
    protected int y;
    protected Board board;

    /// <summary>
    /// Direction of travel; SetRoad takes its inverse as the entry link, so dir must be set before
    /// SetRoad is called.
    /// </summary>
    protected Road.LinkType dir;
    protected Road.LinkType up;		// 윗방향
    protected Road.LinkType prevUp;	// 이전 step의 윗방향
    /// <summary>
    /// Current tile; UpdateTransform and SetLink dereference it, so it must be set through SetRoad
    /// or LandOn before the ROAD state runs.
    /// </summary>
    protected Road road;

    /// <summary>
    /// currTime divided by the travel time gives the position ratio along the tile; 0.5 is its
    /// centre.
    /// </summary>
    protected float currTime;			// 현재 진행 시간( 0 ~ TravelTime )
    public Road.LinkType linkIn;		// 방향
    public Road.LinkType linkOut;		// 반대방향
    public Road.LinkType linkUp;		// 업방향

    // for 몬스터 버그
    [HideInInspector]
    public bool invPreTurn;       // 이전에 턴 그림의 아래/위 여부(아래=false,위=true)
    [HideInInspector]
    public float tempAngle;       // 보드위에서의 회전각도(반시계방향)
    [HideInInspector]
    public bool invCheck;

    /// <summary>
    /// True on road types that allow flipping, or while the actor is inside a start or end turn
    /// section; SetInverse flips only when this is set or the actor is in a cart.
    /// </summary>
    protected bool turnable;	// 트랜스폼 계산에서 회전용
    protected bool turnableStart;
    protected bool turnableEnd;

    [HideInInspector]
    public bool inputInverse;	// 입력용. UpdateRoad()에서 처리

    protected Lift lift;		// 리프트에 올라갔을때에만 설정

    protected ActorState state;
    /// <summary>
    /// GetSpeed divides this by roadSpeed, which SetLink and UpdateRoadSpeed refresh for each link
    /// combination.
    /// </summary>
    protected float speed = 1.0f;
    private float roadSpeed = 1.0f;

    protected UIPanel panel;

    //-----------------------------------------------
    public Lift GetLift()
    {
        return this.lift;
    }
    //-----------------------------------------------
    public void SetLift(Lift l)
    {
        this.lift = l;
    }

    public Road GetRoad()
    {
        return this.road;
    }

    public void SetX(int _x)
    {
        this.x = _x;
    }

    public void SetY(int _y)
    {
        this.y = _y;
    }

    /// <summary>
    /// Every state change clears both turn-section flags, and they stay clear until UpdateTransform
    /// or SetLink sets them again.
    /// </summary>
    public virtual void SetState(ActorState _s)
    {
        turnableStart = false;
        turnableEnd = false;

        this.state = _s;
        if (_s == ActorState.FALLING)
        {
            // A falling actor loses its collider so it no longer hits anything on the way down.
            BoxCollider col = this.gameObject.GetComponent<BoxCollider>();
            col.enabled = false;
        }
    }

    public void SetSpeed(float s)
    {
        this.speed = s;
    }

    /// <summary>
    /// Effective speed passed to the stage's travel-time lookup; for example, speed 1.0 on a road
    /// with roadSpeed 2.0 gives 0.5.
    /// </summary>
    public float GetSpeed()
    {
        return this.speed / this.roadSpeed;
    }
	//-----------------------------------------------
    // Use this for initialization
    void Awake()
    {

    }

    protected virtual void Start()
    {
        // May be null; GetPlayerLayer and SetPlayerLayer then fall back to the child widget or the
        // ACTOR priority.
        this.panel = this.GetComponent<UIPanel>();
    }

    // Update is called once per frame
    protected virtual void Update()
    {
        bool bUpdateTime = false;
        if (Stage.Instance.GetState() == Stage.State.PLAY)
        {
            // Only a road-bound actor advances by time; a cart actor just applies a pending flip,
            // and a falling one sinks.
            if (this.state == ActorState.ROAD)
            {
                UpdateStep(TimeManager.Instance.deltaTime);

            }
            else if (this.state == ActorState.CART)
            {
                // A flip requested by input is applied once and then cleared, so one request gives
                // one flip.
                if (this.inputInverse)
                {
                    this.SetInverse(true);
                    this.inputInverse = false;
                    bUpdateTime = true;
                }
            }
            else if (this.state == ActorState.FALLING)
            {
                Vector3 lp = this.transform.localPosition;
                // Sinks at 360 units per second of the time manager's scaled time.
                lp.y -= (TimeManager.Instance.deltaTime * 360.0f);
                this.transform.localPosition = lp;

                Vector3 bp = board.transform.localPosition;
                // Once the actor is 400 units below the board's origin, a player loses any
                // protection and the board is told the player died.
                if (lp.y < (bp.y - 400))
                {
                    if (this.tag == "Player")
                    {
                        // The cast relies on the "Player" tag, so only Player objects may carry
                        // that tag.
                        Player player = (Player)this;
                        if( player.IsProtected() )
                            player.SetProtected(false);
                    }

                    board.PlayerDie();
                }
            }
        }

        // Keeps the ratio along the tile when a flip changes road speed; for example, currTime 0.3
        // of 1.0 becomes 0.6 when the new travel time is 2.0.
        if (bUpdateTime)
        {
            float prevTotalTime = Stage.Instance.GetTravelTime(this.GetSpeed());
            float prevRatio = this.currTime / prevTotalTime;

            this.UpdateRoadSpeed();

            float newTotalTime = Stage.Instance.GetTravelTime(this.GetSpeed());
            this.currTime = newTotalTime * prevRatio;
        }
    }

    /// <summary>
    /// Advances along the current tile in bounded sub-steps so that the midpoint check and the
    /// transitions at the tile's end are not skipped by a long frame.
    /// </summary>
    private void UpdateStep(float deltaTime)
    {
        bool bUpdateTime = false;

        float totalTime = Stage.Instance.GetTravelTime(this.GetSpeed());
        // For example, travel time 1.0 gives step 0.02; with deltaTime 0.05, diff is 2.5, loop is
        // 3 and lastStep is 0.01, so two full steps run and then 0.01.
        float step = totalTime * 0.02f;

        int loop = 1;
        float lastStep = 0.0f;
       
        float diff = deltaTime / step;
        loop = (int)diff;
        loop++;
        // With deltaTime 0, loop is 1 and lastStep is 0, so UpdateStep(0.0f) only re-poses the
        // actor without moving it.
        lastStep = deltaTime % step;

        float remainTime = deltaTime;
        for( int i = 0; i < loop; ++i )
        {
            float prevRatio = this.currTime / totalTime;

            if( (i + 1) == loop )
            {
                this.currTime += lastStep;
                remainTime = 0.0f;
            }
            else
            {
                this.currTime += step;
                remainTime -= step;
            }

            float currRatio = this.currTime / totalTime;
            // Fires once, in the sub-step that crosses the centre; an actor placed exactly at 0.5
            // by InitTime does not trigger it on that tile.
            if (prevRatio < 0.5f && currRatio >= 0.5f)
            {
                this.UpdateBoard();

                if (this.CheckReturn(currRatio))	// 유턴가능.
                {
                    // Mirrors the time around the tile; for example, currTime 0.52 of 1.0 becomes
                    // 0.48, so the actor retraces the tile from just before its centre.
                    this.currTime = totalTime - this.currTime;
                }

                if ((this.tag == "Monster"))
                {
                     Monster monster = (Monster)this;
                     if (monster.CheckTurn(currRatio))	// 몬스터 유턴가능.
                     {
                         this.currTime = totalTime - this.currTime;
                     }
                }
            }

            // The overshoot of this sub-step plus the time not yet stepped carries onto the next
            // tile; for example, travel 1.0, currTime 1.01 and remainTime 0.02 give 0.03.
            if (this.currTime > totalTime)
            {
                float remainStep = this.currTime - totalTime;
                this.currTime = remainStep + remainTime;

                // Both are queried, but a next road takes priority over a cart.
                Road nextRoad = board.GetNextLink(this.road, this);
                Cart nextCart = board.GetNextCart(this.road, this);
                if (nextRoad != null)	// Link에 다음 길이 있다.
                {
                    // An exit road ends the route instead of being entered.
                    if (nextRoad.GetRoadType() == Road.RoadType.exit)
                    {
                        Debug.Log( "exit!!!!!!!!" );
                        LeaveRoad(null);
                        break;
                    }
                    else
                    {
                        // LeaveRoad is handed the next road here to move the actor onto it. A null
                        // argument means the road ends there.
                        LeaveRoad(nextRoad);
                        // If the board's lift check on the new road fails, the route ends there.
                        if (board.CheckLift(nextRoad, this) == false)
                        {
                            LeaveRoad(null);
                            break;
                        }
                        else
                        {
                            // A zero-time step poses the actor on the new road at the carried
                            // time.
                            UpdateStep(0.0f);
                        }
                    }
                }
                else if (nextCart != null)	// 카트다. 플레이어라면 카트로 이전
                {
                    // Only a player can board a cart; any other actor's route ends at it.
                    if (this.tag == "Player")
                    {
                        nextCart.EnterPlayer(this);
                        nextCart.Update(0.0f);
                    }
                    else
                    {
                        LeaveRoad(null);
                        break;
                    }
                }
                else if (this.lift != null)	// 리프트에 올라가 있다. 다음 것 찾기.
                {
                    // On a lift, the next road comes from the lift instead of the board.
                    nextRoad = this.lift.GetNextLink();
                    if (nextRoad != null)
                    {
                        if (nextRoad.GetRoadType() == Road.RoadType.exit)
                        {
                            Debug.Log( "exit!!!!!!!!" );
                            LeaveRoad(null);
                            break;
                        }
                        else
                        {
                            lift.UpdateBlockPos();
                            LeaveRoad(nextRoad);
                        }
                    }
                    else
                    {
                        LeaveRoad(null);
                        break;
                    }
                }
                else                    // 다음 길 없다
                {
                    LeaveRoad(null);
                    break;
                }
                // After any transition at the tile's end, this frame's sub-stepping stops; the
                // remaining time is already carried in currTime.
                break;
            }
            else
            {
                // A failed pose (a crash or a protected bounce) stops stepping for this frame.
                if (this.UpdateTransform(currRatio) == false)
                {
                    break;
                }
            }

            this.UpdatePlayerLayer(currRatio);

            // Flips are applied between sub-steps, so the flip takes effect at the point reached
            // in this sub-step.
            if (this.inputInverse)
            {
                this.SetInverse(true);
                this.inputInverse = false;
                bUpdateTime = true;
            }
        }

        // Same ratio-preserving rescale as in Update, for a flip made during stepping.
        if (bUpdateTime)
        {
            float prevTotalTime = Stage.Instance.GetTravelTime(this.GetSpeed());
            float prevRatio = this.currTime / prevTotalTime;

            this.UpdateRoadSpeed();

            float newTotalTime = Stage.Instance.GetTravelTime(this.GetSpeed());
            this.currTime = newTotalTime * prevRatio;
        }
    }

	/// <summary>
	/// Roads whose name contains "rev_" run at speed 1; others look up the speed by entry, exit and
	/// up link.
	/// </summary>
	private void UpdateRoadSpeed()
	{
		if( this.road == null )
		{
			this.roadSpeed = 1.0f;
			return;
		}

		//
		if( this.road.name.Contains("rev_") )
		{
			this.roadSpeed = 1.0f;
			return;
		}

		//
		this.roadSpeed = RoadSpeed.GetRoadSpeed(this.linkIn, this.linkOut, this.linkUp);
	}

    // function for inherited classes
    protected virtual void UpdateBoard()
    {
    }

    /// <summary>
    /// Uses only the first Return at this cell, and only when its side equals the travel direction;
    /// it swaps entry and exit, reverses dir and mirrors the time, which UpdateStep does on true.
    /// </summary>
    private bool CheckReturn(float f)
    {
        Return[] retr = board.GetReturn(x, y);
        if (retr.Length > 0)
        {
            Return r = retr[0];
            if (r.linkType == this.dir)
            {
                Road.LinkType tmp = this.linkIn;
                this.linkIn = this.linkOut;
                this.linkOut = tmp;

                Road.LinkType newDir = GetInverseDir(dir);

                // By default newUp keeps the current up; only the eight combinations below change
                // it.
                Road.LinkType newUp = this.up;
                bool bInverseUp = false;
                // 다시그린길에서 길을 다시 그려서 회전 이후에 나오는 예외 처리를 위한 코드
                if (newDir == Road.LinkType.LEFT && this.up == Road.LinkType.TOP)
                {
                    newUp = Road.LinkType.BOTTOM;
                    bInverseUp = true;
                }
                else if (newDir == Road.LinkType.RIGHT && this.up == Road.LinkType.BOTTOM)
                {
                    newUp = Road.LinkType.TOP;
                    bInverseUp = true;
                }
                else if (newDir == Road.LinkType.TOP && this.up == Road.LinkType.RIGHT)
                {
                    newUp = Road.LinkType.LEFT;
                    bInverseUp = true;
                }
                else if (newDir == Road.LinkType.BOTTOM && this.up == Road.LinkType.LEFT)
                {
                    newUp = Road.LinkType.RIGHT;
                    bInverseUp = true;
                }
                else if (newDir == Road.LinkType.LEFTTOP && this.up == Road.LinkType.RIGHTTOP)
                {
                    newUp = Road.LinkType.LEFTBOTTOM;
                    bInverseUp = true;
                }
                else if (newDir == Road.LinkType.RIGHTBOTTOM && this.up == Road.LinkType.LEFTBOTTOM)
                {
                    newUp = Road.LinkType.RIGHTTOP;
                    bInverseUp = true;
                }
                else if (newDir == Road.LinkType.LEFTBOTTOM && this.up == Road.LinkType.LEFTTOP)
                {
                    newUp = Road.LinkType.RIGHTBOTTOM;
                    bInverseUp = true;
                }
                else if (newDir == Road.LinkType.RIGHTTOP && this.up == Road.LinkType.RIGHTBOTTOM)
                {
                    newUp = Road.LinkType.LEFTTOP;
                    bInverseUp = true;
                }

                // When SetInverse flips, the listed cases end with up as the inverse of newUp;
                // otherwise SetInverse flips first, and SetUp restores the up from before the
                // return and stores the flipped value in prevUp.
                if (bInverseUp == true)
                {
                    this.SetUp(newUp);
                    this.SetInverse(true);
                }
                else
                {
                    this.SetInverse(true);
                    this.SetUp(newUp);
                }

                this.SetDir(newDir);

                // Re-poses at the mirrored ratio; for example, f 0.52 becomes 0.48.
                this.UpdateTransform(1.0f - f);

                if (this.tag == "Player")
                {
					SoundManager.Instance.PlaySound("return");
                }

                return true;
            }
        }

        return false;
    }

    virtual public void SetBoard(Board _board)
    {
    }

    /// <summary>
    /// Poses the actor at ratio f on its road and recomputes the turn flags; it returns false when
    /// the road can't interpolate, and UpdateStep then stops stepping.
    /// </summary>
    virtual public bool UpdateTransform(float f)
    {
        Vector3 position = new Vector3();
        Quaternion rotation = new Quaternion();

        if (road.GetInterpolatedTransform(this, this.linkIn, this.linkOut, this.linkUp, f, this.GetUp(), out position, out rotation) == false)
        {
            // Non-player actors just return false here, with no crash or bounce.
            Player player = this as Player;
            if (player != null)
            {
                if (player.IsProtected())		// 집중력에 의해 충돌을 막아낸 상태.
                {
                    player.SetProtected(false);

                    // The bounce consumes the protection, swaps entry and exit so the actor goes
                    // back the way it came, and re-poses it at the mirrored ratio.
                    Road.LinkType tmp = this.linkIn;
                    this.linkIn = this.linkOut;
                    this.linkOut = tmp;

                    // After the swap, linkOut holds the old entry side, which becomes the new
                    // direction.
                    Road.LinkType newDir = this.linkOut;
                    Road.LinkType newUp = this.linkUp;

                    // Mirrors only the sprite; unlike SetInverse, it leaves up and the links
                    // unchanged.
                    this.SetInverseForce();
                    this.SetUp(newUp);
                    this.SetDir(newDir);
                    this.UpdateTransform(1.0f - f);
                }
                else
                {
                    Crash(this.transform, board);
                }
            }
            return false;
        }

        this.transform.localPosition = position;
        this.transform.localRotation = rotation;

		turnable = road.GetRoadType() == Road.RoadType.line || 
            road.GetRoadType() == Road.RoadType.corner_a || road.GetRoadType() == Road.RoadType.dline ||
            road.GetRoadType() == Road.RoadType.dcn_a || road.GetRoadType() == Road.RoadType.dcn_g1 || road.GetRoadType() == Road.RoadType.dcn_g2 ;

        Road.LinkInfo info = road.FindLinkInfo( this.linkUp, this.linkIn, this.linkOut );
        // For example, startTurn 0.3 gives true while f is below 0.3, and endTurn 0.3 gives true
        // while f is above 0.7.
        this.turnableStart = info.startTurn > f;
        this.turnableEnd = (1.0f - info.endTurn) < f;
        this.turnable |= this.turnableStart;
        this.turnable |= this.turnableEnd;

		return true;
    }

    /// <summary>
    /// The runner crashes: the stage stops and the crash effect plays where the runner stood. The
    /// effect reports PlayerDie to the board once its sequence ends, so removing the player is
    /// deferred until then.
    /// </summary>
    public static void Crash(Transform runner, Board board)
    {
        Stage.Instance.SetState(Stage.State.RESET);
        Stage.Instance.DisablePlayer();

        // The effect takes the runner's parent and local pose, so it appears where the runner
        // stood.
        GameObject obj = (GameObject)Instantiate(Stage.Instance.playerEffectPrefab);
        obj.transform.parent = runner.parent;
        obj.transform.localPosition = runner.localPosition;
        obj.transform.localRotation = runner.localRotation;
        obj.transform.localScale = runner.localScale;
        TextureSequence seq = obj.GetComponentInChildren<TextureSequence>();
        seq.eventObject = board.gameObject;
        seq.eventName = "PlayerDie";

        SoundManager.Instance.PlaySound("crash");
    }

    /// <summary>
    /// Puts the actor back on the roads at the centre of road, after a ride or a jump; with no
    /// road it falls.
    /// </summary>
    public void LandOn(Road _road)
    {
        if (_road == null)
        {
            this.SetState(ActorState.FALLING);
            return;
        }

        this.SetRoad(_road);
        // The time is set to the centre to match the 0.5 pose below.
        this.InitTime();
        this.SetState(ActorState.ROAD);
        this.UpdateTransform(0.5f);
    }

    public void InitTime()
    {
        // For example, a travel time of 1.2 gives 0.6, the centre of the tile.
        this.currTime = Stage.Instance.GetTravelTime(this.GetSpeed()) * 0.5f;
    }

    public void SetDir(Road.LinkType _dir)
    {
        this.dir = _dir;
    }

    public void SetUp(Road.LinkType _up)
    {
        // The previous up is kept so it can be read through GetPrevUp.
        this.prevUp = this.up;
        this.up = _up;
    }

    public Road.LinkType GetDir()
    {
        return this.dir;
    }

    public Road.LinkType GetUp()
    {
        return this.up;
    }

    public Road.LinkType GetPrevUp()
    {
        return this.prevUp;
    }

    public void SetRoad(Road _road)
    {
        // A player leaving a road turns off that road's mark switch.
        if (this.tag == "Player" && this.road != null)
        {
            this.road.SetMarkSwitch(false);
        }

        this.road = _road;
        // _road must not be null, and board must already be set, since both are dereferenced here.
        this.x = this.road.GetX();
        this.y = this.road.GetY();

        this.SetLink(GetInverseDir(this.dir), this.up);
        this.board.CheckLiftOut(_road, this);
    }

    // 이동 방향 변경을 위해 따로 만든 함수
    public void SetLink(Road.LinkType linkType, Road.LinkType _linkUp)
    {
        this.linkIn = linkType;
        this.linkUp = _linkUp;
        // The exit link is derived by the road from the entry and up links.
        this.linkOut = this.road.GetCounterLink(this.linkIn, this.linkUp);
        
        this.road.UpdatePlayerDir(this);
        this.invCheck = false;

        this.turnable = road.GetRoadType() == Road.RoadType.line || 
            road.GetRoadType() == Road.RoadType.corner_a || road.GetRoadType() == Road.RoadType.dline ||
            road.GetRoadType() == Road.RoadType.dcn_a || road.GetRoadType() == Road.RoadType.dcn_g1 || road.GetRoadType() == Road.RoadType.dcn_g2;

        // The pose ratio is not known here, so turnableStart means the entry has any start turn
        // section; turnableEnd is not touched.
        Road.LinkInfo info = this.road.FindLinkInfo( this.linkUp, this.linkIn );
        this.invPreTurn = info.invPreTurn;
        this.turnableStart = info.startTurn > 0.0f;
        this.turnable |= this.turnableStart;

		if( this.road.name.Contains("rev_") )
		{
			this.roadSpeed = 1.0f;
		}
		else
		{
			this.roadSpeed = RoadSpeed.GetRoadSpeed(this.linkIn, this.linkOut, this.linkUp);
		}
    }

    /// <summary>
    /// Flips the actor's up side; inside a start or end turn section it switches to the other
    /// branch's links, and in a cart it only mirrors.
    /// </summary>
    public void SetInverse(bool tapsound = true)
    {
        if ((this.turnable) || (this.state == ActorState.CART))	// 회전 가능하거나 카트인 상황
        {
            Vector3 scale = this.transform.localScale;
            // The vertical mirror makes the sprite show its other side.
            scale.y *= -1.0f;
            this.transform.localScale = scale;

            this.up = GetInverseDir(this.up);

            if ((this.turnableStart == false) && (this.turnableEnd == false))		// 회전 가능하지 않지만 카트는 가능한 상황
            {
                // Inside a turn section linkUp is left alone, because the branch selection below
                // replaces it.
                this.linkUp = GetInverseDir(this.linkUp);
            }

            this.prevUp = GetInverseDir(this.prevUp);
        }

        if (this.turnableStart)		// 처음에 회전 가능 검사
        {
            ///////// 처음에 아래/위에 갈림길
            int newIndex = 0;
            // Entry 1 is taken when entry 0 matches the current invPreTurn (inverse roads) or
            // linkUp (others); for example, linkUp TOP with entries [TOP, BOTTOM] picks BOTTOM.
            Road.LinkInfo[] infoArray = this.road.FindAllLinkInfoFromLinkIn(linkIn);

            if (this.road.inverse)
            {
                if (this.invPreTurn == infoArray[0].invPreTurn)
                {
                    newIndex = 1;
                }
            }
            else
            {
                if (infoArray[0].linkUp == (this.linkUp))
                {
                    newIndex = 1;
                }
            }

            this.linkIn = infoArray[newIndex].linkIn;
            this.linkUp = infoArray[newIndex].linkUp;
            this.linkOut = infoArray[newIndex].linkOut;
            this.invPreTurn = infoArray[newIndex].invPreTurn;

            // dir and up are rebuilt from the chosen branch, so they stay consistent with the
            // links.
            this.dir = GetInverseDir(this.linkIn);
            this.up = this.linkUp;

            road.UpdatePlayerDir(this);
            this.invCheck = false;
        }

        if (this.turnableEnd)		// 끝에 회전 가능 검사
        {
            ///////// 끝에 아래/위에 갈림길
            int newIndex = 0;
            Road.LinkInfo[] linkInfoOut = this.road.FindAllLinkInfoFromLinkOut(this.linkOut);
            bool isBranch = false;	// 실제갈림길인지 판단
            // Inverse roads always count as a branch and select by invPreTurn like the start case.
            if (this.road.inverse)
            {
                if (this.invPreTurn == linkInfoOut[0].invPreTurn)
                {
                    newIndex = 1;
                }
                isBranch = true;
            }
            else
            {
                Road.LinkInfo link;
                // Takes the first non-wall entry whose up or entry link differs from the current
                // ones; if none is found, only the up link is flipped.
                for (int i = 0; i < linkInfoOut.Length; ++i)	// 각각의 LinkInfo를 본다
                {
                    link = linkInfoOut[i];
                    if (link.wall == false)	// 벽 정보가 아니다.
                    {
                        if ((link.linkUp != this.linkUp)	// 현재 정보와 다르다. -> 갈림길
                            || (link.linkIn != this.linkIn))
                        {
                            newIndex = i;
                            isBranch = true;
                            break;
                        }
                    }
                }
            }

            if (isBranch)
            {
                this.linkIn = linkInfoOut[newIndex].linkIn;
                this.linkUp = linkInfoOut[newIndex].linkUp;
                this.linkOut = linkInfoOut[newIndex].linkOut;
                this.invPreTurn = linkInfoOut[newIndex].invPreTurn;
            }
            else					// 갈림길이 아님. 방향만 반대로 돌리면 된다.
            {
                this.linkUp = GetInverseDir(this.linkUp);
            }

            this.dir = GetInverseDir(this.linkIn);
            this.up = this.linkUp;

            road.UpdatePlayerDir(this);
            this.invCheck = false;
        }

        // The tap sound plays only for a player on a turnable tile; a cart flip on another tile is
        // silent.
        if (tapsound && turnable)
        {
			if (this.tag == "Player")
			{
				SoundManager.Instance.PlaySound("tap");
			}
        }
    }

    public void SetInverseForce()
    {
        Vector3 scale = this.transform.localScale;
        scale.y *= -1.0f;
        this.transform.localScale = scale;
    }

    /// <summary>
    /// Returns the opposite side for the eight directions; any other value yields LEFT.
    /// </summary>
    public static Road.LinkType GetInverseDir(Road.LinkType dir)
    {
        Road.LinkType retValue = Road.LinkType.LEFT;
        if (dir == Road.LinkType.LEFT)
            retValue = Road.LinkType.RIGHT;
        else if (dir == Road.LinkType.RIGHT)
            retValue = Road.LinkType.LEFT;
        else if (dir == Road.LinkType.TOP)
            retValue = Road.LinkType.BOTTOM;
        else if (dir == Road.LinkType.BOTTOM)
            retValue = Road.LinkType.TOP;
        else if (dir == Road.LinkType.LEFTTOP)
            retValue = Road.LinkType.RIGHTBOTTOM;
        else if (dir == Road.LinkType.RIGHTTOP)
            retValue = Road.LinkType.LEFTBOTTOM;
        else if (dir == Road.LinkType.LEFTBOTTOM)
            retValue = Road.LinkType.RIGHTTOP;
        else if (dir == Road.LinkType.RIGHTBOTTOM)
            retValue = Road.LinkType.LEFTTOP;

        return retValue;
    }

    public void SetPlayerLayer(int layer)
    {
        UIWidget widget = this.gameObject.GetComponentInChildren<UIWidget>();
        // Widget and panel get layer minus one, and GetPlayerLayer adds one back, so setting and
        // reading a layer gives the same value.
        widget.depth = layer - 1;

        if (this.panel != null)
        {
			this.panel.depth = layer - 1;
        }
    }

    public int GetPlayerLayer()
    {
        if (this.panel != null)
        {
			return this.panel.depth + 1;
        }

        return (int)Stage.RenderPriority.ACTOR;
    }

    /// <summary>
    /// In the first 20% of the tile, a corner shadow on the entry side sends the actor under the
    /// board layer; in the last 20%, one on the exit side does; otherwise the CART layer is used.
    /// </summary>
    private void UpdatePlayerLayer(float f)
    {
        if (f < 0.2f)
        {
            CornerShadow[] shadows = this.board.GetCornerShadow(this.x, this.y);
            bool bShadow = false;
            foreach (CornerShadow s in shadows)
            {
                if (this.linkIn == s.linkType)
                {
                    this.SetPlayerLayer((int)Stage.RenderPriority.BOARD);
                    bShadow = true;
                    break;
                }
            }

            if (bShadow == false)
            {
                this.SetPlayerLayer((int)Stage.RenderPriority.CART);
            }
        }
        else if (0.8f < f)
        {
            CornerShadow[] shadows = this.board.GetCornerShadow(this.x, this.y);
            bool bShadow = false;
            foreach (CornerShadow s in shadows)
            {
                if (this.linkOut == s.linkType)
                {
                    this.SetPlayerLayer((int)Stage.RenderPriority.BOARD);
                    bShadow = true;
                    break;
                }
            }

            if (bShadow == false)
            {
                this.SetPlayerLayer((int)Stage.RenderPriority.CART);
            }
        }
        else if (0.2f < f && f < 0.8f)
        {
            // In the middle, a line-type road over this cell puts the actor on the overpass layer
            // only if its own road is an overpass, and on the board layer otherwise.
            Road over = this.board.GetOverRoad(this.x, this.y);
            if (over != null)
            {
                if (over.GetRoadType() == Road.RoadType.line ||
                    over.GetRoadType() == Road.RoadType.dline ||
                    over.GetRoadType() == Road.RoadType.line_b)
                {
                    if (this.road.isOverPass)
                    {
                        this.SetPlayerLayer((int)Stage.RenderPriority.LINE_OVERPASS);
                    }
                    else
                    {
                        this.SetPlayerLayer((int)Stage.RenderPriority.BOARD);
                    }
                    return;
                }
            }

            this.SetPlayerLayer((int)Stage.RenderPriority.LINE_OVERPASS);
        }
        else
        {
            // Reached only at exactly 0.2 or 0.8 (or NaN), which use the overpass layer.
            this.SetPlayerLayer((int)Stage.RenderPriority.LINE_OVERPASS);
        }
    }

    public int GetRoadX()
    {
        if (this.road != null)
        {
            return this.road.GetX();
        }

        // -1 means the actor has no current road.
        return -1;
    }

    public int GetRoadY()
    {
        if (this.road != null)
        {
            return this.road.GetY();
        }

        return -1;
    }

    protected virtual void LeaveRoad(Road _road)
    {
    }
}
