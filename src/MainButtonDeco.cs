using UnityEngine;

public class MainButtonDeco : MonoBehaviour {

    public float startRotation;
    public float rotationSpeed = 1.0f;
	// Use this for initialization
	void Start () {
        Vector3 euler = transform.rotation.eulerAngles;
        euler.z = startRotation;

        transform.rotation = Quaternion.Euler(euler);
	}

    // Update is called once per frame
    void Update () {
        // Same spin as CurrentStageDeco, driven by game time.
        Vector3 euler = transform.rotation.eulerAngles;
        euler.z += rotationSpeed * TimeManager.Instance.deltaTime;

        transform.rotation = Quaternion.Euler(euler);
    }
}
