using UnityEngine;

/// <summary>
/// Moves the stage camera from the board it leaves to the board it enters; the glide comes with
/// the stage-play issue.
/// </summary>
public class CameraMove : MonoBehaviour
{
	[HideInInspector]
	public Transform cam;

	public void MoveTo(Transform prev, Transform next)
	{
	}
}
