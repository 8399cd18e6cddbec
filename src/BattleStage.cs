using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

/// <summary>
/// Only the first BattleStage to run Start becomes Instance; a later one destroys its own component
/// in Start before subscribing to anything, so it never drives a battle.
/// </summary>
public class BattleStage : MonoBehaviour
{
    /// <summary>
    /// Set by the first Start and cleared in OnDestroy only when it still points at this object;
    /// read through Instance, including by the skillNode getter.
    /// </summary>
    private static BattleStage m_Instance;
    /// <summary>
    /// Serializable record pairing an id string with a dice component and a skill setting.
    /// </summary>
    [Serializable]
    public class DiceMappingData
    {
        public string id;
        public Data setting;
        [Serializable]
        public class Data
        {
            public Dice dice;
            public CustomSkillSetting skill;
        }
    }
    private UIManager m_UIManager;
    private ModelManager m_ModelManager;
    private AudioManager m_AudioManager;
    private StageManager m_StageManager;
    private SceneManager m_SceneManager;
    private EffectProcess m_EffProc;
    private BattleEventProcess m_BattleEventProc;
    private ScoreProcess m_ScoreProcess;
    private Camera m_SceneCamera;
    private Animator m_CamAnimator;

    private PlayerCharacter m_PlayerCharacter;
    private PlayerCharacter m_EnemyCharacter;
    private OrbManager m_OrbManager;

    /// <summary>
    /// False from the moment WaitPhaseUpdate sends a phase until ReceiveChangePhaseSuccess confirms
    /// it; Wait cannot end through synchronization while it is false.
    /// </summary>
    private bool m_isSendPhaseOK = false;
    /// <summary>
    /// When true at the moment Wait ends, ChangePhase also flips the turn and clears
    /// m_SendDiscovedID; WaitEffectPhaseUpdate sets it and ChangePhase clears it.
    /// </summary>
    private bool m_isWaitChangeTurn;
    /// <summary>
    /// Zero-based dice face index from ReceiveDiceValue (dice number minus one); consuming phases
    /// may overwrite it, for example to skip faces worth one point.
    /// </summary>
    private int m_DiceRollID;
    /// <summary>
    /// Raised by ReceiveDiceValue between frames; each consumer clears it, so one received value is
    /// used only once.
    /// </summary>
    private bool m_isReceiveRandom;
    /// <summary>
    /// Counts ratio responses since the last reset; WaitChangeTurnPhaseUpdate needs
    /// REQUEST_RANDOM_COUNT of them before it turns the dice.
    /// </summary>
    private int m_ReceiveRandomCnt;
    private bool m_isSendDiscovedOK = true;
    /// <summary>
    /// Orb id of the local discover request still waiting for its reply in m_TurnOrbID; -1 means
    /// none is outstanding, and only one request is kept in flight.
    /// </summary>
    private int m_SendDiscovedID = -1;
    /// <summary>
    /// False means an end-round message is due; WaitPhaseUpdate sends RequestEndRound on its first
    /// frame when it sees false and sets it back to true, and ReceiveRoundEndSuccess also sets it
    /// true.
    /// </summary>
    private bool m_isSendRoundEndOK = true;
    /// <summary>
    /// -1 means no health penalty is pending, zero or more is the amount. The local time-out
    /// penalty and ReceiveEnemyAttack set it; ReceiveAttackSuccess or the enemy-turn branch of
    /// PlayerTurnStartPhaseUpdate return it to -1.
    /// </summary>
    private int m_SubHealth = -1;
    private bool m_isEnemyRoundEnd = false;
    /// <summary>
    /// Set by PlayerCallPhaseEnd; PlayerTurnStartPhaseUpdate turns it into the move to
    /// PlayerTurnEnd once no penalty or item detour is pending.
    /// </summary>
    private bool m_isWaitRoundEnd = false;
    /// <summary>
    /// Orb id reported by ReceiveEnemyDiscoved, range checked there; -1 means no reported orb is
    /// waiting to be applied.
    /// </summary>
    private int m_TurnOrbID = -1;
    /// <summary>
    /// Item-use handshake flag set by ReceiveUseItemSuccess, GetEnemyUseItem or the versus timeout;
    /// WaitItemEffectPhaseUpdate does nothing with the item until it is true.
    /// </summary>
    private bool m_isUseItemOK;
    private bool m_isPlayLowHPMusic;

    private StageManager.StageList m_NextStage;
    /// <summary>
    /// Target phase stored by ChangePhase while the state machine sits in Wait; WaitPhaseUpdate
    /// sends it and finally enters it.
    /// </summary>
    private StagePhaseList m_NextPhase;
    /// <summary>
    /// Phase that SetOrbs enters when its settle time ends and that WaitEffect enters next; SetOrbs
    /// resets it to WaitChangeTurn after use.
    /// </summary>
    private StagePhaseList m_WaitNextPhase;
    /// <summary>
    /// Phase WaitItemEffectPhaseUpdate returns to when the item has finished;
    /// PlayerTurnStartPhaseUpdate points it back at itself.
    /// </summary>
    private StagePhaseList m_WaitItemPhase;
    /// <summary>
    /// Per-frame request inside PlayerTurnStartPhaseUpdate: Idle means stay, any other value is
    /// passed to ChangePhase once at the end of that frame.
    /// </summary>
    private StagePhaseList m_WaitGoToPhase;
    private UIDiceShake m_UIDiceShake;
    /// <summary>
    /// Two dice face indices in the order they arrive during WaitDecideTurn; the host and the other
    /// side read them in opposite order.
    /// </summary>
    private int[] m_ReceiveDiceValueAry = new int[2];

    /// <summary>
    /// Scene dice built from each side's custom dice setting in InitialPhaseUpdate and handed to
    /// UIDiceShake; destroyed in OnDestroy.
    /// </summary>
    private Dice m_CustomDiceLeft;
    private Dice m_CustomDiceRight;
    /// <summary>
    /// UI-layer clones of the scene dice, kept hidden until RoleDiceProcess shows the one for the
    /// active side.
    /// </summary>
    private Dice m_UICustomDiceLeft;
    private Dice m_UICustomDiceRight;
    /// <summary>
    /// Becomes true once this turn's time-out or enemy penalty has been handled, or when selected
    /// orbs carry over, so each penalty block in PlayerTurnStartPhaseUpdate runs at most once until
    /// WaitChangeTurn clears it.
    /// </summary>
    private bool m_isTurnOrb;
    /// <summary>
    /// Child GameObject that hosts skill objects; skillNode finds or creates it, and OnDestroy
    /// destroys it.
    /// </summary>
    private GameObject m_SkillNodeCache;
    private readonly string m_NodeName = "SkillNode";

    //負責執行亂數請求的步驟
    private int m_ChangeTurnStep = -1;
    /// <summary>
    /// Click debounce in seconds: a valid orb click sets 0.1 and further clicks are ignored until
    /// it counts back to zero.
    /// </summary>
    private float m_DetectDelay = 0.0f;
    /// <summary>
    /// General countdown shared by Sync, CameraZoomIn, WaitDecideTurn, SetOrbs, WaitShowBonus,
    /// Release and the reset-orbs item; each sets it before use, so only one phase can rely on it
    /// at a time.
    /// </summary>
    private float m_WaitPhaseTime;
    /// <summary>
    /// Versus lost-connection countdown: phases set it when they start waiting on the other side,
    /// decrement it at the end of their update and call SetLostConnect when it reaches zero.
    /// </summary>
    private float m_WaitLostTimeOut;
    /// <summary>
    /// Timeout for the Wait phase, set by ChangePhase; only versus play acts on it.
    /// </summary>
    private float m_WaitPhaseTimeOut;
    /// <summary>
    /// Versus timeout for the reply to a local discover request; after 10 s the request is treated
    /// as answered and the connection as lost.
    /// </summary>
    private float m_WaitOrbTimeout;

    public event Action<OrbSE> m_EventSelectOrb;

    #region Setup LandMine
    /// <summary>
    /// One pending landmine request: the actor the mines are added for and how many to place.
    /// SetOrbsPhaseUpdate consumes it once the orbs stop and then drops it.
    /// </summary>
    private class LandmineSetting
    {
        public PlayerCharacter actor;
        public int mineNum;

        public bool hasSetting
        {
            get { return actor != null; }
        }

        public void Clear()
        {
            actor = null;
            mineNum = 0;
        }
    }

    private LandmineSetting m_LandmineSetting;

    /// <summary>
    /// Replaces any earlier pending request; the mines are laid only on the next SetOrbs phase,
    /// after all orbs stop moving.
    /// </summary>
    public void SetUpLandMine(PlayerCharacter player, int num)
    {
        m_LandmineSetting = new LandmineSetting()
        {
            actor = player,
            mineNum = num
        };
    }
    #endregion

    #region Skill Node
    /// <summary>
    /// Null before the first Start and after that instance is destroyed.
    /// </summary>
    public static BattleStage Instance
    {
        get { return m_Instance; }
    }
    public OrbManager OrbManager
    {
        get { return m_OrbManager; }
    }
    //如果快取沒東西，就到自己的子物件下去找，找不到就新增
    public GameObject skillNode
    {
        // Tries the cache first, then the direct children of Instance (not deeper levels) for one
        // named m_NodeName, and creates the node only when neither exists, so repeated calls
        // return the same object.
        get
        {
            if (m_SkillNodeCache != null)
            {
                return m_SkillNodeCache;
            }
            for (int i = 0; i < Instance.gameObject.transform.childCount; i++)
            {
                Transform t = Instance.gameObject.transform.GetChild(i);
                if (t.gameObject.name == m_NodeName)
                {
                    m_SkillNodeCache = t.gameObject;
                    break;
                }
            }

            if (m_SkillNodeCache != null)
            {
                return m_SkillNodeCache;
            }

            // Parenting the new node under Instance lets the child search above find it again if
            // the cache is ever empty.
            m_SkillNodeCache = new GameObject(m_NodeName);
            m_SkillNodeCache.transform.SetParent(Instance.gameObject.transform);
            return m_SkillNodeCache;
        }
    }

    /// <summary>
    /// Searches the skill node itself and its descendants and returns the first active component of
    /// SkillType, or null when none is attached.
    /// </summary>
    public SkillType GetSkill<SkillType>()
        where SkillType : MonoBehaviour
    {
        return skillNode.GetComponentInChildren(typeof(SkillType)) as SkillType;
    }

    /// <summary>
    /// Reparenting under the skill node is what makes a skill reachable by GetSkill and removable
    /// by RemoveAllSkill.
    /// </summary>
    public void AddSkill(GameObject skill)
    {
        skill.transform.SetParent(skillNode.transform);
    }

    public void RemoveAllSkill()
    {
        // Walks backwards because SetParent(null) removes the child from the list being indexed; a
        // forward loop would skip every other child.
        for (int i = skillNode.transform.childCount - 1; i >= 0; i--)
        {
            Transform child = skillNode.transform.GetChild(i);
            // Destroy only takes effect at the end of the frame, so the child is deactivated and
            // detached first to leave the hierarchy and GetSkill results at once.
            child.gameObject.SetActive(false);
            child.gameObject.transform.SetParent(null);
            Destroy(child.gameObject);
        }
    }
    #endregion Skill Node

    #region RefreshGame數值
    //負責隨時檢查本局之後是否要重新整理

    //戰鬥畫面
    //本次的戰鬥時間
    private float m_SaveWaitTime = (GameSetting.TIME_LIMIT + 8f) * GameSetting.TIME_SCALE;
    //敵方思考時間
    private float m_ThinkTime = 3f;

    //等待戰鬥結束
    private bool m_isPlayerWin = true;
    //是否要點擊回主畫面
    private StageData m_StageData;

    //檢查是否是第一次進
    private bool m_isLoadScene = false;
    /// <summary>
    /// Latch: once IsReceiveScene reports true, LoadPhaseUpdate keeps treating the scene as
    /// received even if that call later returns false.
    /// </summary>
    private bool m_isReceiveScene = false;

    private bool _IsFirstTime = false;

    //使用哪種方式讓StateMachine自發性的進入一次，還要能夠使用一般變數一直進行判斷
    private bool IsFirstTime
    {
        // Read-once flag: a true value is returned a single time and then reset, so each phase
        // method must read IsFirstTime exactly once per frame, at its top. Example: ChangePhase
        // sets it true, the next frame's phase method reads true and runs its setup, and every
        // later read returns false until it is set again.
        get
        {
            if (_IsFirstTime)
            {
                _IsFirstTime = false;
                return !_IsFirstTime;
            }
            else
            {
                return _IsFirstTime;
            }
        }
        set
        {
            _IsFirstTime = value;
        }
    }

    //等待一個結果預演兩秒多之後才發動再等待結束
    private int m_WaitMessageStep = -1;
    //負責執行擲骰子的步驟
    private int m_DecideTurnStep = 0;
    /// <summary>
    /// Step of SetOrbsPhaseUpdate: 0 waits for the orbs to stop, 1 counts down the 0.8 s settle
    /// time.
    /// </summary>
    private int m_SetOrbsStep = -1;
    /// <summary>
    /// Holds the previous frame's click in GameOverPhaseUpdate step 4, because it is tested before
    /// being refreshed.
    /// </summary>
    private bool m_isPressButton;
    private float m_GameOverPhaseUpdateDelay;
    /// <summary>
    /// Step of GameOverPhaseUpdate, from 0 (delay before the result camera) to 4 (waiting for the
    /// player to leave).
    /// </summary>
    private int m_ResultStep = -1;
    private bool m_isShowLoading;
    private bool m_isQuit;
    private bool m_isWaitDice;
    private bool m_isItemActived;
    private bool m_isItemShow;
    /// <summary>
    /// Step of the reset-orbs item: 0 waits 0.5 s after ResetAllOrbs, 1 waits another 0.5 s after
    /// the orbs are disabled and frozen.
    /// </summary>
    private int m_WaitResetOrbStep = -1;

    /// <summary>
    /// Player at index 0, enemy at index 1; built in InitialPhaseUpdate and looped over by
    /// CheckSkill, CheckGameOver and IsDiceIndexInRange.
    /// </summary>
    private PlayerCharacter[] m_PlayerAry;
    /// <summary>
    /// Last phase reported by the other side through GetEnemyPhase; WaitPhaseUpdate compares it
    /// with m_NextPhase.
    /// </summary>
    private StagePhaseList m_EnemyPhase;
    private bool m_isVersus;
    private bool m_isLostConnect;
    /// <summary>
    /// Marks that the versus lost-connection fallback has already run for the current wait, so
    /// SetLostConnect and any local re-request happen once; phases clear it when a new wait begins.
    /// </summary>
    private bool m_WaitBCollider;
    #endregion

    /// <summary>
    /// Only the first instance claims m_Instance; Destroy(this) removes just this component, and
    /// the return keeps a duplicate from subscribing. The ChangePhase(Load) at the end also goes
    /// through Wait, so even loading starts with a phase handshake.
    /// </summary>
    private void Start()
    {
        if (m_Instance == null)
            m_Instance = this;
        else
        {
            // old instance found, destroy ourselves
            Destroy(this);
            return;
        }

        // Managers are cached once here and used by every phase method afterwards.
        m_UIManager = MonoSingleton<UIManager>.Instance;
        m_AudioManager = MonoSingleton<AudioManager>.Instance;
        m_SceneManager = MonoSingleton<SceneManager>.Instance;
        m_ModelManager = MonoSingleton<ModelManager>.Instance;
        m_StageManager = MonoSingleton<StageManager>.Instance;
        IsFirstTime = true;
        m_StageData = MonoSingleton<StageManager>.Instance.InitialStageData();
        //切換時間後進入的下一個階段
        m_WaitNextPhase = StagePhaseList.WaitChangeTurn;
        //播放背景音樂
        if (m_StageData.IsBossStage())
        {
            m_AudioManager.PlayBattleMusic(BattleMusicList.BGM_B_02, BattleMusicList.BGM_B_NONE);
        }
        else if (m_StageData.IsBonusStage())
        {
            m_AudioManager.PlayBattleMusic(BattleMusicList.BGM_B_03, BattleMusicList.BGM_B_NONE);
        }
        else
        {
            m_AudioManager.PlayBattleMusic(BattleMusicList.BGM_B_01, BattleMusicList.BGM_B_NONE);
        }

        // The versus and lost-connection flags are copied from the StageManager; Update refreshes
        // m_isLostConnect each frame in versus.
        m_EffProc = m_StageManager.m_EffectProcess;
        m_BattleEventProc = m_StageManager.m_BattleEventProc;
        m_ScoreProcess = m_StageManager.m_ScoreProcess;
        m_isVersus = m_StageManager.m_isVersus;
        m_isLostConnect = m_StageManager.IsLostConnect();

        //訂閱送出相對應資訊
        m_BattleEventProc.OnRequestSendPhaseSuccess += ReceiveChangePhaseSuccess;
        // Like the send-phase handler above, every handler only stores results in fields for the
        // phase methods to poll; ReleasePhaseUpdate removes the same set of handlers before
        // leaving the stage.
        m_BattleEventProc.OnRequestDiscoverOrbSuccess += ReceiveDiscovedSuccess;
        m_BattleEventProc.OnRequestEndRoundSuccess += ReceiveRoundEndSuccess;
        m_BattleEventProc.OnRequestUseItemSuccess += ReceiveUseItemSuccess;
        m_BattleEventProc.OnRequestAttackSuccess += ReceiveAttackSuccess;
        //訂閱接收相對應資訊
        m_BattleEventProc.OnGetEnemyDiscoverOrb += ReceiveEnemyDiscoved;
        m_BattleEventProc.OnGetEnemyEndRound += ReceiveEnemyRoundEnd;
        m_BattleEventProc.OnGetRatioResponse += ReceiveRandomValue;
        m_BattleEventProc.OnGetEnemyAttack += ReceiveEnemyAttack;
        m_BattleEventProc.OnGetEnemyPhaseIndex += GetEnemyPhase;
        m_BattleEventProc.OnGetEnemyUseItem += GetEnemyUseItem;
        m_BattleEventProc.OnGetDice += ReceiveDiceValue;

        //進入初始化設定
        ChangePhase(StagePhaseList.Load);
    }

    /// <summary>
    /// Clears the static link only if it still refers to this instance, so a destroyed duplicate
    /// leaves the live one in place. The four dice objects and the skill node are destroyed, and
    /// the UI dice reference is cleared so the UI does not keep a destroyed object.
    /// </summary>
    private void OnDestroy()
    {
        // we remove our static link to ourselves
        if (m_Instance == this)
            m_Instance = null;

        //Destroy骰子
        if (m_UICustomDiceLeft != null)
        {
            Destroy(m_UICustomDiceLeft.gameObject);
            m_UICustomDiceLeft = null;
        }
        if (m_UICustomDiceRight != null)
        {
            Destroy(m_UICustomDiceRight.gameObject);
            m_UICustomDiceRight = null;
        }
        if (m_CustomDiceLeft != null)
        {
            Destroy(m_CustomDiceLeft.gameObject);
            m_CustomDiceLeft = null;
        }
        if (m_CustomDiceRight != null)
        {
            Destroy(m_CustomDiceRight.gameObject);
            m_CustomDiceRight = null;
        }

        if (m_UIManager != null && m_UIManager.m_UIBattle != null && m_UIManager.m_UIBattle.m_UIDice != null)
        {
            m_UIManager.m_UIBattle.m_UIDice.dice = null;
        }

        if (m_SkillNodeCache != null)
        {
            Destroy(m_SkillNodeCache);
            m_SkillNodeCache = null;
        }
    }

    /// <summary>
    /// Escape toggles pause only outside setup and teardown phases; then the current phase method
    /// runs. Phases with no case, such as Idle after Release, do nothing.
    /// </summary>
    private void Update()
    {
        if (m_UIManager.m_UILoading.IsClickEscape())
        {
            StagePhaseList stagePhase = m_StageData.GetCurrentPhase();
            if (stagePhase != StagePhaseList.Load
                && stagePhase != StagePhaseList.Initial
                && stagePhase != StagePhaseList.Sync
                && stagePhase != StagePhaseList.WaitFadeOut
                && stagePhase != StagePhaseList.GameOver
                && stagePhase != StagePhaseList.WaitShowBonus
                && stagePhase != StagePhaseList.Release)
            {
                if (!m_StageData.IsInPause())
                {
                    m_UIManager.m_UIBattle.m_UIPause.PauseGame();
                }
                else
                {
                    m_UIManager.m_UIBattle.m_UIPause.UnPause();
                }
            }
        }

        // The cached flag changes at most once per frame here, so a SetLostConnect made inside a
        // phase method shows in m_isLostConnect only from the next frame.
        if (m_isVersus && m_isLostConnect != m_StageManager.IsLostConnect())
        {
            m_isLostConnect = m_StageManager.IsLostConnect();
        }

        switch (m_StageData.GetCurrentPhase())
        {
            //每個玩家的初始化
            case StagePhaseList.Load:
                LoadPhaseUpdate();
                break;

            case StagePhaseList.Initial:
                InitialPhaseUpdate();
                break;

            case StagePhaseList.Sync:
                SyncPhaseUpdate();
                break;

            case StagePhaseList.WaitFadeOut:
                WaitFadeOutPhaseUpdate();
                break;

            //鏡頭拉近的階段
            case StagePhaseList.CameraZoomIn:
                CameraZoomInPhaseUpdate();
                break;

            case StagePhaseList.SetOrbs:
                SetOrbsPhaseUpdate();
                break;
            //先抽籤看誰的回合
            case StagePhaseList.WaitDecideTurn:
                WaitDecideTurnPhaseUpdate();
                break;
            //為縣檢查是甚麼時開始回復行動力
            case StagePhaseList.WaitChangeTurn:
                WaitChangeTurnPhaseUpdate();
                break;
            //玩家換回合的開始
            case StagePhaseList.PlayerTurnStart:
                PlayerTurnStartPhaseUpdate();
                break;
            case StagePhaseList.PlayerTurnEnd:
                PlayerTurnEndPhaseUpdate();
                break;
            //GameOver階段
            case StagePhaseList.GameOver:
                GameOverPhaseUpdate();
                break;
            //繼續展現敵人的技能功能畫面
            case StagePhaseList.WaitShowBonus:
                WaitShowBonusPhaseUpdate();
                break;

            //中斷所有物件傳輸階段
            case StagePhaseList.Release:
                ReleasePhaseUpdate();
                break;

            //等待下一個狀態判斷階段
            case StagePhaseList.Wait:

                WaitPhaseUpdate();
                break;

            case StagePhaseList.WaitEffect:
                WaitEffectPhaseUpdate();
                break;

            case StagePhaseList.WaitItemEffect:
                WaitItemEffectPhaseUpdate();
                break;

        }
    }

    /// <summary>
    /// Single play only: losing focus during play pauses the game and hides loading messages;
    /// regaining focus does not unpause.
    /// </summary>
    private void OnApplicationFocus(bool _Focus)
    {
        if (!_Focus && !m_StageManager.m_isVersus)
        {
            var phase = m_StageData.GetCurrentPhase();
            if (phase != StagePhaseList.Load
                && phase != StagePhaseList.Initial
                && phase != StagePhaseList.Sync
                && phase != StagePhaseList.WaitFadeOut
                && phase != StagePhaseList.GameOver
                && phase != StagePhaseList.WaitShowBonus
                && phase != StagePhaseList.Release)
            {
                if (!m_StageData.IsInPause())
                {
                    m_UIManager.m_UIBattle.m_UIPause.PauseGame();
                    m_UIManager.m_UILoading.HideMsg();
                    m_UIManager.m_UILoading.HideCheckMsg();
                }
            }
        }
    }

    #region Unity發動的函式
    /// <summary>
    /// 等待進入所需資訊填寫
    /// </summary>
    private void LoadPhaseUpdate()
    {
        // Loads player data and requests the scene on the first frame. After the scene reply and
        // the player data arrive, effect, scene, dice scene and battle UI loading start exactly
        // once (guarded by m_isLoadScene), and the phase moves to Initial only when all four
        // loaders report complete.
        if (IsFirstTime)
        {
            //真正的參數呼叫
            m_StageData.LoadPlayerData();
            m_StageData.RequestScene();

            //將進入記錄起來
            m_isLoadScene = false;
            m_isReceiveScene = false;
        }
        //收到資料後進入下一個判斷
        if (m_StageData.IsReceiveScene())
        {
            m_isReceiveScene = true;
        }

        if (m_isReceiveScene)
        {
            if (!m_isLoadScene)
            {
                if (m_StageData.m_isLoadPlayerDataComplete)
                {
                    m_isLoadScene = true;
                    //等待全部載入完成之後才進入初始化
                    m_StageData.LoadEffect();
                    m_StageData.LoadScene();
                    m_SceneManager.LoadDiceScene();
                    m_UIManager.LoadUI(UIManager.UIList.UIBattle, null);
                }
            }
            else if (m_UIManager.IsUILoadComplete() && m_SceneManager.IsSceneLoadComplate() && m_ModelManager.IsModelLoadComplate() && m_AudioManager.IsLoadBattleComplete())
            {
                ChangePhase(StagePhaseList.Initial);
            }
        }
    }

    /// <summary>
    /// Runs inside DebugTool.TryCatch. The first frame gathers players, camera, orb manager and
    /// dice shake, and builds custom dice for each side when not in a bonus stage and that side has
    /// a dice id with a matching setting. Every frame, the first included, waits until both sides
    /// have finished loading items before moving to Sync.
    /// </summary>
    private void InitialPhaseUpdate()
    {
        DebugTool.enableTryCatch = true;
        DebugTool.TryCatch(() =>
        {
            if (IsFirstTime)
            {
                //第一次進來的初始化之後會用到某些的參數所以真正的設定放在這個判斷之後
                m_StageData.PlayerDataInitial();
                m_PlayerCharacter = m_StageData.GetPlayer();
                m_EnemyCharacter = m_StageData.GetEnemy();
                // The order here, player first, is what every m_PlayerAry consumer relies on.
                m_PlayerAry = new PlayerCharacter[2] { m_PlayerCharacter, m_EnemyCharacter };
                m_SceneCamera = m_SceneManager.GetComponentInChildren<SceneRoot>().m_SceneCam;
                m_CamAnimator = m_SceneManager.GetComponentInChildren<SceneRoot>().m_SceneCam.GetComponent<Animator>();
                m_OrbManager = m_StageData.GetOrbManager();
                m_UIDiceShake = m_SceneManager.m_DiceSceneObject.GetComponentInChildren<UIDiceShake>();

                if (m_isVersus)
                {
                    m_UIManager.m_UIBattle.HideScoreUI();
                }

                if (!m_StageData.IsPlayBonusStage())
                {
                    if (!string.IsNullOrEmpty(m_PlayerCharacter.m_DiceID))
                    {
                        DiceSkillMapping.DiceMappingData diceSetting = MonoSingleton<DataTable>.Instance.GetDiceSetting(m_PlayerCharacter.m_DiceID);
                        if (diceSetting != null)
                        {
                            var item = diceSetting.settingProperty;

                            m_PlayerCharacter.customDice = Instantiate(item.skillProperty);
                            m_CustomDiceLeft = Instantiate(item.diceProperty).GetComponent<Dice>();
                            m_CustomDiceLeft.gameObject.transform.localScale = Vector3.one;
                            m_CustomDiceLeft.Setup(m_PlayerCharacter.m_DicePoint.ToList(), 0);

                            m_UIDiceShake.m_LeftDice = m_CustomDiceLeft.gameObject;
                            // The UI copy is cloned after Setup, so it carries the same face
                            // values; it is moved to the UI layer and hidden until RoleDiceProcess
                            // needs it.
                            m_UICustomDiceLeft = Instantiate(m_CustomDiceLeft.gameObject).GetComponent<Dice>();
                            m_UICustomDiceLeft.gameObject.SetLayerRecursively(Layer.UI);
                            m_UICustomDiceLeft.gameObject.transform.localScale = Vector3.one;
                            m_UICustomDiceLeft.gameObject.SetActive(false);
                        }
                    }
                    if (!string.IsNullOrEmpty(m_EnemyCharacter.m_DiceID))
                    {
                        DiceSkillMapping.DiceMappingData diceSetting = MonoSingleton<DataTable>.Instance.GetDiceSetting(m_EnemyCharacter.m_DiceID);
                        if (diceSetting != null)
                        {
                            var item = diceSetting.settingProperty;

                            m_EnemyCharacter.customDice = Instantiate(item.skillProperty);
                            m_CustomDiceRight = Instantiate(item.diceProperty).GetComponent<Dice>();
                            m_CustomDiceRight.gameObject.transform.localScale = Vector3.one;
                            m_CustomDiceRight.Setup(m_EnemyCharacter.m_DicePoint.ToList(), 0);

                            m_UIDiceShake.m_RightDice = m_CustomDiceRight.gameObject;
                            m_UICustomDiceRight = Instantiate(m_CustomDiceRight.gameObject).GetComponent<Dice>();
                            m_UICustomDiceRight.gameObject.SetLayerRecursively(Layer.UI);
                            m_UICustomDiceRight.gameObject.transform.localScale = Vector3.one;
                            m_UICustomDiceRight.gameObject.SetActive(false);
                        }
                    }
                }

                // A time-limited stage restarts its stage clock here; PlayerTurnStartPhaseUpdate
                // counts it down.
                if (m_StageData.GetStagePlayKind() == StagePlayKind.TimeLimit)
                {
                    m_StageData.ResetStageTime();
                }
            }

            if (m_PlayerCharacter.m_isLoadItemComplete && m_EnemyCharacter.m_isLoadItemComplete)
            {
                ChangePhase(StagePhaseList.Sync);

            }
        });
    }

    /// <summary>
    /// First frame creates the orbs and requests 50 ratio values, each arriving through
    /// ReceiveRandomValue into the stage's random pool. Once the orbs are loaded it waits 1 s, then
    /// goes to WaitFadeOut; the m_WaitPhaseTime &gt; 0 guard keeps it from changing phase twice.
    /// </summary>
    private void SyncPhaseUpdate()
    {
        if (IsFirstTime)
        {
            m_StageData.CreateOrbs();
            m_WaitPhaseTime = 1.0f;
            //先換置一次戰鬥需要的亂數數量
            for (int i = 0; i < 50; i++)
            {
                m_BattleEventProc.RequestUseRatio(0, 100);
            }
        }
        if (m_OrbManager.IsLoadOrbComplete() && m_WaitPhaseTime > 0)
        {
            m_WaitPhaseTime -= Time.deltaTime;
            if (m_WaitPhaseTime < 0)
            {
                m_WaitPhaseTime = 0.0f;
                ChangePhase(StagePhaseList.WaitFadeOut);
            }
        }
    }

    /// <summary>
    /// First frame hides the small loader, starts fading out the loading screen and, for Bonus2,
    /// moves the orbs to their bonus positions; the camera zoom starts when the fade-out completes.
    /// </summary>
    private void WaitFadeOutPhaseUpdate()
    {
        //等待視角動畫播完之後再結束
        if (IsFirstTime)
        {
            m_UIManager.m_UILoading.HideSmallLoading();
            m_UIManager.m_UILoading.LoadingScreenFadeOut();
            if (m_StageData.GetStagePlayKind() == StagePlayKind.Bonus2)
            {
                m_OrbManager.SetOrbBonusPosition();
            }
        }
        if (m_UIManager.m_UILoading.IsLoadingScreenFadeOutComplete())
        {
            ChangePhase(StagePhaseList.CameraZoomIn);
        }
    }

    /// <summary>
    /// 將玩家的畫面拉近
    /// </summary>
    private void CameraZoomInPhaseUpdate()
    {
        //將第一次進來的狀態關掉
        if (IsExitGame()) { return; }

        // First frame starts the camera's BattleIn animation and arms step 1. Steps 1 and 2
        // advance only on frames where the camera animator's layer 0 is in state Idle_M.
        if (IsFirstTime)
        {
            m_CamAnimator.SetTrigger("BattleIn");
            m_StageData.SetHPBarActive(true);
            m_WaitMessageStep = 1;
        }

        if (m_CamAnimator.GetCurrentAnimatorStateInfo(0).IsName("Idle_M"))
        {
            //第一次進來先撥放訊息
            if (m_WaitMessageStep == 1)
            {
                // 2.7 s is how long step 2 waits while a stage message shows; the branches below
                // pick title and content by stage kind, and a stage with no match sets the wait to
                // zero.
                m_WaitPhaseTime = 2.7f;
                m_WaitMessageStep = 2;
                var tmpStageKind = m_StageData.GetStagePlayKind();
                if (tmpStageKind == StagePlayKind.SuperArmor)
                {
                    MonoSingleton<UIManager>.Instance.m_UIBattle.PlaySpecialStageMessage(LanguageParser.GetText("PlayKindSuperArmorTitle"),
                        LanguageParser.GetText("PlayKindSuperArmorContent"));
                }
                else if (tmpStageKind == StagePlayKind.HellFire)
                {
                    MonoSingleton<UIManager>.Instance.m_UIBattle.PlaySpecialStageMessage(LanguageParser.GetText("PlayKindHellFireTitle"),
                        LanguageParser.GetText("PlayKindHellFireContent"));
                }
                else if (tmpStageKind == StagePlayKind.Blind)
                {
                    MonoSingleton<UIManager>.Instance.m_UIBattle.PlaySpecialStageMessage(LanguageParser.GetText("PlayKindBlindTitle"),
                        LanguageParser.GetText("PlayKindBlindContent"));
                }
                else if (tmpStageKind == StagePlayKind.ExtremePower)
                {
                    MonoSingleton<UIManager>.Instance.m_UIBattle.PlaySpecialStageMessage(LanguageParser.GetText("PlayKindExtremePowerTitle"),
                        LanguageParser.GetText("PlayKindExtremePowerContent"));
                }
                else if (tmpStageKind == StagePlayKind.TimeLimit)
                {
                    MonoSingleton<UIManager>.Instance.m_UIBattle.PlaySpecialStageMessage(LanguageParser.GetText("PlayKindTimeLimitTitle"),
                        LanguageParser.GetText("PlayKindTimeLimitContent"));
                }
                else if (tmpStageKind == StagePlayKind.SeeThrough)
                {
                    MonoSingleton<UIManager>.Instance.m_UIBattle.PlaySpecialStageMessage(LanguageParser.GetText("PlayKindSeeThroughTitle"),
                        LanguageParser.GetText("PlayKindSeeThroughContent"));
                }
                else if (tmpStageKind == StagePlayKind.LowClass)
                {
                    MonoSingleton<UIManager>.Instance.m_UIBattle.PlaySpecialStageMessage(LanguageParser.GetText("PlayKindLowClassTitle"),
                        LanguageParser.GetText("PlayKindLowClassContent"));
                }
                else if (tmpStageKind == StagePlayKind.Poison)
                {
                    MonoSingleton<UIManager>.Instance.m_UIBattle.PlaySpecialStageMessage(LanguageParser.GetText("PlayKindPoisonTitle"),
                        LanguageParser.GetText("PlayKindPoisonContent"));
                }
                else if (tmpStageKind == StagePlayKind.Disorder)
                {
                    MonoSingleton<UIManager>.Instance.m_UIBattle.PlaySpecialStageMessage(LanguageParser.GetText("PlayKindDisorderTitle"),
                        LanguageParser.GetText("PlayKindDisorderContent"));
                }
                else if (tmpStageKind == StagePlayKind.Bonus1)
                {
                    MonoSingleton<UIManager>.Instance.m_UIBattle.PlaySpecialStageMessage(LanguageParser.GetText("PlayKindBonusStage1Title"),
                        LanguageParser.GetText("PlayKindBonusStage1Content"));
                }
                else if (tmpStageKind == StagePlayKind.Bonus2)
                {
                    MonoSingleton<UIManager>.Instance.m_UIBattle.PlaySpecialStageMessage(LanguageParser.GetText("PlayKindBonusStage2Title"),
    LanguageParser.GetText("PlayKindBonusStage2Content"));
                }
                else if (m_EnemyCharacter.m_OwnedCharacter[0].name.Contains("B99991001"))
                {
                    MonoSingleton<UIManager>.Instance.m_UIBattle.PlaySpecialStageMessage(LanguageParser.GetText("PlayKindDangerTitle"),
    LanguageParser.GetText("PlayKindDangerContent"));
                }
                else
                    m_WaitPhaseTime = 0.0f;

                m_UIManager.m_UIBattle.ShowPauseBtn();
            }
            if (m_WaitMessageStep == 2)//等訊息之後播放UI的進來動畫
            {
                m_WaitPhaseTime -= Time.deltaTime;
                if (m_WaitPhaseTime <= 0.0f)
                {
                    m_WaitPhaseTime = 0.0f;
                    m_WaitMessageStep = -1;

                    // Bonus1 plays the hero entry, flips the turn once and waits 0.8 s in step 3;
                    // Bonus2 flips the turn and goes to WaitChangeTurn; other stages, in versus or
                    // when the how-to-play panel is not showing, fire battle-start skills and go
                    // to WaitDecideTurn.
                    if (m_StageData.GetStagePlayKind() == StagePlayKind.Bonus1)
                    {
                        m_ModelManager.m_CharacterModelList[0].GetComponentInChildren<Animator>().SetBool("Hero_In", true);
                        m_ModelManager.m_CharacterModelList[5].GetComponentInChildren<Animator>().SetBool("Hero_In", true);
                        m_AudioManager.PlayBattleSE(124);
                        m_StageData.ChangeTurn();//turn in :Hero_In
                        m_WaitPhaseTime = 0.8f;
                        m_WaitMessageStep = 3;
                    }
                    else if (m_StageData.GetStagePlayKind() == StagePlayKind.Bonus2)
                    {
                        m_ModelManager.m_CharacterModelList[0].GetComponentInChildren<Animator>().SetBool("Hero_In", true);
                        m_ModelManager.m_CharacterModelList[5].GetComponentInChildren<Animator>().SetBool("Hero_In", true);
                        m_AudioManager.PlayBattleSE(124);
                        m_StageData.ChangeTurn();
                        //開始看誰的動畫(要等我方的回復完行動力才能進行這個步驟)
                        ChangePhase(StagePhaseList.WaitChangeTurn);
                        //播放動畫
                    }
                    else if (!m_StageData.IsHow2PlayShow() || m_isVersus)
                    {
                        m_ModelManager.m_CharacterModelList[0].GetComponentInChildren<Animator>().SetBool("Hero_In", true);
                        m_ModelManager.m_CharacterModelList[5].GetComponentInChildren<Animator>().SetBool("Hero_In", true);
                        m_AudioManager.PlayBattleSE(124);
                        //播放進入戰鬥的技能
                        foreach (var item in m_PlayerCharacter.m_OwnedCharacter)
                        {
                            item.BattleStartCheck();
                        }
                        foreach (var item in m_EnemyCharacter.m_OwnedCharacter)
                        {
                            item.BattleStartCheck();
                        }
                        // CheckSkill also rechecks game over and may call PlayerCallPhaseEnd,
                        // which only sets turn flags at this point.
                        CheckSkill(SkillActiveTiming.BattleStart);

                        m_UIManager.m_UIBattle.ShowPauseBtn();

                        //開始看誰的動畫(要等我方的回復完行動力才能進行這個步驟)
                        ChangePhase(StagePhaseList.WaitDecideTurn);
                        //播放動畫
                    }
                }
            }
        }
        
        //T進場後的位移教學師拉近
        if(m_WaitMessageStep == 3)
        {
            // After 0.8 s the camera L trigger is sent only if the camera is in Idle_M at that
            // moment; step 4 follows only on that path.
            m_WaitPhaseTime -= Time.deltaTime;
            if (m_WaitPhaseTime <= 0.0f)
            {
                m_WaitPhaseTime = 0.0f;
                m_WaitMessageStep = -1;

                if (m_StageData.GetStagePlayKind() == StagePlayKind.Bonus1)
                {
                    AnimatorStateInfo tmpState = m_CamAnimator.GetCurrentAnimatorStateInfo(0);
                    if (tmpState.IsName("Idle_M"))
                    {
                        m_CamAnimator.SetTrigger("L");
                        m_WaitPhaseTime = 1.5f;
                        m_WaitMessageStep = 4;
                    }
                }
            }
        }

        //播放T過完鏡頭動畫
        if (m_WaitMessageStep == 4)
        {
            // Gives the camera 1.5 s to move before Bonus1 goes straight to SetOrbs, without any
            // dice decision.
            m_WaitPhaseTime -= Time.deltaTime;
            if (m_WaitPhaseTime <= 0.0f)
            {
                m_WaitPhaseTime = 0.0f;
                m_WaitMessageStep = -1;

                if (m_StageData.GetStagePlayKind() == StagePlayKind.Bonus1)
                {
                    ChangePhase(StagePhaseList.SetOrbs);
                }
            }
        }
    }

    /// <summary>
    /// 抽籤看誰的回合
    /// </summary>
    private void WaitDecideTurnPhaseUpdate()
    {
        // Decides who moves first in steps: 0 and 1 each wait for one dice value, 2 shows the
        // priority message for 1.7 s, 3 turns both dice and decides, 4 waits for both shakes, 5
        // and 6 show and clear the first-player message, 7 waits for the camera and goes to
        // SetOrbs. In versus only the host, or a side that lost the connection, requests dice; the
        // other side waits for values to arrive.
        if (IsExitGame()) { return; }

        //要兩邊互相要一次亂數
        if (IsFirstTime)
        {
            // A 10 s countdown bounds each wait for a dice value; in versus, when it runs out, the
            // side marks the connection lost and requests the dice itself, once per wait because
            // of m_WaitBCollider.
            if (!m_isVersus || m_isLostConnect || MonoSingleton<SocketNetManager>.Instance.IsGameHost)
            {
                m_BattleEventProc.RequestDice();
            }
            m_WaitLostTimeOut = 10.0f;
            m_WaitBCollider = false;
        }

        //順序一要到自己的亂數
        //從伺服端要亂數
        if (m_DecideTurnStep == 0)
        {
            if (m_isReceiveRandom == true)
            {
                m_DecideTurnStep = 1;
                m_isReceiveRandom = false;
                // The first value goes to slot 0 and the second request is sent at once.
                m_ReceiveDiceValueAry[0] = m_DiceRollID;
                //順序二要到對方亂數
                if (!m_isVersus || m_isLostConnect || MonoSingleton<SocketNetManager>.Instance.IsGameHost)
                {
                    m_BattleEventProc.RequestDice();
                }
                m_WaitLostTimeOut = 10.0f;
                m_WaitBCollider = false;
            }
            else if (m_isVersus && !m_WaitBCollider && m_WaitLostTimeOut <= 0.0f)
            {
                m_WaitLostTimeOut = 0.0f;
                m_StageManager.SetLostConnect();
                m_BattleEventProc.RequestDice();
                m_WaitBCollider = true;
            }
        }
        // Same wait as step 0 for the second value, with the same one-time versus fallback.
        if (m_DecideTurnStep == 1)
        {
            if (m_isReceiveRandom)
            {
                m_DecideTurnStep = 2;
                m_isReceiveRandom = false;
                m_ReceiveDiceValueAry[1] = m_DiceRollID;
                //顯示先攻訊息
                m_WaitPhaseTime = 1.7f;
                MonoSingleton<UIManager>.Instance.m_UIBattle.PlayPriorityMessage(LanguageParser.GetText("Priority"));
            }
            else if (m_isVersus && !m_WaitBCollider && m_WaitLostTimeOut <= 0.0f)
            {
                m_WaitLostTimeOut = 0.0f;
                m_StageManager.SetLostConnect();
                m_BattleEventProc.RequestDice();
                m_WaitBCollider = true;
            }
        }
        //進行骰子動畫播放
        if (m_DecideTurnStep == 2 && m_WaitPhaseTime > 0)
        {
            // The priority message gets 1.7 s before the dice are turned; the guard on
            // m_WaitPhaseTime > 0 lets step 3 run only once.
            m_WaitPhaseTime -= Time.deltaTime;
            if (m_WaitPhaseTime < 0)
            {
                m_WaitPhaseTime = 0.0f;
                m_DecideTurnStep = 3;
            }
        }

        if (m_DecideTurnStep == 3)
        {
            m_DecideTurnStep = 4;
            // The shake wait gets 18 s scaled by TIME_SCALE, longer than the 10 s value waits.
            m_WaitLostTimeOut = 18.0f * GameSetting.TIME_SCALE;
            m_WaitBCollider = false;
            int[] receiveDice = new int[2];
            // Swapping on the non-host side means that, with the values arriving in the same order
            // on both sides, each side gives the first value to the host's character, since each
            // side holds its own character in m_PlayerCharacter.
            if (MonoSingleton<SocketNetManager>.Instance.IsGameHost)
            {
                receiveDice[0] = m_ReceiveDiceValueAry[0];
                receiveDice[1] = m_ReceiveDiceValueAry[1];
            }
            else
            {
                receiveDice[0] = m_ReceiveDiceValueAry[1];
                receiveDice[1] = m_ReceiveDiceValueAry[0];
            }

            m_UIDiceShake.SetOnlyShakeDice(true);

            //如果玩家是極限能力只會抽到最小的骰子點數，敵人是抽到最大的骰子點數
            if (m_StageData.GetStagePlayKind() == StagePlayKind.ExtremePower)
            {
                // ExtremePower ignores the rolled values: the player gets the index of its lowest
                // face, the enemy the highest, and ties keep the earliest index because the
                // comparisons are strict. Example: player faces {3,1,4,1} give index 1, enemy
                // faces {2,6,6} give index 1. No turn change is made on this path.
                int minValue = 0;
                int minNum = 7;

                for (int i = 0; i < m_PlayerCharacter.m_DicePoint.Length; i++)
                {
                    if (m_PlayerCharacter.m_DicePoint[i] < minNum)
                    {
                        minNum = m_PlayerCharacter.m_DicePoint[i];
                        minValue = i;
                    }
                }
                m_UIDiceShake.TurnDice(minValue, true, m_PlayerCharacter, true);

                minValue = 0;
                minNum = 0;
                for (int i = 0; i < m_EnemyCharacter.m_DicePoint.Length; i++)
                {
                    if (m_EnemyCharacter.m_DicePoint[i] > minNum)
                    {
                        minNum = m_EnemyCharacter.m_DicePoint[i];
                        minValue = i;
                    }
                }
                m_UIDiceShake.TurnDice(minValue, false, m_EnemyCharacter, true);
            }
            else
            {
                // A higher player face flips the turn; on a tie only single play, a lost
                // connection or the host flips it; a lower face leaves the turn as it was.
                // Example: player face 5 against enemy face 3 flips the turn.
                m_UIDiceShake.TurnDice(receiveDice[0], true, m_PlayerCharacter, true);
                m_UIDiceShake.TurnDice(receiveDice[1], false, m_EnemyCharacter, true);
                //骰子出現完之後判斷誰的大小來切換回合
                if (m_PlayerCharacter.m_DicePoint[receiveDice[0]] > m_EnemyCharacter.m_DicePoint[receiveDice[1]])
                {
                    m_StageData.ChangeTurn();
                }
                else if (m_PlayerCharacter.m_DicePoint[receiveDice[0]] == m_EnemyCharacter.m_DicePoint[receiveDice[1]])
                {
                    //如果是連線對戰就是由Host抽換回合
                    if (!m_isVersus || m_isLostConnect || MonoSingleton<SocketNetManager>.Instance.IsGameHost)
                    {
                        m_StageData.ChangeTurn();
                    }
                }
            }
        }

        if (m_DecideTurnStep == 4)
        {
            // Both shake flags are reset so the next roll starts from not-finished.
            if (m_StageData.IsPlayerDiceShakeOK() && m_StageData.IsEnemyDiceShakeOK())
            {
                m_StageData.SetPlayerDiceShakeStatus(false);
                m_StageData.SetEnemyDiceShakeStatus(false);
                //顯示哪一個先攻訊息
                m_UIManager.m_UIBattle.PlayFirstPriortyMessage(m_StageData.IsPlayerTurn());
                m_WaitPhaseTime = 1.5f;
                m_DecideTurnStep = 5;
            }
            else if (m_isVersus && !m_WaitBCollider && m_WaitLostTimeOut <= 0.0f)
            {
                m_WaitLostTimeOut = 0.0f;
                m_StageManager.SetLostConnect();
                m_WaitBCollider = true;
            }
        }

        //負責控制顯示先攻的訊息
        if (m_DecideTurnStep == 5 && m_WaitPhaseTime > 0)
        {
            // After 1.5 s the message is cleared and the dice disappear, then step 6 waits 0.5 s
            // more.
            m_WaitPhaseTime -= Time.deltaTime;
            if (m_WaitPhaseTime < 0)
            {
                m_DecideTurnStep = 6;
                m_WaitPhaseTime = 0.5f;
                m_UIManager.m_UIBattle.StopFirstPriortyMessage();
                m_UIDiceShake.DisappearDice();
            }
        }
        //負責控制顯示先攻的訊息
        if (m_DecideTurnStep == 6)
        {
            m_WaitPhaseTime -= Time.deltaTime;
            if (m_WaitPhaseTime < 0)
            {
                //鏡頭拉進自己
                if (m_CamAnimator.GetCurrentAnimatorStateInfo(0).IsName("Idle_M"))
                {
                    // The camera is sent toward whoever moves first only from Idle_M; until then
                    // step 6 retries each frame.
                    if (m_StageData.IsPlayerTurn())
                    {
                        m_CamAnimator.SetTrigger("L");
                    }
                    else
                    {
                        m_CamAnimator.SetTrigger("R");
                    }
                    m_DecideTurnStep = 7;
                }
            }
        }
        //負責控制顯示先攻的訊息
        if (m_DecideTurnStep == 7)
        {
            AnimatorStateInfo tmpState = m_CamAnimator.GetCurrentAnimatorStateInfo(0);
            // Either Idle_M_L_2 or Idle_M_R_2 ends the decision; the step returns to 0 so a later
            // decision starts fresh.
            if (tmpState.IsName("Idle_M_L_2") || tmpState.IsName("Idle_M_R_2"))
            {
                m_DecideTurnStep = 0;
                ChangePhase(StagePhaseList.SetOrbs);
            }
        }
        // The lost-connection countdown is decremented once per frame after the steps have checked
        // it.
        if (m_WaitLostTimeOut > 0.0f)
        {
            m_WaitLostTimeOut -= Time.deltaTime;
        }
    }
    #endregion

    #region 1_OrbManager
    //將指定的數量添加Component
    public List<ClassType> AddComponentToOrbs<ClassType>(int num = int.MaxValue)
        where ClassType : MonoBehaviour
    {
        // Adds one child GameObject carrying a new ClassType to each orb in array order until num
        // reaches zero; the default adds one to every orb, and num ≤ 0 returns an empty list. The
        // list follows orb order and can be passed back to RemoveComponentOnOrbs as a filter.
        List<ClassType> list = new List<ClassType>();
        foreach (var item in m_OrbManager.m_OrbAry)
        {
            //結束條件
            if (num <= 0)
            {
                break;
            }else
            {
                GameObject gameObj = new GameObject();
                gameObj.transform.SetParent(item.transform);
                ClassType orbComponent = gameObj.AddComponent<ClassType>();
                list.Add(orbComponent);
                num -= 1;
            }
        }

        return list;
    }

    //將所有Orb身上有被添加上去的Component刪除
    public void RemoveComponentOnOrbs<ClassType>(List<ClassType> targetList = null)
        where ClassType : MonoBehaviour
    {
        foreach (var item in m_OrbManager.m_OrbAry)
        {
            // Only the first active ClassType found under each orb is considered; with a list,
            // components not in it are left alone.
            ClassType orbComponent = item.GetComponentInChildren<ClassType>();
            if(orbComponent == null)
            {
                continue;
            }
            if(targetList != null)
            {
                if(!targetList.Contains(orbComponent))
                {
                    continue;
                }
            }
            // Destroys the component only; a child GameObject made by AddComponentToOrbs stays
            // under its orb.
            Destroy(orbComponent);
        }
    }
    #endregion OrbManager

    /// <summary>
    /// 設定及等待Orbs旋轉
    /// </summary>
    private void SetOrbsPhaseUpdate()
    {
        if (IsExitGame()) { return; }

        // First frame puts the orbs back, removes leftover PoisonDiceAttack components, highlights
        // all orbs on a Blind stage and runs SetOrb skills. The 0.8 s settle time is counted only
        // after every orb has stopped.
        if (IsFirstTime)
        {
            m_OrbManager.ResetOrbPostion();
            RemoveComponentOnOrbs<PoisonDiceAttack>();
            //藍光效果
            if (m_StageData.GetStagePlayKind() == StagePlayKind.Blind)
            {
                m_StageData.GetOrbManager().OrbsAllChangeMesh(true);
            }
            m_WaitPhaseTime = 0.8f;
            m_SetOrbsStep = 0;
            CheckSkill(SkillActiveTiming.SetOrb);
        }

        if (m_SetOrbsStep == 0 &&m_OrbManager.IsAllOrbStop())
        {
            m_SetOrbsStep = 1;
            // Landmine placement below runs once per request, because the setting is dropped at
            // its end.
            m_OrbManager.AllOrbSetResetCovered();
            if(m_LandmineSetting != null)
            {
                // Orbs are taken in array order and alternate: even counts defer the orb to
                // queue2, odd counts place a mine. When queue1 empties right after a mine, the
                // deferred orbs become the new queue1 and the count goes on. Example with orbs 0–5
                // and four mines: mines go on 1, 3 and 5, then the deferred list 0, 2, 4 gives orb
                // 2 the fourth mine at count 7.
                Queue<OrbSE> queue1 = new Queue<OrbSE>(m_OrbManager.m_OrbAry);
                Queue<OrbSE> queue2 = new Queue<OrbSE>();

                //放幾個
                int mineNum = m_LandmineSetting.mineNum;

                //放了多少個了
                int currentNum = 0;

                int index = 0;

                // The loop also stops when queue1 is empty after a deferral; with five orbs and
                // three mines, mines go on 1 and 3, orb 4 is deferred, and only two are placed.
                while (queue1.Count > 0 && mineNum - currentNum > 0)
                {
                    var orb = queue1.Dequeue();

                    if(index%2 == 0)
                    {
                        queue2.Enqueue(orb);
                    }
                    else
                    {
                        currentNum += 1;

                        // An orb that already has a Landmine reuses and re-enables it; AddTarget
                        // adds the actor to that component.
                        Landmine mine = orb.gameObject.GetComponent<Landmine>();
                        if(mine == null)
                        {
                            mine = orb.gameObject.AddComponent<Landmine>();
                        }
                        mine.enabled = true;
                        mine.AddTarget(m_LandmineSetting.actor);

                        //交換
                        if (queue1.Count <= 0)
                        {
                            queue1 = queue2;
                            queue2 = new Queue<OrbSE>();
                        }
                    }
                    index+=1;
                }

                m_LandmineSetting = null;
            }
        }

        if (m_SetOrbsStep == 1)
        {
            m_WaitPhaseTime -= Time.deltaTime;
            if (m_WaitPhaseTime < 0)
            {
                m_SetOrbsStep = 0;
                m_WaitPhaseTime = 0.0f;
                //關掉藍光
                if (m_StageData.GetStagePlayKind() == StagePlayKind.Blind)
                {
                    m_StageData.GetOrbManager().OrbsAllChangeMesh(false);
                }
                // Enters the phase chosen for after the reshuffle, set by WaitEffectPhaseUpdate,
                // and restores the default for next time.
                ChangePhase(m_WaitNextPhase);
                //初始化
                m_WaitNextPhase = StagePhaseList.WaitChangeTurn;
            }
        }
    }


    #region 1.Setup Orb 部分
    //亂數
    public static void Shuffle<T>(IList<T> list)
    {
        // In-place Fisher–Yates shuffle; Range(int, int) excludes its upper bound, so count + 1
        // lets an element stay where it is. Lists of zero or one element are left unchanged.
        var count = list.Count;
        while (count > 1)
        {
            count--;
            var next = UnityEngine.Random.Range(0, count + 1);
            var value = list[next];
            list[next] = list[count];
            list[count] = value;
        }
    }
    #endregion 1.Setup Orb 部分

    //等待接收回復行動力的訊息
    private void WaitChangeTurnPhaseUpdate()
    {
        // Starts a new round and rolls the active side's dice. Bonus stages skip straight to
        // PlayerTurnStart. Otherwise step 0 moves the camera to the active side, step 1 waits for
        // the dice value and all random values and turns the dice, and step 2 waits for the shake,
        // adds action points and either plays the custom-dice effect or enters PlayerTurnStart.
        if (IsExitGame()) { return; }
        //抓取現在回合的玩家
        PlayerCharacter curPlater = m_StageData.GetActivePlayer();
        if (IsFirstTime)
        {
            //記錄需要回復行動力(避免在過程中發生判斷錯誤)
            m_StageData.SetTurnOrbFlag(false);

            if (m_StageData.GetStagePlayKind() == StagePlayKind.Bonus1)
            {
                m_StageData.ResetRoundTime();
                m_ChangeTurnStep = -1;
                ChangePhase(StagePhaseList.PlayerTurnStart);
            }
            else if (m_StageData.GetStagePlayKind() == StagePlayKind.Bonus2)
            {
                m_StageData.ResetRoundTime();
                m_ChangeTurnStep = -1;
                ChangePhase(StagePhaseList.PlayerTurnStart);
            }
            else
            {
                // Order on a normal stage: round-end skills, dice and random requests, AddRound,
                // item and character round-end hooks, round time reset, poison check.
                CheckSkill(SkillActiveTiming.RoundEnd);

                //P.S:   先亂數雙方Dice，再亂數雙贏回合開始的抽骰子及其他
                if (
                    !m_isVersus || m_isLostConnect ||
                    m_isVersus && m_StageData.IsPlayerTurn()
                   )
                {
                    // Reads as single play, or a lost connection, or versus on the local player's
                    // own turn: in versus the side whose turn it is requests the dice.
                    m_BattleEventProc.RequestDice();
                }

                // The count is reset before the requests, so step 1 waits for exactly this batch.
                m_ReceiveRandomCnt = 0;
                for (int i = 0; i < GameSetting.REQUEST_RANDOM_COUNT; i++)
                {
                    m_BattleEventProc.RequestUseRatio(0, 100);
                }

                //增加新的回合
                m_StageData.AddRound();

                //道具回合結束行為
                if (m_PlayerCharacter.m_Item)
                {
                    m_PlayerCharacter.m_Item.RoundEnd();
                }
                if (m_EnemyCharacter.m_Item)
                {
                    m_EnemyCharacter.m_Item.RoundEnd();
                }

                foreach (var item in m_PlayerCharacter.m_OwnedCharacter)
                {
                    item.SkillRoundEnd();
                }
                foreach (var item in m_EnemyCharacter.m_OwnedCharacter)
                {
                    item.SkillRoundEnd();
                }
                m_StageData.ResetRoundTime();

                m_EffProc.SetCheckPoison(true);
                //準備進入下一回合
                m_ChangeTurnStep = 0;
            }
        }

        //等待鏡頭回到原位
        if (m_ChangeTurnStep == 0)
        {
            AnimatorStateInfo tmpState = m_CamAnimator.GetCurrentAnimatorStateInfo(0);
            // If the camera rests on the other side it is sent across; if it already rests on the
            // active side the step advances without a trigger; otherwise step 0 retries next
            // frame. Each advance starts a 10 s lost-connection countdown.
            if (m_StageData.IsPlayerTurn() && tmpState.IsName("Idle_M_R_2"))
            {
                m_CamAnimator.SetTrigger("L");
                m_ChangeTurnStep = 1;
                m_WaitLostTimeOut = 10.0f;
            }
            else if (m_StageData.IsEnemyTurn() && tmpState.IsName("Idle_M_L_2"))
            {
                m_CamAnimator.SetTrigger("R");
                m_ChangeTurnStep = 1;
                m_WaitLostTimeOut = 10.0f;
            }
            else if ((m_StageData.IsPlayerTurn() && tmpState.IsName("Idle_M_L_2")) || (m_StageData.IsEnemyTurn() && tmpState.IsName("Idle_M_R_2")))
            {
                m_ChangeTurnStep = 1;
                m_WaitLostTimeOut = 10.0f;
            }
            // Cleared every frame of step 0 so the fallback in step 1 starts armed.
            m_WaitBCollider = false;
        }
        //擲骰子骰出骰子結果
        if (m_ChangeTurnStep == 1)
        {
            // Both the dice value and the full batch of random values must have arrived.
            if (m_isReceiveRandom == true && m_ReceiveRandomCnt >= GameSetting.REQUEST_RANDOM_COUNT)
            {
                //量制客戶端及伺服器數值(原本0~5的值域，轉換成0~2)，並顯示出來
                m_ChangeTurnStep = 2;
                //初始化亂數請求的次數
                m_ReceiveRandomCnt = 0;
                m_isReceiveRandom = false;
                // 18 s of scaled time bounds the shake wait in step 2.
                m_WaitLostTimeOut = 18.0f * GameSetting.TIME_SCALE;
                m_UIDiceShake.SetOnlyShakeDice(false);
                m_WaitBCollider = false;

                //如果骰子數字是1將骰子改成2號骰子
                if (curPlater.m_DicePoint[m_DiceRollID] <= 1)
                {
                    // A rolled face of 1 or less is replaced by the first face above 1. Example:
                    // faces {1,1,3,…} with index 0 rolled become index 2; if no face exceeds 1 the
                    // roll stays.
                    for (int i = 0; i < curPlater.m_DicePoint.Count(); i++)
                    {
                        if (curPlater.m_DicePoint[i] > 1)
                        {
                            //骰出最後面需要的數值
                            m_DiceRollID = i;
                            break;
                        }
                    }
                }

                // TurnDice returns a same-dice count that single play adds to the score only on
                // the player's turn.
                int sameCnt = m_UIDiceShake.TurnDice(m_DiceRollID, m_StageData.IsPlayerTurn(), curPlater, true);
                if (!m_isVersus && m_StageData.IsPlayerTurn())
                {
                    m_ScoreProcess.AddShakeSameDiceCount(sameCnt);
                }
            }
            else if (m_isVersus && !m_WaitBCollider && m_WaitLostTimeOut <= 0.0f)
            {
                // On timeout the local side takes over: it marks the connection lost and requests
                // the dice and a fresh batch of random values itself.
                m_WaitLostTimeOut = 0.0f;
                m_StageManager.SetLostConnect();
                m_BattleEventProc.RequestDice();
                
                //補上亂數的檢查值
                m_ReceiveRandomCnt = 0;
                for (int i = 0; i < GameSetting.REQUEST_RANDOM_COUNT; i++)
                {
                    m_BattleEventProc.RequestUseRatio(0, 100);
                }

                m_WaitBCollider = true;
            }
        }
        //轉換骰子維正在轉換骰子的狀態
        if (m_ChangeTurnStep == 2)
        {
            if (m_StageData.IsDiceShakeFinish())
            {
                //避免骰子的狀態影響到下一個狀態
                m_StageData.SetDiceShakeStatus(false);
                // RoundStart skills see the active player first, then any pending action points
                // are added.
                m_ChangeTurnStep = 3;

                //負責檢查每回合開始前的技能
                CheckSkill(SkillActiveTiming.RoundStart, new SkillBase.CheckSkillData() { activePlayer = CurrentActivePlayer });

                SkillAddActionPoint(curPlater);

                m_isTurnOrb = false;
                //關掉藍光
                if (m_StageData.GetStagePlayKind() == StagePlayKind.Blind)
                {
                    m_StageData.GetOrbManager().OrbsAllChangeMesh(false);
                }
                // Only a custom die landing on face index 0 plays the dice effect; RoleDiceProcess
                // enters PlayerTurnStart itself after 2 s.
                if (curPlater.UseCustomDice && m_DiceRollID == 0)
                {
                    //骰子特效
                    StartCoroutine(RoleDiceProcess(curPlater));
                }
                else
                {
                    ChangePhase(StagePhaseList.PlayerTurnStart);
                }
                // This value becomes the enemy-turn timeout that PlayerTurnStartPhaseUpdate loads
                // on its first frame.
                m_SaveWaitTime = (GameSetting.TIME_LIMIT + 8f) * GameSetting.TIME_SCALE;
            }
            else if (m_isVersus && m_StageData.IsEnemyTurn() && !m_WaitBCollider && m_WaitLostTimeOut <= 0.0f)
            {
                m_WaitLostTimeOut = 0.0f;
                m_StageManager.SetLostConnect();
                m_WaitBCollider = true;
            }
        }

        if (m_WaitLostTimeOut > 0.0f)
        {
            m_WaitLostTimeOut -= Time.deltaTime;
        }
    }

    /// <summary>
    /// Shows the UI copy of the active side's die and hides the other, copies the scene die's local
    /// rotation so the same face shows, and plays the Dice UI animation. After 2 s of scaled time
    /// it fires the first owned character's dice skill and enters PlayerTurnStart.
    /// </summary>
    private IEnumerator RoleDiceProcess(PlayerCharacter player)
    {
        //關閉這面骰子
        bool isPlayer = player == m_StageData.GetPlayer();

        if(m_UICustomDiceLeft != null)
        {
            m_UICustomDiceLeft.gameObject.SetActive(isPlayer);
        }
        if(m_UICustomDiceRight != null)
        {
            m_UICustomDiceRight.gameObject.SetActive(!isPlayer);
        }

        if (isPlayer)
        {
            m_UIManager.m_UIBattle.m_UIDice.dice = m_UICustomDiceLeft.gameObject;
            m_UIManager.m_UIBattle.m_UIDice.dice.gameObject.transform.localRotation = m_CustomDiceLeft.gameObject.transform.localRotation;
        }
        else
        {
            m_UIManager.m_UIBattle.m_UIDice.dice = m_UICustomDiceRight.gameObject;
            m_UIManager.m_UIBattle.m_UIDice.dice.gameObject.transform.localRotation = m_CustomDiceRight.gameObject.transform.localRotation;
        }

        m_UIManager.m_UIBattle.m_BattleUIAnimator.SetTrigger("Dice");

        yield return new WaitForSeconds(2.0f);

        Character fristCharacter = player.m_OwnedCharacter[0];

        SkillBase.CheckSkillData checkSkillData = new SkillBase.CheckSkillData();
        checkSkillData.activePlayer = player;

        fristCharacter.DiceSkillActive(checkSkillData);

        ChangePhase(StagePhaseList.PlayerTurnStart);
    }

    /// <summary>
    /// Only yields for the given scaled time; starting it does not delay the code that started it.
    /// </summary>
    private IEnumerator WaitSeconds(float _DelayTime)
    {
        yield return new WaitForSeconds(_DelayTime);
    }

    //負責玩家進行選球後傳送給伺服器，並接收伺服器的訊息判斷是否猜到相同的球
    private void PlayerTurnStartPhaseUpdate()
    {
        // Runs the active turn. On the player's turn it counts round and stage time, applies the
        // time-out penalty, forwards clicked orbs one at a time and ends the turn when asked; on
        // the enemy's turn it applies flips and attacks reported by events. Any phase change is
        // collected in m_WaitGoToPhase and made once at the end.
        if (IsExitGame()) { return; }
        if (IsFirstTime)
        {
            //第一次回合切換成可以進行選球的狀態
            m_StageData.SetTurnOrbFlag(true);

            // Adds pending action points again; nothing happens when none are pending.
            SkillAddActionPoint(CurrentActivePlayer);

            // The enemy-turn timeout comes from m_SaveWaitTime, which the item detour overwrites
            // with the time left, so the wait resumes after the item instead of restarting.
            if (m_StageData.IsEnemyTurn())
            {
                m_WaitLostTimeOut = m_SaveWaitTime;
                m_WaitBCollider = false;
            }
        }

        //為了讓順序不被破壞，並單獨使用數值進行調整而做的設定
        m_WaitGoToPhase = StagePhaseList.Idle;

        PlayerCharacter curPlayer = m_StageData.GetActivePlayer();
        //檢查有沒有技能在這個回合要繼續發動，如果有剩餘的選球就由它繼續進行翻牌
        if (curPlayer.m_PlayerCurrentSelectOrb.Count > 0)
        {
            // When orbs are still selected at this point, marking the turn handled and zeroing
            // saved action points keeps both penalty blocks below from charging it.
            m_isTurnOrb = true;
            curPlayer.m_SaveActionPoint = 0;
        }

        // An item on show diverts to WaitItemEffect and returns to this phase afterwards;
        // selection is off meanwhile.
        if(m_WaitGoToPhase == StagePhaseList.Idle && m_StageData.IsItemShow())
        {
            m_StageData.SetTurnOrbFlag(false);
            m_WaitItemPhase = StagePhaseList.PlayerTurnStart;
            m_WaitGoToPhase = StagePhaseList.WaitItemEffect;
            m_SaveWaitTime = m_WaitLostTimeOut;
        }

        if (m_DetectDelay > 0)
        {
            m_DetectDelay -= Time.deltaTime;
        }

        // On a time-limited stage the stage clock runs on both turns; running out ends the turn
        // and sets game over.
        if (m_StageData.GetStagePlayKind() == StagePlayKind.TimeLimit)
        {
            m_StageData.SubStageTime(Time.deltaTime);

            if (m_StageData.IsStageTimeEnd())
            {
                PlayerCallPhaseEnd();
                m_StageData.SetGameOver(true);
            }
        }

        //如果發現回合跳脫的設定
        if (m_StageData.IsPlayerTurn())
        {
            //雙贏如果收到對手的迴圈才開始倒數時間
            if (m_isVersus && m_isSendDiscovedOK || m_StageData.GetStagePlayKind() == StagePlayKind.Bonus1)
            {
                // The round clock runs only in versus once the last discover send is confirmed, or
                // in Bonus1; && binds first, so the test is (versus and confirmed) or Bonus1.
                m_StageData.SubRoundTime(Time.deltaTime);
            }
            float leftRoundTime = m_StageData.GetRoundTime();
            //如果時間結束的話
            if (leftRoundTime <= 0)
            {
                // A time-out with no turn handled yet costs half the maximum health plus one, with
                // integer division: a maximum of 25 costs 13. Saved action points are also removed
                // and the penalty is sent to the other side; m_isTurnOrb stops it repeating on
                // later frames.
                if (!m_isTurnOrb && m_StageData.GetStagePlayKind() != StagePlayKind.Bonus1)
                {
                    m_SubHealth = curPlayer.m_GamePlayerInfo.maxHealthPoint / 2 + 1;
                    curPlayer.m_CurrentActionPoint -= curPlayer.m_SaveActionPoint;
                    curPlayer.m_CurrentHealthPoint -= m_SubHealth;
                    if (curPlayer.m_CurrentHealthPoint <= 0)
                    {
                        curPlayer.m_CurrentHealthPoint = 0;
                        curPlayer.CheckSkill(SkillActiveTiming.Death, new SkillBase.CheckSkillData() { targetPlayer = curPlayer });
                    }
                    m_BattleEventProc.RequestAttackEnemy(m_SubHealth);
                    m_isTurnOrb = true;
                    m_WaitLostTimeOut = 10.0f;
                }
                // While the clock stays at or below zero these calls repeat each frame;
                // PlayerCallPhaseEnd only re-sets the same flags.
                CheckGameOver();
                if (m_StageData.GetStagePlayKind() == StagePlayKind.Bonus1)
                {
                    m_StageData.SetGameOver(true);
                }
                PlayerCallPhaseEnd();
            }

            // The end-turn button has no effect in Bonus1.
            if (m_StageData.IsChangeTurnClick() && m_StageData.GetStagePlayKind() != StagePlayKind.Bonus1)
            {
                PlayerCallPhaseEnd();
            }

            //先判斷是否可以還有訊息更新
            if (m_SendDiscovedID == -1)
            {
                // One discover request is in flight at a time: a queued orb id is sent with a 10 s
                // timeout, and both ids are cleared once CheckReceiveSendOrb accepts the reply
                // stored in m_TurnOrbID.
                if (m_StageData.GetNowSendOrbID() != -1)
                {
                    m_SendDiscovedID = m_StageData.GetNowSendOrbID();
                    m_BattleEventProc.RequestDiscoverOrb(m_SendDiscovedID);
                    m_WaitOrbTimeout = 10.0f;
                }
            }
            else if (m_TurnOrbID != -1)
            {
                //呈現結果
                if (m_StageData.CheckReceiveSendOrb(m_TurnOrbID))
                {
                    m_SendDiscovedID = -1;
                    m_TurnOrbID = -1;
                }
            }
            else if (m_isVersus && m_WaitOrbTimeout > 0.0f)
            {
                // In versus, no reply after 10 s marks the connection lost and feeds the local id
                // back as the reply so the turn can go on.
                m_WaitOrbTimeout -= Time.deltaTime;
                if (m_WaitOrbTimeout <= 0.0f)
                {
                    m_WaitOrbTimeout = 0.0f;
                    m_StageManager.SetLostConnect();
                    m_TurnOrbID = m_SendDiscovedID;
                }
            }

            if (m_isWaitRoundEnd)
            {
                // A penalty still unconfirmed when the lost-connection countdown ends is dropped
                // after marking the connection lost.
                if (m_isVersus && m_SubHealth != -1 && m_WaitLostTimeOut <= 0.0f)
                {
                    m_WaitLostTimeOut = 0.0f;
                    m_StageManager.SetLostConnect();
                    m_SubHealth = -1;
                }

                //順序一直等到對方使用了行動力結束回合，等對方回應了自己才結束回合(第二個是為了等到道具效果結束)
                if (m_SubHealth == -1 && m_StageData.IsOrbReceiveComplete() && m_WaitGoToPhase == StagePhaseList.Idle)
                {
                    // The turn ends only after the penalty is confirmed, all sent orbs are
                    // received and no item detour is queued this frame.
                    m_isWaitRoundEnd = false;
                    m_WaitGoToPhase = StagePhaseList.PlayerTurnEnd;
                }
            }
            //如果變正要進行選球的設定
            else if (m_DetectDelay <= 0 && !m_StageData.IsItemShow() && m_StageData.CanTurnOrbFlag() && !m_StageData.IsInPause())
            {
                // Selecting needs the debounce run out, no item on show, the turn-orb flag and no
                // pause; outside Bonus2 at most two orbs can be selected.
                bool isCanSelect = false;

                if (m_StageData.GetStagePlayKind() != StagePlayKind.Bonus2)
                {
                    if (m_PlayerCharacter.m_PlayerCurrentSelectOrb.Count < 2)
                    {
                        isCanSelect = true;
                    }
                }
                else
                {
                    isCanSelect = true;
                }

                if (isCanSelect)
                {
                    //設定滑鼠按下即可進行偵測
                    if (Input.GetMouseButtonDown(0))
                    {
                        // The first collider hit by a ray from the mouse position must carry the
                        // Orb tag, and only a covered orb reacts.
                        Ray ray = m_SceneCamera.ScreenPointToRay(Input.mousePosition);
                        RaycastHit hitInfo;
                        if (Physics.Raycast(ray, out hitInfo))
                        {
                            if(hitInfo.collider.tag == "Orb")
                            {
                                var orb = hitInfo.collider.gameObject.GetComponent<OrbSE>();
                                if (orb.CurrentState == OrbSE.OrbStateList.Covered)
                                {
                                    //避免因為click太快重複發射訊息好幾次
                                    m_DetectDelay = 0.1f;

                                    // In connected versus the AI process is also told about the
                                    // local pick.
                                    if (m_isVersus && !m_isLostConnect)
                                    {
                                        MonoSingleton<StageManager>.Instance.m_AIProcess.RequestDiscoverOrb(orb.m_OrbID, true);
                                    }

                                    if (m_StageData.GetStagePlayKind() == StagePlayKind.Bonus2)
                                    {
                                        m_PlayerCharacter.SelectBonusOrb(orb);
                                    }
                                    else
                                    {
                                        m_PlayerCharacter.SelectOrb(orb);
                                    }
                                    // The id is only queued here; the discover block above sends
                                    // it on a later frame.
                                    m_StageData.AddSendOrb(orb.m_OrbID);
                                }
                            }
                        }
                    }
                }
            }
        }
        else
        {
            //測試看看handle情況
            if (m_isVersus && !m_WaitBCollider && m_WaitLostTimeOut <= 0.0f)
            {
                // Enemy turn: if nothing ends the wait before the countdown loaded from
                // m_SaveWaitTime runs out, the connection is marked lost once.
                m_WaitLostTimeOut = 0.0f;
                m_StageManager.SetLostConnect();
                m_WaitBCollider = true;
            }

            if (m_TurnOrbID != -1 && m_StageData.CanTurnOrbFlag())
            {
                bool tmpFlag = false;
                // An enemy flip needs enough action points to finish a pair: with one orb already
                // open, at least 1; with none open, at least 2. Example: 1 point and nothing open
                // leaves the id pending.
                if (m_EnemyCharacter.m_PlayerCurrentSelectOrb.Count == 1)
                {
                    //如果已經翻了一張牌就要看剩餘的AP是不是比1來決定要不要把卡片翻出來
                    if (m_EnemyCharacter.m_CurrentActionPoint > 0)
                    {
                        tmpFlag = true;
                    }
                }
                else if (m_EnemyCharacter.m_PlayerCurrentSelectOrb.Count == 0)
                {
                    //看剩餘一張卡的時候，是不是比2來決定可不可以翻牌
                    if (m_EnemyCharacter.m_CurrentActionPoint > 1)
                    {
                        tmpFlag = true;
                    }
                }
                if (tmpFlag && !m_StageData.IsGameOver())
                {
                    if (m_isVersus && !m_isLostConnect)
                    {
                        MonoSingleton<StageManager>.Instance.m_AIProcess.AITurnOverOrb(m_TurnOrbID, true);
                    }

                    // The flip is applied locally and sent back with RequestDiscoverOrb, then
                    // cleared; the thinking message is hidden and its 3 s timer restarted.
                    m_EnemyCharacter.SelectOrb(m_OrbManager.m_OrbAry[m_TurnOrbID]);
                    m_BattleEventProc.RequestDiscoverOrb(m_TurnOrbID);
                    m_TurnOrbID = -1;

                    //先隱藏思考訊息
                    m_ThinkTime = 3.0f;
                    m_UIManager.m_UIBattle.SetThinkingMessage(string.Empty, true, false);
                }
            }
            else if (m_ThinkTime > 0.0f)
            {
                // While no flip can be applied, 3 s of waiting brings up the enemy-thinking
                // message.
                m_ThinkTime -= Time.deltaTime;
                if (m_ThinkTime <= 0.0f)
                {
                    m_UIManager.m_UIBattle.SetThinkingMessage(LanguageParser.GetText("EnemyThinking"), true, true);
                }
            }

            //如果收到送出要扣除的訊息時，就扣除行動力及血量
            //等收到之後再跳脫這個判斷
            if (!m_isTurnOrb && m_SubHealth >= 0)
            {
                // A reported enemy penalty is applied once: saved action points and health are
                // reduced, health is clamped at 0 with a Death skill check, and game over is
                // re-evaluated.
                m_EnemyCharacter.m_CurrentActionPoint -= m_EnemyCharacter.m_SaveActionPoint;
                m_EnemyCharacter.m_CurrentHealthPoint -= m_SubHealth;
                if (m_EnemyCharacter.m_CurrentHealthPoint <= 0)
                {
                    m_EnemyCharacter.m_CurrentHealthPoint = 0;
                    m_EnemyCharacter.CheckSkill(SkillActiveTiming.Death, new SkillBase.CheckSkillData() { targetPlayer = m_EnemyCharacter });
                }

                m_SubHealth = -1;
                CheckGameOver();
                m_isTurnOrb = true;
            }

            if (m_isEnemyRoundEnd)
            {
                // In connected versus the round-end notice is consumed here; otherwise it stays
                // set for WaitEffectPhaseUpdate to consume.
                if (m_isVersus && !m_isLostConnect)
                {
                    m_isEnemyRoundEnd = false;
                }

                PlayerCallPhaseEnd();
            }

            // As on the player's side, the turn ends once no penalty is pending and no item detour
            // is queued; the thinking message is cleared first.
            if (m_isWaitRoundEnd && m_SubHealth == -1 && m_WaitGoToPhase == StagePhaseList.Idle)
            {
                m_UIManager.m_UIBattle.SetThinkingMessage(string.Empty, true, false);
                m_ThinkTime = 3.0f;
                m_isWaitRoundEnd = false;
                m_WaitGoToPhase = StagePhaseList.PlayerTurnEnd;
            }

        }
        if(m_WaitLostTimeOut > 0.0f)
        {
            m_WaitLostTimeOut -= Time.deltaTime;
        }
        //檢查殺戮模式
        CheckLowHealthMusic();


        // Making the transition only here lets every check above run in the same frame first.
        if (m_WaitGoToPhase != StagePhaseList.Idle)
            ChangePhase(m_WaitGoToPhase);
    }
    
    //負責要結束一個回合的相關動作
    private void PlayerTurnEndPhaseUpdate()
    {
        // Runs in one frame: re-covers and clears the active side's selected orbs (Bonus2 only
        // clears them), picks the phase that follows the effects and goes to WaitEffect.
        if (IsExitGame()) { return; }
        //抓取現在回合的玩家
        PlayerCharacter curPlayer = m_StageData.GetActivePlayer();
        if (IsFirstTime)
        {
            m_StageData.SetTurnOrbFlag(false);
        }

        if (m_StageData.GetStagePlayKind() != StagePlayKind.Bonus2)
        {
            //將所有卡片蓋上
            foreach (var orb in curPlayer.m_PlayerCurrentSelectOrb)
            {
                orb.SetCovered();
            }
        }

        //清除剩餘的選球
        curPlayer.m_PlayerCurrentSelectOrb.Clear();

        //再次確認血量設定
        if (m_StageData.IsGameOver())
        {
            // The game-over flag is consumed here and replaced by the GameOver route; otherwise no
            // enabled orb left means a reshuffle and anything else a turn change.
            m_StageData.SetGameOver(false);
            m_WaitNextPhase = StagePhaseList.GameOver;
        }
        //回合無進行或是主動結束回合的設定
        else if (m_OrbManager.IsAllOrbDisabled())
        {
            m_WaitNextPhase = StagePhaseList.SetOrbs;
        }
        else
        {
            m_WaitNextPhase = StagePhaseList.WaitChangeTurn;
        }

        // Bonus1 ends once its round time is used up.
        if (m_StageData.GetStagePlayKind() == StagePlayKind.Bonus1)
        {
            if (m_StageData.GetRoundTime() <= 0)
            {
                m_WaitNextPhase = StagePhaseList.GameOver;
            }
        }

        ChangePhase(StagePhaseList.WaitEffect);
    }

    //進入GameOver的畫面
    private void GameOverPhaseUpdate()
    {
        // Waits for effects before the first frame. Then step 0 waits 0.5 s and starts the win or
        // lose animations, 1 waits for the camera's WinLose_L state and shows the result UI, 2
        // waits 2 s and plays end music and the result board, 3 waits for the board, 4 waits for
        // restart, next stage or a click. Each exit sets Release directly and re-arms IsFirstTime.
        if (IsExitGame()) { return; }
        if (m_EffProc.IsEffectPlaying())
        {
            return;
        }

        //條件二
        if (IsFirstTime)
        {
            m_UIManager.m_UIBattle.CloseIconInfo();

            m_StageData.SetTurnOrbFlag(false);
            // The winner is decided once: time-limited stages are lost on stage time end or the
            // player's death, bonus stages are won only when the enemy is dead, and other stages
            // are lost only when the player is dead.
            m_GameOverPhaseUpdateDelay = 0.5f;
            //執行完第一個動畫之後
            m_ResultStep = 0;
            //是否為需要顯示勝利
            m_isPlayerWin = true;
            //以血量認輸贏
            if (m_StageData.GetStagePlayKind() == StagePlayKind.TimeLimit)
            {
                if (m_StageData.IsStageTimeEnd() || m_PlayerCharacter.IsDead)
                {
                    m_isPlayerWin = false;
                }
            }
            else if (m_StageData.IsPlayBonusStage())
            {
                // A last hit may still be queued (it lands at the model's hit event), so it counts
                // as CheckGameOver counts it, here and below.
                if (!m_EnemyCharacter.IsDead)
                {
                    m_isPlayerWin = false;
                }
            }
            else
            {
                if (m_PlayerCharacter.IsDead)
                {
                    m_isPlayerWin = false;
                }
            }
            //顯示勝利訊息
            m_UIManager.m_UIBattle.m_UIResult.SetWinner(m_isPlayerWin);

            if (m_isVersus)
            {
                m_ScoreProcess.ClacVersusBonus(m_isPlayerWin);
            }
        }
        if (m_ResultStep == 0 && m_GameOverPhaseUpdateDelay > 0.0f)
        {
            m_GameOverPhaseUpdateDelay -= Time.deltaTime;
            if (m_GameOverPhaseUpdateDelay <= 0.0f)
            {
                // Game speed returns to normal before the result animations play.
                Time.timeScale = 1.0f;
                m_CamAnimator.SetTrigger("WinLose");
                if (m_isPlayerWin)
                {
                    m_ModelManager.m_CharacterModelList[0].GetComponentInChildren<Animator>().SetTrigger("Win");
                }
                else
                {
                    m_ModelManager.m_CharacterModelList[0].GetComponentInChildren<Animator>().SetTrigger("Dead");
                }
                //策略破魔停止中毒效果
                StageData stageData = MonoSingleton<StageManager>.Instance.m_StageData;
                // Poison effects are stopped on both sides so they do not carry on over the
                // result.
                MonoSingleton<StageManager>.Instance.m_EffectProcess.StopPoisonEffct(stageData.GetEnemy());
                MonoSingleton<StageManager>.Instance.m_EffectProcess.StopPoisonEffct(stageData.GetPlayer());

                m_ResultStep = 1;
            }
        }

        //顯示結果鏡頭
        if (m_CamAnimator.GetCurrentAnimatorStateInfo(0).IsName("WinLose_L") && m_ResultStep == 1)
        {
            //轉入結果的UI
            if (m_StageData.GetStagePlayKind() != StagePlayKind.Bonus2)
            {
                m_UIManager.m_UIBattle.PlayResultUI(m_isPlayerWin);
            }

            m_GameOverPhaseUpdateDelay = 2.0f;
            m_ResultStep = 2;
        }
        //金色結果的UI移入
        if (m_ResultStep == 2 && m_GameOverPhaseUpdateDelay > 0.0f)
        {
            m_GameOverPhaseUpdateDelay -= Time.deltaTime;
            if (m_GameOverPhaseUpdateDelay <= 0.0f)
            {
                m_ResultStep = 3;
                m_GameOverPhaseUpdateDelay = 1.5f;
                //結束音樂
                if (!m_AudioManager.IsLastMusicPlaying())
                {
                    // End music starts only if it is not already playing.
                    MonoSingleton<AudioManager>.Instance.BGMBattleVolumeSub();
                    if (m_isPlayerWin)
                    {
                        MonoSingleton<AudioManager>.Instance.PlayLastMusic(4, 5);
                    }
                    else
                    {
                        MonoSingleton<AudioManager>.Instance.PlayLastMusic(6, -1);
                    }
                }
                //結束戰鬥介面
                m_UIManager.m_UIBattle.m_UIResult.PlayResultBoardUI(m_isVersus);
                m_UIManager.m_UIBattle.PlayBattleUIInOut(false);
            }
        }
        //顯示結果的面板赤紅時間
        if (m_ResultStep == 3)
        {
            //結果面板動畫播完之後
            if (m_UIManager.m_UIBattle.m_UIResult.IsResultPlayEnd())
            {
                m_ResultStep = 4;
                //準備修改底圖的樣子
                m_UIManager.m_UIBattle.m_UIResult.PlayResultBoardButton(m_isPlayerWin, m_isVersus);
            }
            //如果離開的未送出到伺服器的話不會離開，會一直等到送出後收到該郵戳後再離開
            else if (m_UIManager.m_UIBattle.m_UIResult.IsQuitWaitReceive())
            {
                // Quitting while the result is still being sent leaves straight for Release.
                m_StageData.SetCurrentPhase(StagePhaseList.Release);
                IsFirstTime = true;
            }
        }
        //是否修股一些結果的訊息
        if (m_ResultStep == 4)
        {
            bool isLeave = false;

            //雙贏時會等到對方點時再去清除了比較不會出現問題時再用
            if (m_isVersus)
            {
                // && binds first: versus leaves on restart, next stage, or a previous-frame click
                // while the result allows leaving.
                if (m_StageData.IsStageRestart() || m_StageData.IsGo2NextStage() || m_isPressButton && m_UIManager.m_UIBattle.m_UIResult.IsLeaveResult())
                {
                    isLeave = true;
                }
            }
            //單人的話就按下按鈕就可以離開
            else
            {
                if (m_StageData.IsStageRestart())
                {
                    isLeave = true;
                }
                else if (m_StageData.IsGo2NextStage())
                {
                    isLeave = true;
                }
                else if (m_isPressButton && m_UIManager.m_UIBattle.m_UIResult.IsLeaveResult())
                {
                    isLeave = true;
                }
            }
            //確保顯示模式
            m_isPressButton = false;
            // The click is recorded after the checks above, so it is acted on in the next frame.
            if (Input.GetMouseButtonDown(0))
            {
                m_isPressButton = true;
            }

            //最後轉入場景
            if (isLeave)
            {
                // Both branches end the battle the same way.
                if (m_StageData.GetStagePlayKind() == StagePlayKind.Bonus2)
                {
                    //結束戰鬥
                    m_StageData.SetCurrentPhase(StagePhaseList.Release);
                }
                else
                {
                    m_StageData.SetCurrentPhase(StagePhaseList.Release);
                }
                IsFirstTime = true;
            }
        }
    }
    /// <summary>
    /// Step of WaitShowBonusPhaseUpdate; 3 means it has already handed over to Release.
    /// </summary>
    private int m_ShowBonusStep = -1;
    /// <summary>
    /// Closes the result board and shows the bonus window; after the window reports finished it
    /// leaves for Release on a click or after 2 s.
    /// </summary>
    private void WaitShowBonusPhaseUpdate()
    {
        if (IsFirstTime)
        {
            m_UIManager.m_UIBattle.m_UIResult.CloseResultBoard(m_isVersus);
            if (m_StageData.GetStagePlayKind() != StagePlayKind.Bonus2)
            {
                m_UIManager.m_UIBattle.CloseResultUI();
            }
            m_ShowBonusStep = 0;
        }
        //BonusStep
        if (m_ShowBonusStep == 0)
        {
            m_UIManager.m_UIBattle.m_ShowBonusObj.SetActive(true);
            m_UIManager.m_UIBattle.m_ShowBonusObj.GetComponent<UIGetMultipleBonusWindow>().ShowWindow();
            m_ShowBonusStep = 1;
        }
        if (m_ShowBonusStep == 1
            && m_UIManager.m_UIBattle.m_ShowBonusObj.GetComponent<UIGetMultipleBonusWindow>().m_isShowBonusFinish)
        {
            //情況一:額外的道具
            //情況二:兩個B5卡片
            m_WaitPhaseTime = 2.0f;
            m_ShowBonusStep = 2;
        }
        if (m_ShowBonusStep == 2)
        {
            if (m_WaitPhaseTime > 0.0f)
            {
                // Unscaled time keeps this countdown running even when game speed is zero.
                m_WaitPhaseTime -= Time.unscaledDeltaTime;
            }
            if (Input.GetMouseButtonDown(0) || m_WaitPhaseTime <= 0.0f)
            {
                m_StageData.SetCurrentPhase(StagePhaseList.Release);
                IsFirstTime = true;
                m_ShowBonusStep = 3;
            }
        }
    }
    //負責結束戰鬥相關資訊
    private void ReleasePhaseUpdate()
    {
        // Teardown: the first frame fades the loading screen in, starts syncing player data and
        // allows 5 s for it. Once the fade-in completes, characters, effects, models, UI, scene
        // and audio are released once; when the sync is done or the 5 s have run out, the event
        // handlers are removed and the stage changes.
        if (IsFirstTime)
        {
            //預擬加時間如果有與對手失去連線，進入下一關送出當局資料的部分直時間的拖延
            m_isQuit = m_UIManager.m_UIBattle.m_UIResult.IsQuitWaitReceive();
            m_UIManager.m_UILoading.LoadingScreenFadeIn();
            MonoSingleton<DataCenter>.Instance.SyncPlayerData(0);
            m_WaitPhaseTime = 5.0f;
            m_isShowLoading = false;
        }

        if (!MonoSingleton<DataCenter>.Instance.m_isSyncComplete)
        {
            m_WaitPhaseTime -= Time.deltaTime;
            if (m_WaitPhaseTime <= 0.0f)
            {
                // After 5 s the sync is marked complete anyway, so the sync can hold up leaving by
                // about 5 s at most.
                MonoSingleton<DataCenter>.Instance.m_isSyncComplete = true;
            }
        }

        if (m_UIManager.m_UILoading.IsLoadingScreenFadeInComplete())
        {
            if (!m_isShowLoading)
            {
                m_isShowLoading = true;
                //第一次呼叫時，中斷所有物件傳輸
                m_PlayerCharacter.ReleaseCharacters();
                m_EnemyCharacter.ReleaseCharacters();
                m_EffProc.ReleaseAllEffecct();
                m_ModelManager.ReleaseAllModel();
                m_UIManager.Release();
                m_SceneManager.Release();
                m_AudioManager.Stop();
            }

            //最後一步驟
            if (MonoSingleton<DataCenter>.Instance.m_isSyncComplete)
            {
                //移除方法
                m_BattleEventProc.OnRequestSendPhaseSuccess -= ReceiveChangePhaseSuccess;
                m_BattleEventProc.OnRequestDiscoverOrbSuccess -= ReceiveDiscovedSuccess;
                m_BattleEventProc.OnRequestEndRoundSuccess -= ReceiveRoundEndSuccess;
                m_BattleEventProc.OnRequestUseItemSuccess -= ReceiveUseItemSuccess;
                m_BattleEventProc.OnRequestAttackSuccess -= ReceiveAttackSuccess;
                m_BattleEventProc.OnGetEnemyDiscoverOrb -= ReceiveEnemyDiscoved;
                m_BattleEventProc.OnGetEnemyEndRound -= ReceiveEnemyRoundEnd;
                m_BattleEventProc.OnGetRatioResponse -= ReceiveRandomValue;
                m_BattleEventProc.OnGetEnemyAttack -= ReceiveEnemyAttack;
                m_BattleEventProc.OnGetEnemyPhaseIndex -= GetEnemyPhase;
                m_BattleEventProc.OnGetEnemyUseItem -= GetEnemyUseItem;
                m_BattleEventProc.OnGetDice -= ReceiveDiceValue;
                m_BattleEventProc.ReleaseAllEvent();

                // Versus and Bonus2 return to team selection; exiting, not restarting or quitting
                // return to the map; only a restart reloads the single stage.
                if (m_isVersus|| m_StageData.GetStagePlayKind() == StagePlayKind.Bonus2)
                {
                    m_StageManager.ChangeStageToLobbySelectTeam();
                }
                else if (m_StageData.IsExitGame() || m_StageData.IsStageRestart() == false || m_isQuit)
                {
                    m_StageManager.ChangeStageToLobbyBrowseMap();
                }
                else
                {
                    m_StageManager.ChangeStage(StageManager.StageList.SingleStage, true);
                }

                // Idle has no case in Update, so nothing further runs on this object.
                m_StageData.SetCurrentPhase(StagePhaseList.Idle);
            }
        }
    }

    /// <summary>
    /// First frame sends the target phase and any due end-round message. The target is entered once
    /// the own send is confirmed and the other side reports the same phase; in versus, the timeout
    /// set by ChangePhase instead marks the connection lost and enters it anyway.
    /// </summary>
    private void WaitPhaseUpdate()
    {
        if (IsExitGame()) { return; }

        if (IsFirstTime)
        {
            //等待送出下一個階段
            m_isSendPhaseOK = false;
            // The phase travels as its enum integer; GetEnemyPhase turns the other side's integer
            // back into a phase.
            m_BattleEventProc.RequestSendPhase((int)m_NextPhase);

            //例外修正，如果自己已送出回合結束，剛好Timeout的話，回合結束會帶不到送出的bug
            if (!m_isSendRoundEndOK)
            {
                m_isSendRoundEndOK = true;
                m_BattleEventProc.RequestEndRound();
            }
        }

        // Because the current phase is Wait, ChangePhase here enters m_NextPhase directly.
        if (m_isSendPhaseOK && m_EnemyPhase == m_NextPhase)
        {
            //自己送出成功且等到對方也等到相同訊息，則判斷那個
            ChangePhase(m_NextPhase);
        }
        else if (m_isVersus && m_WaitPhaseTimeOut <= 0.0f)
        {
            m_WaitPhaseTimeOut = 0.0f;
            m_StageManager.SetLostConnect();
            ChangePhase(m_NextPhase);
        }

        if (m_WaitPhaseTimeOut > 0.0f)
        {
            m_WaitPhaseTimeOut -= Time.deltaTime;
        }
    }

    /// <summary>
    /// Waits until no effect plays, brings the battle UI back and starts the move to
    /// m_WaitNextPhase. The flag and target chosen afterwards still count, because ChangePhase only
    /// stored the target: m_isWaitChangeTurn acts when Wait ends, and the new m_WaitNextPhase is
    /// used when a later SetOrbs finishes.
    /// </summary>
    private void WaitEffectPhaseUpdate()
    {
        if (IsExitGame()) { return; }
        //如果尚有其他動畫還未播放完就繼續等待
        if (m_EffProc.IsEffectPlaying())
        {
            return;
        }

        m_UIManager.m_UIBattle.PlayBattleUIInOut(true);


        ChangePhase(m_WaitNextPhase);
        m_isWaitChangeTurn = false;

        PlayerCharacter activePlayer = m_StageData.GetActivePlayer();
        {
            //假使回合為敵人播放結束回合動畫(敵人轉換結束回合的動畫，播放完動畫在回合)
            if (m_isVersus && !m_isLostConnect)//如果雙贏是判斷行動力選是否進入結束回合的敵人結束回合
            {
                // A reshuffle keeps the same side playing when current plus pending action points
                // exceed 1; for example 1 + 1 = 2 continues, 1 + 0 = 1 passes the turn. A game
                // over also takes this branch.
                if ((m_WaitNextPhase == StagePhaseList.SetOrbs && activePlayer.m_CurrentActionPoint + activePlayer.m_NextActionPoint > 1) || m_WaitNextPhase == StagePhaseList.GameOver)
                {
                    m_isWaitChangeTurn = false;
                    m_WaitNextPhase = StagePhaseList.PlayerTurnStart;
                }
                else
                {
                    // Any other target, WaitChangeTurn included, flips the turn when Wait ends.
                    m_isWaitChangeTurn = true;
                    m_WaitNextPhase = StagePhaseList.WaitChangeTurn;
                }
            }
            else if (m_StageData.IsEnemyTurn())
            {
                // In single play or after a lost connection, an enemy round-end notice flips the
                // turn; otherwise the enemy keeps playing after the reshuffle.
                if (m_isEnemyRoundEnd)
                {
                    m_isEnemyRoundEnd = false;
                    m_isWaitChangeTurn = true;
                    m_WaitNextPhase = StagePhaseList.WaitChangeTurn;
                }
                else
                {
                    m_WaitNextPhase = StagePhaseList.PlayerTurnStart;
                }
            }
            else
            {
                // Same action-point rule as the versus branch, but passing the turn also marks an
                // end-round message as due.
                int actionPoint = activePlayer.m_CurrentActionPoint + activePlayer.m_NextActionPoint;
                //當行動力剩於2af進入下一次選球的階段，否則還要繼續等待換夥
                if (m_WaitNextPhase == StagePhaseList.SetOrbs && actionPoint > 1)
                {
                    m_WaitNextPhase = StagePhaseList.PlayerTurnStart;
                }
                else
                {
                    m_isWaitChangeTurn = true;
                    // WaitPhaseUpdate sees this on its first frame and sends RequestEndRound.
                    m_isSendRoundEndOK = false;
                    m_WaitNextPhase = StagePhaseList.WaitChangeTurn;
                }
            }
        }
    }

    /// <summary>
    /// Plays an item in order: wait for the use to be confirmed (in versus, at most 10 s), wait for
    /// effects, show the item panel once, then activate the item once when the panel is done. A
    /// dice item rolls again and waits for the shake; a reset item resets the orbs, disables and
    /// freezes them 0.5 s later and ends the turn after another 0.5 s; any other item returns at
    /// once to m_WaitItemPhase.
    /// </summary>
    private void WaitItemEffectPhaseUpdate()
    {
        if (IsExitGame()) { return; }

        if (IsFirstTime)
        {
            m_WaitLostTimeOut = 10.0f;
            m_isItemShow = false;
            m_isItemActived = false;
        }

        if (m_isVersus && !m_isUseItemOK && m_WaitLostTimeOut <= 0.0f)
        {
            m_WaitLostTimeOut = 0.0f;
            m_StageManager.SetLostConnect();
            m_isUseItemOK = true;
        }


        //等到其他動畫播放完再處理相關訊息
        if (!m_EffProc.IsEffectPlaying() && m_isUseItemOK)
        {
            PlayerCharacter activePlayer = m_StageData.GetActivePlayer();
            //播放出畫面
            if (!m_isItemShow)
            {
                m_UIDiceShake.ItemShow(m_StageData.IsPlayerTurn());
                m_isItemShow = true;
            }

            //播放道具之後，進入等待
            if (!m_isItemActived && !m_StageData.IsItemShow())
            {
                m_isItemActived = true;
                activePlayer.m_Item.Active(SkillTriggerTiming.PlayerActive);

                //使用骰子道具
                if (m_StageData.IsUseDiceItem())
                {
                    m_StageData.SetUseDiceItem(false);

                    m_isWaitDice = true;
                    // Clearing the shake status keeps a finished flag left from an earlier roll
                    // from ending this wait before the new roll.
                    m_StageData.SetDiceShakeStatus(false);


                    m_EffProc.PlayItemMessage(LanguageParser.GetText("ItemDice"), activePlayer, 1.0f);

                    if (!m_isVersus && activePlayer == m_StageData.GetPlayer())
                    {
                        m_ScoreProcess.AddUseItemScore();
                    }
                    // The dice value comes through ReceiveDiceValue; in versus, 10 s without it
                    // makes this side request the dice itself.
                    m_WaitLostTimeOut = 10.0f;
                    m_WaitBCollider = false;
                }
                else if(m_StageData.IsSkillResetActive())
                {
                    m_WaitResetOrbStep = 0;
                    activePlayer.m_PlayerCurrentSelectOrb.Clear();
                    //避免對手在收到資訊前資料轉移必須要先把旗標關掉
                    m_StageData.SetSkillReset(false);
                    //先重置，再等0.5秒之後關掉所有的球
                    m_OrbManager.ResetAllOrbs();
                    m_WaitPhaseTime = 0.5f;
                }
                else
                {
                    m_isItemActived = false;
                    ChangePhase(m_WaitItemPhase);
                }
            }

            //如果骰子的數字是1就會在骰出一個1-6就停下來
            if (m_isWaitDice)
            {
                if (m_isReceiveRandom)
                {
                    // The face index is remapped to floor(index × 16.666666 / 25) + 2, clamped to
                    // 0–5. Example: 0 and 1 give 2, 2 and 3 give 3 (3 × 16.666666 is just under
                    // 50), 4 gives 4 and 5 gives 5.
                    m_isReceiveRandom = false;
                    //骰子為0~5直接轉1~6
                    m_DiceRollID = Mathf.Clamp(2 + (int)System.Math.Floor((m_DiceRollID * 16.666666f / 25f)), 0, 5);


                    //執行骰子結果
                    int sameCnt = m_UIDiceShake.TurnDice(m_DiceRollID, m_StageData.IsPlayerTurn(), activePlayer, false);
                    if (!m_isVersus && m_StageData.IsPlayerTurn())
                    {
                        m_ScoreProcess.AddShakeSameDiceCount(sameCnt);
                    }

                    // Set once a value is applied, so the timeout fallback below cannot fire for
                    // this roll.
                    m_WaitBCollider = true;
                }
                else if (m_isVersus && !m_WaitBCollider && m_WaitLostTimeOut <= 0.0f)
                {
                    m_WaitLostTimeOut = 0.0f;
                    m_StageManager.SetLostConnect();
                    m_BattleEventProc.RequestDice();
                    m_WaitBCollider = true;
                }

                if (m_StageData.IsDiceShakeFinish())
                {
                    m_isWaitDice = false;
                    m_StageData.SetDiceShakeStatus(false);
                    m_isItemActived = false;
                    //停止訊息
                    m_EffProc.StopItemMessage(activePlayer);
                    // Only the dice path clears the item confirmation here before returning.
                    m_isUseItemOK = false;
                    //可以返回下一步了
                    ChangePhase(m_WaitItemPhase);
                }
            }

            if (m_WaitResetOrbStep == 0)
            {
                if (m_WaitPhaseTime > 0)
                {
                    m_WaitPhaseTime -= Time.deltaTime;
                    if (m_WaitPhaseTime <= 0)
                    {
                        // After the first 0.5 s the orbs are disabled and frozen, then another 0.5
                        // s passes before the turn ends.
                        m_WaitResetOrbStep = 1;

                        m_OrbManager.SetAllOrbsDisable();
                        m_OrbManager.FreezeAllOrbPos();
                        m_WaitPhaseTime = 0.5f;
                    }
                }
            }
            else if (m_WaitResetOrbStep == 1)
            {
                if (m_WaitPhaseTime > 0)
                {
                    m_WaitPhaseTime -= Time.deltaTime;
                    if (m_WaitPhaseTime <= 0)
                    {
                        m_isItemActived = false;
                        // Ending the turn before returning makes PlayerTurnStartPhaseUpdate see
                        // m_isWaitRoundEnd and move on to PlayerTurnEnd.
                        PlayerCallPhaseEnd();
                        ChangePhase(m_WaitItemPhase);
                    }
                }
            }
        }

        if (m_WaitLostTimeOut > 0.0f)
        {
            m_WaitLostTimeOut -= Time.deltaTime;
        }
    }

    //BonusGameWin
    public void SetBonusGameOver()
    {
        //回合不能繼續進行的設定
        m_StageData.SetTurnOrbFlag(false);
        // After 0.5 s, and once the bonus display has finished, all orbs are revealed and disabled
        // as a loss.
        StartCoroutine(WaitSetDisCover(false, 0.5f));
    }

    /// <summary>
    /// Handles a matched Bonus2 pair: both orbs are disabled and the first orb's bonus entry is
    /// marked as taken. When every entry whose type is not Dead has been taken, which also holds
    /// for an empty list, the win sequence starts.
    /// </summary>
    public void CheckSelectBonusOrbs(int id1, int id2)
    {
        m_OrbManager.m_OrbAry[id1].SetDisabled();
        m_OrbManager.m_OrbAry[id2].SetDisabled();
        m_StageData.m_GetBonusInfo[m_OrbManager.m_OrbAry[id1].m_BonusID].isGet = true;
        //顯示翻牌結果。
        m_UIManager.m_UIBattle.PlayBonusStageGetUI(m_OrbManager.m_OrbAry[id1].m_BonusID);
        MonoSingleton<ModelManager>.Instance.m_CharacterModelList[0].GetComponentInChildren<Animator>().SetTrigger("Summon");
        bool tmp = true;
        for (int i = 0; i < m_StageData.m_GetBonusInfo.Length; i++)
        {
            if (m_StageData.m_GetBonusInfo[i].type != BonusType.Dead)
            {
                if (!m_StageData.m_GetBonusInfo[i].isGet)
                {
                    tmp = false;
                    break;
                }
            }
        }
        //如果是結束回合的設定
        if (tmp)
        {
            //回合不能繼續進行的設定
            m_StageData.SetTurnOrbFlag(false);
            StartCoroutine(WaitSetDisCover(true, 0.5f));

        }
    }

    /// <summary>
    /// Re-checks every 0.1 s until the bonus display has finished, then uncovers each still-covered
    /// orb and schedules WaitSetDisable after 0.5 s on a win or 1 s on a loss.
    /// </summary>
    private IEnumerator WaitSetDisCover(bool isWin, float _DelayTime)
    {
        yield return new WaitForSeconds(_DelayTime);
        if (!m_UIManager.m_UIBattle.IsShowBonusFinish())
        {
            StartCoroutine(WaitSetDisCover(isWin, 0.1f));
        }
        else
        {
            //將沒選到得卡片通通打開
            for (int i = 0; i < m_OrbManager.m_OrbAry.Length; i++)
            {
                OrbSE orb = m_OrbManager.m_OrbAry[i];
                if (orb.CurrentState == OrbSE.OrbStateList.Covered)
                {
                    orb.SetDisCovered();
                }
            }

            //如果贏的話多等個兩秒再跳結果
            if (isWin)
            {
                StartCoroutine(WaitSetDisable(isWin, 0.5f));
            }
            else
            {
                StartCoroutine(WaitSetDisable(isWin, 1.0f));
            }

        }
    }
    /// <summary>
    /// Disables all orbs. A win sets the enemy's health to 0; a loss fires the enemy's last skill
    /// and queues damage equal to the player's remaining health in pending slot 0. Both end the
    /// turn and set game over.
    /// </summary>
    private IEnumerator WaitSetDisable(bool isWin, float _DelayTime)
    {
        yield return new WaitForSeconds(_DelayTime);
        //慢慢關掉
        for (int i = 0; i < m_OrbManager.m_OrbAry.Length; i++)
        {
            OrbSE orb = m_OrbManager.m_OrbAry[i];
            orb.SetDisabled();
        }

        if (isWin)
        {
            m_EnemyCharacter.m_CurrentHealthPoint = 0;
        }
        else
        {
            //播放Boss的殺手技
            m_EnemyCharacter.m_OwnedCharacter[0].LastSkillActive();
            //先補上傷害用來幫色材料結束
            m_PlayerCharacter.m_NeedSubHealthAry[0] += m_PlayerCharacter.m_CurrentHealthPoint;
        }

        PlayerCallPhaseEnd();
        m_StageData.SetGameOver(true);
    }

    /// <summary>
    /// Scores the two orbs the active side has just opened; it reads selected orbs 0 and 1, so two
    /// must be selected. A match disables both, adds an action point (not in Bonus1) and attacks
    /// with the character for that orb type, or with the first character as a last hit when no
    /// enabled orb remains. A mismatch either re-covers the second orb under the restart skill or
    /// has the first character attack and re-covers both after 0.4 s. Damage is then computed and
    /// queued on the other side, game over is checked and the turn may end.
    /// </summary>
    public void CheckSelectOrbs()
    {
        //未翻牌 = -1,最後一擊 = 1,一般攻擊 = 2,單獨攻擊 = 3
        #region 基本的Setting
        int checkActionPoint = -1;
        PlayerCharacter activePlayer = m_PlayerCharacter;
        PlayerCharacter disActivePlayer = m_EnemyCharacter;
        //轉換敵人是否為對方回合
        if (m_StageData.IsEnemyTurn())
        {
            activePlayer = m_EnemyCharacter;
            disActivePlayer = m_PlayerCharacter;
        }

        // CheckSkill overwrites activePlayer with the current active player whenever this data is
        // passed to it.
        SkillBase.CheckSkillData checkSkillData = new SkillBase.CheckSkillData();
        checkSkillData.activePlayer = activePlayer;
        // The two orb types are recorded next, before the TurnTwo skills run, and the match test
        // compares those recorded types.
        checkSkillData.orbList.AddRange(activePlayer.m_PlayerCurrentSelectOrb);

        //紀錄顏色。
        TypeList[] typeCache = new TypeList[2] { activePlayer.m_PlayerCurrentSelectOrb[0].OrbType, activePlayer.m_PlayerCurrentSelectOrb[1].OrbType };
        //偵測雙面翻牌後發射前的技能檢查
        CheckSkill(SkillActiveTiming.TurnTwo, checkSkillData);
        #endregion

        bool isActionSealed = false;

        //判斷是否為一樣的卡片
        if (typeCache[0] == typeCache[1])
        {
            //第一回合獲得卡片點數

            // 雙方都要記錄Orb卡片
            {
                activePlayer.m_PlayerCurrentSelectOrb[0].SetDisabled();
                activePlayer.m_PlayerCurrentSelectOrb[1].SetDisabled();
            }
            {
                if (m_StageData.GetStagePlayKind() != StagePlayKind.Bonus1)
                {
                    if (m_StageData.IsPlayerTurn())
                    {
                        //AP增加
                        m_UIManager.m_UIBattle.m_UIActionPoint.SetActionAddFlag();
                    }
                    // A match earns one action point; Bonus1 gets round time instead.
                    activePlayer.m_CurrentActionPoint += 1;
                }

                //bonus stage增加時間
                m_StageData.BonusStageAddRoundTime(0.5f);
            }

            CheckSkill(SkillActiveTiming.TurnPair, checkSkillData);

            // No enabled orb left makes this pair the last hit, fired by the first owned character
            // (code 1); otherwise the character at 1 + orb type attacks (code 2). Example: an orb
            // type whose integer value is 2 uses owned character 3.
            if (m_OrbManager.CheckEnableOrbCount() == 0)
            {
                // 最後一擊檢查優先權
                if (activePlayer == m_StageData.GetPlayer())
                {
                    if (m_isVersus)
                    {
                        // In versus the last attack is only flagged for scoring; single play
                        // scores it at once.
                        m_ScoreProcess.SetLastAttackFlag(true);
                    }
                    else
                    {
                        m_ScoreProcess.AddLastAtkScore();
                    }
                }

                //最後一擊播放UI
                m_UIManager.m_UIBattle.PlayLastSkillUI(m_StageData.GetActivePlayer());
                activePlayer.m_OwnedCharacter[0].LastSkillActive();
                checkActionPoint = 1;
            }
            else
            {
                //檢查對方是不是不能行動
                //卡克牌成2號為人物的第二位
                Character curCharacter = activePlayer.m_OwnedCharacter[1 + (int)typeCache[0]];
                // A sealed attacker still plays its attack animation and normal skill, but the
                // damage step below is skipped.
                isActionSealed = curCharacter.isActionSealed;
                //給角色播放攻擊動畫
                curCharacter.Attack();
                curCharacter.NormalSkillActive(checkSkillData);
                checkActionPoint = 2;
            }

            //做卡片訊息的清除
            if (!m_isVersus && activePlayer == m_StageData.GetPlayer())
            {
                m_ScoreProcess.AddPairScore();
            }
            //刪除藍光顯示的訊息
            if (m_StageData.GetStagePlayKind() == StagePlayKind.Blind)
            {
                m_StageData.GetOrbManager().OrbChangeMesh(activePlayer.m_PlayerCurrentSelectOrb[0].m_OrbID, false);
                m_StageData.GetOrbManager().OrbChangeMesh(activePlayer.m_PlayerCurrentSelectOrb[1].m_OrbID, false);
            }
            //消除全域的顯示球壇
            MonoSingleton<StageManager>.Instance.m_AIProcess.RemoveSaveOrb(activePlayer.m_PlayerCurrentSelectOrb[0].m_OrbID);
            // Both orb ids are removed from the AI process's saved orbs before the selection is
            // cleared.
            MonoSingleton<StageManager>.Instance.m_AIProcess.RemoveSaveOrb(activePlayer.m_PlayerCurrentSelectOrb[1].m_OrbID);

            activePlayer.m_PlayerCurrentSelectOrb.Clear();
        }
        else
        {
            if (!m_isVersus && activePlayer == m_StageData.GetPlayer())
            {
                m_ScoreProcess.ResetPairCount();
            }
            //技能發動。第二顆球回卡
            if (m_StageData.IsRestartSkill())
            {
                // Under the restart skill the second orb is re-covered and dropped while the first
                // stays open, and an action point is refunded; the code stays -1, so no damage
                // follows.
                activePlayer.m_PlayerCurrentSelectOrb[1].SetCovered();
                activePlayer.m_PlayerCurrentSelectOrb.Remove(activePlayer.m_PlayerCurrentSelectOrb[1]);

                if (m_StageData.IsPlayerTurn())
                {
                    m_UIManager.m_UIBattle.m_UIActionPoint.SetActionAddFlag();
                }
                activePlayer.m_CurrentActionPoint += 1;
            }
            else
            {
                if (!m_isVersus)
                {
                    m_ScoreProcess.AddUsedActionPoint();
                }
                activePlayer.m_OwnedCharacter[0].Attack();
                // The orbs are handed to the coroutine before the list is cleared, so they can
                // still be re-covered after 0.4 s.
                StartCoroutine(WaitSetCover(activePlayer.m_PlayerCurrentSelectOrb[0], activePlayer.m_PlayerCurrentSelectOrb[1], 0.4f));
                activePlayer.m_PlayerCurrentSelectOrb.Clear();
                checkActionPoint = 3;
            }
        }

        //重置重轉動作
        m_StageData.SetRestartSkill(false);

        // Decides whether the turn ends: on the player's turn when current plus pending action
        // points are 1 or less, all orbs are disabled or the game is over; on the enemy's turn,
        // only in single play or after a lost connection, for the last two reasons. Example: 1
        // current and 0 pending ends the player's turn.
        System.Action checkOther = () =>
        {
            if (m_StageData.IsPlayerTurn())
            {
                //假使回合結束時，回合結束
                int actionPoint = activePlayer.m_CurrentActionPoint + activePlayer.m_NextActionPoint;
                if (actionPoint <= 1 || m_OrbManager.IsAllOrbDisabled() || m_StageData.IsGameOver())
                {
                    PlayerCallPhaseEnd();
                }
                if (m_StageData.IsGameOver())
                {
                    m_ScoreProcess.AddLastAttackEndGamePoint();
                }
            }
            else if(!m_isVersus || m_isLostConnect)
            {
                if (m_OrbManager.IsAllOrbDisabled() || m_StageData.IsGameOver())
                {
                    PlayerCallPhaseEnd();
                }
            }
        };

        #region 技能判斷
        // The skill index picks the character whose stats drive the damage: 0 for a last hit or a
        // mismatch, 1 + orb type for a matched pair. Codes 2 and 3 also add pending action points.
        int scriteIndex = 0;
        int atkPoint = 0;
        int subHealth = 0;
        if (checkActionPoint == 1)
        {
            scriteIndex = 0;
        }
        else if (checkActionPoint == 2)
        {
            scriteIndex = 1 + (int)typeCache[0];
            SkillAddActionPoint(activePlayer);
        }
        else if (checkActionPoint == 3)
        {
            scriteIndex = 0;
            SkillAddActionPoint(activePlayer);
        }

        // No damage is dealt when no attack code was set, when the attacking character is sealed
        // or when the other side cannot be hit; AttackMiss skills run instead.
        if (checkActionPoint <= 0 || isActionSealed || !disActivePlayer.isHit)
        {
            CheckSkill(SkillActiveTiming.AttackMiss, checkSkillData);
            checkOther();
            return;
        }

        CheckSkill(SkillActiveTiming.Attacking, checkSkillData);
        #endregion

        #region 計算公式
        float stageAtkMultiple = m_StageData.GetStageAttackMultiple();
        float stageCharAtkMultiple = 1;

        // The character multiplier is the product of the chosen character's m_AtkMultipleAry over
        // as many entries as there are owned characters. Example: {1.2, 1.0, 0.5} gives 0.6.
        for (int i = 0; i < activePlayer.m_OwnedCharacter.Length; i++)
        {
            stageCharAtkMultiple *= activePlayer.m_OwnedCharacter[scriteIndex].m_AtkMultipleAry[i];
        }
        //Bonus1的攻防比例要固定攻擊倍率
        if (m_StageData.GetStagePlayKind() == StagePlayKind.Bonus1)
        {
            // Bonus1 fixes the stage multiplier at 1.
            stageAtkMultiple = 1.0f;
        }
        //一般模式攻防比
        if (m_isVersus || m_StageData.GetStagePlayKind() != StagePlayKind.SuperArmor || activePlayer == m_EnemyCharacter)
        {
            // Covers every case except single play on a SuperArmor stage with the player
            // attacking.
            float mulValue = stageAtkMultiple * stageCharAtkMultiple;

            //決定最後一擊的隨機數值
            if (checkActionPoint == 1)
            {
                int randomVal = 1;
                int tmp = MonoSingleton<StageManager>.Instance.m_StageData.GetRandomValue();
                if (activePlayer.m_OwnedCharacter[scriteIndex].m_LastAtkPointRange > 0)
                {
                    // A last hit adds tmp % range, clamped to 1..range, to the base last-attack
                    // value. Example: base 10, range 5: tmp 37 gives 12, and tmp 35 gives 0,
                    // clamped to 1, so 11.
                    randomVal = activePlayer.m_OwnedCharacter[scriteIndex].m_LastAtkPoint + Mathf.Clamp(tmp % activePlayer.m_OwnedCharacter[scriteIndex].m_LastAtkPointRange, 1, activePlayer.m_OwnedCharacter[scriteIndex].m_LastAtkPointRange);
                }
                else
                {
                    //當不取範圍時
                    randomVal = activePlayer.m_OwnedCharacter[scriteIndex].m_LastAtkPoint;
                }

                //如果傷害等於1當作不進行四捨五入的運動。
                atkPoint = (int)((randomVal + (activePlayer.m_Rank / GameSetting.ADV_RANK_BASE)) * mulValue);
                // When a multiplier above 1 truncates back to within 1 of the base, one point is
                // added so the boost still shows. Example: base 5 × 1.1 = 5.5 truncates to 5, the
                // same as the base, so it becomes 6; base 5 × 1.5 = 7.5 gives 7 and stays.
                if (mulValue > 1.0f)
                {
                    atkPoint = System.Math.Abs(randomVal - atkPoint) >= 1 ? atkPoint : atkPoint + 1;
                }
            }
            else
            {
                atkPoint = (int)(activePlayer.m_OwnedCharacter[scriteIndex].m_AttackPointValue * mulValue);
                if (mulValue > 1.0f)
                {
                    atkPoint = System.Math.Abs(activePlayer.m_OwnedCharacter[scriteIndex].m_AttackPointValue - atkPoint) >= 1 ? atkPoint : atkPoint + 1;
                }
            }

            // The percentage bonus is truncated and added first, then the flat bonus, and the
            // defense multiple scales the total. Example: 6 with 50 % gives 9, no flat bonus, and
            // a defense multiple of 0.8 gives 7.
            atkPoint += (int)(atkPoint * activePlayer.m_OwnedCharacter[scriteIndex].m_AddRatioAtkPoint / 100f);
            atkPoint += activePlayer.m_OwnedCharacter[scriteIndex].m_AddAtkPoint;

            //計算防禦損失
            subHealth = (int)(atkPoint * disActivePlayer.m_CalcPlayerInfo.defenseMultiple);
        }
        else
        {
            if (m_StageData.GetStagePlayKind() == StagePlayKind.SuperArmor)
            {
                // The attacking side's base attack is fixed at 1 here, before bonuses.
                atkPoint = 1;
            }
            else
            {
                float mulValue = stageAtkMultiple * stageCharAtkMultiple;
                //決定最後一擊的隨機數值
                if (checkActionPoint == 1)
                {
                    int randomVal = 1;

                    int LastAtkPoint = activePlayer.m_OwnedCharacter[scriteIndex].m_LastAtkPoint;
                    if (activePlayer.m_OwnedCharacter[scriteIndex].m_LastAtkPointRange > 0)
                    {
                        randomVal = LastAtkPoint + UnityEngine.Random.Range(1, activePlayer.m_OwnedCharacter[scriteIndex].m_LastAtkPointRange + 1);
                    }
                    else
                    {
                        randomVal = LastAtkPoint;
                    }

                    //如果傷害等於1當作不進行四捨五入的運動。
                    atkPoint = (int)((randomVal + (activePlayer.m_Rank / GameSetting.ADV_RANK_BASE)) * mulValue);
                    if (mulValue > 1.0f)
                    {
                        atkPoint = System.Math.Abs(randomVal - atkPoint) >= 1 ? atkPoint : atkPoint + 1;
                    }
                }
                else
                {
                    atkPoint = (int)(activePlayer.m_OwnedCharacter[scriteIndex].m_AttackPointValue * mulValue);
                    if (mulValue > 1.0f)
                    {
                        atkPoint = System.Math.Abs(activePlayer.m_OwnedCharacter[scriteIndex].m_AttackPointValue - atkPoint) >= 1 ? atkPoint : atkPoint + 1;
                    }
                }
            }

            //強制攻擊加乘處理
            atkPoint += (int)(atkPoint * activePlayer.m_OwnedCharacter[scriteIndex].m_AddRatioAtkPoint / 100f);
            atkPoint += activePlayer.m_OwnedCharacter[scriteIndex].m_AddAtkPoint;

            //如果算完強制攻擊加乘是1就不用再進一步計算損失防禦的判斷
            if (atkPoint != 1)
            {
                //計算防禦損失
                subHealth = (int)(atkPoint * disActivePlayer.m_CalcPlayerInfo.defenseMultiple);
            }
            else
            {
                // When bonuses leave exactly 1 the defense multiple is skipped, so the damage
                // stays 1; any other value is scaled. Example: 1 with 50 % adds (int)0.5 = 0, and
                // a flat 2 gives 3, which defense then scales.
                subHealth = atkPoint;
            }

        }
        //設定降至1滴血
        subHealth = disActivePlayer.AdjustDmg(SkillID.NormalAttack, subHealth);

        // After AdjustDmg, any damage that reaches this point is at least 1.
        if (subHealth <= 0)
        {
            subHealth = 1;
        }

        // Damage is queued in the target's pending slot for the attacking character, not
        // subtracted from health here.
        disActivePlayer.m_NeedSubHealthAry[scriteIndex] += subHealth;

        #endregion
        // AttackEnd skills see the damage but skip CheckSkill's game-over check; the explicit
        // check and checkOther follow.
        checkSkillData.Damage = subHealth;
        //此時已獲得傷害資訊
        CheckSkill(SkillActiveTiming.AttackEnd, checkSkillData, false);

        //檢查翻牌是否首殺
        CheckGameOver();

        checkOther();
    }

    /// <summary>
    /// Re-covers a mismatched pair after a delay, so both orbs stay visible briefly.
    /// </summary>
    private IEnumerator WaitSetCover(OrbSE orb1, OrbSE orb2, float _DelayTime)
    {
        yield return new WaitForSeconds(_DelayTime);
        orb1.SetCovered();
        orb2.SetCovered();
    }

    /// <summary>
    /// 對方接收到訊息時
    /// </summary>
    /// <param name="_TgtPhase">Tgt phase.</param>
    private void ChangePhase(StagePhaseList _TgtPhase)
    {
        //當目前是等待時
        StagePhaseList curPhase = m_StageData.GetCurrentPhase();
        // From any phase but Wait this only stores the target, sets the Wait timeout and enters
        // Wait. From Wait it enters the stored m_NextPhase, flipping the turn when
        // m_isWaitChangeTurn is set. So a second call in the same frame skips synchronization and
        // enters the first call's target, ignoring its own argument.
        if (curPhase != StagePhaseList.Wait)
        {
            // The phases right after loading get 20 s to synchronize, every later phase 10 s.
            if(curPhase == StagePhaseList.Load || curPhase == StagePhaseList.Initial || curPhase == StagePhaseList.Sync)
            {
                m_WaitPhaseTimeOut = 20.0f;
            }else
            {
                m_WaitPhaseTimeOut = 10.0f;
            }

            //儲存下一次要到的狀態
            m_NextPhase = _TgtPhase;

            //進入無窮的等待
            m_StageData.SetCurrentPhase(StagePhaseList.Wait);
        }

        //等待換回合時剩餘的一些操作行動
        else if (m_isWaitChangeTurn)
        {
            //換回合
            m_StageData.SetCurrentPhase(m_NextPhase);
            m_StageData.ChangeTurn();
            m_isWaitChangeTurn = false;
            // Clearing the discover id lets the new turn send its first orb straight away.
            m_SendDiscovedID = -1;
        }
        else
        {
            //wait 階段結束，切換成下一個階段
            m_StageData.SetCurrentPhase(m_NextPhase);
        }

        //讓Limbo階段只會執行一次的設定
        IsFirstTime = true;
    }

    /// <summary>
    /// 給Character所有檢查技能STATE的時機
    /// </summary>
    /// <param name="timing"></param>
    public void CheckSkill(SkillActiveTiming timing, SkillBase.CheckSkillData data = null, bool checkGameOver = true)
    {
        // Overwrites activePlayer in any data passed in. Order: items of both sides, buffs of both
        // sides, the player's characters, then the enemy's; unless turned off, game over is then
        // rechecked and a game over ends the turn.
        if (data != null)
        {
            data.activePlayer = CurrentActivePlayer;
        }
        foreach (var p in m_PlayerAry)
        {
            if (p.m_Item)
            {
                p.m_Item.Check(timing, data);
            }
        }
        foreach (var p in m_PlayerAry)
        {
            p.TriggerBuff(timing, data);
        }
        foreach (var item in m_PlayerCharacter.m_OwnedCharacter)
        {
            item.SkillCheck(timing, data);
        }
        foreach (var item in m_EnemyCharacter.m_OwnedCharacter)
        {
            item.SkillCheck(timing, data);
        }

        if (checkGameOver)
        {
            CheckGameOver();
            if (m_StageData.IsGameOver())
            {
                PlayerCallPhaseEnd();
            }
        }
    }

    private void SkillAddActionPoint(PlayerCharacter player)
    {
        // Adds pending points capped at ACTION_POINT_LIMIT and clears them. Example with a limit
        // of 5: 4 current and 3 pending give 5. With nothing pending, nothing changes and no
        // message shows.
        if (player.m_NextActionPoint > 0)
        {
            if (player.m_CurrentActionPoint + player.m_NextActionPoint > GameSetting.ACTION_POINT_LIMIT)
            {
                player.m_CurrentActionPoint = GameSetting.ACTION_POINT_LIMIT;
            }
            else
            {
                player.m_CurrentActionPoint += player.m_NextActionPoint;
            }
            player.m_NextActionPoint = 0;
            MonoSingleton<StageManager>.Instance.m_EffectProcess.PlayItemMessage(LanguageParser.GetText("SkillAP"), player, 1.0f);
        }
    }

    //負責玩家呼叫進入回合結束的函式
    private void PlayerCallPhaseEnd()
    {
        // Clears the end-turn click and stops selection; in connected versus on the player's turn
        // it marks an end-round message as due, which WaitPhaseUpdate sends. Calling it again only
        // re-sets the same flags.
        m_StageData.SetChangeTurnFlag(false);
        m_StageData.SetTurnOrbFlag(false);

        //雙贏發送回合結束
        if (m_isVersus && !m_isLostConnect && m_StageData.IsPlayerTurn() && m_isSendRoundEndOK)
        {
            //先讓己方不可在送結束
            m_isSendRoundEndOK = false;
        }

        //如果結束回合只能進行一次
        if (!m_isWaitRoundEnd)
        {
            m_isWaitRoundEnd = true;
        }
    }

    #region CheckGameOver
    //計算並檢查遊戲是否已經結束
    public void CheckGameOver()
    {
        // Overwrites the flag with whether either side is dead, so it also clears a game over set
        // earlier through SetGameOver(true) while nobody is dead.
        bool isGameOver = false;
        foreach (var p in m_PlayerAry)
        {
            isGameOver |= p.IsDead;
        }

        m_StageData.SetGameOver(isGameOver);
    }

    /// <summary>
    /// 檢查是否要執行危急狀態的音樂
    /// </summary>
    private void CheckLowHealthMusic()
    {
        // Either side below 30 % of its maximum raises the music pitch once; climbing back above
        // restores it once. Example: a maximum of 40 gives a threshold of 12, so 11 triggers and
        // 12 does not.
        if (m_PlayerCharacter.m_CurrentHealthPoint < (m_PlayerCharacter.m_CalcPlayerInfo.maxHealthPoint * 0.3f) ||
           m_EnemyCharacter.m_CurrentHealthPoint < (m_EnemyCharacter.m_CalcPlayerInfo.maxHealthPoint * 0.3f))
        {
            //如果沒播放過危急音樂，播放危急音樂的方法
            if (!m_isPlayLowHPMusic)
            {
                m_isPlayLowHPMusic = true;
                m_AudioManager.AdjustMusicPitch();
            }
        }
        //如果播放過危急音樂將危急音樂復原的方法
        else if (m_isPlayLowHPMusic)
        {
            m_isPlayLowHPMusic = false;
            m_AudioManager.RestoreMusicPitch();
        }
    }
    #endregion CheckGameOver

    #region Test Mehtod

    /// <summary>
    /// Confirms the local phase send and sets the player's shake-dice flag on UIDiceShake when it
    /// exists.
    /// </summary>
    private void ReceiveChangePhaseSuccess(object sender, EventArgs e)
    {
        if (m_UIDiceShake)
        {
            m_UIDiceShake.SetPlayerShakeDice(true);
        }
        m_isSendPhaseOK = true;
    }

    private void GetEnemyPhase(object sender, OnGetEnemyPhaseIndexArgs e)
    {
        // Index 18 only sets the enemy shake-dice flag and 19 is ignored; every other index
        // becomes the enemy's reported phase.
        if (e.PhaseIndex == 18)
        {
            m_UIDiceShake.SetEnemyShakeDice(true);
        }
        else if (e.PhaseIndex != 19)
        {
            m_EnemyPhase = (StagePhaseList)e.PhaseIndex;
        }
    }

    /// <summary>
    /// 敵人發送使用道具給我
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void GetEnemyUseItem(object sender, OnGetEnemyUseItemArgs e)
    {
        // Marks the item status, the enemy's item as used and the item use as confirmed for
        // WaitItemEffectPhaseUpdate.
        m_StageData.SetItemStatus(true);
        m_EnemyCharacter.m_isItemUsed = true;
        m_isUseItemOK = true;
    }

    private void ReceiveDiscovedSuccess(object sender, EventArgs e)
    {
        m_isSendDiscovedOK = true;
    }
    private void ReceiveEnemyDiscoved(object sender, OnGetEnemyDiscoverOrbArgs e)
    {
        // Out-of-range ids, or ids arriving before the orbs exist, are dropped so later indexing
        // into m_OrbAry stays in bounds.
        if (m_OrbManager == null || m_OrbManager.m_OrbAry == null
            || e.m_OrbID < 0 || e.m_OrbID >= m_OrbManager.m_OrbAry.Length)
        {
            return;
        }
        m_TurnOrbID = e.m_OrbID;
    }
    private void ReceiveEnemyRoundEnd(object sender, System.EventArgs e)
    {
        m_isEnemyRoundEnd = true;
    }
    private void ReceiveRoundEndSuccess(object sender, System.EventArgs e)
    {
        m_isSendRoundEndOK = true;
    }
    private void ReceiveAttackSuccess(object sender, System.EventArgs e)
    {
        // Clears the pending local penalty once the other side confirms it.
        m_SubHealth = -1;
    }
    private void ReceiveEnemyAttack(object sender, OnGetEnemyAttackArgs e)
    {
        // Stores the enemy's penalty for the enemy-turn branch of PlayerTurnStartPhaseUpdate to
        // apply.
        m_SubHealth = e.m_AttackPoint;
    }

    private void ReceiveDiceValue(object sender, OnGetDiceArgs e)
    {
        // Dice numbers are one-based: 6 becomes index 5, while 0 becomes -1 and is rejected.
        int diceRollID = e.m_DiceNum - 1;
        if (!IsDiceIndexInRange(diceRollID))
        {
            return;
        }
        m_DiceRollID = diceRollID;
        m_isReceiveRandom = true;
    }

    private bool IsDiceIndexInRange(int index)
    {
        // An index must be below every player's face count; null players or face arrays are
        // skipped, so before m_PlayerAry exists only negative indices are rejected.
        if (index < 0)
        {
            return false;
        }
        if (m_PlayerAry != null)
        {
            foreach (var p in m_PlayerAry)
            {
                if (p != null && p.m_DicePoint != null && index >= p.m_DicePoint.Length)
                {
                    return false;
                }
            }
        }
        return true;
    }

    private void ReceiveRandomValue(object sender, OnGetRatioResponseArgs e)
    {
        // Each value goes into the stage's random pool and is counted for
        // WaitChangeTurnPhaseUpdate.
        m_StageData.AddRandomAry(e.RatioNum);
        m_ReceiveRandomCnt++;
    }

    private void ReceiveUseItemSuccess(object sender, EventArgs e)
    {
        m_isUseItemOK = true;
    }

    #endregion Test Method

    #region P.T

    //負責存取目前的玩家
    public PlayerCharacter CurrentActivePlayer
    {
        // Asks the stage data on every read, so it follows ChangeTurn with no cached value.
        get
        {
            return m_StageData.GetActivePlayer();
        }
    }

    //設定不允許離開的狀態
    public bool IsExitGame()
    {
        // Has a side effect: on exit it switches straight to Release and re-arms IsFirstTime, and
        // every phase that calls it returns at once.
        if (m_StageData.IsExitGame())
        {
            m_StageData.SetCurrentPhase(StagePhaseList.Release);
            IsFirstTime = true;
            return true;
        }
        return false;
    }

    public int GetRandomValue()
    {
        return m_StageData.GetRandomValue();
    }
    #endregion P.T
}
