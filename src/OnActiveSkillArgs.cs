/*
 * Event payload carrying a character ID for the active-skill event.
 */
using UnityEngine;

public class OnActiveSkillArgs : System.EventArgs
{
    public int CharacterID;
}
