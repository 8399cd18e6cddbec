/*
 * Event argument types for client events such as enemy phases, dice, skills, login status,
 * ranking, echo and game values. Each derives from System.EventArgs and only holds public fields,
 * with no behavior of its own. Two of them, OnRequestSingleGameSuccessArgs and OnRcvRankRespArgs,
 * declare no fields at all, so a handler learns nothing from them beyond their type.
 */
using UnityEngine;

public class OnRequestEnemyPhaseSuccessArgs : System.EventArgs
{
    public int m_EnemyPhaseIndex;
}

public class OnGetEnemyAttackArgs : System.EventArgs
{
    public int m_AttackPoint;
}

public class OnGetEnemyUseItemArgs : System.EventArgs
{
    public int m_ItemID;
    public int m_ItemType;
    public int m_EffectValue;
}

public class OnGetEnemyDiscoverOrbArgs : System.EventArgs
{
    public int m_OrbID;
}

public class OnRequestDiceSuccessArgs : System.EventArgs
{
    public int m_DiceNum;
}

public class OnRequestSingleGameSuccessArgs : System.EventArgs
{

}

public class OnEnemyJoinGameArgs : System.EventArgs
{
    /// <summary>
    /// Unlike the int m_CharacterIndex in the skill argument types, this one is an array of
    /// strings.
    /// </summary>
    public string[] m_CharacterIndex;
    public string m_EnemyName;
    public string m_EnemySNSID;
}

public class OnGetDiceArgs : System.EventArgs
{
    public int m_DiceNum;
    public int m_DiceType;
}

public class OnGetLoginRespArgs : System.EventArgs
{
	public int Status;
}

public class OnGetEnemyPhaseResponseArgs : System.EventArgs
{
    public int PhaseIndex;
}

public class OnGetEnemyPhaseIndexArgs : System.EventArgs
{
    public int PhaseIndex;
}

public class OnGetSkillActiveArgs : System.EventArgs
{
    public int m_CharacterIndex;
    public int m_SkillIndex;
    public float m_AdditionalRate;
}

public class OnGetSkillRequestArgs : System.EventArgs
{
    public int m_CharacterIndex;
    public int m_SkillIndex;
}

public class OnGetSkillResponseArgs : System.EventArgs
{
    public bool m_IsSkillActive;
    public int m_RandomFactor;
}

public class OnGetGameStartRespArgs : System.EventArgs
{
    public int m_StartOrder;
}

public class OnGetGameValueArgs : System.EventArgs
{
    public int m_PlayerHealthPoint;
    public int m_PlayerActionPoint;
    public int m_EnemyHealthPoint;
    public int m_EnemyActionPoint;
    /// <summary>
    /// Its length is whatever the code that fills it chooses; nothing in this type fixes it.
    /// </summary>
    public int[] m_OrbState;
}
    
public class OnGetRatioResponseArgs : System.EventArgs
{
    public int UserID;
    public int RatioNum;
}

public class OnRcvRankRespArgs : System.EventArgs
{

}

public class OnGetEchoArgs : System.EventArgs
{
    public long EchoTimes;
}
