/// <summary>
/// Whether the achievements were checked since the game started.
/// </summary>
public class CheckAchievement
{
	public bool achievementChecked;
}
