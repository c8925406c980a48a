/*
 * Moves a rectangle of board tiles, with the coins, traps, decorations, corner shadows, panels and
 * monsters on them, between a start and an end offset. Init collects those transforms and computes
 * the travel time. The lift then rests until SetActor boards a player, which advances the state so
 * that Update lerps the lift along. On arrival, SetNextState moves to a stop state and hands the
 * transforms back to the board. UpdateBlockPos and SetActor shift the board's road grid to match
 * the side the lift is on, and Reset undoes all of it.
 */
using UnityEngine;
using System.Collections.Generic;

public class Lift : MonoBehaviour {
    public Board board;

    /// <summary>
    /// States advance in declaration order and wrap through MAXSTATE: STARTSTOP, MOVETOEND,
    /// ENDSTOP, MOVETOSTART, then back to STARTSTOP.
    /// </summary>
    public enum LiftState {
        STARTSTOP = 0,
        MOVETOEND,
        ENDSTOP,
        MOVETOSTART,

        MAXSTATE,
    }

    public int x;
    public int y;

    LiftState state;

    public float waitTime = 1.0f;
    float currTime;
    public int liftIinfoIndex;

    Vector3 startPos;
    Vector3 endPos;
    float maxTime;

    /// <summary>
    /// Every transform riding the lift; lstChildOldPos holds their Init-time local positions,
    /// paired by index for Reset.
    /// </summary>
    List<Transform> lstChild = new List<Transform>();

    Actor actor;

    public enum LiftActorState {
        NONE = 0,
        ENTER,
        MOVE,
        LEAVE,

        MAXSTATE,
    }

    List<Vector3> lstChildOldPos = new List<Vector3>();
    List<Monster> lstMonster = new List<Monster>();

    /// <summary>
    /// True while the board's road grid holds this lift's tiles at the shifted end cells; Reset
    /// uses it to shift them back.
    /// </summary>
    bool blockIsEndPos;

    public void SetState(LiftState s) {
        state = s;
    }

    public void Init() {
        actor = null;
        state = LiftState.STARTSTOP;
        currTime = 0;
        Board.LiftInfo inf = board.liftInfo[this.liftIinfoIndex];
        int diff = Mathf.Abs(inf.moveX);
        // Travel time scales with the longer axis: moveX 3, moveY -1 and speed 2 give diff 3 and
        // maxTime 1.5.
        diff = Mathf.Max(Mathf.Abs(inf.moveY), diff);

        maxTime = (1.0f/inf.speed) * diff;

        // start pos
        startPos = new Vector3(0, 0, 0);

        // Grid y is negated to get local y, so with roadSize 100, moveX 3 and moveY -1 the end
        // offset is (300, 100, 0).
        endPos = new Vector3(inf.moveX*board.roadSize, -inf.moveY*board.roadSize, 0.0f);

        for (int y = inf.y; y < inf.y+inf.height; ++y) {
            for (int x = inf.x; x < inf.x+inf.width; ++x) {
                Road r = board.GetRoad(x, y);
                if (null != r) {
                    lstChild.Add(r.transform);
                }

                Road overRoad = board.GetOverRoad(x, y);
                if (null != overRoad) {
                    lstChild.Add(overRoad.transform);
                }
                Coin[] coin = board.GetCoin(x, y);
                if (null != coin) {
                	foreach (Coin newCoin in coin) {
                		lstChild.Add(newCoin.transform);
                	}
                }

                Trap[] trap = board.GetTrap(x, y);
                if (null != trap) {
                	foreach (Trap newTrap in trap) {
                		lstChild.Add(newTrap.transform);
                	}
                }
                Decoration[] deco = board.GetDeco(x, y);
                if (null != deco) {
                	foreach (Decoration newDeco in deco) {
                		lstChild.Add(newDeco.transform);
                	}
                }
                CornerShadow[] crnshdw = board.GetCornerShadow(x, y);
                if (null != crnshdw) {
                	foreach (CornerShadow newcrnshdw in crnshdw) {
                		lstChild.Add(newcrnshdw.transform);
                	}
                }

                Panel[] panel = board.GetPanel(x, y);
                if (null != panel) {
                	foreach (Panel newPanel in panel) {
                		lstChild.Add(newPanel.transform);
                	}
                }
            }
        }

        // Monsters registered earlier through InitMonster are parented to the lift so they travel
        // with it.
        for (int i = 0; i < lstMonster.Count; ++i) {
            lstMonster[i].transform.parent = transform;
        }

        for (int i = 0; i < lstChild.Count; ++i) {
            if (null != lstChild[i]) {
                // Records each child's starting local position so Reset can put it back.
                lstChildOldPos.Add(lstChild[i].transform.localPosition);
            }
        }
    }
    // Update is called once per frame
    void Update() {
        // The lift moves only while the stage is in PLAY. The stop states do nothing here, so a
        // resting lift waits for SetActor to advance it.
        if (Stage.State.PLAY == Stage.Instance.GetState()) {
            switch (state) {
            case LiftState.STARTSTOP:
                break;
            case LiftState.MOVETOEND:
                transform.localPosition = Moving(startPos, endPos, TimeManager.Instance.deltaTime);
                break;
            case LiftState.ENDSTOP:
                break;
            case LiftState.MOVETOSTART:
                transform.localPosition = Moving(endPos, startPos, TimeManager.Instance.deltaTime);
                break;
            }
        }
    }
    Vector3 Moving(Vector3 from, Vector3 to, float deltaTime) {

        // With maxTime 1.5, currTime 1.4 and deltaTime 0.2, currTime becomes 1.6. The ratio is
        // then clamped to 1, the lift snaps to the target and the state advances.
        currTime += deltaTime;

        float ratio = 0.0f;

        if (currTime > maxTime) {
            ratio = 1.0f;
            currTime = 0.0f;
            SetNextState();

        }
        else {
            // Before arrival the ratio is currTime / maxTime; for example, 0.75 / 1.5 = 0.5 is the
            // midpoint.
            ratio = currTime / maxTime;
        }
        return Vector3.Lerp(from, to, ratio);
    }

    void SetNextState() {
        // The cast and modulo wrap MOVETOSTART (3) back to STARTSTOP (0), because MAXSTATE is 4.
        state = (LiftState)(((int)state+1) % (int)LiftState.MAXSTATE);
        if (state == LiftState.MOVETOSTART) {
            // On entering MOVETOSTART, monster coordinates are synced from their roads and the
            // monsters are reparented to the lift before the board recomputes roads.
            for (int i = 0; i < lstMonster.Count; ++i) {
                lstMonster[i].SetX(lstMonster[i].GetRoadX());
                lstMonster[i].SetY(lstMonster[i].GetRoadY());
                lstMonster[i].transform.parent = transform;
            }

            board.UpdateRoad();
        }

        // Moving states parent every tile to the lift so it follows the lift's transform; stop
        // states return the tiles to the board.
        if (state == LiftState.MOVETOSTART || state == LiftState.MOVETOEND) {
            BindTransforms();
        }
        else {
            ReleaseTransforms();
        }

        currTime = 0.0f;
    }

    void BindTransforms() {
        for (int i = 0; i < lstChild.Count; ++i) {
            if (null != lstChild[i]) {
                lstChild[i].parent = transform;
            }
        }
    }

    void ReleaseTransforms() {
        for (int i = 0; i < lstChild.Count; ++i) {
            if (null != lstChild[i]) {
                lstChild[i].parent = board.transform;
            }
        }
    }

    /// <summary>
    /// Reports whether (x, y) is the boarding cell for the current stop. It is false while the lift
    /// is occupied or moving; otherwise it matches the end cell at ENDSTOP and the start cell at
    /// STARTSTOP.
    /// </summary>
    public bool IsIn(int x, int y) {
        if (null != actor) {
            return false;
        }
        if (state == LiftState.MOVETOEND || state == LiftState.MOVETOSTART) {
            return false;
        }
        Board.LiftInfo inf = board.liftInfo[this.liftIinfoIndex];

        if (state == LiftState.ENDSTOP) {
            if (inf.endX == x && inf.endY == y) {
                return true;
            }
        }
        else if (state == LiftState.STARTSTOP){
            if (inf.startX == x && inf.startY == y) {
                return true;
            }
        }
        return false;
    }

    public bool Test(int x, int y) {
        // With a rider every cell passes. The start or end cell passes only while the lift rests
        // there, and any other cell passes.
        if (null != actor) {
            return true;
        }

        Board.LiftInfo inf = board.liftInfo[this.liftIinfoIndex];

        if (inf.endX == x && inf.endY == y) {
            return state == LiftState.ENDSTOP;
        }
        else if (inf.startX == x && inf.startY == y) {
            return state == LiftState.STARTSTOP;
        }

        return true;
    }

    public void SetActor(Actor _actor) {
        // Only objects tagged "Player" can board; any other actor is ignored and no state changes.
        if (_actor.tag != "Player") {
            return;
        }
        actor = _actor;
        actor.SetLift(this);

        Board.LiftInfo inf = board.liftInfo[this.liftIinfoIndex];

        int dx = 0;
        int dy = 0;

        //각 타일의 이동 반영
        if (state == LiftState.ENDSTOP) {
            // Boarding at the end first moves the board's road entries from the shifted cells back
            // to their original cells, undoing UpdateBlockPos before the trip to the start.
            dx = inf.moveX;
            dy = inf.moveY;

            for (int y = inf.y; y < inf.y+inf.height; ++y) {
                for (int x = inf.x; x < inf.x+inf.width; ++x) {
                    board.ChangeRoadPos(x+dx, y+dy, x, y);
                }
            }
            blockIsEndPos = false;
        }
        else if (state == LiftState.STARTSTOP) {
        }

        for (int i = 0; i < lstChild.Count; ++i) {
            if (null != lstChild[i]) {
                Block block = lstChild[i].GetComponent<Block>();
                // Each child transform is expected to carry a Block component; each one is marked
                // as inside the lift.
                block.SetLiftIn(true);
            }
        }

        // Parenting the player to the lift and then advancing the state starts the trip: STARTSTOP
        // becomes MOVETOEND, and ENDSTOP becomes MOVETOSTART.
        actor.transform.parent = transform;
        SetNextState();
    }

    public void ReleaseActor() {
        // Only a Player rider is released: the blocks are unmarked, the actor returns under the
        // board, and both the actor's lift link and this lift's actor field are cleared.
        if (null != actor && "Player" == actor.tag) {
            for (int i = 0; i < lstChild.Count; ++i) {
                if (null != lstChild[i]) {
                    Block block = lstChild[i].GetComponent<Block>();
                    block.SetLiftIn(false);
                }
            }

            actor.transform.parent = board.transform;
            actor.SetLift(null);
            actor = null;
        }
    }

    public Actor GetActor() {
        return this.actor;
    }

    public Road GetNextLink() {
        if (null == GetActor()) {
            return null;
        }

        Board.LiftInfo inf = board.liftInfo[this.liftIinfoIndex];

        // At the end stop the next link is looked up from the end cell, and at the start stop from
        // the actor's own road cell; while moving there is none.
        if (state == LiftState.ENDSTOP) {
            return board.GetNextLink(inf.endX, inf.endY, GetActor());
        }
        else if (state == LiftState.STARTSTOP) {
            return board.GetNextLink(GetActor().GetRoadX(), GetActor().GetRoadY(), GetActor());
        }
        return null;
    }

    public void UpdateBlockPos() {
        Board.LiftInfo inf = board.liftInfo[this.liftIinfoIndex];

        int dx = 0;
        int dy = 0;
        //각 타일의 이동 반영
        if (state == LiftState.ENDSTOP) {
            // This is the inverse of the shift in SetActor: at ENDSTOP, road entries move from
            // their original cells to cells offset by (moveX, moveY).
            dx = inf.moveX;
            dy = inf.moveY;

            for (int y = inf.y; y < inf.y+inf.height; ++y) {
                for (int x = inf.x; x < inf.x+inf.width; ++x) {
                    board.ChangeRoadPos(x, y, x+dx, y+dy);
                }
            }
            blockIsEndPos = true;
            for (int i = 0; i < lstMonster.Count; ++i) {
                lstMonster[i].SetX(lstMonster[i].GetRoadX());
                lstMonster[i].SetY(lstMonster[i].GetRoadY());
                // Monsters take their coordinates from their roads and are moved from the lift to
                // the lift's parent.
                lstMonster[i].transform.parent = transform.parent;
            }

            board.UpdateRoad();
        }
    }

    public void Reset() {
        // If the road grid is still shifted, it is shifted back before the visuals are restored.
        if (blockIsEndPos) {
            Board.LiftInfo inf = board.liftInfo[this.liftIinfoIndex];

            int dx = inf.moveX;
            int dy = inf.moveY;

            for (int y = inf.y; y < inf.y+inf.height; ++y) {
                for (int x = inf.x; x < inf.x+inf.width; ++x) {
                    board.ChangeRoadPos(x+dx, y+dy, x, y);
                }
            }
            blockIsEndPos = false;
        }

        //각 타일의 위치를 복구해야 한다.
        transform.localPosition = Vector3.zero;
        // The lift returns to its origin, and the tiles go back under the board before each gets
        // its Init-time local position.
        ReleaseTransforms();
        for (int i = 0; i < lstChild.Count; ++i) {
            if (null != lstChild[i]) {
                Block block = lstChild[i].GetComponent<Block>();
                block.transform.localPosition = lstChildOldPos[i];
            }
        }
        // Monsters are forgotten here and must be registered again through InitMonster.
        lstMonster.Clear();
    }

    public void InitMonster(Monster m) {
        // Registers the monster only if its road is one of the roads in the lift's rectangle, and
        // parents it to the lift.
        Board.LiftInfo inf = board.liftInfo[this.liftIinfoIndex];

        for (int y = inf.y; y < inf.y+inf.height; ++y) {
            for (int x = inf.x; x < inf.x+inf.width; ++x) {
                Road r = board.GetRoad(x, y);
                if (m.GetRoad() == r) {
                    lstMonster.Add(m);
                    m.transform.parent = transform;
                    // This break leaves only the inner x loop; the outer y loop keeps scanning.
                    break;
                }
            }
        }
    }
}
