/*
 * Each frame, logs a console message when this object's AudioListener is disabled, when audio is
 * globally paused, or when global volume is zero.
 */
using UnityEngine;

public class AudioListenerChecker : MonoBehaviour {
    // Use this for initialization
    void Start () {
    
    }

    // Update is called once per frame
    void Update () {
        AudioListener listener = gameObject.GetComponent<AudioListener>();

        if (false == listener.enabled) {
            Debug.Log("audio listener is not enabled");
        }
        if (AudioListener.pause) {
            Debug.Log("audio listener is paused");
        }
        // This is an exact float comparison, so a volume such as 0.001 logs nothing.
        if (0.0f == AudioListener.volume) {
            Debug.Log("audio listener volume is 0");
        }
    }
}
