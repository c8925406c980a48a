/// <summary>
/// A board block that shades one side of its cell: an actor passing that side is drawn under
/// the board.
/// </summary>
public class CornerShadow : Block
{
	public Road.LinkType linkType;
}
