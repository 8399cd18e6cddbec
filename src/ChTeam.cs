/*
 * Serializable holder for a list of GameObjects, grouped as one unit.
 */
using UnityEngine ;
using System.Collections.Generic; // 引用字典表
using System;
[Serializable]
public class ChTeam
{
    public List<GameObject> Contain = new List<GameObject>();
}
