/*
 * Event argument carrying one flag that says whether the check completed.
 */
using System;


public class OnCheckPasSkillCompleteArgs : EventArgs
{
    public bool IsCompleted;
}
