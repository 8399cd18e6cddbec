/*
 * Keeps the player's local save data, the server's user data and runtime flags in one singleton.
 * Awake caches the SocketNetManager before Start loads the save, because the save file name is
 * built from that manager's selected server and ID. When the app pauses, the code disconnects,
 * stops the manager's extra thread and then writes the save. The Check methods reconcile the
 * locally saved teams against the remote data. Remote captains, pets and bead codes replace the
 * local ones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using Packet;

public partial class Player : MonoSingleton<Player>
{
    public bool openNoticePageFlag = true;
    [UnityEngine.HeaderAttribute("Runtime Ref.")]
    public UIManager m_UIManager;
    public SocketNetManager m_SocketNetManager;
    public PlayerData.PlayerLocalSaveData m_LocalData;
    public UserData m_RemoteData;
    public AttributeUnit m_RemoteAttData;
    public PlayerInitialData m_IniData;
    [UnityEngine.HeaderAttribute("Runtime Param.")]
    public string m_CurrentPlayingStage;
    public UnityEngine.Sprite m_FacebookImage;
	public bool m_isOpenBonusStage = false;
	public int m_BonusStageID = -1;
    public int m_VersusWinTimes = 0;
    public int m_BonusWinBaseTimes = 0;
    public TutorialProgress m_TutorialProgress = TutorialProgress.TutorialProgressComplete;
    public bool m_GachaTutorial = false;
    public int m_FreeGachaStatus = 0;
    public int m_FreeGachaRemainTimes = 0;
    public int m_TutorialGachaCharacter = 0;

    //Ignore serialize for private.
    protected Player()
    {

    }

    void Awake()
    {
        // Must be set before Start runs, because every save path below reads this field.
        m_SocketNetManager = MonoSingleton<SocketNetManager>.Instance;
    }

    void Start()
    {
        LoadPlayerLocalSaveData();
    }

    void OnApplicationPause(bool _pauseStatus)
    {
        // Only the move into the paused state triggers the disconnect and save; resuming does
        // nothing here.
        if (_pauseStatus)
        {
            MonoSingleton<SocketNetManager>.Instance.DisconnectFromServer();
            MonoSingleton<SocketNetManager>.Instance.StopAnotherThread();

            SavePlayerLocalSaveData();
        }
    }

    public void SavePlayerLocalSaveData()
    {
        try
        {
            BinaryFormatter bf = new BinaryFormatter();
            // The name joins the server enum as a number with the selected ID. For example, server
            // 2 and ID 5 give "PlayerInfo25.data" under persistentDataPath.
            FileStream file = File.Create(
                                UnityEngine.Application.persistentDataPath + "/PlayerInfo" +
                                (int)m_SocketNetManager.m_CurrentSelectServer + m_SocketNetManager.m_CurrentSelectID + ".data");
            bf.Serialize(file, m_LocalData);
            file.Close();
        }
        catch (Exception e)
        {
        }
    }

    /// <summary>
    /// Deserializes the save file for the current server and ID if it exists. Otherwise it builds a
    /// fresh save from the initial-data asset. Either way, it ends by pointing the current team at
    /// an owned team.
    /// </summary>
    public void LoadPlayerLocalSaveData()
    {
        if (System.IO.File.Exists(
                    UnityEngine.Application.persistentDataPath + "/PlayerInfo" +
                    (int)m_SocketNetManager.m_CurrentSelectServer + m_SocketNetManager.m_CurrentSelectID + ".data"))
        {
            BinaryFormatter bf = new BinaryFormatter();
            FileStream file = File.Open(
                            UnityEngine.Application.persistentDataPath + "/PlayerInfo" +
                            (int)m_SocketNetManager.m_CurrentSelectServer + m_SocketNetManager.m_CurrentSelectID + ".data", FileMode.Open);
            try
            {
                PlayerData.PlayerLocalSaveData _data = (PlayerData.PlayerLocalSaveData)bf.Deserialize(file);
                this.m_LocalData = _data;
            }
            catch
            {
                // The stream is closed before the reset because ResetPlayerLocalSaveData deletes
                // this same file and then reloads.
                file.Close();
                ResetPlayerLocalSaveData();
                return;
            }
            file.Close();

            //Check the teams available or not
            if (this.m_LocalData.m_OwnedTeam.Count > 0)
                if (this.m_LocalData.m_OwnedTeam.IndexOf(this.m_LocalData.m_CurrentTeam) == -1)
                    this.m_LocalData.m_CurrentTeam = this.m_LocalData.m_OwnedTeam[0];
        }
        else
        {
            // Also kept in m_IniData, which CheckUserPets reloads and reads later.
            this.m_IniData = (PlayerInitialData)UnityEngine.Resources.Load("PlayerData/000000003", typeof(PlayerInitialData));
            this.m_LocalData = this.m_IniData.m_InitialLocalSaveData.DeepClone();
            foreach (var iniTeam in m_IniData.IniTeamList)
            {
                // Slot 0 of each initial team's character array becomes the captain, and slots 1
                // to 4 become the four pets, so each array needs at least five entries. A null or
                // empty item ID gives item code 0.
                this.m_LocalData.m_OwnedTeam.Add(new team
                {
                    captain = IDConverter.GetNumericID(iniTeam.m_CharacterIDAry[0]),
                    pet_list = new List<UserPet> {
                        new UserPet {
                            pet_code = IDConverter.GetNumericID(iniTeam.m_CharacterIDAry[1])
                        },
                        new UserPet {
                            pet_code = IDConverter.GetNumericID(iniTeam.m_CharacterIDAry[2])
                        },
                        new UserPet {
                            pet_code = IDConverter.GetNumericID(iniTeam.m_CharacterIDAry[3])
                        },
                        new UserPet {
                            pet_code = IDConverter.GetNumericID(iniTeam.m_CharacterIDAry[4])
                        },
                    },
                    item_code = !string.IsNullOrEmpty(iniTeam.m_ItemID)? IDConverter.GetNumericID(iniTeam.m_ItemID): 0,
                    bead_code = IDConverter.GetNumericID(iniTeam.m_OrbID),
                    dice_code = IDConverter.GetNumericID(iniTeam.m_DiceID)
                });
            }

            //Check the teams available or not
            if (this.m_LocalData.m_OwnedTeam.Count > 0)
                if (this.m_LocalData.m_OwnedTeam.IndexOf(this.m_LocalData.m_CurrentTeam) == -1)
                    this.m_LocalData.m_CurrentTeam = this.m_LocalData.m_OwnedTeam[0];
        }
    }

    /// <summary>
    /// Deleting the file first makes the reload take the no-file branch, so the save is rebuilt
    /// from the initial asset.
    /// </summary>
    public void ResetPlayerLocalSaveData()
    {
        if (System.IO.File.Exists(UnityEngine.Application.persistentDataPath + "/PlayerInfo" +
                    (int)m_SocketNetManager.m_CurrentSelectServer + m_SocketNetManager.m_CurrentSelectID + ".data"))
        {
            File.Delete(UnityEngine.Application.persistentDataPath + "/PlayerInfo" +
                (int)m_SocketNetManager.m_CurrentSelectServer + m_SocketNetManager.m_CurrentSelectID + ".data");
        }

        LoadPlayerLocalSaveData();
    }

    public string GetPlayerName()
    {
        // Unbound accounts get a fixed placeholder name instead of the server nickname.
        if (m_LocalData.m_IsBind)
        {
            return m_RemoteData.account_nickname;
        }
        else {
            return "KeyMan";
        }
    }

    public int gold
    {
        set
        {
            // Both remote copies are written so the user data and the attribute data report the
            // same gold.
            m_RemoteData.account_gold = value;
            m_RemoteAttData.account_gold = value;

            // The lobby panel is refreshed only while a lobby UI exists. Outside the lobby, only
            // the data changes.
            if(MonoSingleton<UIManager>.Instance.m_UILobby != null)
                MonoSingleton<UIManager>.Instance.m_UILobby.m_UIMainPanel.SetGold(value);
        }
        get
        {
            return m_RemoteData.account_gold;
        }
    }

    public int emerald
    {
        set
        {
            // The setter only forwards the value to the lobby's diamond display. The getter reads
            // its total from remote data.
            if (MonoSingleton<UIManager>.Instance.m_UILobby != null)
                MonoSingleton<UIManager>.Instance.m_UILobby.m_UIMainPanel.SetDiamond(value);
        }
        get
        {
            // The total is the sum of both emerald balances, for example 30 account plus 20
            // official gives 50.
            return m_RemoteData.account_emerald + m_RemoteData.official_emerald;
        }
    }

    public string GetLoginToken()
    {
        string KindString = "_Android";
		// Builds the device ID, an underscore, the server number, the selected ID and the fixed
		// platform suffix. For example, server 1 and ID 3 give "<device>_13_Android".
		return UnityEngine.SystemInfo.deviceUniqueIdentifier + "_" + (int)MonoSingleton<SocketNetManager>.Instance.m_CurrentSelectServer +
            MonoSingleton<SocketNetManager>.Instance.m_CurrentSelectID + KindString;
    }

    public int GetPlayerWorldBattleScore()
    {
        return (int)(m_RemoteData.standing_data.total_score);
    }

    #region UsrCheckerRegion
    /// <summary>
    /// 檢查 RemoteData、LocalData的Pet、Prop、Team是否一致，如果不一致，將強制RemoteData取代LocalData
    /// </summary>
    public void CheckUserTeams()
    {
        // CheckCurrentTeam runs last so that the current team is re-resolved after the captain,
        // pet and bead fixes.
        CheckUserRoles();
        CheckUserPets();
        CheckUserProps();
        CheckCurrentTeam();
    }
    public void CheckUserRoles()
    {
        foreach (var team in m_LocalData.m_OwnedTeam)
        {
            // A captain the server does not own is swapped for a remote role with the same code
            // divided by 100. For example, 100123 matches 100145, since both give 1001. With no
            // such role, the captain stays as it is.
            if (!Player.Instance.m_RemoteData.user_role.Exists(x => x.role_code == team.captain))
            {
                var remoteRole = Player.Instance.m_RemoteData.user_role.Find(x => x.role_code / 100 == team.captain / 100);
                if (remoteRole != null)
                {
                    team.captain = remoteRole.role_code;
                }
            }
        }
    }
    public void CheckUserPets()
    {
        // Indexes remote pets by code for lookups. ToDictionary needs every remote pet code to be
        // unique.
        var remotePets = Player.Instance.m_RemoteData.user_pet.ToDictionary(x => x.pet_code);

        foreach (var team in Player.Instance.m_LocalData.m_OwnedTeam)
        {
            UserPet remotePet = null;
            for (int i = 0; i < team.pet_list.Count; i++)
            {
                // A pet the server owns is replaced by the server's own object. Missing pets fall
                // back first to initial team 0's pet for the same slot, then to a fixed per-slot
                // list.
                remotePet = remotePets.ContainsKey(team.pet_list[i].pet_code) ? remotePets[team.pet_list[i].pet_code] : null;
                //若本地隊伍中的Pet，資料庫不存在，則檢查資料庫是否有相對應的初始角色
                if (remotePet == null)
                {
                    m_IniData = (PlayerInitialData)UnityEngine.Resources.Load("PlayerData/000000003", typeof(PlayerInitialData));
                    // Slot i here maps to character index i + 1, the same offset used when the
                    // default teams are built.
                    var initPet = remotePets.ContainsKey(IDConverter.GetNumericID(m_IniData.IniTeamList[0].m_CharacterIDAry[i + 1])) ? 
                        remotePets[IDConverter.GetNumericID(m_IniData.IniTeamList[0].m_CharacterIDAry[i + 1])] : null;

                    if (initPet == null)
                    {
                        //尚未存在
                        var commInitPetList = new int[] { 200361, 200411, 200461, 200771 };
                        // The fixed list has four entries indexed by slot, so this relies on teams
                        // having at most four pets.
                        if (!team.pet_list.Any(x => x.pet_code == commInitPetList[i]))
                        {
                            //取予大眾角色
                            team.pet_list[i] = (remotePets[commInitPetList[i]]);
                        }
                        else
                        {
                            //若取用大眾角色，但大眾角色已重複存在於隊伍，則取其他沒用過的
                            for (int x = 0; x < 4; x++)
                            {
                                // If the slot's default is already in the team, the first of the
                                // four defaults not yet used is taken. If all four are used, the
                                // slot is left unchanged.
                                if (!team.pet_list.Any(pet => pet.pet_code == commInitPetList[x]))
                                {
                                    team.pet_list[i] = (remotePets[commInitPetList[x]]);
                                    break;
                                }
                            }
                        }
                    }
                    else
                    {
                        //已存在，取予此初始角色
                        team.pet_list[i] = initPet;
                    }
                    continue;
                }
                else
                {
                    //存在則強置取予資料庫的RemotePet
                    team.pet_list[i] = remotePet;
                }
            }
        }
    }
    public void CheckUserProps()
    {
        foreach (var team in m_LocalData.m_OwnedTeam)
        {
            //檢查道具是否存在
            if (!Player.Instance.m_RemoteData.user_item.Exists(x => x.item_code == team.bead_code))
            {
                // Only the bead code is checked against the remote items. A missing bead is reset
                // to one fixed default code.
                team.bead_code = IDConverter.GetNumericID("O00002");
            }
        }
    }
    public void CheckCurrentTeam()
    {
        // Teams are matched by captain code, not by reference. With no match, the first owned team
        // is used, and with no teams the current team becomes null.
        var team = m_LocalData.m_OwnedTeam.Find(x => x.captain == m_LocalData.m_CurrentTeam.captain);
        if (team != null)
        {
            m_LocalData.m_CurrentTeam = team;
        }
        else if (m_LocalData.m_OwnedTeam.Count > 0)
        {
            m_LocalData.m_CurrentTeam = m_LocalData.m_OwnedTeam[0];
        }
        else
        {
            m_LocalData.m_CurrentTeam = null;
        }
    }

    #endregion

}
