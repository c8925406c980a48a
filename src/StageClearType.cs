/// <summary>
/// How a stage shows in the stage list.
/// </summary>
public enum StageClearType
{
	Disable,
	Current,
	Clear,
	Perfect,
}
