/*
 * Sets up and holds the state of one battle stage between the player's side and the enemy's side.
 * LoadPlayerData reads the stage table, picks the play kind, builds both PlayerCharacter objects
 * from character prefabs and loads their models. LoadEffect and LoadEffectResource then fill the
 * shared effect pool, and PlayerDataInitial sets HP, dice, items and the orb manager reference for
 * a round. During play, other components read and write the flags, timers, random-value and
 * sent-orb queues kept here. Poison and burn damage over time are applied and cleared through the
 * Add/Active/Reset methods, and AddRound clears both.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// MonoBehaviour holding battle state. Most members are flag setters and getters, while the load
/// and initial methods must run in order: LoadPlayerData, then PlayerDataInitial, which depends on
/// m_PlayerAry built at the end of loading.
/// </summary>
public class StageData : MonoBehaviour
{
    private PlayerCharacter m_PlayerCharacter;  //Player
    private PlayerCharacter m_EnemyCharacter;   //Enemy
    private OrbManager m_OrbManager;    //Manage in Orb

    /// <summary>
    /// Advanced by 0.5 per AddRound call, so two calls move it forward by one whole round.
    /// </summary>
    private float m_NowRound;       //Current round
    private float m_RoundTimeLimit; //Countdown round time
    private float m_StageTimeLimit; //Countdown stage time

    private bool m_isPause;         //Pause game
    private bool m_isShowBurn;      //Show burn skill effect
    private bool m_canTurnOrb;      //Turn Orb
    private bool m_isDiceItem;      //When use dice item
    private bool m_isGameOver;      //When game over
    private bool m_isExitGame;      //When leave game
    private bool m_isNextStage;     //Play next stage
    private bool m_isPlayerTurn;    //When player play dice
    private bool m_isInItemShow;    //When item show
    private bool m_isHPBarActive;   //When got hurt
    private bool m_isWaitRestart;   //Restart this stage
    private bool m_isRestartSkill;  //Restart skill
    private bool m_isHow2PlayShow;  //Show how to play skill 
    private bool m_isDiceShakeFinish;   //Dice shake finish
    private bool m_isClickChangeTurn;   //When player want to change turn
    private bool m_isTeachChangeTurn = true;    //Now first change turn lesson
    private bool m_isTeachUseItem = true;       //Now first use item lesson
    private bool m_canEnemyShakeDice;   //Can enemy shake dice
    private bool m_isEnemyDiceShakeOK;  //Enemy shake dice success
    private bool m_isPlayerDiceShakeOK; //Player shake dice success
    private bool m_isSkillResetRound;   //Check Whether round skill need reset
    private bool m_isHowToPlay;         //How to play stage
    private bool m_isDisConnectUseItem; //Disconnect battle will use item

    /// <summary>
    /// FIFO of random values added through AddRandomAry and consumed by LoadScene and
    /// GetRandomValue.
    /// </summary>
    private Queue<int> m_RandomBuf;  //Random value buffer
    /// <summary>
    /// Orb IDs waiting for acknowledgement; CheckReceiveSendOrb only removes the head, so IDs must
    /// come back in the order they were added.
    /// </summary>
    private Queue<int> m_SendOrbQueue;   //The orb queue which already has been create
    private StagePhaseList m_CurrentPhase;  //Current skill phase
    /// <summary>
    /// Built in LoadModelResource as { player, enemy }; poison reset, effect loading and
    /// PlayerDataInitial iterate it, so they need loading to have finished.
    /// </summary>
    private PlayerCharacter[] m_PlayerAry;  //Player data queue 
	/// <summary>
	/// A single burn record shared by both sides, so only one burn can be active at a time until
	/// ResetBurnSkill clears it.
	/// </summary>
	private CNoneSuperpositionSkill m_BurnSkill = new CNoneSuperpositionSkill();		//Burn skill data

    private StageSetting m_StageSetting;    //Stage data from stage.csv
    private StagePlayKind m_StageplayKind;  //Stage play kind from stage.csv
	/// <summary>
	/// One slot per bonus reward, created in Start with empty defaults and filled in order by
	/// SetStageBonus.
	/// </summary>
	public CBonusStageInfo[] m_GetBonusInfo;//Stage bonus
    private int m_LoadResorceCount;         //Whether load all resource

    /// <summary>
    /// Set false at the start of LoadPlayerData and true only after every model load call in
    /// LoadModelResource has been issued.
    /// </summary>
    public bool m_isLoadPlayerDataComplete; //Checking variable for load resource

    // Use this for initialization
    private void Start ()
    {
        // The queues and the bonus array must exist before LoadPlayerData runs, because
        // SetStageBonus writes into m_GetBonusInfo.
        m_RandomBuf = new Queue<int>();
        m_SendOrbQueue = new Queue<int>();
		// Each slot starts as an unclaimed Dead entry with empty content; SetStageBonus overwrites
		// only as many slots as it finds rewards for.
		m_GetBonusInfo = new CBonusStageInfo[GameSetting.BONUS_STAGE_COUNT];
		
		for(int i = 0;i < m_GetBonusInfo.Length; i++)
		{
			m_GetBonusInfo[i] = new CBonusStageInfo();
			m_GetBonusInfo[i].id = i;
			m_GetBonusInfo[i].isGet = false;
			m_GetBonusInfo[i].needShow = false;
			m_GetBonusInfo[i].type = BonusType.Dead;
			m_GetBonusInfo[i].content = string.Empty;
		}
		
        // Sets the round timer, and sets the play kind to Noraml until LoadPlayerData reads the
        // real kind from the stage table.
        ResetRoundTime();
        m_StageplayKind = StagePlayKind.Noraml;
        // Cached here; the skill-stripping, dice and item branches later read this cached value.
        m_isHowToPlay = MonoSingleton<StageManager>.Instance.IsHow2Play();
    }

    void OnDisable()
    {
    }

    /// <summary>
    /// Instantiates a loaded character prefab for the player side and stores both the GameObject
    /// and its Character component at slot idx, recording idx as the row position.
    /// </summary>
    private void LoadPlayerFinish(Object _Obj,int idx)
    {
        m_PlayerCharacter.m_OwnedCharacterObj[idx] = Instantiate(_Obj) as GameObject;
        m_PlayerCharacter.m_OwnedCharacter[idx] = m_PlayerCharacter.m_OwnedCharacterObj[idx].GetComponent<Character>();
        m_PlayerCharacter.m_OwnedCharacter[idx].indexInRow = idx;
        // On bonus and how-to-play stages every normal skill is removed, and every last skill
        // except slot 0 is removed, so those characters keep only their first last skill.
        if (IsPlayBonusStage() || m_isHowToPlay == true)
        {
            for (int sIdx = 0; sIdx < m_PlayerCharacter.m_OwnedCharacter[idx].m_NormalSkillAry.Length; sIdx++)
            {
                m_PlayerCharacter.m_OwnedCharacter[idx].m_NormalSkillAry[sIdx] = null;
            }

            for (int sIdx = 1; sIdx < m_PlayerCharacter.m_OwnedCharacter[idx].m_LastSkillAry.Length; sIdx++)
            {
                m_PlayerCharacter.m_OwnedCharacter[idx].m_LastSkillAry[sIdx] = null;
            }
        }
    }

    /// <summary>
    /// Mirror of LoadPlayerFinish for the enemy side, with the same skill stripping on bonus and
    /// how-to-play stages.
    /// </summary>
    private void LoadEnemyFinish(Object _Obj, int idx)
    {
        m_EnemyCharacter.m_OwnedCharacterObj[idx] = Instantiate(_Obj) as GameObject;
        m_EnemyCharacter.m_OwnedCharacter[idx] = m_EnemyCharacter.m_OwnedCharacterObj[idx].GetComponent<Character>();
        m_EnemyCharacter.m_OwnedCharacter[idx].indexInRow = idx;
        if (IsPlayBonusStage() || m_isHowToPlay == true)
        {
            for (int sIdx = 0; sIdx < m_EnemyCharacter.m_OwnedCharacter[idx].m_NormalSkillAry.Length; sIdx++)
            {
                m_EnemyCharacter.m_OwnedCharacter[idx].m_NormalSkillAry[sIdx] = null;
            }

            for (int sIdx = 1; sIdx < m_EnemyCharacter.m_OwnedCharacter[idx].m_LastSkillAry.Length; sIdx++)
            {
                m_EnemyCharacter.m_OwnedCharacter[idx].m_LastSkillAry[sIdx] = null;
            }
        }
    }

    //Load character and model resource
    public void LoadPlayerData()
    {
        // Loads everything both sides need for the stage synchronously: table, play kind, bonus
        // list, characters, special-play skills and models. When it returns,
        // m_isLoadPlayerDataComplete is true.
        m_isLoadPlayerDataComplete = false;
        m_LoadResorceCount = 0;
        // The table key is the first two characters of the stage ID, for example "0112" gives
        // "01", while the last two digits select the row within that table.
        string find = MonoSingleton<Player>.Instance.m_CurrentPlayingStage.Substring(0, 2);
        m_StageSetting = StageSetting.Load(find);
        // This fixed ID always plays as Bonus2. Every other ID takes its kind from the table row,
        // for example "0112" gives 112 % 100 = 12 and reads StageList[11].
        if (MonoSingleton<Player>.Instance.m_CurrentPlayingStage == "0002")
        {
            m_StageplayKind = StagePlayKind.Bonus2;
        }
        else
        {
            int tempStageID = int.Parse(MonoSingleton<Player>.Instance.m_CurrentPlayingStage) % 100;
            m_StageplayKind = m_StageSetting.StageList[tempStageID - 1].PlayKind;
        }

        // Fills m_GetBonusInfo from the reward list now, because later bonus play reads it.
        SetStageBonus();

        // A new GameObject carries each side's PlayerCharacter. m_isEnemy is what ActiveBurnSkill
        // later uses to pick the burn target.
        m_PlayerCharacter = new GameObject("PlayerCharacter").AddComponent<PlayerCharacter>();
        m_PlayerCharacter.m_isEnemy = false;

        //If play bonus stage or how to play then put TestDice in player
		if (IsPlayBonusStage() || m_isHowToPlay == true)
		{
			// Bonus and how-to-play stages use this fixed dice ID instead of the dice in the
			// player's current team.
			m_PlayerCharacter.m_DiceID = "D00001";
		}
		else
		{
			m_PlayerCharacter.m_DiceID = IDConverter.GetStringID(MonoSingleton<Player>.Instance.m_LocalData.m_CurrentTeam.dice_code);
		}

        //If play how to play stage then Check stage ID back to first stage and replace player character ID
        if (m_isHowToPlay)
        {
            // Replaces the current stage ID after the play kind has already been chosen. Later
            // lookups that parse the stage ID, such as LoadScene and CreateOrbs, therefore use row
            // 1.
            MonoSingleton<Player>.Instance.m_CurrentPlayingStage = "0001";
			// The team has five slots: slot 0 is the leader (captain) and slots 1 to 4 are the
			// four pets, in pet_list order.
			m_PlayerCharacter.m_OwnedCharacterIndex = new string[] { "H00061001", "M00211001", "M00221001", "M00231001", "M00241001" };
        }
        else
        {
            Packet.team currentTeam;
			currentTeam = MonoSingleton<Player>.Instance.m_LocalData.m_CurrentTeam;
            m_PlayerCharacter.m_OwnedCharacterIndex = new string[] {IDConverter.GetStringID(currentTeam.captain),IDConverter.GetStringID(currentTeam.pet_list[0].pet_code),
                                                                    IDConverter.GetStringID(currentTeam.pet_list[1].pet_code),IDConverter.GetStringID(currentTeam.pet_list[2].pet_code),
                                                                    IDConverter.GetStringID(currentTeam.pet_list[3].pet_code)};
        }

        GameObject loadObj = null;
        int i = 0;

        //Load player character resource
        if (m_StageplayKind == StagePlayKind.Bonus2)
        {
            // Bonus2 gives the player a single character; every other kind loads all five slots.
            // LoadModelResource skips the same slots, so the two must stay in step.
            m_PlayerCharacter.m_OwnedCharacter = new Character[1];
            loadObj = MonoSingleton<ResourceManager>.Instance.LoadAsset("Character/" + m_PlayerCharacter.m_OwnedCharacterIndex[0] + ".prefab") as GameObject;
            LoadPlayerFinish(loadObj, 0);
        }
        else
        {
            m_PlayerCharacter.m_OwnedCharacter = new Character[5];
            for (i = 0; i < m_PlayerCharacter.m_OwnedCharacter.Length; i++)
            {
                loadObj = MonoSingleton<ResourceManager>.Instance.LoadAsset("Character/" + m_PlayerCharacter.m_OwnedCharacterIndex[i] + ".prefab") as GameObject;
                LoadPlayerFinish(loadObj, i);
            }
        }

        //Load enemy character resource
        m_EnemyCharacter = new GameObject("EnemyCharacter").AddComponent<PlayerCharacter>();
        // The enemy's roles and dice come from the stage table in single play, or from the
        // opponent's team received over the socket in versus play.
        m_EnemyCharacter.m_isEnemy = true;
        // In single play, GetSingleStageEnemyCharacterIndex returns null when the stage row does
        // not exist, so the stage ID must match a table row.
        if (MonoSingleton<StageManager>.Instance.m_isVersus == false)
        {
            m_EnemyCharacter.m_OwnedCharacterIndex = GetSingleStageEnemyCharacterIndex();
            m_EnemyCharacter.m_DiceID = GetSingleStageDiceID();
        }
        else
        {
            m_EnemyCharacter.m_OwnedCharacterIndex = new string[] {IDConverter.GetStringID(MonoSingleton<SocketNetManager>.Instance.m_EnemyTeam.captain),IDConverter.GetStringID(MonoSingleton<SocketNetManager>.Instance.m_EnemyTeam.pet_list[0].pet_code),
                                                                     IDConverter.GetStringID(MonoSingleton<SocketNetManager>.Instance.m_EnemyTeam.pet_list[1].pet_code),IDConverter.GetStringID(MonoSingleton<SocketNetManager>.Instance.m_EnemyTeam.pet_list[2].pet_code),
                                                                     IDConverter.GetStringID(MonoSingleton<SocketNetManager>.Instance.m_EnemyTeam.pet_list[3].pet_code)};
            m_EnemyCharacter.m_DiceID = IDConverter.GetStringID(MonoSingleton<SocketNetManager>.Instance.m_EnemyTeam.dice_code);
        }

        // For the enemy, both Bonus1 and Bonus2 load just one character. On Bonus1 the player
        // keeps five while the enemy has one.
        if (IsPlayBonusStage())
        {
            m_EnemyCharacter.m_OwnedCharacter = new Character[1];
            loadObj = MonoSingleton<ResourceManager>.Instance.LoadAsset("Character/" + m_EnemyCharacter.m_OwnedCharacterIndex[0] + ".prefab") as GameObject;
            LoadEnemyFinish(loadObj, 0);
        }
        else
        {
            m_EnemyCharacter.m_OwnedCharacter = new Character[5];
            for (i = 0; i < m_EnemyCharacter.m_OwnedCharacter.Length; i++)
            {
                loadObj = MonoSingleton<ResourceManager>.Instance.LoadAsset("Character/" + m_EnemyCharacter.m_OwnedCharacterIndex[i] + ".prefab") as GameObject;
                LoadEnemyFinish(loadObj, i);
            }
        }

        //Setting skill for front skill mark
        //Load front skill mark icon resource
        GameObject skillObj = null;

        // The three special play kinds each attach an extra skill to both leaders. The prefab is
        // fetched twice so that each side gets its own instance.
        if (m_StageplayKind == StagePlayKind.HellFire)
        {
			skillObj = MonoSingleton<ResourceManager>.Instance.LoadAsset("Prefab/SkillBurn.prefab") as GameObject;
			LoadPlayerSpecialPlayFinish(skillObj, "SkillBurn");
			skillObj = MonoSingleton<ResourceManager>.Instance.LoadAsset("Prefab/SkillBurn.prefab") as GameObject;
			LoadEnemySpecialPlayFinish(skillObj, "SkillBurn");
        }
        else if (m_StageplayKind == StagePlayKind.Poison)
        {
			skillObj = MonoSingleton<ResourceManager>.Instance.LoadAsset("Prefab/SkillPoison.prefab") as GameObject;
			LoadPlayerSpecialPlayFinish(skillObj, "SkillPoison");

			skillObj = MonoSingleton<ResourceManager>.Instance.LoadAsset("Prefab/SkillPoison.prefab") as GameObject;
			LoadEnemySpecialPlayFinish(skillObj, "SkillPoison");
        }
        else if (m_StageplayKind == StagePlayKind.Disorder)
        {
			skillObj = MonoSingleton<ResourceManager>.Instance.LoadAsset("Prefab/SkillConfusion.prefab") as GameObject;
			LoadPlayerSpecialPlayFinish(skillObj, "SkillConfusion");

			skillObj = MonoSingleton<ResourceManager>.Instance.LoadAsset("Prefab/SkillConfusion.prefab") as GameObject;
			LoadEnemySpecialPlayFinish(skillObj, "SkillConfusion");
        }
        

        // Model loading runs last because it also builds m_PlayerAry and sets the completion flag.
        LoadModelResource();
    }
    
    /// <summary>
    /// Instantiates a special-play skill prefab under the player's leader and appends its component
    /// as one extra normal skill. For example, a leader with 3 normal skills ends with 4, the new
    /// one at index 3.
    /// </summary>
    private void LoadPlayerSpecialPlayFinish(Object _Obj, string playKind)
    {
        GameObject skillObj = Instantiate(_Obj) as GameObject;
        skillObj.transform.SetParent(m_PlayerCharacter.m_OwnedCharacter[0].transform);
        int skillCount = m_PlayerCharacter.m_OwnedCharacter[0].m_NormalSkillAry.Length;
        // Arrays have fixed length, so the skills are copied into a buffer one longer, then copied
        // back into a new array of that size.
        SkillBase[] tempSkillAry = new SkillBase[skillCount + 1];
        for (int sIdx = 0; sIdx < skillCount; sIdx++)
        {
            tempSkillAry[sIdx] = m_PlayerCharacter.m_OwnedCharacter[0].m_NormalSkillAry[sIdx];
        }
        // The type of component to pull depends on the kind string; any kind other than burn or
        // poison, such as "SkillConfusion", is read as SkillSetting.
        if (playKind == "SkillBurn")
        {
            tempSkillAry[skillCount] = skillObj.GetComponent<SkillBurn>();
        }
        else if (playKind == "SkillPoison")
        {
            tempSkillAry[skillCount] = skillObj.GetComponent<SkillPoison>();
        }
        else
        {
            tempSkillAry[skillCount] = skillObj.GetComponent<SkillSetting>();
        }
        // Replaces the leader's array reference, so any other holder of the old array does not see
        // the added skill.
        m_PlayerCharacter.m_OwnedCharacter[0].m_NormalSkillAry = new SkillBase[skillCount + 1];
        for (int sIdx = 0; sIdx < m_PlayerCharacter.m_OwnedCharacter[0].m_NormalSkillAry.Length; sIdx++)
        {
            m_PlayerCharacter.m_OwnedCharacter[0].m_NormalSkillAry[sIdx] = tempSkillAry[sIdx];
        }
    }

    /// <summary>
    /// Same append as LoadPlayerSpecialPlayFinish, applied to the enemy's leader.
    /// </summary>
    private void LoadEnemySpecialPlayFinish(Object _Obj, string playKind)
    {
        GameObject skillObj = Instantiate(_Obj) as GameObject;
        skillObj.transform.SetParent(m_EnemyCharacter.m_OwnedCharacter[0].transform);
        int skillCount = m_EnemyCharacter.m_OwnedCharacter[0].m_NormalSkillAry.Length;
        SkillBase[] tempSkillAry = new SkillBase[skillCount + 1];
        for (int sIdx = 0; sIdx < skillCount; sIdx++)
        {
            tempSkillAry[sIdx] = m_EnemyCharacter.m_OwnedCharacter[0].m_NormalSkillAry[sIdx];
        }
        if (playKind == "SkillBurn")
        {
            tempSkillAry[skillCount] = skillObj.GetComponent<SkillBurn>();
        }
        else if (playKind == "SkillPoison")
        {
            tempSkillAry[skillCount] = skillObj.GetComponent<SkillPoison>();
        }
        else
        {
            tempSkillAry[skillCount] = skillObj.GetComponent<SkillSetting>();
        }
        m_EnemyCharacter.m_OwnedCharacter[0].m_NormalSkillAry = new SkillBase[skillCount + 1];
        for (int sIdx = 0; sIdx < m_EnemyCharacter.m_OwnedCharacter[0].m_NormalSkillAry.Length; sIdx++)
        {
            m_EnemyCharacter.m_OwnedCharacter[0].m_NormalSkillAry[sIdx] = tempSkillAry[sIdx];
        }
    }

    //Loade model resource
    private void LoadModelResource()
    {

        //Load player character model resource
        MonoSingleton<SocketNetManager>.Instance.m_FacebookAgent.AppEvent_UseRole(m_PlayerCharacter.m_OwnedCharacterIndex[0]);
        // m_PlayerAry is created here. It is the last step before loading completes, so anything
        // iterating both sides must run after LoadPlayerData.
        m_PlayerAry = new PlayerCharacter[] { m_PlayerCharacter, m_EnemyCharacter };
        // The first LoadModel argument selects the side (0 for player, 1 for enemy) and the third
        // the slot. Slot 0, the leader, is always loaded.
        MonoSingleton<ModelManager>.Instance.LoadModel(0, 0, 0, m_PlayerCharacter.m_OwnedCharacter[0].m_ModelID, null);

        // Player slots 1 to 4 exist only when not Bonus2, matching the array sizes chosen in
        // LoadPlayerData.
        if (m_StageplayKind != StagePlayKind.Bonus2)
        {
            MonoSingleton<ModelManager>.Instance.LoadModel(0, 0, 1, m_PlayerCharacter.m_OwnedCharacter[1].m_ModelID, null);
            MonoSingleton<ModelManager>.Instance.LoadModel(0, 0, 2, m_PlayerCharacter.m_OwnedCharacter[2].m_ModelID, null);
            MonoSingleton<ModelManager>.Instance.LoadModel(0, 0, 3, m_PlayerCharacter.m_OwnedCharacter[3].m_ModelID, null);
            MonoSingleton<ModelManager>.Instance.LoadModel(0, 0, 4, m_PlayerCharacter.m_OwnedCharacter[4].m_ModelID, null);
        }
        //Load enemy character model resource
        MonoSingleton<ModelManager>.Instance.LoadModel(1, 0, 0, m_EnemyCharacter.m_OwnedCharacter[0].m_ModelID, null);

        // Enemy slots 1 to 4 exist only on non-bonus stages, matching the one-character enemy
        // array on both bonus kinds.
        if (!IsPlayBonusStage())
        {
            MonoSingleton<ModelManager>.Instance.LoadModel(1, 0, 1, m_EnemyCharacter.m_OwnedCharacter[1].m_ModelID, null);
            MonoSingleton<ModelManager>.Instance.LoadModel(1, 0, 2, m_EnemyCharacter.m_OwnedCharacter[2].m_ModelID, null);
            MonoSingleton<ModelManager>.Instance.LoadModel(1, 0, 3, m_EnemyCharacter.m_OwnedCharacter[3].m_ModelID, null);
            MonoSingleton<ModelManager>.Instance.LoadModel(1, 0, 4, m_EnemyCharacter.m_OwnedCharacter[4].m_ModelID, null);
        }

        // LoadModel calls are only issued here; this flag reports that the calls were made, and
        // says nothing about the models themselves.
        m_isLoadPlayerDataComplete = true;
    }

    //Load resource of in and out effect
    public void LoadEffect()
    {
        // Starts the effect chain: in/out effects first, then LoadInOutEffectFinish calls
        // LoadEffectResource for skill effects.
        Object loadObj = MonoSingleton<ResourceManager>.Instance.LoadAsset("FX/InOutEffect");
        LoadInOutEffectFinish(loadObj);
    }

    //Load in out effect resource
    private void LoadInOutEffectFinish(Object _Obj)
    {
        // The instantiated holder object goes into the pool itself, and each effect listed on its
        // AssignEffect is loaded into the pool as well.
        GameObject EffectObj = Instantiate(_Obj) as GameObject;
        MonoSingleton<StageManager>.Instance.m_EffectProcess.AddEffectInPool(EffectObj);

        AssignEffect assignObj = EffectObj.GetComponent<AssignEffect>();
        // The first four entries are loaded on every stage, so m_InOutEffect must hold at least
        // four items.
        for (int i = 0; i < 4; i++)
        {
            MonoSingleton<StageManager>.Instance.m_EffectProcess.LoadEfffect(assignObj.m_InOutEffect[i]);
        }
        
        // Entries from index 4 onward are loaded only on non-bonus stages.
        if (!IsPlayBonusStage())
        {
            for (int i = 4; i < assignObj.m_InOutEffect.Count; i++)
            {
                MonoSingleton<StageManager>.Instance.m_EffectProcess.LoadEfffect(assignObj.m_InOutEffect[i]);
            }
        }
        // Chained here, so skill effects load after the in/out effects whenever LoadEffect is
        // used.
        LoadEffectResource();
    }

    //Load fog and bg resource
    private void LoadPositionFinish(Object _Obj)
    {
        // Places a stage-wide effect at the origin at unit scale, makes it active and puts it into
        // the effect pool.
        GameObject tempObj = Instantiate(_Obj) as GameObject;
        tempObj.transform.localScale = new Vector3(1f, 1f, 1f);
        tempObj.transform.position = new Vector3(0f, 0f, 0f);
        tempObj.SetActive(true);

        MonoSingleton<StageManager>.Instance.m_EffectProcess.AddEffectInPool(tempObj);
    }

    //Load skill effect resource
    public void LoadEffectResource()
    {
        // Loads into the pool the effect prefabs of the skills each side can use. Entries whose
        // effectObj is missing are skipped, and so are destroyed or null skills, through Unity's
        // object truth test.
        EffectProcess EP = MonoSingleton<StageManager>.Instance.m_EffectProcess;

        //Load all resource of ultra skill for play bonus stage
        if (IsPlayBonusStage())
        {
            // Bonus stages load the attack and last-skill effects of every player character, plus
            // only the enemy leader's last skills. Normal-skill effects are not loaded, since
            // LoadPlayerFinish removed those skills on bonus stages.
            foreach (var hero in m_PlayerCharacter.m_OwnedCharacter)
            {
                if (hero.m_Attack)
                {
                    foreach(var eff in hero.m_Attack.FXPrefab)
                    {
                        if (eff.effectObj)
                        {
                            EP.LoadEfffect(eff);
                        }
                    }
                }
                foreach (var skill in hero.m_LastSkillAry)
                {
                    if (skill)
                    {
                        foreach(var eff in skill.FXPrefab)
                        {
                            if (eff.effectObj)
                            {
                                EP.LoadEfffect(eff);
                            }
                        }
                    }
                }
            }
            foreach (var skill in m_EnemyCharacter.m_OwnedCharacter[0].m_LastSkillAry)
            {
                if (skill)
                {
                    foreach(var eff in skill.FXPrefab)
                    {
                        if (eff.effectObj)
                        {
                            EP.LoadEfffect(eff);
                        }
                    }
                }
            }
        }
        //Load all resource of normal skill
        else
        {
            // Poison stages also place the bubble and fog effects in the scene before the
            // per-character effects are loaded.
            if (m_StageplayKind == StagePlayKind.Poison)
            {
                Object loadObj = MonoSingleton<ResourceManager>.Instance.LoadAsset("FX/FX_Posion_Bubble.prefab");
                LoadPositionFinish(loadObj);

                loadObj = MonoSingleton<ResourceManager>.Instance.LoadAsset("FX/FX_Posion_Fog.prefab");
                LoadPositionFinish(loadObj);
            }
                // Non-bonus stages walk both sides and load attack, normal-skill and last-skill
                // effects for every owned character.
                foreach (var player in m_PlayerAry)
                {
                    foreach (var hero in player.m_OwnedCharacter)
                    {
                        if (hero.m_Attack)
                        {
                            foreach (var eff in hero.m_Attack.FXPrefab)
                            {
                                if (eff.effectObj)
                                {
                                    EP.LoadEfffect(eff);
                                }
                            }
                        }
                        foreach (var skill in hero.m_NormalSkillAry)
                        {
                            if (skill)
                            {
                                foreach (var eff in skill.FXPrefab)
                                {
                                    if (eff.effectObj)
                                    {
                                        EP.LoadEfffect(eff);
                                    }
                                }
                            }
                        }
                        foreach (var skill in hero.m_LastSkillAry)
                        {
                            if (skill)
                            {
                                foreach (var eff in skill.FXPrefab)
                                {
                                    if (eff.effectObj)
                                    {
                                        EP.LoadEfffect(eff);
                                    }
                                }
                            }
                        }
                    }
                }
            
        }
    }

    //Set up Player Character data at first time and reset it at second round
    public void PlayerDataInitial()
    {
        // Resets both sides for a round: stats, action points, HP, dice values, attack multipliers
        // and items. It also grabs the orb manager from the loaded scene, so it needs
        // LoadPlayerData and the scene load to have run.
        foreach (var player in m_PlayerAry)
        {
            player.Initial();
            player.m_GamePlayerInfo.maxHealthPoint = 0;
            player.m_GamePlayerInfo.attackPoint = 0;
            player.m_GamePlayerInfo.speedPoint = 0;
            player.m_GamePlayerInfo.patiencePoint = 0;
            player.m_GamePlayerInfo.defenseMultiple = 1f;

            player.m_CurrentActionPoint = 0;
            // On bonus stages the player starts with 99 action points and the enemy with 0.
            if ((player == m_PlayerCharacter) && IsPlayBonusStage())
            {
                m_PlayerCharacter.m_CurrentActionPoint = 99;
            }
			
            player.m_NextActionPoint = 0;

            //Set HP setting of bonus stage 
            if ((player == m_EnemyCharacter) && IsPlayBonusStage())
            {
                // A bonus enemy's HP comes from the row's AttackPoint column; Bonus2 then replaces
                // it with a flat 100.
                int tempStageID = int.Parse(MonoSingleton<Player>.Instance.m_CurrentPlayingStage) % 100;
                m_EnemyCharacter.m_CalcPlayerInfo.maxHealthPoint = m_StageSetting.StageList[tempStageID - 1].AttackPoint;

                // Bonus2 replaces the table value just set with a flat 100.
                if (m_StageplayKind == StagePlayKind.Bonus2)
                {
                    m_EnemyCharacter.m_CalcPlayerInfo.maxHealthPoint = 100;
                }
            }
            //Set HP setting of other stage 
            else
            {
                //Get rank info from server
                int tempRank = MonoSingleton<Player>.Instance.m_RemoteAttData.battle_rank;
                
                //Check Is this online pvp battle or multiple battle
                if (player == m_EnemyCharacter)
                {
                    // The player's rank comes from server data. The enemy uses the opponent's rank
                    // in versus play and 0 in single play, so a single-play enemy gets no rank
                    // bonus.
                    if (MonoSingleton<StageManager>.Instance.m_isVersus)
                    {
                        tempRank = MonoSingleton<SocketNetManager>.Instance.m_EnemyRank;
                    }
                    else
                    {
                        tempRank = 0;
                    }
                }
                // Max HP is the sum of every character's healthPoint plus the rank bonus rank -
                // rank / ADV_RANK_BASE, using integer division. For instance, if ADV_RANK_BASE
                // were 10, rank 25 would add 25 - 2 = 23.
                player.m_Rank = tempRank;
                //Get formula for calculate player total HP value
                player.m_CalcPlayerInfo.maxHealthPoint = player.m_OwnedCharacter[0].healthPoint + (tempRank - tempRank / GameSetting.ADV_RANK_BASE);
                for (int i = 1; i < player.m_OwnedCharacter.Length; i++)
                {
                    player.m_CalcPlayerInfo.maxHealthPoint += player.m_OwnedCharacter[i].healthPoint;
                }

                //Change player bonus stage hp to 100
                if (player == m_PlayerCharacter && m_StageplayKind == StagePlayKind.Bonus2)
                {
                    // The player also runs this branch on bonus stages; on Bonus2 the computed
                    // value is replaced by 100.
                    m_PlayerCharacter.m_CalcPlayerInfo.maxHealthPoint = 100;
                }

                //Change player how to play stage hp to 60
                if (m_isHowToPlay)
                {
                    // On how-to-play stages only the enemy's HP is fixed at 60; the player keeps
                    // the computed value.
                    if (player == m_EnemyCharacter)
                    {
                        player.m_CalcPlayerInfo.maxHealthPoint = 60;
                    }
                }
            }

            //Set dice data
            for (int i = 1; i < player.m_OwnedCharacter.Length; i++)
            {
                // Pets in slots 1 and up store m_Speed as a single number. TryParse leaves 0 when
                // parsing fails. With one character, as on Bonus2, the loop does not run.
                int speed = 0;
                int.TryParse(player.m_OwnedCharacter[i].m_Speed, out speed);
                player.m_DicePoint[i] = speed;
            }

            //If this stage is how to play stage then change all hero skill value
            if (MonoSingleton<StageManager>.Instance.IsHow2Play()) 
            {
                // The leader's speed is overwritten before it is split below, so the fixed
                // tutorial dice values take effect; pet attack values are set per slot.
                if (player == m_PlayerCharacter)
				{
                    //Set leader dice value
					player.m_OwnedCharacter[0].m_Speed = "2,5";
                    //Set all pet skill value
					player.m_OwnedCharacter[1].m_AttackPointValue = 6;
					// These writes assume a five-character team, which how-to-play always loads.
					player.m_OwnedCharacter[2].m_AttackPointValue = 6;
					player.m_OwnedCharacter[3].m_AttackPointValue = 17;
					player.m_OwnedCharacter[4].m_AttackPointValue = 7;
				}
				else
				{
                    //Set leader dice value
					player.m_OwnedCharacter[0].m_Speed = "2,3";  //When enemy is 60 hp
                    //Set all pet skill value
					player.m_OwnedCharacter[1].m_AttackPointValue = 14;
					player.m_OwnedCharacter[2].m_AttackPointValue = 6;
					player.m_OwnedCharacter[3].m_AttackPointValue = 9;
					player.m_OwnedCharacter[4].m_AttackPointValue = 22;
				}
			}
            //Put dice value in player leader data
            string[] speedValue = player.m_OwnedCharacter[0].m_Speed.Split(',');
            // The leader's m_Speed must hold two comma-separated integers, for example "2,5" gives
            // m_DicePoint[0] = 2 and m_DicePoint[5] = 5. A value without a comma leaves the Split
            // result with one element.
            player.m_DicePoint[0] = int.Parse(speedValue[0]);
            player.m_DicePoint[5] = int.Parse(speedValue[1]);

            //Set constant data to player object
            player.m_CalcPlayerInfo.defenseMultiple = player.m_GamePlayerInfo.defenseMultiple;
            // Current HP starts at the max just computed, so every call to this method refills HP.
            player.m_GamePlayerInfo.maxHealthPoint = player.m_CalcPlayerInfo.maxHealthPoint;
            player.m_GamePlayerInfo.speedPoint = player.m_CalcPlayerInfo.speedPoint;
            player.m_CurrentHealthPoint = player.m_GamePlayerInfo.maxHealthPoint;

            //Set player attack multiple leader and pet value
            player.m_CalcPlayerInfo.attackPoint = 0;
            // Resets all five attack multiplier slots of every character to 1, so m_AtkMultipleAry
            // must have at least five entries.
            for (int i = 0; i < player.m_OwnedCharacter.Length; i++)
            {
                for (int shootIdx = 0; shootIdx < 5; shootIdx++)
                {
                    player.m_OwnedCharacter[i].m_AtkMultipleAry[shootIdx] = 1f;
                }
            }
        }

        //Change enemy skill value by extreme power stage ID
        if (m_StageplayKind == StagePlayKind.ExtremePower)
        {
            // On ExtremePower stages the enemy leader's attack value comes from the row's
            // AttackPoint column, and only when the row exists.
            int tempStageID = int.Parse(MonoSingleton<Player>.Instance.m_CurrentPlayingStage) % 100;
            if (m_StageSetting.StageList.Count >= tempStageID)
            {
                m_EnemyCharacter.m_OwnedCharacter[0].m_AttackPointValue = m_StageSetting.StageList[tempStageID - 1].AttackPoint;  //extreme power
            }
        }

        //Set item 
        {
            // The block scope keeps useItemID local. The player's requested item comes from the
            // current team, even on stages that override it below.
            string useItemID = IDConverter.GetStringID(MonoSingleton<Player>.Instance.m_LocalData.m_CurrentTeam.item_code);
            //If it is bonus stage or how to play stage then use no item
            if (IsPlayBonusStage())
            {
                // Bonus stages give neither side an item.
                useItemID = string.Empty;
                m_PlayerCharacter.SetItem(useItemID);
                m_EnemyCharacter.SetItem(useItemID);
            }
            else if (m_isHowToPlay == true)
            {
                // How-to-play gives the player a fixed item and the enemy none.
                m_PlayerCharacter.SetItem("I04001");
                m_EnemyCharacter.SetItem(string.Empty);
            }
            else
            {
                // The player's team item is dropped if the account holds none. Find returns null
                // when the item is absent, which counts as holding none.
                if (useItemID != null && useItemID != string.Empty)
                {
                    // A positive amount of this item in the account's remote item list is
                    // required. A zero or negative amount clears the player's item to empty.
                    int itemNumId = IDConverter.GetNumericID(useItemID);
                    var recvItem = MonoSingleton<Player>.Instance.m_RemoteData.user_item.Find(x => x.item_code == itemNumId);
                    int itemAmount = (recvItem != null) ? recvItem.item_amount : 0;
                    if (itemAmount <= 0)
                    {
                        useItemID = string.Empty;
                    }
                }
                m_PlayerCharacter.SetItem(useItemID);

                // In single play the enemy item comes from the table row and can be null when the
                // row is missing; in versus play it is the opponent team's item.
                if (!MonoSingleton<StageManager>.Instance.m_isVersus)
                {
                    useItemID = GetSingleStageUseItem();
                }
                else
                {
                    useItemID = IDConverter.GetStringID(MonoSingleton<SocketNetManager>.Instance.m_EnemyTeam.item_code);
                }

                m_EnemyCharacter.SetItem(useItemID);
            }
            // Cleared every round, so a disconnect item flag set by SetDisconnectUseItem only
            // lasts until the next initial call.
            m_isDisConnectUseItem = false;

            // The UI refresh, position reset and orb manager lookup depend on both sides being set
            // up. CreateOrbs and ActiveLandmineSkill read m_OrbManager, so they rely on this
            // lookup having run.
            MonoSingleton<UIManager>.Instance.m_UIBattle.SetPlayerIcon();
            MonoSingleton<UIManager>.Instance.m_UIBattle.SetPlayerName();
            MonoSingleton<UIManager>.Instance.m_UIBattle.m_UIMonsterInfo.RefreshInfo();
            MonoSingleton<ModelManager>.Instance.ResetPos(true);

            //Set orb manager data from scene
            m_OrbManager = MonoSingleton<SceneManager>.Instance.GetComponentInChildren<SceneRoot>().m_OrbManager;
        }
    }

    //Request scene ratio data from server
    public void RequestScene()
    {
        //If it is multiple battle or offline single battle
        if (!MonoSingleton<StageManager>.Instance.m_isVersus || MonoSingleton<StageManager>.Instance.IsLostConnect() || MonoSingleton<SocketNetManager>.Instance.IsGameHost)
        {
            // In single play, after a lost connection, or on the host, one value in the range 0 to
            // 100 is requested. A versus client that is not the host makes no request here.
            MonoSingleton<StageManager>.Instance.m_BattleEventProc.RequestUseRatio(0, 100);
        }
    }

    //Load scene by random value in multiple battle or by stage setting in single battle
    public void LoadScene()
    {
        // In versus play the scene comes from the next buffered random value, so IsReceiveScene
        // must be true first: Dequeue on an empty Queue throws InvalidOperationException.
        int sceneIdx = 0;
        //Random in multiple battle
        if (MonoSingleton<StageManager>.Instance.m_isVersus == true)
        {
			//Get sequence first random value
            int idx = m_RandomBuf.Dequeue();
			//Get random value about used in enum sceneset
            sceneIdx = idx % 11;
			//Scenes excluded from random result go back to first scene
            switch(sceneIdx)
			{
			// The value is reduced with % 11, and results 2, 8, 9 and 10 fall back to scene 0. For
			// example, 37 gives 4 and loads scene 4, while 13 gives 2 and loads scene 0.
			case 2:
			case 8:
			case 9:
			case 10:
				sceneIdx = 0;
				break;
			}
            // The chosen index is cast straight to BattleSceneList, so its enum values 0 to 10
            // line up with these results.
            MonoSingleton<SceneManager>.Instance.LoadScene<BattleSceneList>((BattleSceneList)sceneIdx);
        }
        //Load specific stage in single battle
        else
        {
			//Load specific stage index by stage ID
			int tempStageID = int.Parse(MonoSingleton<Player>.Instance.m_CurrentPlayingStage) % 100;
			// The row check keeps tempStageID - 1 inside the list for IDs of 1 or more. When the
			// row is missing, no scene is loaded.
			if (m_StageSetting.StageList.Count >= tempStageID)
			{
				BattleSceneList sceneEx = m_StageSetting.StageList[tempStageID - 1].Scene;
				// A row whose scene is Scene_Max loads Scene05 instead.
				if (m_StageSetting.StageList[tempStageID - 1].Scene == BattleSceneList.Scene_Max)
				{
					sceneEx = BattleSceneList.Scene05;
				}
				MonoSingleton<SceneManager>.Instance.LoadScene<BattleSceneList>(sceneEx);
			}
        }
    }

    public bool IsReceiveScene()
    {
        // True once at least one random value is buffered, which is what LoadScene's versus branch
        // dequeues.
        if (m_RandomBuf.Count > 0)
        {
            return true;
        }
        return false;
    }

    //Create orbs by stage ID or bonus play kind
    public void CreateOrbs()
    {
        //Create orbs in multiple battle
        if (MonoSingleton<StageManager>.Instance.m_isVersus == true)
        {
            // Every versus battle uses the same fixed orb layout, regardless of stage.
            m_OrbManager.CreateOrbs(OrbAmountList.B2_G2_R2_Y2);
        }
        else
        {
            //Create orbs by stage ID
			int tempStageID = int.Parse(MonoSingleton<Player>.Instance.m_CurrentPlayingStage) % 100;
			// When the row is missing, no orbs are created at all.
			if(m_StageSetting.StageList.Count >= tempStageID)
			{
				// Bonus2 uses the orb manager's bonus layout; every other single-play kind uses
				// the row's OrbAmount.
				if (m_StageplayKind == StagePlayKind.Bonus2)
				{
					m_OrbManager.CreateBonusOrbs();
				}
				else
				{
					OrbAmountList enemyOrbAmount = m_StageSetting.StageList[tempStageID - 1].OrbAmount;
					m_OrbManager.CreateOrbs(enemyOrbAmount);
				}
                return;
			}
        }
    }

	/// <summary>
	/// Copies rewards from the data center's bonus list into m_GetBonusInfo in list order, at most
	/// BONUS_STAGE_COUNT of them. Types 1, 2 and 16 map to Item, MoneyBig and Diamond; entries of
	/// other types are skipped.
	/// </summary>
	public void SetStageBonus()
	{
		// Counts filled slots, so the bonus slots stay packed from index 0 whatever the position
		// of each reward in the source list.
		int bonusListCount = 0;
		for(int i = 0; i < MonoSingleton<DataCenter>.Instance.m_BonusStageRewardList.Count; i++)
		{
			//Item bonus
			if (MonoSingleton<DataCenter>.Instance.m_BonusStageRewardList[i].reward_type == 1)
			{
				// Once all slots are filled, break leaves the outer loop, and any further rewards
				// are dropped.
				if(bonusListCount >= GameSetting.BONUS_STAGE_COUNT)
				{
					break;
				}
				m_GetBonusInfo[bonusListCount].id = bonusListCount;
				m_GetBonusInfo[bonusListCount].type = BonusType.Item;
				// Content joins the code and amount strings with no separator, for example code 3
				// and amount 50 give "350".
				m_GetBonusInfo[bonusListCount].content = MonoSingleton<DataCenter>.Instance.m_BonusStageRewardList[i].reward_code.ToString()
					+ MonoSingleton<DataCenter>.Instance.m_BonusStageRewardList[i].reward_amount.ToString();
                ++bonusListCount;
            }
			//Money bonus
			if (MonoSingleton<DataCenter>.Instance.m_BonusStageRewardList[i].reward_type == 2)
			{
				if(bonusListCount >= GameSetting.BONUS_STAGE_COUNT)
				{
					break;
				}
				m_GetBonusInfo[bonusListCount].id = bonusListCount;
				m_GetBonusInfo[bonusListCount].type = BonusType.MoneyBig;
				m_GetBonusInfo[bonusListCount].content = MonoSingleton<DataCenter>.Instance.m_BonusStageRewardList[i].reward_code.ToString()
					+ MonoSingleton<DataCenter>.Instance.m_BonusStageRewardList[i].reward_amount.ToString();
                ++bonusListCount;
            }
			//Diamond bonus
			if (MonoSingleton<DataCenter>.Instance.m_BonusStageRewardList[i].reward_type == 16)
			{
				if(bonusListCount >= GameSetting.BONUS_STAGE_COUNT)
				{
					break;
				}
				m_GetBonusInfo[bonusListCount].id = bonusListCount;
				m_GetBonusInfo[bonusListCount].type = BonusType.Diamond;
				m_GetBonusInfo[bonusListCount].content = MonoSingleton<DataCenter>.Instance.m_BonusStageRewardList[i].reward_code.ToString()
					+ MonoSingleton<DataCenter>.Instance.m_BonusStageRewardList[i].reward_amount.ToString();
                ++bonusListCount;
            }
		}
	}

    //Get orb manager script
    public OrbManager GetOrbManager()
    {
        return m_OrbManager;
    }

    //Get player character
    public PlayerCharacter GetPlayer()
    {
        return m_PlayerCharacter;
    }

    //Get enemy character
    public PlayerCharacter GetEnemy()
    {
        return m_EnemyCharacter;
    }

    //Get now play dice character
    public PlayerCharacter GetActivePlayer()
    {
        if (m_isPlayerTurn)
        {
            return m_PlayerCharacter;
        }
        return m_EnemyCharacter;
    }

    public float GetNowRound()
    {
        return m_NowRound;
    }

    /// <summary>
    /// Each call adds half a round and clears both poison and burn, so damage over time only lasts
    /// until the next call.
    /// </summary>
    public void AddRound()
    {
        m_NowRound += 0.5f;
        ResetPoisonSkill();
        ResetBurnSkill();
    }

    //Count stage time
    public void ResetStageTime()
    {
        // Only TimeLimit stages set the stage timer, to AttackPoint times TIME_SCALE from the row.
        // For other kinds the field stays at 0 and IsStageTimeEnd reports true.
        if (m_StageplayKind == StagePlayKind.TimeLimit)
        {
            int tempStageID = int.Parse(MonoSingleton<Player>.Instance.m_CurrentPlayingStage) % 100;
            if (m_StageSetting.StageList.Count >= tempStageID)
            {
                m_StageTimeLimit = m_StageSetting.StageList[tempStageID - 1].AttackPoint * GameSetting.TIME_SCALE;
            }
        }
    }

    /// <summary>
    /// Subtracts only while time is left, so the value can dip below zero by at most one step and
    /// then stops changing.
    /// </summary>
    public void SubStageTime(float time)
    {
        if (m_StageTimeLimit > 0)
        {
            m_StageTimeLimit -= time;
        }
    }

    /// <summary>
    /// Reports true once the stage timer reaches zero or below.
    /// </summary>
    public bool IsStageTimeEnd()
    {
        if (m_StageTimeLimit <= 0f)
        {
            return true;
        }
        return false;
    }

    //Count round time
    public void ResetRoundTime()
    {
        // Bonus1 round time comes from the row's AttackMultiple column times TIME_SCALE; every
        // other kind uses TIME_LIMIT times TIME_SCALE.
        if (m_StageplayKind == StagePlayKind.Bonus1)
        {
            int tempStageID = int.Parse(MonoSingleton<Player>.Instance.m_CurrentPlayingStage) % 100;
            if (m_StageSetting.StageList.Count >= tempStageID)
            {
                // A missing row leaves the previous round time in place.
                m_RoundTimeLimit = m_StageSetting.StageList[tempStageID - 1].AttackMultiple * GameSetting.TIME_SCALE;
            }

        }
        else
        {
            m_RoundTimeLimit = GameSetting.TIME_LIMIT * GameSetting.TIME_SCALE;
        }
    }

    public float GetRoundTime()
    {
        return m_RoundTimeLimit;
    }

    /// <summary>
    /// Same guard as SubStageTime: no subtraction once the round timer is at or below zero.
    /// </summary>
    public void SubRoundTime(float time)
    {
        if (m_RoundTimeLimit > 0)
        {
            m_RoundTimeLimit -= time;
        }
    }

    /// <summary>
    /// Adds time with no upper bound and no guard, so it can also raise a timer that has gone
    /// negative.
    /// </summary>
    public void BonusStageAddRoundTime(float time)
    {
        m_RoundTimeLimit += time;
    }

    /// <summary>
    /// The two sides alternate through one flag: after a flip, GetActivePlayer and IsPlayerTurn
    /// report the other side.
    /// </summary>
    public void ChangeTurn()
    {
        m_isPlayerTurn = !m_isPlayerTurn;
    }

    public bool IsPlayerTurn()
    {
        return m_isPlayerTurn;
    }

    public bool IsEnemyTurn()
    {
        return !m_isPlayerTurn;
    }

    public void SetEnemyDiceShakeStatus(bool isReady)
    {
        m_isEnemyDiceShakeOK = isReady;
    }

    public bool IsEnemyDiceShakeOK()
    {
        return m_isEnemyDiceShakeOK;
    }

    public void SetPlayerDiceShakeStatus(bool isReady)
    {
        m_isPlayerDiceShakeOK = isReady;
    }

    public bool IsPlayerDiceShakeOK()
    {
        return m_isPlayerDiceShakeOK;
    }

    public void SetDiceShakeStatus(bool isFinish)
    {
        m_isDiceShakeFinish = isFinish;
    }

    public bool IsDiceShakeFinish()
    {
        return m_isDiceShakeFinish;
    }

    public void SetItemStatus(bool isActive)
    {
        m_isInItemShow = isActive;
    }

    public bool IsItemShow()
    {
        return m_isInItemShow;
    }

    public void SetChangeTurnFlag(bool isChange)
    {
        m_isClickChangeTurn = isChange;
    }

    public bool IsChangeTurnClick()
    {
        return m_isClickChangeTurn;
    }

    public void SetRestartSkill(bool isRestart)
    {
        m_isRestartSkill = isRestart;
    }

    public bool IsRestartSkill()
    {
        return m_isRestartSkill;
    }

    public void SetUseDiceItem(bool isUse)
    {
        m_isDiceItem = isUse;
    }

    public bool IsUseDiceItem()
    {
        return m_isDiceItem;
    }

    public void SetSkillReset(bool isReset)
    {
        m_isSkillResetRound = isReset;
    }

    public bool IsSkillResetActive()
    {
        return m_isSkillResetRound;
    }

    public void SetShowHow2Play(bool isShow)
    {
        m_isHow2PlayShow = isShow;
    }

    public bool IsHow2PlayShow()
    {
        return m_isHow2PlayShow;
    }

    public void SetPauseState(bool isPause)
    {
        m_isPause = isPause;
    }

    public bool IsInPause()
    {
        return m_isPause;
    }

    public void SetTurnOrbFlag(bool isON)
    {
        m_canTurnOrb = isON;
    }

    public bool CanTurnOrbFlag()
    {
        return m_canTurnOrb;
    }

    public void SetTeachChangeTurn(bool canTurn)
    {
        m_isTeachChangeTurn = canTurn;
    }

    public bool IsTeachChangeTurn()
    {
        return m_isTeachChangeTurn;
    }

    public void SetTeachUseItem(bool canUse)
    {
        m_isTeachUseItem = canUse;
    }

    public bool IsTeachUseItem()
    {
        return m_isTeachUseItem;
    }

    public void SetEnemyShakeDiceFlag(bool canShake)
    {
        m_canEnemyShakeDice = canShake;
    }

    public bool CanEnemyShakeDiceFlag()
    {
        return m_canEnemyShakeDice;
    }

    /// <summary>
    /// Setting true is ignored while a restart is pending, so next-stage and restart never both get
    /// set to true. Passing false always clears the flag.
    /// </summary>
    public void Go2NextStage(bool isTrue)
    {
        if (isTrue)
        {
            if (!m_isWaitRestart)
            {
                m_isNextStage = true;
            }
        }
        else
        {
            m_isNextStage = false;
        }
    }

    public bool IsGo2NextStage()
    {
        return m_isNextStage;
    }

    /// <summary>
    /// The reverse of Go2NextStage: a restart request is ignored while next-stage is set, and false
    /// always clears it.
    /// </summary>
    public void SetStageRestart(bool isRestart)
    {
        if (isRestart)
        {
            if (!m_isNextStage)
            {
                m_isWaitRestart = true;
            }
        }
        else
        {
            m_isWaitRestart = false;
        }
    }

    public bool IsStageRestart()
    {
        return m_isWaitRestart;
    }

    public void SetCurrentPhase(StagePhaseList phase)
    {
        m_CurrentPhase = phase;
    }

    public StagePhaseList GetCurrentPhase()
    {
        return m_CurrentPhase;
    }

    /// <summary>
    /// Filled from outside with random values; LoadScene and GetRandomValue consume them in arrival
    /// order.
    /// </summary>
    public void AddRandomAry(int value)
    {
        m_RandomBuf.Enqueue(value);
    }

    public int GetRandomValue()
    {
        // When the buffer is empty, five more requests are sent and 100 is returned at once. A
        // value is returned only when the buffer is non-empty.
        if (m_RandomBuf.Count == 0)
        {
            //Request five times server random api in this situation to sync in every player
            for (int i = 0; i < 5; i++)
            {
                MonoSingleton<StageManager>.Instance.m_BattleEventProc.RequestUseRatio(0, 100);
            }
            return 100;
        }
        return m_RandomBuf.Dequeue();
    }

    public void SetBurnEffectShow(bool isShow)
    {
        m_isShowBurn = isShow;
    }

    public bool IsBurnEffectShow()
    {
        return m_isShowBurn;
    }

    public void SetPoisonEffectShow(PlayerCharacter player, bool isShow)
    {
        player.m_PoisonSkill.isEffShow = isShow;
    }

    public bool IsPoisonEffectShow(PlayerCharacter player)
    {
        return player.m_PoisonSkill.isEffShow;
    }

    //Add poison skill to poison manager script
    public bool AddPoisonSkill(PlayerCharacter player, Character role, int value, bool stack = false)
    {
        //If poison skill is add then reset all value
        if (player.m_PoisonSkill.isActive == false)
        {
            // Only the first call while inactive records the owner, role and value. Later calls
            // before a reset change nothing here and go straight to the role check.
            player.m_PoisonSkill.player = player;
            player.m_PoisonSkill.role = role;
            player.m_PoisonSkill.isActive = true;
            //if poison skill need stack all value like speedWing then:
            if (stack)
            {
                // Stacking adds the value to the values list. Otherwise the larger of the stored
                // and new value is kept, for example stored 4 and new 7 keep 7.
                player.m_PoisonSkill.values.Add(value);
            }
            else
            {
                player.m_PoisonSkill.value = (player.m_PoisonSkill.value <= value) ? value : player.m_PoisonSkill.value;
            }
        }

        //If next time attacker is enemy then active the skill
        if (player.m_PoisonSkill.role == role)
        {
            // Damage fires at once when the role passed in is the role that started the poison;
            // any other role returns false with no damage.
            ActivePoisonSkill(player);
            return true;
        }
        return false;
    }
    //Check check and active poison skill
    private void ActivePoisonSkill(PlayerCharacter player)
    {
        // Poison damage always lands on the side opposite the PlayerCharacter that owns the poison
        // record.
        if (player.m_PoisonSkill.isActive)
        {
            //Get affect player 
            PlayerCharacter activePlayer = m_EnemyCharacter;
            if (player == m_EnemyCharacter)
            {
                activePlayer = m_PlayerCharacter;
            }
            //Special play effect
            if (m_StageplayKind == StagePlayKind.Poison)
            {
                // Poison stages ignore the stored value and deal the row's AttackPoint, adjusted
                // by AdjustDmg.
                int tempStageID = int.Parse(MonoSingleton<Player>.Instance.m_CurrentPlayingStage) % 100;
                if (m_StageSetting.StageList.Count >= tempStageID)
                {
                    activePlayer.m_CurrentHealthPoint -= activePlayer.AdjustDmg(SkillID.Poision, m_StageSetting.StageList[tempStageID - 1].AttackPoint);
                }
            }
            else
            {
                // Otherwise totalValue is adjusted by the target. When the player dealt it, the
                // scored amount is capped at the target's remaining HP, for example 12 damage
                // against 8 HP scores 8, and scoring happens only in single play.
                int realValue = activePlayer.AdjustDmg(SkillID.Poision, player.m_PoisonSkill.totalValue);
                if (player == m_PlayerCharacter)
                {
                    if (realValue > activePlayer.m_CurrentHealthPoint)
                    {
                        realValue = activePlayer.m_CurrentHealthPoint;
                    }
                    if (!MonoSingleton<StageManager>.Instance.m_isVersus)
                    {
                        MonoSingleton<StageManager>.Instance.m_ScoreProcess.AddSkillScore(realValue);
                    }
                }
                activePlayer.m_CurrentHealthPoint -= realValue;
            }

            //If game not over then change left HP to 1
            if (!m_isGameOver && activePlayer.m_CurrentHealthPoint <= 0)
            {
                // Until the game is over, poison can bring HP down to 1 but never to 0.
                activePlayer.m_CurrentHealthPoint = 1;
            }

            //Accumulated check skill 
            activePlayer.CheckSkill(SkillActiveTiming.SkillDamage, new SkillBase.CheckSkillData() { skillID = SkillID.Poision, targetPlayer = activePlayer });
            // After one hit, both sides' poison records are cleared, so each poison deals damage
            // once unless added again.
            ResetPoisonSkill();
        }
    }
    //Reset poison skill info
    private void ResetPoisonSkill()
    {
        // Clears the poison record of both sides and hides both poison effects; AddRound and
        // ActivePoisonSkill rely on it.
        for (int i = 0; i < m_PlayerAry.Length; i++)
        {
            m_PlayerAry[i].m_PoisonSkill.player = null;
            m_PlayerAry[i].m_PoisonSkill.role = null;
            m_PlayerAry[i].m_PoisonSkill.value = 0;
            m_PlayerAry[i].m_PoisonSkill.isActive = false;
            m_PlayerAry[i].m_PoisonSkill.isEffShow = false;
            m_PlayerAry[i].m_PoisonSkill.values.Clear();

            SetPoisonEffectShow(m_PlayerAry[i], false);
        }
    }

    //Add burn skill to burn manager script
    public bool AddBurnSkill(PlayerCharacter player, Character role, int value)
    {
        // Only an inactive burn accepts a new owner, role and value. The burn message is shown
        // only outside HellFire stages.
        if (m_BurnSkill.isActive == false)
        {
            m_BurnSkill.player = player;
            m_BurnSkill.role = role;
            m_BurnSkill.value = value;
            m_BurnSkill.isActive = true;

            if (m_StageplayKind != StagePlayKind.HellFire)
            {
                MonoSingleton<StageManager>.Instance.m_EffectProcess.PlayItemMessage(LanguageParser.GetText("SkillBurn"), player, 1f);
            }
        }

        // As with poison, damage fires only for the role that started the burn. Burn is not
        // cleared after firing, so the same role triggers it again until AddRound resets it.
        if (m_BurnSkill.role == role)
        {
            ActiveBurnSkill();
            return true;
        }
        return false;
    }
    //Check and active burn skill
    private void ActiveBurnSkill()
    {
        // Burn targets the side opposite the owning player, decided from the owner's m_isEnemy
        // flag.
        if (m_BurnSkill.isActive)
        {
            PlayerCharacter activePlayer = m_EnemyCharacter;
            if (m_BurnSkill.player.m_isEnemy)
            {
                activePlayer = m_PlayerCharacter;
            }

            //Special play effect
            if (m_StageplayKind == StagePlayKind.HellFire)
            {
                // HellFire stages deal the row's AttackPoint, adjusted by AdjustDmg, instead of
                // the stored value.
                int tempStageID = int.Parse(MonoSingleton<Player>.Instance.m_CurrentPlayingStage) % 100;
                if (m_StageSetting.StageList.Count >= tempStageID)
                {
                    activePlayer.m_CurrentHealthPoint -= activePlayer.AdjustDmg(SkillID.Burn, m_StageSetting.StageList[tempStageID - 1].AttackPoint);
                }
            }
            else
            {
                // Outside HellFire, player-dealt burn scores at most the target's remaining HP,
                // and only in single play.
                int realValue = activePlayer.AdjustDmg(SkillID.Burn, m_BurnSkill.value);
                if (m_BurnSkill.player == m_PlayerCharacter)
                {
                    if (realValue > activePlayer.m_CurrentHealthPoint)
                    {
                        realValue = activePlayer.m_CurrentHealthPoint;
                    }
                    if (!MonoSingleton<StageManager>.Instance.m_isVersus)
                    {
                        MonoSingleton<StageManager>.Instance.m_ScoreProcess.AddSkillScore(realValue);
                    }
                }
                activePlayer.m_CurrentHealthPoint -= realValue;
            }

            // HP is clamped to 0 before the skill check, so CheckSkill sees the real result of the
            // hit, and only afterwards is HP raised to 1 when the game is not over.
            activePlayer.m_CurrentHealthPoint = (activePlayer.m_CurrentHealthPoint >= 0) ? activePlayer.m_CurrentHealthPoint : 0;

            //Accumulated check skill 
            activePlayer.CheckSkill(SkillActiveTiming.SkillDamage, new SkillBase.CheckSkillData() { skillID = SkillID.Burn, targetPlayer = activePlayer });

            //If game not over then change left HP to 1
            if (!m_isGameOver && activePlayer.m_CurrentHealthPoint <= 0)
            {
                // Until the game is over, burn can bring HP down to 1 but never to 0.
                activePlayer.m_CurrentHealthPoint = 1;
            }
        }
    }

    //Reset burn skill info
    private void ResetBurnSkill()
    {
        // Clears the shared burn record and hides the burn effect; AddRound calls it, so burn
        // lasts until the next half round.
        m_BurnSkill.player = null;
        m_BurnSkill.role = null;
        m_BurnSkill.value = 0;
        m_BurnSkill.isActive = false;
        SetBurnEffectShow(false);
    }

    //Active landmine skill when use
    public void ActiveLandmineSkill(PlayerCharacter player, int amount, int health)
    {
        // Requires m_OrbManager, which PlayerDataInitial fetches from the scene.
        OrbSE[] orbQueue = MonoSingleton<StageManager>.Instance.m_StageData.GetOrbManager().m_OrbAry;

        List<OrbSE> tileLand = new List<OrbSE>();

        // The mine's state records which side laid it.
        OrbSE.OrbLandmineState tempState = OrbSE.OrbLandmineState.Player;
        if (player == m_EnemyCharacter)
        {
            tempState = OrbSE.OrbLandmineState.Enemy;
        }
        // Only orbs in the Covered state are candidates.
        for (int i = 0; i < orbQueue.Length; i++)
        {
            if (orbQueue[i].CurrentState == OrbSE.OrbStateList.Covered)
            {
                tileLand.Add(orbQueue[i]);
            }
        }

        //Random add landmine to orb by count value
        for (int i = 0; i < amount; i++)
        {
            // For each mine, the covered orbs are walked from the start, and the first one that
            // passes a roll gets the mine. If no orb passes, no mine is placed for that pass, and
            // the same orb can be picked more than once.
            for (int j = 0; j < tileLand.Count; j++)
            {
                // Unity's generator is reseeded from a new GUID hash before every roll.
                Random.seed = System.Guid.NewGuid().GetHashCode();
                int ratio = Random.Range(0, 100);
                // Random.Range with int bounds returns 0 to 99, so this passes for 51 of 100
                // values.
                if (ratio <= 50)
                {
                    tileLand[j].m_LandmineState = tempState;
                    tileLand[j].m_LandmineHP = health;
                    break;
                }
            }
        }
    }

    //Get sword effect position in orb
    public Vector3 GetPlayerSelectOrbPosition(PlayerCharacter player)
    {
        // Returns the position of the first selected orb, or the origin when none is selected.
        Vector3 basePos = new Vector3(0f, 0f, 0f);

        if (player.m_PlayerCurrentSelectOrb.Count > 0)
        {
            basePos = player.m_PlayerCurrentSelectOrb[0].transform.position;
        }
        return basePos;
    }

    //Query role belong to player or enemy
    public bool BelongToPlayer(Character role)
    {   
        // Compares by reference against the player's characters only; a role not in that list,
        // enemy or not, returns false.
        for (int i = 0; i < m_PlayerCharacter.m_OwnedCharacter.Length; i++)
        {
            if (role == m_PlayerCharacter.m_OwnedCharacter[i])
            {
                return true;
            }
        }
        return false;
    }

    //Query attacker index and player scrpit 
    public int GetAttackerAndIndex(Character role, ref PlayerCharacter activePlayer)
    {
        //Role is player script
        for (int i = 0; i < m_PlayerCharacter.m_OwnedCharacter.Length; i++)
        {
            // Player characters map to 0 to 4 and enemy characters to 5 plus their slot, for
            // example enemy slot 2 gives 7. activePlayer is set only on a match.
            if (role == m_PlayerCharacter.m_OwnedCharacter[i])
            {
                activePlayer = m_PlayerCharacter;
                return i;
            }
        }
        //Role is enemy script
        for (int i = 0; i < m_EnemyCharacter.m_OwnedCharacter.Length; i++)
        {
            if (role == m_EnemyCharacter.m_OwnedCharacter[i])
            {
                activePlayer = m_EnemyCharacter;
                return (5 + i);
            }
        }

        // When no side owns the role, -1 is returned and activePlayer keeps whatever the caller
        // passed in.
        return -1;
    }

    /// <summary>
    /// Returns the row's AttackMultiple, or 1 when the stage row does not exist.
    /// </summary>
    public float GetStageAttackMultiple()
    {
        int tempStageID = int.Parse(MonoSingleton<Player>.Instance.m_CurrentPlayingStage) % 100;
        if (m_StageSetting.StageList.Count >= tempStageID)
        {
            return m_StageSetting.StageList[tempStageID - 1].AttackMultiple;
        }
        return 1f;
    }

    //Player without multiple battle then get id, equip and dice value from csv 
    private string[] GetSingleStageEnemyCharacterIndex()
    {
        // These three lookups return null when the row is missing; LoadPlayerData and
        // PlayerDataInitial use their results without a null check.
        int tempStageID = int.Parse(MonoSingleton<Player>.Instance.m_CurrentPlayingStage) % 100;
        if (m_StageSetting.StageList.Count >= tempStageID)
        {
            return m_StageSetting.StageList[tempStageID - 1].RoleID;
        }
        return null;
    }

    private string GetSingleStageUseItem()
    {
        int tempStageID = int.Parse(MonoSingleton<Player>.Instance.m_CurrentPlayingStage) % 100;
        if (m_StageSetting.StageList.Count >= tempStageID)
        {
            return m_StageSetting.StageList[tempStageID - 1].ItemID;
        }
        return null;
    }

    private string GetSingleStageDiceID()
    {
        int tempStageID = int.Parse(MonoSingleton<Player>.Instance.m_CurrentPlayingStage) % 100;
        if (m_StageSetting.StageList.Count >= tempStageID)
        {
            return m_StageSetting.StageList[tempStageID - 1].DiceID;
        }
        return null;
    }

    /// <summary>
    /// True only when the last two digits of the stage ID are 15.
    /// </summary>
    public bool IsBossStage()
    {
        int tempStageID = int.Parse(MonoSingleton<Player>.Instance.m_CurrentPlayingStage) % 100;
        if (tempStageID == 15)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Checks the stage number (6 or 11) or the fixed ID. IsPlayBonusStage instead checks the play
    /// kind read from the table.
    /// </summary>
    public bool IsBonusStage()
    {
        int tempStageID = int.Parse(MonoSingleton<Player>.Instance.m_CurrentPlayingStage) % 100;
        if (tempStageID == 6 || tempStageID == 11 || MonoSingleton<Player>.Instance.m_CurrentPlayingStage == "0002")
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// True for both bonus play kinds; the loading, HP, item and effect branches use this check
    /// rather than IsBonusStage.
    /// </summary>
    public bool IsPlayBonusStage()
    {
        if (m_StageplayKind == StagePlayKind.Bonus1 || m_StageplayKind == StagePlayKind.Bonus2)
        {
            return true;
        }
        return false;
    }

    public void SetGameOver(bool isOver)
    {
        if (isOver)
        {
            m_isGameOver = true;
        }
        m_isGameOver = isOver;
    }

    public bool IsGameOver()
    {
        return m_isGameOver;
    }

    public StagePlayKind GetStagePlayKind()
    {
        return m_StageplayKind;
    }

    public StageSetting GetStageSetting()
    {
        return m_StageSetting;
    }

    /// <summary>
    /// Records an orb ID in send order; CheckReceiveSendOrb later checks acknowledgements against
    /// that order.
    /// </summary>
    public void AddSendOrb(int orbID)
    {
        m_SendOrbQueue.Enqueue(orbID);
    }

    /// <summary>
    /// The queue must be non-empty, since Queue.Peek throws InvalidOperationException when empty.
    /// An ID that is not at the head returns false and leaves the queue unchanged.
    /// </summary>
    public bool CheckReceiveSendOrb(int orbID)
    {
        if (m_SendOrbQueue.Peek() == orbID)
        {
            m_SendOrbQueue.Dequeue();
            return true;
        }
        return false;
    }

    /// <summary>
    /// True when every sent orb has been acknowledged.
    /// </summary>
    public bool IsOrbReceiveComplete()
    {
        if (m_SendOrbQueue.Count == 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns the oldest unacknowledged orb ID, or -1 when nothing is pending.
    /// </summary>
    public int GetNowSendOrbID()
    {
        if (m_SendOrbQueue.Count > 0)
        {
            return m_SendOrbQueue.Peek();
        }
        return -1;
    }

    public void SetExitGame(bool isExit)
    {
        m_isExitGame = isExit;
    }

    public bool IsExitGame()
    {
        return m_isExitGame;
    }

    public void SetHPBarActive(bool isActive)
    {
        m_isHPBarActive = isActive;
    }

    public bool IsHPBarActive()
    {
        return m_isHPBarActive;
    }

    /// <summary>
    /// Uses the pass reward when the result screen reports a pass, otherwise the play reward. The
    /// row is read with no range check, so the stage ID must match an existing row.
    /// </summary>
    public StageBonus GetStageBonus()
    {
        bool isPass = MonoSingleton<UIManager>.Instance.m_UIBattle.m_UIResult.IsPassStage();
        int tempStageID = int.Parse(MonoSingleton<Player>.Instance.m_CurrentPlayingStage) % 100;

        StageBonus tempBonus = m_StageSetting.StageList[tempStageID - 1].PlayBonus;
        if (isPass)
        {
            tempBonus = m_StageSetting.StageList[tempStageID - 1].PassBonus;
        }
        return tempBonus;
    }

    /// <summary>
    /// Set by callers; PlayerDataInitial clears it at each round's setup.
    /// </summary>
    public void SetDisconnectUseItem()
    {
        m_isDisConnectUseItem = true;
    }

    public bool IsDisconnectUseItem()
    {
        return m_isDisConnectUseItem;
    }
}
