/*
 * Places an actor on one road tile of a board: given the side it enters, the side it leaves and
 * its up side, GetInterpolatedTransform turns a progress value f into a position and a rotation
 * about the z axis. It looks up the LinkInfo record for those sides and stops the actor at walls.
 * It then takes one of three paths: a three-phase run on inverse tiles, a straight lerp between
 * opposite sides, or a turn drawn as an arc by GetInterpolatedTransformCurve, with straight pieces
 * added at the start or end where a diagonal side is involved. The inverse phases store tempAngle
 * and invCheck on the Actor, so the last phase depends on frames having passed through the middle
 * phase first. GetCounterLinkUp carries the up side across a turn and gives the arc its exit
 * offset.
 */
using UnityEngine;

public class RoadImpl : Road {
    public RoadImpl() {

    }
    /// <summary>
    /// Uses the same three-key lookup as GetInterpolatedTransform, in the order up, in, out. A true
    /// result here is the case in which that method stops the actor once f passes 0.3.
    /// </summary>
    public override bool CheckWall(LinkType linkIn, LinkType linkOut, LinkType linkUp) {
        LinkInfo info = FindLinkInfo(linkUp, linkIn, linkOut);
        return info.wall;
    }

    /// <summary>
    /// f is the progress across the tile, from 0 at the entry side to 1 at the exit side. linkUp
    /// places the actor near the entry and up places it near the exit. The tile-local result is
    /// shifted by the board position at the end. A false return means a wall blocked the move and
    /// pos and rot carry no position.
    /// </summary>
    public override bool GetInterpolatedTransform(Actor actor, LinkType linkIn, LinkType linkOut, LinkType linkUp, float f, LinkType up, out Vector3 pos, out Quaternion rot) {
        LinkInfo info = FindLinkInfo(linkUp, linkIn, linkOut);

        Vector3 v = Vector3.one;    //최종 결과 벡터
        Quaternion q = Quaternion.identity; //최종 결과 회전벡터


        // The actor may cover the first 30% of the tile before the wall check applies, so it walks
        // in a little and then stops. The returned Vector3.one is only a fill value, so callers
        // must check the result.
        if(info.wall && f > 0.3f) {
            //벽이 있으면 못가도록 방지
            pos = v;
            rot = q;
            return false;
        }


        // inverse comes from the Road base class and selects the three-phase motion. In that
        // motion the actor runs in, turns about the tile centre and runs out, and the turn may
        // flip the sprite.
        if(inverse) {
            // A pre-turn tile splits f at 0.3 and 0.5. The normal inverse tile below splits it at
            // 0.5 and 0.7. So the pre-turn board starts its turn earlier and leaves half the
            // progress for the run out.
            if(info.invPreTurn) {
                //반전센서 내부에서 미리 회전하는 보드
                if(f < 0.3f) {
                    // Only the four sides are mapped: LEFT faces 0, RIGHT 180, TOP -90 and BOTTOM
                    // 90 degrees. A diagonal entry leaves q at identity.
                    switch(info.linkIn) {
                        case LinkType.LEFT:
                            q = Quaternion.identity;
                            break;
                        case LinkType.RIGHT:
                            q = Quaternion.Euler(0, 0, 180);
                            break;
                        case LinkType.TOP:
                            q = Quaternion.Euler(0, 0, -90);
                            break;
                        case LinkType.BOTTOM:
                            q = Quaternion.Euler(0, 0, 90);
                            break;
                    }

                    // The end point lies on the line from the entry point toward the tile centre.
                    // It stops short of the centre by two PLAYER_OFFSETs. For example, a roadSize
                    // of 100 and a PLAYER_OFFSET of 5 give a run of 50 - 10 = 40 units.
                    Vector3 dOff = GetOffset(linkUp);
                    Vector3 st = linkPos[(int)info.linkIn];
                    Vector3 et = linkPos[(int)info.linkIn] - board.GetCenterPos(GetX(), GetY());
                    et.Normalize();
                    et *= -1;
                    et *= ((board.roadSize * 0.5f) - Stage.PLAYER_OFFSET * 2);
                    et = st + et;
                    // Rescales the first 30% of f to the range 0..1, so f = 0.15 puts the actor
                    // halfway along the run in.
                    float f2 = f / 0.3f;

                    v = Vector3.Lerp(st, et, f2);
                    v += dOff;
                }
                else if(f < 0.5f) {
                    Vector3 vOffset;
                    float bSt;
                    float bEt;
                    // Only the start and end angles are used in this phase, and vOffset is
                    // ignored.
                    GetCurveInterpolateInfo(linkIn, linkOut, out bSt, out bEt, out vOffset);
                    // The turn sweeps from the up-side offset to the offset that points away from
                    // the entry. It sweeps around a point two entry offsets away from the tile
                    // centre.
                    Vector3 st = GetOffset(info.linkUp);
                    Vector3 et = GetOffset(Actor.GetInverseDir(info.linkIn));
                    // Maps the 0.3..0.5 range to 0..1. For example, f = 0.4 gives f2 = 0.5, so the
                    // angle is midway between bSt and bEt.
                    float f2 = (f - 0.3f) / 0.2f;
                    float bz = Mathf.Lerp(bSt, bEt, f2);
                    v = Vector3.Slerp(st, et, f2);
                    Vector3 gOff = GetOffset(info.linkIn) * 2;
                    v += board.GetCenterPos(GetX(), GetY()) + gOff;
                    q = Quaternion.Euler(0, 0, bz);

                    // The end angle is saved on the actor because the final phase reads it back as
                    // the rotation.
                    actor.tempAngle = bEt;
                    // Once the turn passes info.turnAngle, the sprite is mirrored vertically by
                    // negating its y scale. invCheck keeps this to a single flip, since this
                    // method only ever sets it to true.
                    if(f2 > info.turnAngle && !actor.invCheck) {
                        Vector3 scale = actor.transform.localScale;
                        scale.y *= -1;
                        actor.transform.localScale = scale;
                        actor.invCheck = true;
                    }
                }
                else {
                    switch(info.linkIn) {
                        case LinkType.LEFT:
                            q = Quaternion.identity;
                            break;
                        case LinkType.RIGHT:
                            q = Quaternion.Euler(0, 0, 180);
                            break;
                        case LinkType.TOP:
                            q = Quaternion.Euler(0, 0, -90);
                            break;
                        case LinkType.BOTTOM:
                            q = Quaternion.Euler(0, 0, 90);
                            break;
                    }

                    // The exit phase offsets by up, the up side after the turn, not by the linkUp
                    // used on entry.
                    Vector3 dOff = GetOffset(up);
                    LinkType oppositeDir = Actor.GetInverseDir(info.linkOut); //출력방향을 반대로 돌림

                    // This lerp spans the whole tile and uses the raw f, not a rescaled value. At
                    // f = 0.5 the actor is midway between the side opposite the exit and the exit.
                    // At f = 1 it reaches the exit point.
                    v = Vector3.Lerp(linkPos[(int)oppositeDir], linkPos[(int)info.linkOut], f);
                    v += dOff;
                    // Whatever the switch above chose, the rotation is replaced by the angle
                    // stored in the middle phase, so the actor keeps facing the way the turn left
                    // it.
                    q = Quaternion.Euler(0, 0, actor.tempAngle);
                }
            }
            else {
                //일반적인 보드
                if(f < 0.5f) {
                    switch(info.linkIn) {
                        case LinkType.LEFT:
                            q = Quaternion.identity;
                            break;
                        case LinkType.RIGHT:
                            q = Quaternion.Euler(0, 0, 180);
                            break;
                        case LinkType.TOP:
                            q = Quaternion.Euler(0, 0, -90);
                            break;
                        case LinkType.BOTTOM:
                            q = Quaternion.Euler(0, 0, 90);
                            break;
                    }

                    // Unlike the pre-turn run, this run covers the full half roadSize, so the
                    // actor reaches the tile centre when f = 0.5.
                    Vector3 dOff = GetOffset(linkUp);
                    Vector3 st = linkPos[(int)info.linkIn];
                    Vector3 et = linkPos[(int)info.linkIn] - board.GetCenterPos(GetX(), GetY());
                    et.Normalize();
                    et *= -1;
                    et *= (board.roadSize * 0.5f);
                    et = st + et;
                    float f2 = f / 0.5f;

                    v = Vector3.Lerp(st, et, f2);
                    v += dOff;
                }
                else if(f < 0.7f) {
                    Vector3 vOffset;
                    float bSt;
                    float bEt;
                    GetCurveInterpolateInfo(linkIn, linkOut, out bSt, out bEt, out vOffset);
                    // The sweep starts from the offset opposite the up side. It turns around a
                    // point two exit offsets from the centre, where the pre-turn case uses the
                    // entry offset.
                    Vector3 st = GetOffset(Actor.GetInverseDir(info.linkUp));
                    Vector3 et = GetOffset(Actor.GetInverseDir(info.linkIn));
                    // Maps 0.5..0.7 to 0..1. For example, f = 0.6 gives f2 = 0.5.
                    float f2 = (f - 0.5f) / 0.2f;
                    float bz = Mathf.Lerp(bSt, bEt, f2);
                    v = Vector3.Slerp(st, et, f2);
                    Vector3 gOff = GetOffset(info.linkOut) * 2;
                    v += board.GetCenterPos(GetX(), GetY()) + gOff;
                    q = Quaternion.Euler(0, 0, bz);

                    actor.tempAngle = bEt;
                    if(f2 > info.turnAngle && !actor.invCheck) {
                        Vector3 scale = actor.transform.localScale;
                        scale.y *= -1;
                        actor.transform.localScale = scale;
                        actor.invCheck = true;
                    }
                }
                else {
                    switch(info.linkIn) {
                        case LinkType.LEFT:
                            q = Quaternion.identity;
                            break;
                        case LinkType.RIGHT:
                            q = Quaternion.Euler(0, 0, 180);
                            break;
                        case LinkType.TOP:
                            q = Quaternion.Euler(0, 0, -90);
                            break;
                        case LinkType.BOTTOM:
                            q = Quaternion.Euler(0, 0, 90);
                            break;
                    }

                    Vector3 dOff = GetOffset(up);
                    // This mirrors the first phase. The start point sits roadSize/2 minus two
                    // PLAYER_OFFSETs back from the exit toward the centre, and the actor moves out
                    // to the exit point.
                    Vector3 st = linkPos[(int)info.linkOut] - board.GetCenterPos(GetX(), GetY());
                    Vector3 et = linkPos[(int)info.linkOut];
                    st.Normalize();
                    st *= -1;
                    st *= ((board.roadSize * 0.5f) - Stage.PLAYER_OFFSET * 2);
                    st = et + st;
                    // Maps 0.7..1 to 0..1. For example, f = 0.85 gives f2 = 0.5, which is halfway
                    // along the run out.
                    float f2 = (f - 0.7f) / 0.3f;

                    v = Vector3.Lerp(st, et, f2);
                    v += dOff;
                    q = Quaternion.Euler(0, 0, actor.tempAngle);
                }
            }
        }
        else {

            //기본 로드 보간
            //직선로드
            if(info.linkOut == Actor.GetInverseDir(info.linkIn)) {
                //360도 인접한 길

                switch(info.linkIn) {
                    // A straight pass faces the direction given by the entry side. The diagonals
                    // sit between the four sides, so LEFTTOP faces -45 and RIGHTBOTTOM faces 135
                    // degrees.
                    case LinkType.LEFT:
                        q = Quaternion.identity;
                        break;
                    case LinkType.RIGHT:
                        q = Quaternion.Euler(0, 0, 180);
                        break;
                    case LinkType.TOP:
                        q = Quaternion.Euler(0, 0, -90);
                        break;
                    case LinkType.BOTTOM:
                        q = Quaternion.Euler(0, 0, 90);
                        break;
                    case LinkType.LEFTTOP:
                        q = Quaternion.Euler(0, 0, -45);
                        break;
                    case LinkType.RIGHTTOP:
                        q = Quaternion.Euler(0, 0, -135);
                        break;
                    case LinkType.LEFTBOTTOM:
                        q = Quaternion.Euler(0, 0, 45);
                        break;
                    case LinkType.RIGHTBOTTOM:
                        q = Quaternion.Euler(0, 0, 135);
                        break;
                }

                Vector3 dOff = GetOffset(up);
                // A straight pass is a plain lerp from entry point to exit point over the whole f.
                // It is offset by the exit-side up.
                v = Vector3.Lerp(linkPos[(int)info.linkIn], linkPos[(int)info.linkOut], f);
                v += dOff;
            }
            else {
                //꺾인 길
                float f2;
                float timeRatio = f;  //시간 비율
                // The share of the remapped time that is spent on a straight piece along a
                // diagonal. In the diagonal-to-diagonal case this share is used at both ends, so
                // the arc gets 68% of the time.
                float fSD = 0.16f;    //쉬프트 방향비율

                // Each of the helper's three curves remaps the raw progress before the split. The
                // choice of curve depends on which ends are diagonal.
                RoadHelper helper = Stage.Instance.roadHelper;

                // This relies on the four sides, up to BOTTOM, coming before the diagonals in
                // LinkType; reordering LinkType breaks this test and the linkPos indexing.
                if(info.linkIn > LinkType.BOTTOM && info.linkOut <= LinkType.BOTTOM) {
                    //곡선 -> 직선 계산

                    timeRatio = helper.roadStraightCurve.Evaluate(timeRatio);

                    // Diagonal entry, side exit: while the remapped time is below 0.16, the actor
                    // runs straight in along the entry diagonal toward the opposite diagonal.
                    if(timeRatio < fSD) {
                        LinkType straightIn = info.linkIn;
                        LinkType straightOut = Actor.GetInverseDir(info.linkIn);

                        switch(straightIn) {
                            case LinkType.LEFT:
                                q = Quaternion.identity;
                                break;
                            case LinkType.RIGHT:
                                q = Quaternion.Euler(0, 0, 180);
                                break;
                            case LinkType.TOP:
                                q = Quaternion.Euler(0, 0, -90);
                                break;
                            case LinkType.BOTTOM:
                                q = Quaternion.Euler(0, 0, 90);
                                break;
                            case LinkType.LEFTTOP:
                                q = Quaternion.Euler(0, 0, -45);
                                break;
                            case LinkType.RIGHTTOP:
                                q = Quaternion.Euler(0, 0, -135);
                                break;
                            case LinkType.LEFTBOTTOM:
                                q = Quaternion.Euler(0, 0, 45);
                                break;
                            case LinkType.RIGHTBOTTOM:
                                q = Quaternion.Euler(0, 0, 135);
                                break;
                        }

                        // The straight lead-in uses info.linkUp for its offset, matching the up
                        // side the actor had on entry.
                        Vector3 dOff = GetOffset(info.linkUp);
                        f2 = timeRatio;

                        Vector3 st = linkPos[(int)straightIn];
                        Vector3 et = linkPos[(int)straightOut];

                        Vector3 v2 = st - et;
                        float m = v2.magnitude;
                        v2.Normalize();
                        m = m * 1f;

                        st = et + (v2 * m);

                        // The lerp uses the remapped time directly. At timeRatio = 0.16 the actor
                        // is therefore 16% of the way along the line across the tile.
                        v = Vector3.Lerp(st, et, f2);
                        v += dOff;
                    }
                    else {
                        // Maps 0.16..1 to 0..1 for the arc. For example, timeRatio = 0.58 gives
                        // (0.58 - 0.16) / 0.84 = 0.5.
                        f2 = timeRatio - fSD;
                        f2 = f2 / (1f - fSD);

                        GetInterpolatedTransformCurve(actor, info, linkIn, linkOut, linkUp, f2, up, out v, out q);
                    }
                }
                else if(info.linkOut > LinkType.BOTTOM && info.linkIn <= LinkType.BOTTOM) {
                    //직선 -> 곡선 계산
                    timeRatio = helper.roadCurveStraight.Evaluate(timeRatio);

                    // Side entry, diagonal exit: the arc comes first. Above 0.84, the actor runs
                    // straight out along the line from the side opposite the exit toward the exit.
                    if(timeRatio > 1 - fSD) {
                        LinkType straightIn = Actor.GetInverseDir(info.linkOut);
                        LinkType straightOut = info.linkOut;

                        switch(straightIn) {
                            case LinkType.LEFT:
                                q = Quaternion.identity;
                                break;
                            case LinkType.RIGHT:
                                q = Quaternion.Euler(0, 0, 180);
                                break;
                            case LinkType.TOP:
                                q = Quaternion.Euler(0, 0, -90);
                                break;
                            case LinkType.BOTTOM:
                                q = Quaternion.Euler(0, 0, 90);
                                break;
                            case LinkType.LEFTTOP:
                                q = Quaternion.Euler(0, 0, -45);
                                break;
                            case LinkType.RIGHTTOP:
                                q = Quaternion.Euler(0, 0, -135);
                                break;
                            case LinkType.LEFTBOTTOM:
                                q = Quaternion.Euler(0, 0, 45);
                                break;
                            case LinkType.RIGHTBOTTOM:
                                q = Quaternion.Euler(0, 0, 135);
                                break;
                        }

                        // The lead-out is offset by up, the up side the actor has after the turn.
                        Vector3 dOff = GetOffset(up);
                        f2 = timeRatio;

                        Vector3 st = linkPos[(int)straightIn];
                        Vector3 et = linkPos[(int)straightOut];

                        Vector3 v2 = st - et;
                        float m = v2.magnitude;
                        v2.Normalize();
                        m = m * 1f;

                        st = et + (v2 * m);

                        // This lerps with the full timeRatio rather than the last-16% share, so
                        // the lead-out begins near the exit point.
                        v = Vector3.Lerp(st, et, timeRatio);
                        v += dOff;
                    }
                    else {
                        // The curve part spans [0, 0.84]; a timeRatio of 0.42 gives f2 = 0.5.
                        f2 = timeRatio / (1f - fSD);
                        GetInterpolatedTransformCurve(actor, info, linkIn, linkOut, linkUp, f2, up, out v, out q);
                    }
                }
                else if(info.linkIn > LinkType.BOTTOM && info.linkOut > LinkType.BOTTOM) {
                    //곡선 -> 곡선 계산
                    timeRatio = helper.roadStraightCurveStraight.Evaluate(timeRatio);

                    // Diagonal at both ends: a straight lead-in, an arc in the middle and a
                    // straight lead-out. The lead-in and lead-out each take the fSD share at their
                    // end.
                    if(timeRatio < fSD) {
                        LinkType straightIn = info.linkIn;
                        LinkType straightOut = Actor.GetInverseDir(info.linkIn);

                        switch(straightIn) {
                            case LinkType.LEFT:
                                q = Quaternion.identity;
                                break;
                            case LinkType.RIGHT:
                                q = Quaternion.Euler(0, 0, 180);
                                break;
                            case LinkType.TOP:
                                q = Quaternion.Euler(0, 0, -90);
                                break;
                            case LinkType.BOTTOM:
                                q = Quaternion.Euler(0, 0, 90);
                                break;
                            case LinkType.LEFTTOP:
                                q = Quaternion.Euler(0, 0, -45);
                                break;
                            case LinkType.RIGHTTOP:
                                q = Quaternion.Euler(0, 0, -135);
                                break;
                            case LinkType.LEFTBOTTOM:
                                q = Quaternion.Euler(0, 0, 45);
                                break;
                            case LinkType.RIGHTBOTTOM:
                                q = Quaternion.Euler(0, 0, 135);
                                break;
                        }

                        Vector3 dOff = GetOffset(info.linkUp);
                        f2 = timeRatio;
                        // The lead-in lerps across the whole tile span with the remapped time, so
                        // it stops 16% of the way from the entry.
                        v = Vector3.Lerp(linkPos[(int)straightIn], linkPos[(int)straightOut], f2);
                        v += dOff;
                    }
                    else if(timeRatio > fSD && timeRatio < 1 - fSD) {
                        f2 = timeRatio - fSD;
                        // With both straights, the curve spans [0.16, 0.84]; a timeRatio of 0.5
                        // gives f2 = 0.34 / 0.68 = 0.5.
                        f2 = f2 / (1f - (fSD * 2));

                        GetInterpolatedTransformCurve(actor, info, linkIn, linkOut, linkUp, f2, up, out v, out q);
                    }
                    else {
                        // The lead-out line runs from the side opposite the exit to the exit. At
                        // timeRatio 0.84 the actor is 84% of the way along it, and it reaches the
                        // exit at 1.
                        LinkType straightIn = Actor.GetInverseDir(info.linkOut);
                        LinkType straightOut = info.linkOut;

                        switch(straightIn) {
                            case LinkType.LEFT:
                                q = Quaternion.identity;
                                break;
                            case LinkType.RIGHT:
                                q = Quaternion.Euler(0, 0, 180);
                                break;
                            case LinkType.TOP:
                                q = Quaternion.Euler(0, 0, -90);
                                break;
                            case LinkType.BOTTOM:
                                q = Quaternion.Euler(0, 0, 90);
                                break;
                            case LinkType.LEFTTOP:
                                q = Quaternion.Euler(0, 0, -45);
                                break;
                            case LinkType.RIGHTTOP:
                                q = Quaternion.Euler(0, 0, -135);
                                break;
                            case LinkType.LEFTBOTTOM:
                                q = Quaternion.Euler(0, 0, 45);
                                break;
                            case LinkType.RIGHTBOTTOM:
                                q = Quaternion.Euler(0, 0, 135);
                                break;
                        }

                        Vector3 dOff = GetOffset(up);
                        f2 = timeRatio;
                        v = Vector3.Lerp(linkPos[(int)straightIn], linkPos[(int)straightOut], f2);
                        v += dOff;
                    }
                }
                else {
                    // A turn between two of the four sides has no straight pieces. The raw f
                    // drives the arc directly.
                    GetInterpolatedTransformCurve(actor, info, linkIn, linkOut, linkUp, f, up, out v, out q);
                }
            }
        }

        pos = v;    //위치 갱신
        rot = q;    //각도 갱신

        // Each board step shifts the tile by 1280 units in x and 720 in y. For example, board.x =
        // 2 adds 2560 to x.
        pos += new Vector3(board.x * 1280, board.y * 720, 0);
        return true;
    }

    /// <summary>
    /// Draws a turn as an arc around a pivot point at the tile centre minus vOffset. Both end
    /// points are first expressed relative to that pivot, so Slerp sweeps around it. The sweep also
    /// blends the two radii. The rotation blends linearly from the start angle to the end angle.
    /// The entry offset uses the actor's previous up side, and the exit offset uses that up side
    /// mapped across the turn by GetCounterLinkUp. The method always returns true.
    /// </summary>
    public bool GetInterpolatedTransformCurve(Actor actor, LinkInfo li, LinkType linkIn, LinkType linkOut, LinkType linkUp, float f, LinkType up, out Vector3 pos, out Quaternion rot) {
        Vector3 v = Vector3.one;    //최종 결과 벡터
        Quaternion q = Quaternion.identity; //최종 결과 회전벡터



        Vector3 vOffset;
        float startAngle;
        float endAngle;
        // The positions and angles come from the table entry li, while the up-side mapping below
        // uses the raw linkIn and linkOut arguments.
        GetCurveInterpolateInfo(li.linkIn, li.linkOut, out startAngle, out endAngle, out vOffset);

        // Each end point is taken relative to the tile centre and pushed by the per-side curve
        // offset. Then vOffset is added, which makes the pivot the origin for the Slerp.
        Vector3 st = linkPos[(int)li.linkIn] - board.GetCenterPos(GetX(), GetY()) + GetDCurveOffset(li.linkIn);
        Vector3 et = linkPos[(int)li.linkOut] - board.GetCenterPos(GetX(), GetY()) + GetDCurveOffset(li.linkOut);

        st += vOffset;
        et += vOffset;
        float bz = Mathf.Lerp(startAngle, endAngle, f);

        LinkType entryUp = actor.GetPrevUp();
        LinkType exitUp = GetCounterLinkUp(linkIn, linkOut, entryUp);

        Vector3 entryOffset = GetOffset(linkIn, entryUp);
        Vector3 exitOffset = GetOffset(linkOut, exitUp);
        v = Vector3.Slerp(st + entryOffset, et + exitOffset, f);
        // Adding the centre back and subtracting vOffset undoes the shift made on both end points,
        // which returns the arc to tile coordinates.
        v += board.GetCenterPos(GetX(), GetY()) - vOffset;
        q = Quaternion.Euler(0, 0, bz);

        pos = v;
        rot = q;
        return true;
    }

    /// <summary>
    /// Exit link for a given entry and up side, taken from the link table.
    /// </summary>
    public override LinkType GetCounterLink(LinkType linkType, LinkType linkUp) {
        // This uses the two-key lookup by up side and entry side, unlike the three-key lookup in
        // CheckWall.
        return FindLinkInfo(linkUp, linkType).linkOut;
    }

    /// <summary>
    /// Gives the up side the actor will have after crossing from linkIn to linkOut. The ternaries
    /// test one up value per entry group: TOP for LEFT and RIGHT, LEFT for TOP and BOTTOM, RIGHTTOP
    /// or LEFTTOP for the diagonals. Any other up value takes the second result. If linkIn matches
    /// none of the eight cases, the result stays LEFT.
    /// </summary>
    protected override LinkType GetCounterLinkUp(LinkType linkIn, LinkType linkOut, LinkType linkUp) {
        LinkType counterLinkUp = LinkType.LEFT;
        switch(linkIn) {
            case LinkType.LEFT:
                if(linkOut == LinkType.TOP) {
                    // For example, entering from LEFT and leaving through TOP with up TOP gives
                    // LEFT. With up BOTTOM, or any other value, it gives RIGHT.
                    counterLinkUp = (linkUp == LinkType.TOP) ? LinkType.LEFT : LinkType.RIGHT;
                }
                else if(linkOut == LinkType.RIGHTTOP) {
                    counterLinkUp = (linkUp == LinkType.TOP) ? LinkType.LEFTTOP : LinkType.RIGHTBOTTOM;
                }
                else if(linkOut == LinkType.RIGHTBOTTOM) {
                    counterLinkUp = (linkUp == LinkType.TOP) ? LinkType.RIGHTTOP : LinkType.LEFTBOTTOM;
                }
                else {
                    // This fallback covers every exit not named above, including the straight pass
                    // to RIGHT, where up TOP gives RIGHT.
                    counterLinkUp = (linkUp == LinkType.TOP) ? LinkType.RIGHT : LinkType.LEFT;
                }
                break;
            case LinkType.RIGHT:
                if(linkOut == LinkType.TOP) {
                    counterLinkUp = (linkUp == LinkType.TOP) ? LinkType.RIGHT : LinkType.LEFT;
                }
                else if(linkOut == LinkType.LEFTTOP) {
                    counterLinkUp = (linkUp == LinkType.TOP) ? LinkType.RIGHTTOP : LinkType.LEFTBOTTOM;
                }
                else if(linkOut == LinkType.LEFTBOTTOM) {
                    counterLinkUp = (linkUp == LinkType.TOP) ? LinkType.LEFTTOP : LinkType.RIGHTBOTTOM;
                }
                else {
                    counterLinkUp = (linkUp == LinkType.TOP) ? LinkType.LEFT : LinkType.RIGHT;
                }
                break;

            case LinkType.TOP:
                if(linkOut == LinkType.LEFT) {
                    // Vertical entries test whether up is LEFT. For example, TOP in, LEFT out with
                    // up LEFT gives TOP, and any other up gives BOTTOM.
                    counterLinkUp = (linkUp == LinkType.LEFT) ? LinkType.TOP : LinkType.BOTTOM;
                }
                else if(linkOut == LinkType.LEFTBOTTOM) {
                    counterLinkUp = (linkUp == LinkType.LEFT) ? LinkType.LEFTTOP : LinkType.RIGHTBOTTOM;
                }
                else if(linkOut == LinkType.RIGHTBOTTOM) {
                    counterLinkUp = (linkUp == LinkType.LEFT) ? LinkType.LEFTBOTTOM : LinkType.RIGHTTOP;
                }
                else {
                    // This fallback covers every exit from TOP not named above, including the
                    // straight pass to BOTTOM.
                    counterLinkUp = (linkUp == LinkType.LEFT) ? LinkType.BOTTOM : LinkType.TOP;
                }
                break;

            case LinkType.BOTTOM:
                if(linkOut == LinkType.LEFT) {
                    counterLinkUp = (linkUp == LinkType.LEFT) ? LinkType.BOTTOM : LinkType.TOP;
                }
                else if(linkOut == LinkType.LEFTTOP) {
                    counterLinkUp = (linkUp == LinkType.LEFT) ? LinkType.LEFTBOTTOM : LinkType.RIGHTTOP;
                }
                else if(linkOut == LinkType.RIGHTTOP) {
                    counterLinkUp = (linkUp == LinkType.LEFT) ? LinkType.LEFTTOP : LinkType.RIGHTBOTTOM;
                }
                else {
                    counterLinkUp = (linkUp == LinkType.LEFT) ? LinkType.TOP : LinkType.BOTTOM;
                }
                break;

            case LinkType.LEFTTOP:
                if(linkOut == LinkType.RIGHTTOP) {
                    // Diagonal entries test up against a diagonal. For example, LEFTTOP in,
                    // RIGHTTOP out with up RIGHTTOP gives LEFTTOP, and otherwise RIGHTBOTTOM.
                    counterLinkUp = (linkUp == LinkType.RIGHTTOP) ? LinkType.LEFTTOP : LinkType.RIGHTBOTTOM;
                }
                else if(linkOut == LinkType.RIGHT) {
                    counterLinkUp = (linkUp == LinkType.RIGHTTOP) ? LinkType.TOP : LinkType.BOTTOM;
                }
                else if(linkOut == LinkType.BOTTOM) {
                    counterLinkUp = (linkUp == LinkType.RIGHTTOP) ? LinkType.RIGHT : LinkType.LEFT;
                }
                else {
                    // This fallback covers exits from LEFTTOP other than RIGHTTOP, RIGHT and
                    // BOTTOM, such as the straight pass to RIGHTBOTTOM.
                    counterLinkUp = (linkUp == LinkType.RIGHTTOP) ? LinkType.RIGHTBOTTOM : LinkType.LEFTTOP;
                }
                break;

            case LinkType.RIGHTTOP:
                if(linkOut == LinkType.LEFTTOP) {
                    counterLinkUp = (linkUp == LinkType.LEFTTOP) ? LinkType.RIGHTTOP : LinkType.LEFTBOTTOM;
                }
                else if(linkOut == LinkType.LEFT) {
                    counterLinkUp = (linkUp == LinkType.LEFTTOP) ? LinkType.TOP : LinkType.BOTTOM;
                }
                else if(linkOut == LinkType.BOTTOM) {
                    counterLinkUp = (linkUp == LinkType.LEFTTOP) ? LinkType.LEFT : LinkType.RIGHT;
                }
                else {
                    counterLinkUp = (linkUp == LinkType.LEFTTOP) ? LinkType.LEFTBOTTOM : LinkType.RIGHTTOP;
                }
                break;

            case LinkType.LEFTBOTTOM:
                if(linkOut == LinkType.LEFTTOP) {
                    // LEFTBOTTOM entries test up against LEFTTOP. For example, leaving through
                    // LEFTTOP with up LEFTTOP gives LEFTBOTTOM.
                    counterLinkUp = (linkUp == LinkType.LEFTTOP) ? LinkType.LEFTBOTTOM : LinkType.RIGHTTOP;
                }
                else if(linkOut == LinkType.TOP) {
                    counterLinkUp = (linkUp == LinkType.LEFTTOP) ? LinkType.LEFT : LinkType.RIGHT;
                }
                else if(linkOut == LinkType.RIGHT) {
                    counterLinkUp = (linkUp == LinkType.LEFTTOP) ? LinkType.TOP : LinkType.BOTTOM;
                }
                else {
                    counterLinkUp = (linkUp == LinkType.LEFTTOP) ? LinkType.RIGHTTOP : LinkType.LEFTBOTTOM;
                }
                break;

            case LinkType.RIGHTBOTTOM:
                if(linkOut == LinkType.RIGHTTOP) {
                    // RIGHTBOTTOM entries test up against RIGHTTOP. For example, leaving through
                    // RIGHTTOP with up RIGHTTOP gives RIGHTBOTTOM, and otherwise LEFTTOP.
                    counterLinkUp = (linkUp == LinkType.RIGHTTOP) ? LinkType.RIGHTBOTTOM : LinkType.LEFTTOP;
                }
                else if(linkOut == LinkType.LEFT) {
                    counterLinkUp = (linkUp == LinkType.RIGHTTOP) ? LinkType.TOP : LinkType.BOTTOM;
                }
                else if(linkOut == LinkType.TOP) {
                    counterLinkUp = (linkUp == LinkType.RIGHTTOP) ? LinkType.RIGHT : LinkType.LEFT;
                }
                else {
                    counterLinkUp = (linkUp == LinkType.RIGHTTOP) ? LinkType.LEFTTOP : LinkType.RIGHTBOTTOM;
                }
                break;
        }

        return counterLinkUp;
    }
}
