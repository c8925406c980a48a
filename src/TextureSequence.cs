using UnityEngine;

/// <summary>
/// An effect that plays its frames, then sends eventName to eventObject; the playing comes with
/// the stage-play issue.
/// </summary>
public class TextureSequence : MonoBehaviour
{
	[HideInInspector]
	public GameObject eventObject;
	[HideInInspector]
	public string eventName;
}
