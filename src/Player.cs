/*
 * Drives the player actor. It owns a shield and an after-image clone, registers itself with the
 * board it stands on, and handles falling, exits, warps and crossing to other boards. When
 * LeaveRoad finds no road, the player slides half a cell past the edge (FALLING_READY), waits
 * briefly (FALLING_WAIT) and then falls, unless isExit sends it through the exit instead.
 * UpdateTransform masks the sprite while on an exit or warp cell, and drops the player if it
 * leaves a warp the wrong way. UpdateBoard moves the camera, the active board and the new board's
 * checkpoint when an edge is crossed.
 */
using UnityEngine;
using System;

public class Player : Actor {
    /// <summary>
    /// Created by UpdateProtect while protect is true, and destroyed with an effect when protect
    /// becomes false.
    /// </summary>
    private GameObject shieldObject;
    private RotationPlayer rotationPlayer;

    private bool protect = false;
    /// <summary>
    /// Reflects only the latest UpdateTransform call: true while on an exit or warp over-road.
    /// </summary>
    private bool isWarping;

    [HideInInspector]
    public bool warpIn;
    /// <summary>
    /// Set by Warp. UpdateTransform runs the fill mask backwards while this is true, and clears
    /// both warp flags once the player is off any exit or warp cell.
    /// </summary>
    [HideInInspector]
    public bool warpOut;
    private Road.LinkType warpUp;

    //캐릭터가 낙하할 때 기다리는 시간 
    private const float maxFallingWaitTime = 0.2f; 
    /// <summary>
    /// Accumulates seconds during FALLING_WAIT and is reset when the wait ends.
    /// </summary>
    private float currFallingWaitTime;

    //캐릭터 낙하 준비  
    private Vector3 playerFallingReadyPos;
    /// <summary>
    /// Unit direction of the pre-fall slide; playerFallingReadyPos sums the offset travelled so
    /// far.
    /// </summary>
    private Vector3 playerFallingReadyDir;

    [HideInInspector]
    public bool isExit = false;
    [HideInInspector]
    public Exit exit;

    /// <summary>
    /// After-image clone made in Start and destroyed in OnDestroy.
    /// </summary>
    private GameObject clone;

    protected override void Start()
    {
        base.Start();
        // Creates the shield at start if protect is already set.
        UpdateProtect();

        rotationPlayer = GetComponentInChildren<RotationPlayer>();
        CreatePlayerClone();
    }

    public override void SetBoard(Board _board)
    {
        // The old board lets the player go, and the new board takes it.
        if (board != null)
        {
            board.SetPlayer(null);
        }

        board = _board;

        if (board != null)
        {
            board.SetPlayer(this);
        }
    }

    public bool IsWarping()
    {
        return isWarping;
    }

    public void SetProtected(bool enable)
    {
        protect = enable;
        UpdateProtect();
    }

    /// <summary>
    /// Only hides the shield object; the protect flag keeps its value.
    /// </summary>
    public void HideShield()
    {
        if (shieldObject != null)
        {
            shieldObject.SetActive(false);
        }
    }

    /// <summary>
    /// Turning protection on creates a shield if none exists. Turning it off plays the shield's
    /// effect, then destroys it and clears the reference.
    /// </summary>
    void UpdateProtect()
    {
        if (protect)
        {
            if (shieldObject == null)
            {
                // The shield follows both this transform and the child UI widget, which are handed
                // to its Shield component.
                UIWidget uiWidget = GetComponentInChildren<UIWidget>();

                GameObject goInstance = GameObject.Instantiate(Stage.Instance.shieldPrefab) as GameObject;
                Shield shield = goInstance.GetComponent<Shield>();
                shield.parentObject = this.transform;
                shield.parentUITexture = uiWidget.transform;

                shieldObject = goInstance;
            }
        }
        else
        {
            if (shieldObject != null)
            {
                Shield shield = shieldObject.GetComponent<Shield>();
                shield.PlayEffect();

                Destroy(shieldObject);
                shieldObject = null;
            }
        }
    }   

    //보호막 여부 체크
    public bool IsProtected()
    {
        return protect;
    }

    protected override void Update()
    {
        base.Update();

        //캐릭터 낙하 준비
        if (state == ActorState.FALLING_READY)
        {
            //낙하시킬 거리
            float moveDistance = speed * ISingleton<TimeManager>.Instance.deltaTime * board.roadSize;

            //낙하지점을 향한 방향 
            Vector3 targetDir = playerFallingReadyDir * moveDistance;

            //캐릭터 로컬 좌표
            playerFallingReadyPos += targetDir;
            transform.localPosition += targetDir;

            // The slide stops after half a cell. With roadSize 100 it ends once the offset passes
            // 50, leaving the player just past the edge of its cell.
            if (playerFallingReadyPos.magnitude > board.roadSize / 2)
            {
                SetState(ActorState.FALLING_WAIT);

                // Restores a full fill in case an exit or warp mask had cut the sprite.
                UITexture tex = gameObject.GetComponentInChildren<UITexture>();
                tex.fillAmount = 1f;

                if (shieldObject != null)
                {
                    shieldObject.GetComponentInChildren<UITexture>().fillAmount = 1f;
                }
            }
        }
        else if (state == ActorState.FALLING_WAIT)
        {
            //낙하 전 대기 
            currFallingWaitTime += ISingleton<TimeManager>.Instance.deltaTime;

            // Waits maxFallingWaitTime, 0.2 seconds, before the fall itself starts.
            if (currFallingWaitTime > maxFallingWaitTime)
            {
                SetState(ActorState.FALLING);

                // Raises the panel and texture depths so the falling player draws above
                // lower-depth widgets.
                UIPanel pPanel = gameObject.GetComponent<UIPanel>();
                if (pPanel != null)
                {
                    pPanel.depth = 11;
                }

                UITexture tex = gameObject.GetComponentInChildren<UITexture>();
                tex.depth = 20;

                //대기시간 초기화
                currFallingWaitTime = 0f;

                ISingleton<SoundManager>.Instance.PlaySound("falling");
            }
        }

        // Runs every frame, in every state.
        CheckExit();
    }

    /// <summary>
    /// A non-null road is simply entered. A null road starts an exit or a fall, but not while the
    /// player is already in the EXIT state.
    /// </summary>
    protected override void LeaveRoad(Road _road)
    {
        if (_road != null)
        {
            SetRoad(_road);
        }
        else
        {
            //낙하 준비
            if (state != ActorState.EXIT)
            {
                if (isExit)
                {
                    Exit();
                }
                else
                {
                    SetState(ActorState.FALLING_READY);

                    // These are screen directions, so TOP is +y here even though road rows grow
                    // downward.
                    switch (linkOut)
                    {
                        case Road.LinkType.LEFT:
                            playerFallingReadyDir = new Vector3(-1f, 0, 0);
                            break;
                        case Road.LinkType.TOP:
                            playerFallingReadyDir = new Vector3(0, 1f, 0);
                            break;
                        case Road.LinkType.RIGHT:
                            playerFallingReadyDir = new Vector3(1f, 0, 0);
                            break;
                        case Road.LinkType.BOTTOM:
                            playerFallingReadyDir = new Vector3(0, -1f, 0);
                            break;
                        case Road.LinkType.LEFTTOP:
                            playerFallingReadyDir = new Vector3(-1f, 1f, 0);
                            break;
                        case Road.LinkType.RIGHTTOP:
                            playerFallingReadyDir = new Vector3(1f, 1f, 0);
                            break;
                        case Road.LinkType.RIGHTBOTTOM:
                            playerFallingReadyDir = new Vector3(1f, -1f, 0);
                            break;
                        case Road.LinkType.LEFTBOTTOM:
                            playerFallingReadyDir = new Vector3(-1f, -1f, 0);
                            break;
                    }

                    // Diagonal vectors have length √2 before this, so normalising keeps diagonal
                    // slides at the same speed as straight ones.
                    playerFallingReadyDir.Normalize();

                    // The offset starts at zero, and the slide in Update measures half a cell from
                    // here.
                    playerFallingReadyPos = Vector3.zero;
                }
            }
        }
    }

    /// <summary>
    /// Plays the exit effect on the exit's widget and points the effect's eventObject and eventName
    /// at the board. It then enters EXIT, which makes LeaveRoad ignore further null roads.
    /// </summary>
    void Exit()
    {
        HideShield();

        UIWidget widget = exit.GetComponentInChildren<UIWidget>();

        GameObject goInstance = GameObject.Instantiate(Stage.Instance.exitEffectPrefab) as GameObject;
        goInstance.transform.parent = widget.transform;
        goInstance.transform.localPosition = new Vector3(-93f, -26f, 0f);
        goInstance.transform.localRotation = Quaternion.identity;
        goInstance.transform.localScale = Vector3.one;

        TextureSequence effect = goInstance.GetComponentInChildren<TextureSequence>();
        effect.eventObject = board.gameObject;
        effect.eventName = "PlayerExit";

        SetState(ActorState.EXIT);
    }

    /// <summary>
    /// Same neighbour-cell lookup as the monster's, but crossing an edge also moves the camera,
    /// makes the new board active and stores its checkpoint.
    /// </summary>
    protected override void UpdateBoard()
    {
        base.UpdateBoard();

        int nextRoadX = road.GetX();
        int nextRoadY = road.GetY();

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

        if (isChangeBoard)
        {
            Board nextBoard = Stage.Instance.GetBoard(destBoardX, destBoardY);
            // The camera moves before SetBoard, while board still refers to the board being left.
            Stage.Instance.MoveCamera(board.transform, nextBoard.transform);
            destRoad = nextBoard.roads[testNextRoadX, testNextRoadY];

            SetBoard(nextBoard);
            SetRoad(destRoad);
            Stage.Instance.SetActiveBoard(nextBoard, true);

            // The checkpoint is clamped to columns 1 to 15 and rows 1 to 8. For example, entering
            // at column 0 stores 1, and entering at row 17 stores 8.
            nextBoard.checkPointX = Mathf.Max(Mathf.Min(15, (testNextRoadX)), 1);
            nextBoard.checkPointY = Mathf.Max(Mathf.Min(8, (testNextRoadY)), 1);
            nextBoard.checkPointDir = dir;
            nextBoard.checkPointUp = up;
        }
    }

    /// <summary>
    /// The clone is a sibling under the same parent, placed at the parent's origin, and its
    /// AfterImage reads this player's texture.
    /// </summary>
    void CreatePlayerClone()
    {
        GameObject go = (GameObject)Resources.Load("Prefabs/PlayerClone");
        clone = GameObject.Instantiate(go) as GameObject;
        clone.transform.parent = transform.parent;
        clone.transform.localScale = Vector3.one;
        clone.transform.localPosition = Vector3.zero;
        clone.transform.localRotation = Quaternion.identity;

        AfterImage afterImage = clone.GetComponent<AfterImage>();
        afterImage.actorTex = this.gameObject.GetComponentInChildren<UITexture>();
    }

    void OnDestroy()
    {
        if (clone != null)
        {
            Destroy(clone);
        }
    }

    /// <summary>
    /// On the board's exit cell, an up link that differs from the exit's exitUp calls Stage.Input.
    /// </summary>
    void CheckExit()
    {
        if (board.exitInfo != null)
        {
            Exit exit = board.exitInfo;
            Road exitRoad = board.exitRoad;

            if (exitRoad.x == x && exitRoad.y == y)
            {
                if (exit.exitUp != up)
                {
                    Stage.Instance.Input();
                    return;
                }
            }
        }
    }

    public override bool UpdateTransform(float f)
    {
        bool result = base.UpdateTransform(f);

        Road overRoad = board.GetOverRoad(x, y);

        if (overRoad != null)
        {
            if (overRoad.name.Contains("exit") || overRoad.name.Contains("warp"))
            {
                // tempF rises from 0 to 1 while going into a warp or exit, and runs from 1 back to
                // 0 while coming out.
                float tempF = warpOut ? 1f - f : f;

                //처음(타원 위에 존재) ~ 끝(타원 아래 존재)
                float start = 0.2f;
                // warpF is 2.5(1 - tempF) - 0.2, clamped. The fill stays full until tempF is 0.52,
                // then shrinks and reaches 0 at tempF 0.92.
                float warpF = (1f - tempF) * 2.5f - start;

                UITexture tex = gameObject.GetComponentInChildren<UITexture>();
                tex.type = UIBasicSprite.Type.Filled;
                tex.fillDirection = UIBasicSprite.FillDirection.Horizontal;
                tex.invert = warpOut;
                tex.fillAmount = Mathf.Clamp01(warpF);

                if (shieldObject != null)
                {
                    //처음(타원 위에 존재) ~ 중간(발이 타원 아래 존재)
                    warpF = (1f - tempF) * 0.68965f + 0.35f;
                    // The shield uses 0.68965(1 - tempF) + 0.35, so its fill is full until tempF
                    // is about 0.06 and only drops to 0.35 at tempF 1; it never disappears.
                    tex = shieldObject.GetComponentInChildren<UITexture>();
                    tex.type = UIBasicSprite.Type.Filled;
                    tex.fillDirection = UIBasicSprite.FillDirection.Horizontal;
                    tex.invert = warpOut;
                    tex.fillAmount = Mathf.Clamp01(warpF);
                }

                isWarping = true;
            }
            else
            {
                isWarping = false;

                warpIn = false;
                warpOut = false;
            }
        }
        else
        {
            isWarping = false;

            warpIn = false;
            warpOut = false;
        }

        //warp out 하던 중 warp road에서 다른 방향으로 넘어가면 off
        if (f > 0.5f && overRoad != null && overRoad.name.Contains("warp"))
        {
            Warp warp = overRoad.GetComponent<Warp>();

            if (warp != null)
            {
                // Falls only past the middle of the cell (f above 0.5), and only when both up and
                // heading differ from the warp's.
                if (isWarping && (warp.up != this.up && warp.dir != this.GetDir()))
                {
                    SetState(ActorState.FALLING);

                    UITexture tex = gameObject.GetComponentInChildren<UITexture>();
                    tex.fillAmount = 1f;

                    if (shieldObject != null)
                    {
                        shieldObject.GetComponentInChildren<UITexture>().fillAmount = 1f;
                    }

                    ISingleton<SoundManager>.Instance.PlaySound("falling");
                }
            }
        }

        return result;
    }

    /// <summary>
    /// FALLING enables the spin and moves the player to layer 5; JUMP starts the child Jump
    /// component.
    /// </summary>
    public override void SetState(ActorState _s)
    {
        base.SetState(_s);

        if (_s == ActorState.FALLING)
        {
            rotationPlayer.enabled = true;
            SetPlayerLayer(5);
        }
        else if (_s == ActorState.JUMP)
        {
            Jump jump = GetComponentInChildren<Jump>();

            jump.EnableJump(true, this);
        }
    }

    /// <summary>
    /// Places the player on the warp's child road using the warp's dir and up. Four straight and
    /// four diagonal dir/up pairs have their up swapped to the opposite side and the actor
    /// inverted. It then sets warpOut, puts the player at the start of the cell and resets
    /// currTime.
    /// </summary>
    public void Warp(Warp w)
    {
        //warp에 들어올 때는 dir과 up을 그대로 사용
        Road.LinkType tempDir = w.dir;
        Road.LinkType tempUp = w.up;

        bool inverse = false;

        // Example: dir LEFT with up TOP becomes up BOTTOM, followed by SetInverse(true).
        if (tempDir == Road.LinkType.LEFT && tempUp == Road.LinkType.TOP)
        {
            tempUp = Road.LinkType.BOTTOM;
            inverse = true;
        }
        else if (tempDir == Road.LinkType.RIGHT && tempUp == Road.LinkType.BOTTOM)
        {
            tempUp = Road.LinkType.TOP;
            inverse = true;
        }
        else if (tempDir == Road.LinkType.TOP && tempUp == Road.LinkType.RIGHT)
        {
            tempUp = Road.LinkType.LEFT;
            inverse = true;
        }
        else if (tempDir == Road.LinkType.BOTTOM && tempUp == Road.LinkType.LEFT)
        {
            tempUp = Road.LinkType.RIGHT;
            inverse = true;
        }
        else if (tempDir == Road.LinkType.LEFTTOP && tempUp == Road.LinkType.RIGHTTOP)
        {
            tempUp = Road.LinkType.LEFTBOTTOM;
            inverse = true;
        }
        else if (tempDir == Road.LinkType.RIGHTBOTTOM && tempUp == Road.LinkType.LEFTBOTTOM)
        {
            tempUp = Road.LinkType.RIGHTTOP;
            inverse = true;
        }
        else if (tempDir == Road.LinkType.LEFTBOTTOM && tempUp == Road.LinkType.LEFTTOP)
        {
            tempUp = Road.LinkType.RIGHTBOTTOM;
            inverse = true;
        }
        else if (tempDir == Road.LinkType.RIGHTTOP && tempUp == Road.LinkType.RIGHTBOTTOM)
        {
            tempUp = Road.LinkType.LEFTTOP;
            inverse = true;
        }

        SetDir(tempDir);
        SetUp(tempUp);
        SetRoad(w.childRoad);
        // Clears any flip held in the scale before positioning.
        transform.localScale = Vector3.one;

        if (inverse)
        {
            SetInverse(true);
        }

        warpOut = true;
        UpdateTransform(0f);

        currTime = 0f;
    }
}
