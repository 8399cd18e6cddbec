/*
 * Event argument carrying a single character ID for input events.
 */
using System;


public class OnPlayerInputArgs : EventArgs
{
    public int InputCharacterID;
}
