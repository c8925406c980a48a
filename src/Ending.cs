using UnityEngine;

/// <summary>
/// The ending played after a perfect clear of the last stage; the sequence comes with the ending
/// issue.
/// </summary>
public class Ending : MonoBehaviour
{
	[HideInInspector]
	public Transform startTransform;

	public void StartEnding()
	{
	}
}
