/*
 * Declares Panel as a Block subtype that adds only an empty constructor.
 */
using UnityEngine;

public class Panel : Block 
{
    public Panel() 
    {
    }
}
