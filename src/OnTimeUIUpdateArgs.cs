/*
 * Event argument pairing the remaining time with its default value.
 */
using System;


public class OnTimeUIUpdateArgs : EventArgs
{
    public float CurrentRemainTime;
    public float DefaultRemainTime;
}
