using UnityEngine;

/// <summary>
/// The remove-ads purchase; it comes with the menu issue.
/// </summary>
public class IABManager : MonoBehaviour
{
	public void OnClickBuy()
	{
	}
}
