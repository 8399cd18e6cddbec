/*
 * Marks orbs for the player side: when the owner, which must be the stage's player, acts with at
 * least two orbs whose first two types differ, each orb without a MarkOrbSign gets one with a
 * type-specific effect. The number of live marks is capped by the summed first affect values of
 * all settings, and the oldest mark is destroyed to make room. Signs report back through
 * RemoveOrbInQueue, and disabling destroys all marks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MarkOrb : BuffBase
{
    List<MarkOrbSign> _diceMarkedList = new List<MarkOrbSign>();
    /// <summary>
    /// -1 means not yet computed; the sum is taken on the first qualifying trigger and then kept,
    /// so settings added later do not change it.
    /// </summary>
    int markLimit = -1;

    void OnDisable()
    {
        base.OnDisable();

        foreach(var sign in _diceMarkedList.ToArray())
        {
            GameObject.Destroy(sign);
        }
        _diceMarkedList.Clear();
    }

    protected override void ExecOnce(SkillBase.CheckSkillData data)
    {
        if (_setting == null || data == null || data.activePlayer != _owner || _owner != StageManager.Instance.m_StageData.GetPlayer())
        {
            return;
        }

        if (data.orbList.Count < 2 || data.orbList[0].OrbType == data.orbList[1].OrbType)
        {
            return;
        }

        if (markLimit < 0)
        {
            markLimit = 0;

            foreach (var v in _dataDict.Values)
            {
                if (v.affectValues.Count <= 0)
                {
                    continue;
                }
                markLimit += (int)v.affectValues[0];
            }
        }

        // A zero or negative total turns marking off.
        if (markLimit <= 0)
        {
            return;
        }

        foreach (var dice in data.orbList)
        {
            var mark = dice.GetComponent<MarkOrbSign>();
            if (mark != null)
            {
                continue;
            }

            // Example: with a limit of 2 and two marks held, the first in the list is removed and
            // destroyed before the new orb is marked.
            if (_diceMarkedList.Count >= markLimit)
            {
                mark = _diceMarkedList[0];
                _diceMarkedList.RemoveAt(0);
                GameObject.Destroy(mark);
            }
            mark = dice.gameObject.AddComponent<MarkOrbSign>();
            GameObject effect = null;
            int idx = 1;
            // Fire, Wood, Soil and Aqua pick effects 1 to 4 and other types use 1; an index past
            // the end leaves the effect null.
            switch (dice.OrbType)
            {
                case TypeList.Fire:
                    idx = 1;
                    break;
                case TypeList.Wood:
                    idx = 2;
                    break;
                case TypeList.Soil:
                    idx = 3;
                    break;
                case TypeList.Aqua:
                    idx = 4;
                    break;
                default:
                    break;
            }

            if (_setting.effects != null && _setting.effects.Count > idx)
            {
                effect = _setting.effects[idx];
            }
            mark.Setup(effect, _owner, RemoveOrbInQueue);
            _diceMarkedList.Add(mark);
        }

        StageManager.Instance.m_EffectProcess.PlayItemMsgWithTag("SkillMarkOrb", _owner);
    }

    /// <summary>
    /// Handed to each sign in Setup; dropping the sign here stops it counting toward the limit.
    /// </summary>
    private void RemoveOrbInQueue(MarkOrbSign sign)
    {
        _diceMarkedList.Remove(sign);
    }
}
