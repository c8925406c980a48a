/*
 * Spins this object around its z axis: Start sets the z angle to startRotation, and each Update
 * adds rotationSpeed times TimeManager.Instance.deltaTime.
 */
using UnityEngine;

public class CurrentStageDeco : MonoBehaviour {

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
        Vector3 euler = transform.rotation.eulerAngles;
        // With rotationSpeed 90 and a deltaTime of 0.5, the angle grows by 45 degrees; a negative
        // speed spins the other way.
        euler.z += rotationSpeed * TimeManager.Instance.deltaTime;

        transform.rotation = Quaternion.Euler(euler);
    }
}
