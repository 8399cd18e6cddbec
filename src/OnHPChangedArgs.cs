/*
 * Event payload pairing a character ID with an HP value for HP changes.
 */
using UnityEngine;

public class OnHPChangedArgs : System.EventArgs
{
    public int CharacterID;
    public int HPValue;
}
