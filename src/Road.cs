/*
 * Represents one road tile on a Board and the rules an actor follows while crossing it. SetParent
 * records the tile's cell and precomputes its eight link points, which GetCurveInterpolateInfo
 * later reads, so SetParent has to run first. The serialized linkInfo table lists, per up side and
 * entry side, an exit side with wall and turn settings, and the FindLinkInfo lookups search it in
 * array order. UpdatePlayerDir uses roadType to decide whether passing through rotates the actor's
 * up side, through GetCurveUp, and then points the actor at its exit. The offset helpers and
 * virtual methods return base values unless a subtype supplies others.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public class Road : Block {

	public enum RoadType{
		Null = 0,
		line = 1,
		corner_a = 2,
		forkroad = 3,
		cross = 4,
		exit = 5,
		corner_b0 = 6,
		corner_b1 = 7,
		rev_a = 8,
		rev_b = 9,
		dcn_g1 = 10,
		dline = 11,
		dcn_g2 = 12,
		dcn_a = 13,
		corner_c = 14,
		corner_d = 15,
		corner_e = 16,
		corner_f = 17,
		dc = 18,
		df_a = 19,
		df_b = 20,
		df_c = 21,
		dcn_b1 = 22,
		dcn_b2 = 23,
		dcn_c = 24,
		dcn_d = 25,
		dcn_e = 26,
		dcn_f = 27,
		line_b = 28,
		warp = 29,
		df_d = 30,
		corner_g = 31,
	}
	public RoadType roadType = RoadType.line;

	/// <summary>
	/// The enum order matters: linkPos is indexed by these values.
	/// </summary>
	public enum LinkType { LEFT=0, RIGHT, TOP, BOTTOM, LEFTTOP, RIGHTTOP, LEFTBOTTOM, RIGHTBOTTOM };
	/// <summary>
	/// Distinct bit values 1, 2, 4 and 8, so several sides can be combined in one int with bitwise
	/// OR.
	/// </summary>
	public static int LEFT_LINK = 1;
	public static int RIGHT_LINK = 2;
	public static int TOP_LINK = 4;
	public static int BOTTOM_LINK = 8;
	public bool leftLink;
	public bool rightLink;
	public bool topLink;
	public bool bottomLink;
	public bool leftTopLink;
	public bool rightTopLink;
	public bool leftBottomLink;
	public bool rightBottomLink;
	public bool isOverPass;
	public bool inverse;

	protected Board board;
	/// <summary>
	/// Indexed by (int)LinkType; every point is zero until SetParent fills it.
	/// </summary>
	protected Vector3[] linkPos = new Vector3[8];

	/// <summary>
	/// One row of the linkInfo table; the FindLinkInfo overloads match rows on linkUp, linkIn and,
	/// for the three-argument form, linkOut.
	/// </summary>
	[Serializable]
	public struct LinkInfo {
		public LinkType linkUp;
		public LinkType linkIn;
		public LinkType linkOut;
		public bool wall;
		public bool invPreTurn;
		public float turnAngle;
		public float startTurn;
		public float endTurn;
	};
	/// <summary>
	/// Searched linearly in array order, so when two rows share a key the earlier one wins.
	/// </summary>
	public LinkInfo[] linkInfo;

	[SerializeField]
	protected int layer0=0; 
	[SerializeField]
	protected int layer1=1;

	public Board GetBoard() { return board; }
	
	public int GetX() { return x; }
	public int GetY() { return y; }

	public void SetLayer(int l0, int l1)
	{
		layer0 = l0;
		layer1 = l1;
	}

	public int GetLayer0()
	{
		return layer0;
	}

	public int GetLayer1()
	{
		return layer1;
	}

	/// <summary>
	/// Call this before GetCurveInterpolateInfo, which reads board and linkPos; board stays null
	/// until then.
	/// </summary>
	public void SetParent(Board _board, int _x, int _y) 
	{
		board = _board;
		x = _x;
		y = _y;

		// The eight edge and corner points are stored by LinkType, each half a roadSize from the
		// tile centre. With roadSize 100, RIGHTTOP sits at centre + (50, 50).
		linkPos[(int)LinkType.LEFT] = board.GetCenterPos(x,y)+new Vector3(-board.roadSize*0.5f,0,0);
		linkPos[(int)LinkType.RIGHT] = board.GetCenterPos(x,y)+new Vector3(board.roadSize*0.5f,0,0);
		linkPos[(int)LinkType.TOP] = board.GetCenterPos(x,y)+new Vector3(0,board.roadSize*0.5f,0);
		linkPos[(int)LinkType.BOTTOM] = board.GetCenterPos(x,y)+new Vector3(0,-board.roadSize*0.5f,0);
		linkPos[(int)LinkType.LEFTTOP] = board.GetCenterPos(x,y)+new Vector3(-board.roadSize*0.5f,board.roadSize*0.5f,0);
		linkPos[(int)LinkType.RIGHTTOP] = board.GetCenterPos(x,y)+new Vector3(board.roadSize*0.5f,board.roadSize*0.5f,0);
		linkPos[(int)LinkType.LEFTBOTTOM] = board.GetCenterPos(x,y)+new Vector3(-board.roadSize*0.5f,-board.roadSize*0.5f,0);
		linkPos[(int)LinkType.RIGHTBOTTOM] = board.GetCenterPos(x,y)+new Vector3(board.roadSize*0.5f,-board.roadSize*0.5f,0);
	}
	
	/// <summary>
	/// The heading and up side are read first because SetDir at the end overwrites the heading that
	/// GetCurveUp needs. line and every type not listed (Null, exit, dline, line_b, warp) keep up
	/// unchanged; in all cases the actor ends up heading toward actor.linkOut.
	/// </summary>
	public void UpdatePlayerDir(Actor actor)
	{
		LinkType dir = actor.GetDir();
		LinkType up = actor.GetUp();

		LinkType nextUp = up;

		switch(roadType)
		{
		case RoadType.line:
			break;
		
		// These types rotate up through GetCurveUp on every pass.
		case RoadType.corner_g:
		case RoadType.corner_a:
		case RoadType.cross:
		case RoadType.dcn_g1:
		case RoadType.dcn_g2:
		case RoadType.dcn_a:
		case RoadType.dc:
			nextUp = GetCurveUp(dir, up, actor);
			break;

		case RoadType.forkroad:
			// Up changes only when linkOut differs from GetInverseDir(linkIn).
			if(actor.linkOut != Actor.GetInverseDir(actor.linkIn))
			{
				nextUp = GetCurveUp(dir, up, actor);
			}
			break;

		case RoadType.df_d:
		case RoadType.corner_b0:
		case RoadType.corner_b1:
		case RoadType.corner_c:
		case RoadType.corner_d:
		case RoadType.corner_e:
		case RoadType.corner_f:
		case RoadType.df_a:
		case RoadType.df_b:
		case RoadType.df_c:
		case RoadType.dcn_b1:
		case RoadType.dcn_b2:
		case RoadType.dcn_c:
		case RoadType.dcn_d:
		case RoadType.dcn_e:
		case RoadType.dcn_f:
			// The three-argument FindLinkInfo always returns a row whose linkOut equals
			// actor.linkOut, whether matched or built, so this compares actor.linkOut with
			// GetInverseDir(actor.linkIn) just as the forkroad case does.
			if(FindLinkInfo(actor.linkUp, actor.linkIn, actor.linkOut).linkOut != Actor.GetInverseDir(actor.linkIn))
			{
				nextUp = GetCurveUp(dir, up, actor);
			}
			break;

		case RoadType.rev_a:
		case RoadType.rev_b:
			nextUp = GetCurveUp(dir,up,actor);

			// These types rotate up as a curve does and then flip the result to its inverse side.
			nextUp = Actor.GetInverseDir(nextUp);

			break;
		}

		actor.SetDir(actor.linkOut);
		actor.SetUp(nextUp);	
	}

	/// <summary>
	/// Base version reports no wall for any combination.
	/// </summary>
	public virtual bool CheckWall(LinkType linkIn, LinkType linkOut, LinkType linkUp)
	{
		return false;
	}

	/// <summary>
	/// Base version outputs the zero vector and the identity rotation and returns true.
	/// </summary>
	public virtual bool GetInterpolatedTransform(Actor actor, LinkType linkIn, LinkType linkOut, LinkType linkUp, float f, LinkType up, out Vector3 pos, out Quaternion rot)
	{
		pos = Vector3.zero;
		rot= Quaternion.identity;

		return true;
	}

	/// <summary>
	/// Base version returns LEFT whatever it is given.
	/// </summary>
	public virtual LinkType GetCounterLink(LinkType linkType, LinkType linkUp)
	{
		return LinkType.LEFT;
	}
	
	public RoadType GetRoadType()
	{
		return roadType;
	}

	/// <summary>
	/// Returns the first row matching both sides. With no match it returns the last row scanned,
	/// and a zero-initialised LinkInfo only when linkInfo is empty.
	/// </summary>
	public LinkInfo FindLinkInfo(LinkType _linkUp, LinkType _linkIn)
	{
		LinkInfo ret = new LinkInfo();
		foreach(LinkInfo info in linkInfo)
		{
			ret = info;
			if(ret.linkUp == _linkUp && ret.linkIn == _linkIn)
			{
				return ret;
			}
		}
		return ret;
	}

	/// <summary>
	/// Returns the first exact match; otherwise it builds a row carrying the requested sides, no
	/// wall, no pre-turn inversion, turnAngle 0, startTurn 0 and endTurn 0.4.
	/// </summary>
	public LinkInfo FindLinkInfo(LinkType _linkUp, LinkType _linkIn, LinkType _linkOut)
	{
		LinkInfo ret = new LinkInfo();
		foreach(LinkInfo info in linkInfo)
		{
			ret = info;
			if(ret.linkUp == _linkUp && ret.linkIn == _linkIn && ret.linkOut == _linkOut)
			{
				return ret;
			}
		}

		// ret still holds the last row scanned here, so every field is overwritten rather than
		// left from that row.
		ret.linkIn = _linkIn;
		ret.linkUp = _linkUp;
		ret.linkOut = _linkOut;
		ret.wall = false;
		ret.invPreTurn = false;
		ret.turnAngle = 0;
		ret.startTurn = 0f;
		ret.endTurn = 0.4f;
		
		return ret;
	}

	/// <summary>
	/// Collects every row with this entry side, in array order; returns an empty array, not null,
	/// when none match.
	/// </summary>
	public LinkInfo[] FindAllLinkInfoFromLinkIn(LinkType _linkIn)
	{
		List<LinkInfo> rets = new List<LinkInfo>();

		foreach(LinkInfo info in linkInfo)
		{
			if(info.linkIn == _linkIn)
			{
				rets.Add(info);
			}
		}

		return rets.ToArray();
	}

	/// <summary>
	/// Same as FindAllLinkInfoFromLinkIn, keyed on the exit side.
	/// </summary>
	public LinkInfo[] FindAllLinkInfoFromLinkOut(LinkType _linkOut)
	{
		List<LinkInfo> rets = new List<LinkInfo>();
		
		foreach(LinkInfo info in linkInfo)
		{
			if(info.linkOut == _linkOut)
			{
				rets.Add(info);
			}
		}

		return rets.ToArray();
	}


	/// <summary>
	/// Shifts PLAYER_OFFSET toward the up side. Diagonal sides scale each axis by 0.7072, about
	/// 1/√2, so the length stays near PLAYER_OFFSET: with PLAYER_OFFSET 10, RIGHTTOP gives (7.072,
	/// 7.072).
	/// </summary>
	public virtual Vector3 GetOffset(LinkType up)
	{
		Vector3 offset=Vector3.zero;

		switch(up)
		{
		case LinkType.LEFT: offset.x=-Stage.PLAYER_OFFSET; break;
		case LinkType.RIGHT: offset.x=Stage.PLAYER_OFFSET; break;
		case LinkType.TOP: offset.y=Stage.PLAYER_OFFSET; break;
		case LinkType.BOTTOM: offset.y=-Stage.PLAYER_OFFSET; break;
		case LinkType.LEFTTOP: offset.x = -Stage.PLAYER_OFFSET*0.7072f; offset.y = Stage.PLAYER_OFFSET*0.7072f;
			break;
		case LinkType.RIGHTTOP: offset.x = Stage.PLAYER_OFFSET*0.7072f; offset.y = Stage.PLAYER_OFFSET*0.7072f;
			break;
		case LinkType.LEFTBOTTOM: offset.x = -Stage.PLAYER_OFFSET*0.7072f; offset.y = -Stage.PLAYER_OFFSET*0.7072f;
			break;
		case LinkType.RIGHTBOTTOM: offset.x = Stage.PLAYER_OFFSET*0.7072f; offset.y = -Stage.PLAYER_OFFSET*0.7072f;
			break;
		}
		return offset;
	}

	/// <summary>
	/// Offsets across the entry side. Horizontal entries move along y, positive only for up TOP;
	/// vertical entries move along x, negative only for up LEFT; diagonal entries move along the
	/// other diagonal, with the sign picked from up.
	/// </summary>
	public virtual Vector3 GetOffset(LinkType _in, LinkType up)
	{
		Vector3 offset=Vector3.zero;
		
		switch(_in)
		{
		case LinkType.LEFT: case LinkType.RIGHT: offset.y=(up==LinkType.TOP)?Stage.PLAYER_OFFSET:-Stage.PLAYER_OFFSET; break;
		case LinkType.TOP: case LinkType.BOTTOM: offset.x = up==LinkType.LEFT?-Stage.PLAYER_OFFSET:Stage.PLAYER_OFFSET; break;
		case LinkType.LEFTTOP: case LinkType.RIGHTBOTTOM: 
			if(up == LinkType.RIGHTTOP)
			{
				offset.x = Stage.PLAYER_OFFSET*0.7072f; offset.y = Stage.PLAYER_OFFSET*0.7072f;
			}
			else {
				offset.x = -Stage.PLAYER_OFFSET*0.7072f; offset.y = -Stage.PLAYER_OFFSET*0.7072f;
				
			}
			break;
		case LinkType.RIGHTTOP: case LinkType.LEFTBOTTOM: 
			if(up == LinkType.LEFTTOP)
			{
				offset.x = -Stage.PLAYER_OFFSET*0.7072f; offset.y = Stage.PLAYER_OFFSET*0.7072f;
			}
			else {
				offset.x = Stage.PLAYER_OFFSET*0.7072f; offset.y = -Stage.PLAYER_OFFSET*0.7072f;
			}
			break;
		}
		return offset;
	}

	/// <summary>
	/// Moves each diagonal corner point 13 units along each axis toward the tile centre: LEFTTOP,
	/// at (-, +), gets (+13, -13). The four straight sides get zero.
	/// </summary>
	public virtual Vector3 GetDCurveOffset(LinkType _in)
	{
		Vector3 offset=Vector3.zero;
		float size = 13f;
		
		switch(_in)
		{
		case LinkType.LEFTTOP: offset.x = size; offset.y = -size;
			break;
		case LinkType.RIGHTBOTTOM: offset.x = -size; offset.y = size;
			break;
		case LinkType.RIGHTTOP: offset.x = -size; offset.y = -size;
			break;
		case LinkType.LEFTBOTTOM: offset.x = size; offset.y = size;
			break;
		}
		return offset;
	}

	public void SetMarkSwitch(bool b)
	{
		markSwitch = b;
	}

	public bool GetMarkSwitch()
	{
		return markSwitch;
	}

	bool markSwitch = false;

	void Start()
	{
	}

	/// <summary>
	/// Returns the actor's new up side after it turns from heading dir to leaving through
	/// actor.linkOut. When no case matches, up is returned unchanged.
	/// </summary>
	protected Road.LinkType GetCurveUp(Road.LinkType dir, Road.LinkType up, Actor actor)
	{
		LinkType ret = up;
		// Looked up by exit side first, then by entry heading dir, then by up. For example,
		// leaving LEFT while heading TOP with up LEFT gives BOTTOM; the final else of each case
		// covers every other heading.
		switch(actor.linkOut)
		{
		case LinkType.LEFT:
			if(dir == LinkType.TOP)
			{
				if(up == LinkType.LEFT)
				{
					ret = LinkType.BOTTOM;
				}
				else {
					ret = LinkType.TOP;
				}
			}
			else if(dir == LinkType.LEFTBOTTOM)
			{
				if(up == LinkType.LEFTTOP)
				{
					ret = LinkType.TOP;
				} else {
					ret = LinkType.BOTTOM;
				}
			}
			else if(dir == LinkType.LEFTTOP)
			{
				if(up == LinkType.RIGHTTOP)
				{
					ret = LinkType.TOP;
				} else {
					ret = LinkType.BOTTOM;
				}
			}
			else if(up == LinkType.LEFT)
			{
				ret =  LinkType.TOP;
			}else
				ret =  LinkType.BOTTOM;
			break;
		case LinkType.RIGHT:
			if(dir == LinkType.TOP)
			{
				if(up == LinkType.LEFT)
					ret = LinkType.TOP;
				else
					ret = LinkType.BOTTOM;
			}
			else if(dir == LinkType.RIGHTBOTTOM)
			{
				if(up == LinkType.RIGHTTOP)
				{
					ret = LinkType.TOP;
				} else {
					ret = LinkType.BOTTOM;
				}
			}
			else if(dir == LinkType.RIGHTTOP)
			{
				if(up == LinkType.LEFTTOP)
				{
					ret = LinkType.TOP;
				} else {
					ret = LinkType.BOTTOM;
				}
			}
			else if(up == LinkType.LEFT)
				ret =  LinkType.BOTTOM;
			else
				ret =  LinkType.TOP;
			break;
		case LinkType.TOP:
			if(dir == LinkType.LEFT)
			{
				if(up == LinkType.TOP)
				{
					ret = LinkType.RIGHT;
				}else {
					ret = LinkType.LEFT;
				}
			}
			else if(dir == LinkType.RIGHTTOP)
			{
				if(up == LinkType.LEFTTOP)
				{
					ret = LinkType.LEFT;
				} else {
					ret = LinkType.RIGHT;
				}
			}
			else if(dir == LinkType.LEFTTOP)
			{
				if(up == LinkType.RIGHTTOP)
				{
					ret = LinkType.RIGHT;
				} else {
					ret = LinkType.LEFT;
				}
			}
			else if(up == LinkType.TOP)
				ret =  LinkType.LEFT;
			else
				ret =  LinkType.RIGHT;
			break;
		case LinkType.BOTTOM:
			if(dir == LinkType.LEFT)
			{
				if(up == LinkType.TOP)
					ret = LinkType.LEFT;
				else
					ret = LinkType.RIGHT;
			}
			else if(dir == LinkType.RIGHTBOTTOM)
			{
				if(up == LinkType.RIGHTTOP)
				{
					ret = LinkType.RIGHT;
				} else {
					ret = LinkType.LEFT;
				}
			}
			else if(dir == LinkType.LEFTBOTTOM)
			{
				if(up == LinkType.RIGHTBOTTOM)
				{
					ret = LinkType.RIGHT;
				} else {
					ret = LinkType.LEFT;
				}
			}
			else if(up == LinkType.TOP)
				ret =  LinkType.RIGHT;
			else
				ret =  LinkType.LEFT;
			break;
		case LinkType.LEFTTOP:
			if(dir == LinkType.LEFTBOTTOM)
			{
				if(up == LinkType.LEFTTOP)
				{
					ret = LinkType.RIGHTTOP;
				} else {
					ret = LinkType.LEFTBOTTOM;
				}
			}
			else if(dir == LinkType.TOP)
			{
				if(up == LinkType.LEFT)
				{
					ret = LinkType.LEFTBOTTOM;
				} else {
					ret = LinkType.RIGHTTOP;
				}
			}
			else if(dir == LinkType.LEFT)
			{
				if(up == LinkType.TOP)
				{
					ret = LinkType.RIGHTTOP;
				} else {
					ret = LinkType.LEFTBOTTOM;
				}
			}
			else if(up == LinkType.LEFTTOP)
				ret =  LinkType.LEFTBOTTOM;
			else
				ret =  LinkType.RIGHTTOP;
			break;
		case LinkType.LEFTBOTTOM:
			if(dir == LinkType.LEFTTOP)
			{
				if(up == LinkType.RIGHTTOP)
				{
					ret = LinkType.LEFTTOP;
				} else {
					ret = LinkType.RIGHTBOTTOM;
				}
			}
			else if(dir == LinkType.BOTTOM)
			{
				if(up == LinkType.LEFT)
				{
					ret = LinkType.LEFTTOP;
				} else {
					ret = LinkType.RIGHTBOTTOM;
				}
			}
			else if(dir == LinkType.LEFT)
			{
				if(up == LinkType.TOP)
				{
					ret = LinkType.LEFTTOP;
				} else {
					ret = LinkType.RIGHTBOTTOM;
				}
			}
			else if(up == LinkType.RIGHTTOP)
				ret =  LinkType.RIGHTBOTTOM;
			else
				ret =  LinkType.LEFTTOP;
			break;
		case LinkType.RIGHTTOP:
			if(dir == LinkType.LEFTTOP)
			{
				if(up == LinkType.RIGHTTOP)
				{
					ret = LinkType.RIGHTBOTTOM;
				} else {
					ret = LinkType.LEFTTOP;
				}
			}
			else if(dir == LinkType.TOP)
			{
				if(up == LinkType.LEFT)
				{
					ret = LinkType.LEFTTOP;
				} else {
					ret = LinkType.RIGHTBOTTOM;
				}
			}
			else if(dir == LinkType.RIGHT)
			{
				if(up == LinkType.TOP)
				{
					ret = LinkType.LEFTTOP;
				} else {
					ret = LinkType.RIGHTBOTTOM;
				}
			}
			else if(up == LinkType.RIGHTTOP)
				ret =  LinkType.LEFTTOP;
			else
				ret =  LinkType.RIGHTBOTTOM;
			break;
		case LinkType.RIGHTBOTTOM:
			if(dir == LinkType.LEFTBOTTOM)
			{
				if(up == LinkType.RIGHTBOTTOM)
				{
					ret = LinkType.RIGHTTOP;
				} else {
					ret = LinkType.LEFTBOTTOM;
				}
			}
			else if(dir == LinkType.BOTTOM)
			{
				if(up == LinkType.LEFT)
				{
					ret = LinkType.LEFTBOTTOM;
				} else {
					ret = LinkType.RIGHTTOP;
				}
			}
			else if(dir == LinkType.RIGHT)
			{
				if(up == LinkType.TOP)
				{
					ret = LinkType.RIGHTTOP;
				} else {
					ret = LinkType.LEFTBOTTOM;
				}
			}
			else if(up == LinkType.RIGHTBOTTOM)
				ret =  LinkType.LEFTBOTTOM;
			else
				ret =  LinkType.RIGHTTOP;
			break;
		}
		
		return ret;
	}

	/// <summary>
	/// Base version keeps the up side unchanged.
	/// </summary>
	protected virtual LinkType GetCounterLinkUp(LinkType linkIn, LinkType linkOut, LinkType linkUp)
	{
		return linkUp;
	}


	/// <summary>
	/// For a turn from linkIn to linkOut: the heading angle on entry and on exit (the exit one
	/// taken the short way round), and the offset that puts the turn's pivot where the entry and
	/// exit normals meet. Parallel headings turn about the tile centre.
	/// </summary>
	protected void GetCurveInterpolateInfo(LinkType linkIn, LinkType linkOut, out float startAngle, out float endAngle, out Vector3 offset)
	{
		startAngle = GetHeadingAngle(linkIn);
		// The loops below bring endAngle within 180 of startAngle: startAngle -135 and endAngle
		// 135 differ by 270, so endAngle becomes -225, a 90 degree turn.
		endAngle = GetHeadingAngle(Actor.GetInverseDir(linkOut));
		while (endAngle - startAngle > 180f) endAngle -= 360f;
		while (endAngle - startAngle < -180f) endAngle += 360f;

		offset = Vector3.zero;
		// Both points are relative to the tile centre, with diagonal corners pulled inward by
		// GetDCurveOffset.
		Vector3 st = linkPos[(int)linkIn] - board.GetCenterPos(x, y) + GetDCurveOffset(linkIn);
		Vector3 et = linkPos[(int)linkOut] - board.GetCenterPos(x, y) + GetDCurveOffset(linkOut);
		// nIn and nOut are unit normals, each heading rotated 90 degrees anticlockwise.
		Vector3 nIn = Quaternion.Euler(0, 0, startAngle + 90f) * new Vector3(1f, 0f, 0f);
		Vector3 nOut = Quaternion.Euler(0, 0, endAngle + 90f) * new Vector3(1f, 0f, 0f);
		float cross = nIn.x * nOut.y - nIn.y * nOut.x;
		// Below 0.001 the normals count as parallel, and offset stays zero.
		if (Mathf.Abs(cross) < 0.001f)
			return;
		Vector3 d = et - st;
		// Solves st + nIn*s = et + nOut*t by crossing both sides with nOut. With roadSize 100,
		// linkIn LEFT, linkOut TOP and endAngle 90: st (-50, 0), nIn (0, 1), et (0, 50), nOut (-1,
		// 0), cross 1, d (50, 50), s 50, pivot (-50, 50).
		float s = (d.x * nOut.y - d.y * nOut.x) / cross;
		// The offset is the negated pivot, the shift that brings the pivot to the origin; in the
		// example above it is (50, -50).
		offset = -(st + nIn * s);
	}

	// The heading of an actor that enters through this side, as the straight pieces turn it.
	static float GetHeadingAngle(LinkType linkIn)
	{
		switch (linkIn)
		{
		case LinkType.RIGHT: return 180f;
		case LinkType.TOP: return -90f;
		case LinkType.BOTTOM: return 90f;
		case LinkType.LEFTTOP: return -45f;
		case LinkType.RIGHTTOP: return -135f;
		case LinkType.LEFTBOTTOM: return 45f;
		case LinkType.RIGHTBOTTOM: return 135f;
		}
		// LEFT, and any value not listed, maps to 0 degrees.
		return 0f;
	}
}
