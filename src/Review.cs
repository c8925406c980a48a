using UnityEngine;

/// <summary>
/// The review prompt of the loading screen; its answers come with the menu issue.
/// </summary>
public class Review : MonoBehaviour
{
	[HideInInspector]
	public string sceneName;
	[HideInInspector]
	public int stageIndex;
}
