/*
 * ScriptableObject asset holding the starting local save data and a list of starting team setups,
 * each naming an item, orb, dice and up to five character IDs.
 */
using UnityEngine;
using static PlayerData;
using System.Collections.Generic;

public class PlayerInitialData : ScriptableObject
{
    public PlayerLocalSaveData m_InitialLocalSaveData;

    [Header("初始隊伍設定")]
    public List<PlayerIniTeam> IniTeamList = new List<PlayerIniTeam>();

    [System.Serializable()]
    public class PlayerIniTeam
    {
        public string m_ItemID;
        public string m_OrbID;
        public string m_DiceID;
        public string[] m_CharacterIDAry = new string[5];
    }
}
