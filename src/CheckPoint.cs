/*
 * Serializable bundle of five boolean flags; ModelManager creates one per loaded battle model.
 */
using System;

[Serializable]
public class CheckPoint
{
    public bool isInFlag;
    public bool isShowFlag;
    public bool isAtkFlag;
    public bool isHitFlag;
    public bool isExitFlag;
}
