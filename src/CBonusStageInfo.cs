/*
 * Serializable record of one bonus stage entry: id, type, content and flags.
 */
using System;
using UnityEngine;

[Serializable]
public class CBonusStageInfo
{
    public int id;
    public bool isGet;
    public bool needShow;
    public BonusType type;
    public string content;
}
