/*
 * Computes a speed factor for a road piece from an entry link (linkIn), an exit link (linkOut) and
 * a third link (linkUp). A nested switch on linkIn and then linkOut picks one of three curve
 * constants or the diagonal constant. linkUp then scales the chosen curve value by longWay or
 * shortWay, both derived from Stage.PLAYER_OFFSET. Any pairing the table does not list yields 1.
 */
using UnityEngine;

public static class RoadSpeed
{
	/// <summary>
	/// These are the factors GetRoadSpeed returns; linkUp may further scale the curve values, while
	/// diagonalSpeed is returned as is. Unlisted combinations return the literal 1f rather than
	/// lineSpeed, so editing lineSpeed alone does not change them.
	/// </summary>
	public const float lineSpeed = 1f;
	public const float curveSpeed0 = 0.7853982f;
	public const float curveSpeed1 = 1.1780972f;
	public const float curveSpeed2 = 1.110553f;
	public const float diagonalSpeed = 1.414f;

	/// <summary>
	/// The result depends only on the three arguments and Stage.PLAYER_OFFSET. On each curve, one
	/// linkUp value gives shortWay and the opposite one gives longWay; any other linkUp leaves the
	/// constant unscaled.
	/// </summary>
	public static float GetRoadSpeed (Road.LinkType linkIn, Road.LinkType linkOut, Road.LinkType linkUp)
	{
		// With a PLAYER_OFFSET of 4, longWay = 44 / 40 = 1.1 and shortWay = 36 / 40 = 0.9. The two
		// always sum to 2, and an offset of 0 makes both equal to 1.
		float longWay = (40f + Stage.PLAYER_OFFSET) / 40f;
		float shortWay = (40f - Stage.PLAYER_OFFSET) / 40f;

		// Every case returns from its inner switch, so only a linkIn outside the eight handled
		// values reaches the break below.
		switch (linkIn) {
		// Horizontal entries use curveSpeed0 for TOP or BOTTOM exits and curveSpeed1 for diagonal
		// exits on the far side. Both are scaled when linkUp is TOP or BOTTOM.
		case Road.LinkType.LEFT:
			switch (linkOut) {
			case Road.LinkType.TOP:
				// Here linkUp TOP takes shortWay and linkUp BOTTOM takes longWay. With an offset
				// of 4 that gives about 0.707 and 0.864.
				if (linkUp == Road.LinkType.TOP)
					return curveSpeed0 * shortWay;
				else if (linkUp == Road.LinkType.BOTTOM)
					return curveSpeed0 * longWay;
				else
					return curveSpeed0;

			case Road.LinkType.BOTTOM:
				if (linkUp == Road.LinkType.TOP)
					return curveSpeed0 * longWay;
				else if (linkUp == Road.LinkType.BOTTOM)
					return curveSpeed0 * shortWay;
				else
					return curveSpeed0;

			// For curveSpeed1 the longWay branch is also multiplied by 0.9, unlike the curveSpeed0
			// cases. With an offset of 4, 1.1780972 * 1.1 * 0.9 ≈ 1.166, while shortWay gives
			// 1.1780972 * 0.9 ≈ 1.060.
			case Road.LinkType.RIGHTTOP:
				if (linkUp == Road.LinkType.TOP)
					return curveSpeed1 * shortWay;
				else if (linkUp == Road.LinkType.BOTTOM)
					return curveSpeed1 * longWay * 0.9f;
				else
					return curveSpeed1;

			case Road.LinkType.RIGHTBOTTOM:
				if (linkUp == Road.LinkType.TOP)
					return curveSpeed1 * longWay * 0.9f;
				else if (linkUp == Road.LinkType.BOTTOM)
					return curveSpeed1 * shortWay;
				else
					return curveSpeed1;
			// Any other exit, including RIGHT straight across, returns 1.
			default:
				return 1f;
			}

		// This is the same table as LEFT, with the diagonal exits moved to LEFTTOP and LEFTBOTTOM.
		case Road.LinkType.RIGHT:
			switch (linkOut) {
			case Road.LinkType.TOP:
				if (linkUp == Road.LinkType.TOP)
					return curveSpeed0 * shortWay;
				else if (linkUp == Road.LinkType.BOTTOM)
					return curveSpeed0 * longWay;
				else
					return curveSpeed0;

			case Road.LinkType.BOTTOM:
				if (linkUp == Road.LinkType.TOP)
					return curveSpeed0 * longWay;
				else if (linkUp == Road.LinkType.BOTTOM)
					return curveSpeed0 * shortWay;
				else
					return curveSpeed0;

			case Road.LinkType.LEFTTOP:
				if (linkUp == Road.LinkType.TOP)
					return curveSpeed1 * shortWay;
				else if (linkUp == Road.LinkType.BOTTOM)
					return curveSpeed1 * longWay * 0.9f;
				else
					return curveSpeed1;

			case Road.LinkType.LEFTBOTTOM:
				if (linkUp == Road.LinkType.TOP)
					return curveSpeed1 * longWay * 0.9f;
				else if (linkUp == Road.LinkType.BOTTOM)
					return curveSpeed1 * shortWay;
				else
					return curveSpeed1;
			default:
				return 1f;
			}
		
		// Vertical entries swap roles: LEFT and RIGHT exits use curveSpeed0, diagonal exits use
		// curveSpeed1, and linkUp is tested against LEFT and RIGHT instead of TOP and BOTTOM.
		case Road.LinkType.TOP:
			switch (linkOut) {
			case Road.LinkType.LEFT:
				if (linkUp == Road.LinkType.LEFT)
					return curveSpeed0 * shortWay;
				else if (linkUp == Road.LinkType.RIGHT)
					return curveSpeed0 * longWay;
				else
					return curveSpeed0;

			case Road.LinkType.RIGHT:
				if (linkUp == Road.LinkType.LEFT)
					return curveSpeed0 * longWay;
				else if (linkUp == Road.LinkType.RIGHT)
					return curveSpeed0 * shortWay;
				else
					return curveSpeed0;

			case Road.LinkType.LEFTBOTTOM:
				if (linkUp == Road.LinkType.LEFT)
					return curveSpeed1 * shortWay;
				else if (linkUp == Road.LinkType.RIGHT)
					return curveSpeed1 * longWay * 0.9f;
				else
					return curveSpeed1;

			case Road.LinkType.RIGHTBOTTOM:
				if (linkUp == Road.LinkType.LEFT)
					return curveSpeed1 * longWay * 0.9f;
				else if (linkUp == Road.LinkType.RIGHT)
					return curveSpeed1 * shortWay;
				else
					return curveSpeed1;
			default:
				return 1f;
			}

		// This mirrors the TOP case, with the diagonal exits on the top side.
		case Road.LinkType.BOTTOM:
			switch (linkOut) {
			case Road.LinkType.LEFT:
				if (linkUp == Road.LinkType.LEFT)
					return curveSpeed0 * shortWay;
				else if (linkUp == Road.LinkType.RIGHT)
					return curveSpeed0 * longWay;
				else
					return curveSpeed0;
				
			case Road.LinkType.RIGHT:
				if (linkUp == Road.LinkType.LEFT)
					return curveSpeed0 * longWay;
				else if (linkUp == Road.LinkType.RIGHT)
					return curveSpeed0 * shortWay;
				else
					return curveSpeed0;

			case Road.LinkType.LEFTTOP:
				if (linkUp == Road.LinkType.LEFT)
					return curveSpeed1 * shortWay;
				else if (linkUp == Road.LinkType.RIGHT)
					return curveSpeed1 * longWay * 0.9f;
				else
					return curveSpeed1;
				
			case Road.LinkType.RIGHTTOP:
				if (linkUp == Road.LinkType.LEFT)
					return curveSpeed1 * longWay * 0.9f;
				else if (linkUp == Road.LinkType.RIGHT)
					return curveSpeed1 * shortWay;
				else
					return curveSpeed1;
			default:
				return 1f;
			}

		// Diagonal entries use curveSpeed2 for exits to the neighbouring diagonals and curveSpeed1
		// for the two nearby straight sides. linkUp is compared with the two diagonals
		// perpendicular to the entry, and every longWay result is trimmed by 0.9.
		case Road.LinkType.LEFTTOP:
			switch (linkOut) {
			case Road.LinkType.RIGHTTOP:
				if (linkUp == Road.LinkType.RIGHTTOP)
					return curveSpeed2 * shortWay;
				else if (linkUp == Road.LinkType.LEFTBOTTOM)
					return curveSpeed2 * longWay * 0.9f;
				else
					return curveSpeed2;

			case Road.LinkType.RIGHT:
				if (linkUp == Road.LinkType.RIGHTTOP)
					return curveSpeed1 * shortWay;
				else if (linkUp == Road.LinkType.LEFTBOTTOM)
					return curveSpeed1 * longWay * 0.9f;
				else
					return curveSpeed1;

			// The opposite diagonal returns diagonalSpeed whatever linkUp is.
			case Road.LinkType.RIGHTBOTTOM:
				return diagonalSpeed;

			case Road.LinkType.BOTTOM:
				if (linkUp == Road.LinkType.RIGHTTOP)
					return curveSpeed1 * longWay * 0.9f;
				else if (linkUp == Road.LinkType.LEFTBOTTOM)
					return curveSpeed1 * shortWay;
				else 
					return curveSpeed1;

			case Road.LinkType.LEFTBOTTOM:
				if (linkUp == Road.LinkType.RIGHTTOP)
					return curveSpeed2 * longWay * 0.9f;
				else if (linkUp == Road.LinkType.LEFTBOTTOM)
					return curveSpeed2 * shortWay;
				else
					return curveSpeed2;

			default:
				return 1f;
			}

		// This is the same layout as LEFTTOP, but linkUp is checked against LEFTTOP and
		// RIGHTBOTTOM.
		case Road.LinkType.RIGHTTOP:
			switch (linkOut) {
			case Road.LinkType.RIGHTBOTTOM:
				if (linkUp == Road.LinkType.LEFTTOP)
					return curveSpeed2 * longWay * 0.9f;
				else if (linkUp == Road.LinkType.RIGHTBOTTOM)
					return curveSpeed2 * shortWay;
				else
					return curveSpeed2;

			case Road.LinkType.BOTTOM:
				if (linkUp == Road.LinkType.LEFTTOP)
					return curveSpeed1 * longWay * 0.9f;
				else if (linkUp == Road.LinkType.RIGHTBOTTOM)
					return curveSpeed1 * shortWay;
				else
					return curveSpeed1;

			case Road.LinkType.LEFTBOTTOM:
				return diagonalSpeed;

			case Road.LinkType.LEFT:
				if (linkUp == Road.LinkType.LEFTTOP)
					return curveSpeed1 * shortWay;
				else if (linkUp == Road.LinkType.RIGHTBOTTOM)
					return curveSpeed1 * longWay * 0.9f;
				else
					return curveSpeed1;

			case Road.LinkType.LEFTTOP:
				if (linkUp == Road.LinkType.LEFTTOP)
					return curveSpeed2 * shortWay;
				else if (linkUp == Road.LinkType.RIGHTBOTTOM)
					return curveSpeed2 * longWay * 0.9f;
				else
					return curveSpeed2;

			default:
				return 1f;
			}

		// Here linkUp LEFTTOP gives shortWay for the TOP and LEFTTOP exits and longWay for the
		// RIGHT and RIGHTBOTTOM exits.
		case Road.LinkType.LEFTBOTTOM:
			switch (linkOut) {
			case Road.LinkType.LEFTTOP:
				if (linkUp == Road.LinkType.LEFTTOP)
					return curveSpeed2 * shortWay;
				else if (linkUp == Road.LinkType.RIGHTBOTTOM)
					return curveSpeed2 * longWay * 0.9f;
				else
					return curveSpeed2;

			case Road.LinkType.TOP:
				if (linkUp == Road.LinkType.LEFTTOP)
					return curveSpeed1 * shortWay;
				else if (linkUp == Road.LinkType.RIGHTBOTTOM)
					return curveSpeed1 * longWay * 0.9f;
				else
					return curveSpeed1;

			case Road.LinkType.RIGHTTOP:
				return diagonalSpeed;

			case Road.LinkType.RIGHT:
				if (linkUp == Road.LinkType.LEFTTOP)
					return curveSpeed1 * longWay * 0.9f;
				else if (linkUp == Road.LinkType.RIGHTBOTTOM)
					return curveSpeed1 * shortWay;
				else
					return curveSpeed1;

			case Road.LinkType.RIGHTBOTTOM:
				if (linkUp == Road.LinkType.LEFTTOP)
					return curveSpeed2 * longWay * 0.9f;
				else if (linkUp == Road.LinkType.RIGHTBOTTOM)
					return curveSpeed2 * shortWay;
				else
					return curveSpeed2;

			default:
				return 1f;
			}

		// Here linkUp RIGHTTOP gives shortWay for the TOP and RIGHTTOP exits and longWay for the
		// LEFT and LEFTBOTTOM exits.
		case Road.LinkType.RIGHTBOTTOM:
			switch(linkOut)
			{
			case Road.LinkType.LEFTBOTTOM:
				if(linkUp == Road.LinkType.RIGHTTOP)
					return curveSpeed2*longWay*0.9f;
				else if(linkUp == Road.LinkType.LEFTBOTTOM)
					return curveSpeed2*shortWay;
				else
					return curveSpeed2;

			case Road.LinkType.LEFT:
				if(linkUp == Road.LinkType.RIGHTTOP)
					return curveSpeed1*longWay*0.9f;
				else if(linkUp == Road.LinkType.LEFTBOTTOM)
					return curveSpeed1*shortWay;
				else
					return curveSpeed1;

			case Road.LinkType.LEFTTOP:
				return diagonalSpeed;

			case Road.LinkType.TOP:
				if(linkUp == Road.LinkType.RIGHTTOP)
					return curveSpeed1*shortWay;
				else if(linkUp == Road.LinkType.LEFTBOTTOM)
					return curveSpeed1*longWay*0.9f;
				else
					return curveSpeed1;

			case Road.LinkType.RIGHTTOP:
				if(linkUp == Road.LinkType.RIGHTTOP)
					return curveSpeed2*shortWay;
				else if(linkUp == Road.LinkType.LEFTBOTTOM)
					return curveSpeed2*longWay*0.9f;
				else
					return curveSpeed2;

			default:
				return 1f;
			}

		// An unhandled entry link falls through to the final return of 1.
		default:
			break;
		}

		return 1f;
	}
}
