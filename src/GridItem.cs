/*
 * Logs the index passed to UpdatePackItem and does nothing else.
 */
using UnityEngine;

public class GridItem : MonoBehaviour {

    public void UpdatePackItem(int index) {
        Debug.Log(index);
    }
}
