/*
 * Event payload whose constructor creates a two-slot array for the eliminated orbs.
 */
using UnityEngine;

public class OnOrbEliminateArgs : System.EventArgs
{
    public Orb[] EliminateOrbs;

    public OnOrbEliminateArgs()
    {
        this.EliminateOrbs = new Orb[2];
    }
}
