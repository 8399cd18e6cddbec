/*
 * Event payload pairing a character ID with an HP value for UI setup.
 */
using UnityEngine;

public class OnUIInitialArgs : System.EventArgs
{
    public int CharacterID;
    public int HPValue;
}
