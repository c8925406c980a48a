using UnityEngine;

/// <summary>
/// Glides the stage camera from the board it leaves to the board it enters.
/// </summary>
public class CameraMove : MonoBehaviour
{
	[HideInInspector]
	public Transform cam;

	float moveTime = 0.5f;
	float currTime = -1f;
	Vector3 from;
	Vector3 to;

	public void MoveTo(Transform prev, Transform next)
	{
		from = cam.position;
		to = from + (next.position - prev.position);
		currTime = 0f;
	}

	void Update()
	{
		if (currTime < 0f)
		{
			return;
		}
		currTime += ISingleton<TimeManager>.Instance.deltaTime;
		cam.position = Vector3.Lerp(from, to, currTime / moveTime);
		if (currTime >= moveTime)
		{
			currTime = -1f;
		}
	}
}
