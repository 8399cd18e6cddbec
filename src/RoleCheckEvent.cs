using UnityEngine;

/// <summary>
/// The battle model's animation events. The swing, the hit and the end of an attack raise the
/// model's cues in ModelManager.m_RoleCheckList, which the Attack-, Hit- and Exit-timed effects
/// wait for (EffectProcess). At the hit, the damage that this character's pairs queued on the
/// other side (m_NeedSubHealthAry) is taken from that side's health. Outside a battle, in the
/// check mode, the swing and the hit raise EffectCheckMode's triggers instead.
/// </summary>
public class RoleCheckEvent : MonoBehaviour
{
    /// <summary>
    /// The model's key in ModelManager (player 0..4, enemy 5..9), or -1 outside a battle.
    /// </summary>
    private int m_Key
    {
        get
        {
            foreach (var pair in MonoSingleton<ModelManager>.Instance.m_CharacterModelList)
            {
                if (pair.Value == gameObject)
                    return pair.Key;
            }
            return -1;
        }
    }

    /// <summary>
    /// The check mode's effect player, or null in a battle.
    /// </summary>
    private EffectCheckMode m_Check
    {
        get { return FindObjectOfType(typeof(EffectCheckMode)) as EffectCheckMode; }
    }

    public void SetAtkFlag()
    {
        int key = m_Key;
        if (key >= 0)
            MonoSingleton<ModelManager>.Instance.m_RoleCheckList[key].isAtkFlag = true;
        else
        {
            EffectCheckMode check = m_Check;
            if (check)
                check.m_isAtkTrigger = true;
        }
    }

    public void SetHitFlag()
    {
        int key = m_Key;
        if (key < 0)
        {
            EffectCheckMode check = m_Check;
            if (check)
                check.m_isHitTrigger = true;
            return;
        }
        MonoSingleton<ModelManager>.Instance.m_RoleCheckList[key].isHitFlag = true;

        StageData stageData = MonoSingleton<StageManager>.Instance.m_StageData;
        PlayerCharacter target = key < 5 ? stageData.GetEnemy() : stageData.GetPlayer();
        target.m_CurrentHealthPoint -= target.m_NeedSubHealthAry[key % 5];
        target.m_NeedSubHealthAry[key % 5] = 0;
    }

    public void SetExitFlag()
    {
        int key = m_Key;
        if (key >= 0)
            MonoSingleton<ModelManager>.Instance.m_RoleCheckList[key].isExitFlag = true;
    }
}
