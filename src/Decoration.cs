/// <summary>
/// A board block that only decorates its cell.
/// </summary>
public class Decoration : Block
{
}
