/*
 * Plain data record for an orb: its ID, its type and its current state.
 */
using UnityEngine;

public class Orb
{
    public enum States
    {
        Covered,
        DisCovered,
        Disabled,
    }

    public int OrbID;
    public TypeList OrbType;
    public States CurrentState;

}
