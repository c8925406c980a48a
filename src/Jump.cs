using UnityEngine;

/// <summary>
/// The runner's jump over a pad; the arc comes with the moving-parts issue.
/// </summary>
public class Jump : MonoBehaviour
{
	public void EnableJump(bool enable, Player player)
	{
	}
}
