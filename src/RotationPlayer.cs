/*
 * Each frame, spins its object about the z axis by rotationSpeed degrees per unit of TimeManager
 * delta time.
 */
using UnityEngine;

public class RotationPlayer : MonoBehaviour
{
	public float		rotationSpeed = 1.0f;

	private void Update()
	{
		Vector3 v = transform.rotation.eulerAngles;
		v.z += rotationSpeed * ISingleton<TimeManager>.Instance.deltaTime;
		transform.rotation = Quaternion.Euler(v);
	}
}
