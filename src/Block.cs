/*
 * Holds a block's grid cell and index, and a flag that marks whether the block is inside a lift.
 */
using UnityEngine;

public class Block : MonoBehaviour {
    
    [HideInInspector]
    public int x;
    [HideInInspector]
    public int y;
    public int blockIndex;

    private bool isLiftIn;
    
    public void SetLiftIn( bool liftIn )
    {
        this.isLiftIn = liftIn;
    }

    public bool IsLiftIn()
    {
        return this.isLiftIn;
    }
}
