/*
 * Drives a board-walking enemy built on Actor. Unity trigger callbacks decide what happens when it
 * overlaps the player, and CheckTurn, Update, LeaveRoad and UpdateBoard steer it along roads.
 * Normal and turn-type monsters crash a player facing the same way, unless the player's shield
 * absorbs the contact. Coin-type monsters are instead collected by such a player and destroyed.
 * Turn-type monsters reverse at two configured cells, and any monster with randomTurn set raises
 * inputInverse after a random delay. It also turns back at blocked or missing roads and at exit or
 * warp cells, and it moves itself onto a neighbouring board when it steps past an edge.
 */
using UnityEngine;

public class Monster : Actor 
{
    [HideInInspector]
    public MonsterType monsterType;

    /// <summary>
    /// First of the two cells where CheckTurn reverses a turn-type monster, when turnStartDir
    /// equals GetInverseDir of its current heading; the turnEnd fields describe the second cell the
    /// same way.
    /// </summary>
    [HideInInspector]
    public int turnStartX;
    [HideInInspector]
    public int turnStartY;
    [HideInInspector]
    public Road.LinkType turnStartDir;

    [HideInInspector]
    public int turnEndX;
    [HideInInspector]
    public int turnEndY;
    [HideInInspector]
    public Road.LinkType turnEndDir;

    /// <summary>
    /// Index into board.monsterInfo; CheckCoin sets that entry's takeCoin when this monster is
    /// collected.
    /// </summary>
    [HideInInspector]
    public int monsterInfoIndex;

    /// <summary>
    /// When set, Update counts time and, after a delay drawn between minRandomTime and
    /// maxRandomTime, sets inputInverse unless the player is on this monster's cell of the active
    /// board.
    /// </summary>
    [HideInInspector]
    public bool randomTurn;
    [HideInInspector]
    public float minRandomTime;
    [HideInInspector]
    public float maxRandomTime;

    /// <summary>
    /// Set once this monster's contact has used up the player's shield. OnTriggerStay repeats every
    /// physics step during an overlap, and this flag stops the same overlap from crashing the
    /// player. OnTriggerExit clears it.
    /// </summary>
    private bool useShield = false;

    /// <summary>
    /// Seconds since the last random-turn check, compared against updateTurnTime.
    /// </summary>
    private float currTurnTime;
    private float updateTurnTime;
	
    protected override void Start()
    {
        base.Start();
        // Draws the first random delay after the base setup.
        UpdateRandomTime();
    }

    /// <summary>
    /// Unlike Player.SetBoard, this only stores the board and does not register the monster with
    /// it.
    /// </summary>
    public override void SetBoard(Board _board)
    {
        board = _board;
    }

    void OnTriggerEnter(Collider other) 
    {
        
    }

    /// <summary>
    /// Fires every physics step while overlapping, so a check can succeed at any point of a long
    /// contact; coin monsters are destroyed on their first success.
    /// </summary>
    void OnTriggerStay(Collider other) 
    {
        if (monsterType == MonsterType.NORMAL || monsterType == MonsterType.TURN)
        {
            CheckPlayer(other);
        }
        else if (monsterType == MonsterType.COIN || monsterType == MonsterType.TURN_COIN)
        {
            CheckCoin(other);
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (monsterType == MonsterType.NORMAL || monsterType == MonsterType.TURN)
        {
            if (other.tag != "Player")
            {
                return;
            }

            // Only the player leaving resets the shield flag, so a later contact can crash it
            // again.
            useShield = false;
        }
    }

    /// <summary>
    /// Crashes the player only when it faces roughly the same way as this monster. A protected
    /// player loses its shield instead, and this monster then ignores it until they separate.
    /// </summary>
    void CheckPlayer(Collider other)
    {
        if (other.tag == "Player")
        {
            if ( useShield )
            {
                return;
            }

            Player player = other.GetComponent<Player>();

            if ( player.IsProtected() )
            {
                player.SetProtected( false );
                useShield = true;
                return;
            }    
                
            // Facing comes from the z rotation, and a negative y scale flips the sprite to point
            // the other way, so 180 degrees is added.
            float playerAngle = other.transform.localRotation.eulerAngles.z;

            if (other.transform.localScale.y < 0f)
            {
                playerAngle = playerAngle + 180f;
            }

            float monsterAngle = this.transform.localRotation.eulerAngles.z;

            if (this.transform.localScale.y < 0f)
            {
                monsterAngle = monsterAngle + 180f;
            }

            Vector3 playerDir = new Vector3(1f, 0f, 0f);
            Vector3 monsterDir = new Vector3(1f, 0f, 0f);

            // Rotating the x axis by each angle gives unit facing vectors, so their dot product is
            // the cosine of the angle between them.
            playerDir = Quaternion.Euler(0f, 0f, playerAngle) * playerDir;
            monsterDir = Quaternion.Euler(0f, 0f, monsterAngle) * monsterDir;

            float dot = Vector3.Dot(playerDir, monsterDir);

            // A dot above 0.5 means less than 60 degrees apart. With the player at 30 and the
            // monster at 0, cos 30 is about 0.87, so the player crashes. Facing opposite gives -1,
            // and nothing happens.
            if (dot > 0.5f)
            {
                Actor.Crash(other.transform, this.board);
            }
        }
    }

    /// <summary>
    /// Uses the same facing test as CheckPlayer, without any shield handling. On success it
    /// collects the coin, flags the board record, spawns an effect at the sprite's pose and
    /// destroys this monster.
    /// </summary>
    void CheckCoin(Collider other)
    {
        if (other.tag == "Player")
        {
            float playerAngle = other.transform.localRotation.eulerAngles.z;

            if (other.transform.localScale.y < 0f)
            {
                playerAngle = playerAngle + 180f;
            }

            float monsterAngle = this.transform.localRotation.eulerAngles.z;

            if (this.transform.localScale.y < 0f)
            {
                monsterAngle = monsterAngle + 180f;
            }

            Vector3 playerDir = new Vector3(1f, 0f, 0f);
            Vector3 monsterDir = new Vector3(1f, 0f, 0f);

            playerDir = Quaternion.Euler(0f, 0f, playerAngle) * playerDir;
            monsterDir = Quaternion.Euler(0f, 0f, monsterAngle) * monsterDir;

            float dot = Vector3.Dot(playerDir, monsterDir);

            if (dot > 0.5f)
            {
                board.GetCoin(false);

                board.monsterInfo[monsterInfoIndex].takeCoin = true;

                // The effect is parented to the monster's parent rather than the monster, so it is
                // not removed by the Destroy below.
                GameObject goInstance = GameObject.Instantiate(Stage.Instance.beetleEffectPrefab) as GameObject;

                UITexture basicSprite = gameObject.GetComponentInChildren<UITexture>();

                goInstance.transform.parent = transform.parent;
                goInstance.transform.position = basicSprite.transform.position;
                goInstance.transform.rotation = basicSprite.transform.rotation;
                goInstance.transform.localScale = basicSprite.transform.localScale;

                ISingleton<SoundManager>.Instance.PlaySound("beetle");

                GameObject.Destroy(this.gameObject);
            }
        }
    }

    /// <summary>
    /// Reverses a turn-type monster standing on either turn cell when that cell's direction matches
    /// the inverse of its heading, and returns whether it turned; other types always return false.
    /// f is the progress through the current cell, and since the path now runs backwards, the
    /// transform is placed at 1 - f.
    /// </summary>
    public bool CheckTurn(float f)
    {
        if (monsterType != MonsterType.TURN && monsterType != MonsterType.TURN_COIN)
        {
            return false;
        }

        bool isTurn = false;
        // Placeholder only; turnDir is read just when isTurn is set, and both branches that set
        // isTurn also assign turnDir.
        Road.LinkType turnDir = Road.LinkType.BOTTOM;
        if (x == turnStartX && y == turnStartY)
        {
            isTurn = true;

            turnDir = turnStartDir;
        }
        else if (x == turnEndX && y == turnEndY)
        {
            isTurn = true;

            turnDir = turnEndDir;
        }

        if (isTurn && turnDir == GetInverseDir(dir))
        {
            // Swapping the entry and exit links makes the path through the current cell run
            // backwards.
            Road.LinkType temp = linkIn;
            linkIn = linkOut;
            linkOut = temp;

            // Read before SetInverseForce and the setters change dir and up.
            Road.LinkType tempDir = GetInverseDir(dir);
            Road.LinkType tempUp = linkUp;
        
            SetInverseForce();

            SetUp(tempUp);
            SetDir(tempDir);

            UpdateTransform(1f - f);

            return true;
        }

        return false;
    }

    protected override void Update()
    {
        if (Stage.Instance.GetState() == Stage.State.PLAY && randomTurn)
        {
            currTurnTime += ISingleton<TimeManager>.Instance.deltaTime;

            bool canFlip = true;

            if (updateTurnTime < currTurnTime)
            {
                if (Stage.Instance.GetActiveBoard() == board)
                {
                    Player player = Stage.Instance.GetPlayer();

                    // Skips the flip when sharing a cell with the player on the active board. The
                    // timer still restarts, so the next attempt waits a fresh random delay.
                    if (player.GetRoadX() == GetRoadX() && player.GetRoadY() == GetRoadY())
                    {
                        canFlip = false;
                    }
                }
                    
                if ( canFlip )
                {
                    inputInverse = true;
                }
                
                UpdateRandomTime();

                currTurnTime = 0f;
            }
        }

        base.Update();
    }

    void UpdateRandomTime()
    {
        updateTurnTime = Random.Range(minRandomTime, maxRandomTime);
    }

    /// <summary>
    /// Receives the road being entered, or null when there is none. The monster turns back at a
    /// missing road, at a wall between the facing links, or at a cell whose over-road is an exit or
    /// warp; otherwise it moves onto the road.
    /// </summary>
    protected override void LeaveRoad(Road _road)
    {
        bool isTurnBack = false;

        if (_road == null) 
        {
            isTurnBack = true;
        }
        else
        {	
            // The link on the next road that points back toward this monster, paired with the
            // current up, is what CheckWall tests.
            Road.LinkType roadCounterLink = GetInverseDir(dir);
            Road.LinkType roadCounterUp = up;

            Road.LinkType aRoadCounterLink = _road.GetCounterLink(roadCounterLink, roadCounterUp);

            Road overRoad = _road.GetBoard().GetOverRoad(_road.GetX(), _road.GetY());

            if (_road.CheckWall(roadCounterLink, aRoadCounterLink, roadCounterUp )) 
            {
                isTurnBack = true;
            }
            else
            {
                if (overRoad != null)
                {
                    if (overRoad.roadType == Road.RoadType.exit || overRoad.roadType == Road.RoadType.warp)
                    {
                        isTurnBack = true;
                    }
                    else
                    {
                        SetRoad(_road);
                    }
                }
                else
                {
                    SetRoad(_road);
                }
            }
        }

        if (isTurnBack) 
        {
            Road.LinkType temp = linkIn;
            linkIn = linkOut;
            linkOut = temp;

            // After the swap, linkOut holds the old linkIn, so the new heading points back the way
            // the monster came, and UpdateTransform(0) starts it at the beginning of the reversed
            // path.
            Road.LinkType tempDir = linkOut;
            Road.LinkType tempUp = linkUp;

            SetInverseForce();
            SetUp(tempUp);
            SetDir(tempDir);
            UpdateTransform(0f);
        }
    }

    /// <summary>
    /// Finds the cell beyond linkOut and, if that cell lies off this board, moves the monster to
    /// the matching edge cell of the neighbouring board.
    /// </summary>
    protected override void UpdateBoard()
    {
        base.UpdateBoard();

        int nextRoadX = road.GetX();
        int nextRoadY = road.GetY();

        // TOP decreases y and BOTTOM increases it, so road rows count downward.
        switch (linkOut)
        {
            case Road.LinkType.LEFT:
                nextRoadX--;
                break;
            case Road.LinkType.RIGHT:
                nextRoadX++;
                break;
            case Road.LinkType.TOP:
                nextRoadY--;
                break;
            case Road.LinkType.BOTTOM:
                nextRoadY++;
                break;
            case Road.LinkType.LEFTTOP:
                nextRoadX--;
                nextRoadY--;
                break;
            case Road.LinkType.RIGHTTOP:
                nextRoadX++;
                nextRoadY--;
                break;
            case Road.LinkType.LEFTBOTTOM:
                nextRoadX--;
                nextRoadY++;
                break;
            case Road.LinkType.RIGHTBOTTOM:
                nextRoadX++;
                nextRoadY++;
                break;
        }

        int destBoardX = board.x;
        int destBoardY = board.y;

        int testNextRoadX = nextRoadX;
        int testNextRoadY = nextRoadY;

        bool isChangeBoard = false;

        // Example: on a board 16 wide, leaving column 0 to the LEFT gives -1, so the board at x -
        // 1 is used, entering at its column 15.
        if (nextRoadX < 0) 
        {
            destBoardX--;
            testNextRoadX = board.width - 1;
            isChangeBoard = true;
        } 

        if (nextRoadX == board.width) 
        {
            destBoardX++;
            testNextRoadX = 0;
            isChangeBoard = true;
        } 

        // Board y runs opposite to road y: leaving above row 0 moves to board y + 1 and enters at
        // its bottom row.
        if (nextRoadY < 0) 
        {
            destBoardY++;
            testNextRoadY = board.height - 1;
            isChangeBoard = true;
        } 

        if (nextRoadY == board.height)
        {
            destBoardY--;
            testNextRoadY = 0;
            isChangeBoard = true;
        }

        Road destRoad = null;

        // Nothing happens here when the next cell is on the same board; a diagonal exit across a
        // corner changes both board coordinates.
        if (isChangeBoard) 
        { 
            Board nextBoard = Stage.Instance.GetBoard(destBoardX, destBoardY);
            destRoad = nextBoard.roads[testNextRoadX, testNextRoadY];

            SetBoard(nextBoard);
            SetRoad(destRoad);
        }
    }
}
