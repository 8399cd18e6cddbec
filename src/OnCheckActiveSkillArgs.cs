/*
 * Event payload carrying a completion flag for the active-skill check.
 */
using UnityEngine;

public class OnCheckActiveSkillArgs : System.EventArgs
{
    public bool IsComplete;
}
