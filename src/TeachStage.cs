/*
 * Runs a scripted tutorial battle as a per-frame state machine. Update dispatches on the stage
 * phase held by StageData, and each phase updater does its one-time setup when IsFirstTime reads
 * true, then polls managers, timers, mouse presses and server flags until it calls ChangePhase.
 * Every transition goes through ChangePhase, which first parks the stage in Wait; WaitPhaseUpdate
 * sends the phase index and enters the phase only after the send is acknowledged and the same
 * index comes back through GetEnemyPhase. A separate m_TeachStep value sequences the guided
 * dialogue, arrows, covers and forced dice faces across the turn phases. Event handlers subscribed
 * in Start set the flags and IDs that the updaters consume, and ReleasePhaseUpdate unsubscribes
 * them after reporting tutorial progress and tearing the battle down.
 */
using UnityEngine;

using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Packet;

public class TeachStage : MonoBehaviour
{
    /// <summary>
    /// Singleton slot filled by the first instance in Start and cleared in OnDestroy; a later
    /// instance removes its own component instead of replacing it.
    /// </summary>
    private static TeachStage m_Instance;

    public static TeachStage Instance { get { return m_Instance; } }

    public OrbManager OrbManager { get { return m_OrbManager; } }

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
    private PlayerCharacter[] m_PlayerAry;

    private OrbManager m_OrbManager;
    private UIDiceShake m_UIDiceShake;

    /// <summary>
    /// Phase the stage enters when the Wait phase completes; ChangePhase is the only writer, so a
    /// target passed to ChangePhase is fixed at the moment of the call.
    /// </summary>
    private StagePhaseList m_NextPhase;
    /// <summary>
    /// Last phase index reported through GetEnemyPhase (dice-shake indexes excluded);
    /// WaitPhaseUpdate holds the stage in Wait until it equals m_NextPhase.
    /// </summary>
    private StagePhaseList m_EnemyPhase;

    /// <summary>
    /// Phase that SetOrbs and WaitEffect hand to ChangePhase when they finish. PlayerTurnEnd and
    /// WaitEffectPhaseUpdate rewrite it, and SetOrbs resets it to WaitChangeTurn after use, which
    /// is also its starting value from Start.
    /// </summary>
    private StagePhaseList m_WaitNextPhase;
    /// <summary>
    /// Phase WaitItemEffect returns to once an item has been resolved; the item lesson sets it to
    /// PlayerTurnStart.
    /// </summary>
    private StagePhaseList m_WaitItemPhase;
    /// <summary>
    /// Transition queued during one PlayerTurnStart frame. It is reset to Idle at the top of every
    /// such frame, and any other value makes the end of that same frame call ChangePhase.
    /// </summary>
    private StagePhaseList m_WaitGoToPhase;

    /// <summary>
    /// Seconds during which orb presses are ignored after an accepted press; each accepted
    /// selection sets it to 0.1 and PlayerTurnStart counts it down.
    /// </summary>
    private float m_DetectDelay = 0f;
    /// <summary>
    /// Shared countdown for message and pacing delays; every phase that uses it sets it before
    /// counting, and in PlayerTurnStart a positive value pauses all tutorial and orb handling.
    /// </summary>
    private float m_WaitPhaseTime = 0f;
    /// <summary>
    /// Copy of m_SaveWaitTime taken at the start of each enemy turn; the item lesson copies it back
    /// into m_SaveWaitTime.
    /// </summary>
    private float m_WaitLostTimeOut = 0f;
    /// <summary>
    /// Starts at (TIME_LIMIT + 8) × TIME_SCALE and is reset to that same value each time an enemy
    /// turn starts.
    /// </summary>
    private float m_SaveWaitTime = (GameSetting.TIME_LIMIT + 8f) * GameSetting.TIME_SCALE;

    /// <summary>
    /// Set by ReceiveChangePhaseSuccess; WaitPhaseUpdate clears it right before each
    /// RequestSendPhase so an older acknowledgement can't release the new wait.
    /// </summary>
    private bool m_isSendPhaseOK = false;

    /// <summary>
    /// When true as the Wait phase completes, ChangePhase also calls StageData.ChangeTurn and
    /// clears it; only WaitEffectPhaseUpdate sets it.
    /// </summary>
    private bool m_isWaitChangeTurn = false;
    /// <summary>
    /// Set by the enemy end-round event. During the enemy's PlayerTurnStart it ends the turn, and
    /// WaitEffectPhaseUpdate clears it when it schedules the side change.
    /// </summary>
    private bool m_isEnemyRoundEnd = false;
    /// <summary>
    /// Set by PlayerCallPhaseEnd. PlayerTurnStart then waits for pending enemy damage and orb
    /// messages to settle before queuing PlayerTurnEnd, and clears it at that point.
    /// </summary>
    private bool m_isWaitRoundEnd = false;

    /// <summary>
    /// Set by ReceiveDiceValue when a dice value arrives; each consumer clears it after reading
    /// m_DiceRollID, so one value serves one consumer.
    /// </summary>
    private bool m_isReceiveRandom = false;
    /// <summary>
    /// Set when an item use is confirmed, for either side; WaitItemEffect does nothing until it is
    /// true.
    /// </summary>
    private bool m_isUseItemOK = false;
    private bool m_isPlayLowHPMusic = false;

    /// <summary>
    /// Zero-based dice face index: the server value minus one from ReceiveDiceValue, which scripted
    /// rounds and the item dice overwrite before turning the dice.
    /// </summary>
    private int m_DiceRollID = 0;
    /// <summary>
    /// Ratio responses counted since WaitChangeTurn last reset it; that phase waits until it
    /// reaches REQUEST_RANDOM_COUNT.
    /// </summary>
    private int m_ReceiveRandomCnt;

    /// <summary>
    /// Cleared when a turn's dice finish and set while the active player holds a selection; the
    /// enemy damage step in PlayerTurnStart applies only while it is false and sets it again
    /// afterwards.
    /// </summary>
    private bool m_isTurnOrb = false;

    /// <summary>
    /// Set by the tutorial-progress callbacks; ReleasePhaseUpdate turns it into one black-screen
    /// fade-in and clears it.
    /// </summary>
    private bool m_isEndTeachBattle = false;
    /// <summary>
    /// Destination after release: true returns to the start page and disconnects, false goes to the
    /// lobby.
    /// </summary>
    private bool m_isReturnStartPage = false;
    /// <summary>
    /// True while an item's dice roll is pending in WaitItemEffect.
    /// </summary>
    private bool m_isWaitDice = false;
    /// <summary>
    /// Keeps WaitItemEffect from activating the same item twice.
    /// </summary>
    private bool m_isItemActived = false;
    /// <summary>
    /// Keeps WaitItemEffect from calling ItemShow more than once per entry.
    /// </summary>
    private bool m_isItemShow = false;
    /// <summary>
    /// Starts true. WaitEffect clears it when the player's turn ends, so the next Wait phase sends
    /// RequestEndRound exactly once, and the end-round success event sets it again.
    /// </summary>
    private bool m_isSendRoundEndOK = true;

    /// <summary>
    /// Orb ID of the player's discover request still in flight, or -1 when none; cleared once the
    /// matching enemy discover ID is confirmed, and by ChangePhase on a turn change.
    /// </summary>
    private int m_SendDiscovedID = -1;
    /// <summary>
    /// Damage from the last enemy attack event, or -1 when none is pending; the attack success
    /// event and the enemy damage step both return it to -1.
    /// </summary>
    private int m_SubHealth = -1;
    /// <summary>
    /// Orb ID from the last enemy discover event, or -1 when none is waiting to be handled.
    /// </summary>
    private int m_TurnOrbID = -1;
    /// <summary>
    /// The two dice indexes received while deciding turn order, in arrival order.
    /// </summary>
    private int[] m_ReceiveDiceValueAry = new int[2];

    //////教學方式///////////
    public enum TeachStep
    {
        /// <summary>
        /// Tutorial script positions, advanced in declaration order by the phase updaters; steps
        /// without a dedicated branch in PlayerTurnStart fall through to its free orb-selection
        /// branch.
        /// </summary>
        WaitFirstAttack,

        WaitRememberOrbs,
        WaitShakeDiceFirst,
        WaitTurnOrbCount,
        WaitTurnOrbOne,
        WaitTurnOrbTwo,

        WaitAddAction,
        WaitRoleAttack,
        WaitTurnOrbThree,
        WaitTurnOrbFour,
        WaitPlayerAttack,

        WaitShowChangeTurnRule1,
        WaitShowChangeTurnRule2,
        WaitClickTurnButton1,
        WaitClickTurnButton2,
        WaitShakeDiceSecond,

        WaitShakeDiceThrid,
        WaitShowUseItem,
        WaitUseItem,
        WaitUseItemClick1,
        WaitUseItemClick2,

        WaitTurnOrbClear,
        WaitTurnOrbLast,
        WaitTeachEnd,
    }

    /// <summary>
    /// Current tutorial position; no code moves it backwards, so each lesson plays once per battle.
    /// </summary>
    private TeachStep m_TeachStep = TeachStep.WaitFirstAttack;

    /// <summary>
    /// Inspector entry pairing a dice ID with a dice prefab and a skill setting; Start copies the
    /// entries into m_DiceMap.
    /// </summary>
    [Serializable]
    public class DiceMappingData
    {
        [Serializable]
        public class Data
        {
            public Dice dice;
            public CustomSkillSetting skill;
        }

        public string id;
        public Data setting;
    }

    [SerializeField]
    private List<DiceMappingData> m_DiceList = new List<DiceMappingData>();
    /// <summary>
    /// Lookup from dice ID to prefab and skill. Entries with an empty ID are skipped, and on a
    /// duplicate ID the first entry wins.
    /// </summary>
    private Dictionary<string, DiceMappingData.Data> m_DiceMap = new Dictionary<string, DiceMappingData.Data>();
    /// <summary>
    /// Scene dice built from the player's mapped prefab (left) and the enemy's (right) and handed
    /// to UIDiceShake.
    /// </summary>
    private Dice m_CustomDiceLeft;
    private Dice m_CustomDiceRight;
    /// <summary>
    /// Inactive UI-layer clones of the two scene dice.
    /// </summary>
    private Dice m_UICustomDiceLeft;
    private Dice m_UICustomDiceRight;

    /// <summary>
    /// Tutorial UI instance created in LoadPhaseUpdate and parented under the battle UI's teach
    /// dummy.
    /// </summary>
    public UITeach m_TeachObj;
    /// <summary>
    /// Orb-pointing arrow taken from the loading UI and reparented in LoadPhaseUpdate; it is
    /// separate from m_TeachObj.m_ArrowAnimator, which points at UI buttons.
    /// </summary>
    public Animator m_ArrowAnimator;

    #region patternC
    /// <summary>
    /// Dialogue position in CameraZoomInPhaseUpdate, 1 through 12.
    /// </summary>
    private int m_WaitMessageStep = 0;

    /// <summary>
    /// Sub-step of WaitDecideTurnPhaseUpdate, 0 through 8; it is set back to 0 on leaving so a
    /// later entry starts over.
    /// </summary>
    private int m_DecideTurnStep = 0;

    /// <summary>
    /// Sub-step of WaitChangeTurnPhaseUpdate; -1 until the first entry sets it to 0.
    /// </summary>
    private int m_ChangeTurnStep = -1;

    /// <summary>
    /// Sub-step of SetOrbsPhaseUpdate, 0 through 3.
    /// </summary>
    private int m_SetOrbsStep = 0;

    private float m_GameOverPhaseUpdateDelay = 0f;
    /// <summary>
    /// Sub-step of GameOverPhaseUpdate, 0 through 5; -1 before the first entry.
    /// </summary>
    private int m_ResultStep = -1;

    /// <summary>
    /// Reads true exactly once after being set to true, then false until set again. Example:
    /// ChangePhase sets it, the next updater's read returns true and clears the field, and every
    /// later read returns false. Each updater therefore reads it once per frame; an extra read
    /// anywhere would consume the one-time setup.
    /// </summary>
    private bool IsFirstTime
    {
        get
        {
            if (_IsFirstTime)
            {
                _IsFirstTime = false;
                return !_IsFirstTime;
            }

            return _IsFirstTime;
        }
        set { _IsFirstTime = value; }
    }

    private bool _IsFirstTime = true;
    #endregion
    /// <summary>
    /// Shared phase, turn, round, orb, random-value and flag state for this battle, created in
    /// Start.
    /// </summary>
    private StageData m_StageData;
    #region patternD

    /// <summary>
    /// Set once the scene and UI loads have been started, so they start only once.
    /// </summary>
    private bool m_isLoadScene = false;
    /// <summary>
    /// Latched copy of StageData.IsReceiveScene.
    /// </summary>
    private bool m_isReceiveScene = false;

    /// <summary>
    /// Registers the singleton, caches the managers, subscribes every battle event handler, builds
    /// the dice map and enters Load through ChangePhase.
    /// </summary>
    private void Start()
    {
        if (m_Instance == null)
        {
            m_Instance = this;
        }
        else
        {
            // Destroys only this component, not its GameObject, and skips all setup.
            Destroy(this);
            return;
        }

        m_UIManager = UIManager.Instance;
        m_AudioManager = AudioManager.Instance;
        m_SceneManager = SceneManager.Instance;
        m_ModelManager = ModelManager.Instance;
        m_StageManager = StageManager.Instance;

        IsFirstTime = true;

        m_StageData = StageManager.Instance.InitialStageData();
        m_WaitNextPhase = StagePhaseList.WaitChangeTurn;

        m_AudioManager.PlayBattleMusic(BattleMusicList.BGM_B_01, BattleMusicList.BGM_B_NONE);

        m_EffProc = m_StageManager.m_EffectProcess;
        m_BattleEventProc = m_StageManager.m_BattleEventProc;
        m_ScoreProcess = m_StageManager.m_ScoreProcess;

        // Handlers added here are removed in ReleasePhaseUpdate; OnDestroy doesn't remove them.
        m_BattleEventProc.OnRequestSendPhaseSuccess += ReceiveChangePhaseSuccess;
        m_BattleEventProc.OnRequestDiscoverOrbSuccess += ReceiveDiscovedSuccess;
        m_BattleEventProc.OnRequestEndRoundSuccess += ReceiveRoundEndSuccess;
        m_BattleEventProc.OnRequestUseItemSuccess += ReceiveUseItemSuccess;

        m_BattleEventProc.OnRequestAttackSuccess += ReceiveAttackSuccess;

        m_BattleEventProc.OnGetEnemyDiscoverOrb += ReceiveEnemyDiscoved;
        m_BattleEventProc.OnGetEnemyEndRound += ReceiveEnemyRoundEnd;
        m_BattleEventProc.OnGetRatioResponse += ReceiveRandomValue;
        m_BattleEventProc.OnGetEnemyAttack += ReceiveEnemyAttack;
        m_BattleEventProc.OnGetEnemyPhaseIndex += GetEnemyPhase;
        m_BattleEventProc.OnGetEnemyUseItem += GetEnemyUseItem;

        m_BattleEventProc.OnGetDice += ReceiveDiceValue;

        foreach(DiceMappingData data in m_DiceList)
        {
            if (string.IsNullOrEmpty(data.id))
                continue;
            if (m_DiceMap.ContainsKey(data.id))
                continue;
            m_DiceMap.Add(data.id, data.setting);
        }
        // After this, m_DiceMap is the only dice lookup.
        m_DiceList.Clear();

        ChangePhase(StagePhaseList.Load);
    }

    /// <summary>
    /// Clears the singleton only when it points at this instance, and drops the battle UI dice
    /// reference, null-checking each link on the way.
    /// </summary>
    private void OnDestroy()
    {
        if (m_Instance == this)
        {
            m_Instance = null;
        }

        if (m_UIManager != null)
        {
            if (m_UIManager.m_UIBattle != null)
            {
                if (m_UIManager.m_UIBattle.m_UIDice != null)
                    m_UIManager.m_UIBattle.m_UIDice.dice = null;
            }
        }
    }

    /// <summary>
    /// Runs the updater for the current StageData phase each frame; phases without a case here,
    /// such as Idle, do nothing.
    /// </summary>
    private void Update()
    {
        switch (m_StageData.GetCurrentPhase())
        {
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

            case StagePhaseList.CameraZoomIn:
                CameraZoomInPhaseUpdate();
                break;

            case StagePhaseList.SetOrbs:
                SetOrbsPhaseUpdate();
                break;

            case StagePhaseList.WaitDecideTurn:
                WaitDecideTurnPhaseUpdate();
                break;

            case StagePhaseList.WaitChangeTurn:
                WaitChangeTurnPhaseUpdate();
                break;

            case StagePhaseList.PlayerTurnStart:
                PlayerTurnStartPhaseUpdate();
                break;

            case StagePhaseList.PlayerTurnEnd:
                PlayerTurnEndPhaseUpdate();
                break;

            case StagePhaseList.GameOver:
                GameOverPhaseUpdate();
                break;

            case StagePhaseList.Release:
                ReleasePhaseUpdate();
                break;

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

    #region Phase Updaters
    /// <summary>
    /// Loads in two waits. First it waits until the scene answer has arrived and player data has
    /// loaded, then starts the effect, scene, dice scene and battle UI loads once. Then it waits
    /// until UI, scene, model and battle audio all report complete, creates the tutorial UI and
    /// moves to Initial.
    /// </summary>
    private void LoadPhaseUpdate()
    {
        if (IsFirstTime)
        {
            m_StageData.LoadPlayerData();
            m_StageData.RequestScene();
            m_isLoadScene = false;
            m_isReceiveScene = false;
        }

        // The answer is latched into m_isReceiveScene so a later false reading can't stop the load
        // sequence.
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
                    m_StageData.LoadEffect();
                    m_StageData.LoadScene();

                    // 先讀取 骰子場景，否則會來不及拿到骰子物件
                    m_SceneManager.LoadDiceScene();

                    // Started only after the dice scene request, per the comment above.
                    m_UIManager.LoadUI(UIManager.UIList.UIBattle);
                }
            }
            else
            {
                if (m_UIManager.IsUILoadComplete()
                    && m_SceneManager.IsSceneLoadComplate()
                    && m_ModelManager.IsModelLoadComplate()
                    && m_AudioManager.IsLoadBattleComplete())
                {
                    // 教學資源
                    this.m_UIManager.m_UILoading.LoadTeachResource(true);
                    // Created only after the battle UI has loaded, because it is parented to that
                    // UI's teach dummy.
                    this.m_TeachObj = UnityEngine.Object.Instantiate(this.m_UIManager.m_UILoading.m_TeachObj) as UITeach;
                    this.m_TeachObj.transform.SetParent(MonoSingleton<UIManager>.Instance.m_UIBattle.m_TeachDummy.transform);
                    this.m_TeachObj.transform.localPosition = Vector3.zero;
                    this.m_TeachObj.transform.localScale = Vector3.one;

                    // The arrow animator is moved, not copied, from the loading UI.
                    this.m_ArrowAnimator = this.m_UIManager.m_UILoading.m_TeachArrowAnimator;
                    this.m_ArrowAnimator.transform.SetParent(this.m_UIManager.m_UIBattle.m_TeachDummy.transform);
                    this.m_ArrowAnimator.transform.localPosition = Vector3.zero;
                    this.m_ArrowAnimator.transform.localScale = Vector3.one;

                    ChangePhase(StagePhaseList.Initial);
                }
            }
        }
    }

    /// <summary>
    /// The first frame caches the players, camera, orb manager and dice shaker, turns off the
    /// tutorial change-turn and item permissions, and builds custom dice for each side whose dice
    /// ID is in m_DiceMap. Later frames only wait for both players' items to finish loading before
    /// moving to Sync.
    /// </summary>
    private void InitialPhaseUpdate()
    {
        if (IsFirstTime)
        {
            m_StageData.PlayerDataInitial();

            m_PlayerCharacter = m_StageData.GetPlayer();
            m_EnemyCharacter = m_StageData.GetEnemy();

            // CheckGameOver walks this array player first, enemy second.
            m_PlayerAry = new PlayerCharacter[] { m_PlayerCharacter, m_EnemyCharacter };

            m_SceneCamera = m_SceneManager.GetComponentInChildren<SceneRoot>().m_SceneCam;
            m_CamAnimator = m_SceneManager.GetComponentInChildren<SceneRoot>().m_SceneCam.GetComponent<Animator>();

            m_OrbManager = m_StageData.GetOrbManager();
            m_UIDiceShake = m_SceneManager.m_DiceSceneObject.GetComponentInChildren<UIDiceShake>();

            // Both permissions stay off until the change-turn and use-item lessons turn them on.
            m_StageData.SetTeachChangeTurn(false);
            m_StageData.SetTeachUseItem(false);

            #region 自定義骰子

            if (!string.IsNullOrEmpty(m_PlayerCharacter.m_DiceID)
                && m_DiceMap.ContainsKey(m_PlayerCharacter.m_DiceID))
            {
                // The skill setting and the dice prefab are each optional; a missing prefab leaves
                // the default dice in place.
                DiceMappingData.Data setting = m_DiceMap[m_PlayerCharacter.m_DiceID];
                if (setting.skill != null)
                {
                    m_PlayerCharacter.customDice = UnityEngine.Object.Instantiate<CustomSkillSetting>(setting.skill) as CustomSkillSetting;
                }

                if (setting.dice != null)
                {
                    m_CustomDiceLeft = UnityEngine.Object.Instantiate<Dice>(setting.dice).gameObject.GetComponent<Dice>();
                }

                if (m_CustomDiceLeft != null)
                {
                    m_CustomDiceLeft.gameObject.transform.localScale = Vector3.one;
                    // Setup applies the character's face points to the dice; UIDiceShake's left
                    // slot then uses this scene dice.
                    m_CustomDiceLeft.Setup(m_PlayerCharacter.m_DicePoint.ToList(), 0);
                    m_UIDiceShake.m_LeftDice = m_CustomDiceLeft.gameObject;
                    // The UI copy is made after Setup has reset the dice, so it starts from the
                    // rest pose. It is kept inactive until needed.
                    m_UICustomDiceLeft = UnityEngine.Object.Instantiate(m_CustomDiceLeft.gameObject).GetComponent<Dice>();
                    GameObjectExtension.SetLayerRecursively(m_UICustomDiceLeft.gameObject, Layer.UI);
                    m_UICustomDiceLeft.gameObject.transform.localScale = Vector3.one;
                    m_UICustomDiceLeft.gameObject.SetActive(false);
                }
            }

            // Same as the player block, but for the enemy's dice, which fill the right slot.
            if (!string.IsNullOrEmpty(m_EnemyCharacter.m_DiceID)
                && m_DiceMap.ContainsKey(m_EnemyCharacter.m_DiceID))
            {
                DiceMappingData.Data setting = m_DiceMap[m_EnemyCharacter.m_DiceID];
                if (setting.skill != null)
                {
                    m_EnemyCharacter.customDice = UnityEngine.Object.Instantiate<CustomSkillSetting>(setting.skill) as CustomSkillSetting;
                }

                if (setting.dice != null)
                {
                    m_CustomDiceRight = UnityEngine.Object.Instantiate<Dice>(setting.dice).gameObject.GetComponent<Dice>();
                }

                if (m_CustomDiceRight != null)
                {
                    m_CustomDiceRight.gameObject.transform.localScale = Vector3.one;
                    m_CustomDiceRight.Setup(m_EnemyCharacter.m_DicePoint.ToList(), 0);
                    m_UIDiceShake.m_RightDice = m_CustomDiceRight.gameObject;
                    m_UICustomDiceRight = UnityEngine.Object.Instantiate(m_CustomDiceRight.gameObject).GetComponent<Dice>();
                    GameObjectExtension.SetLayerRecursively(m_UICustomDiceRight.gameObject, Layer.UI);
                    m_UICustomDiceRight.gameObject.transform.localScale = Vector3.one;
                    m_UICustomDiceRight.gameObject.SetActive(false);
                }
            }

            #endregion
        }

        // Checked every frame, including the first, so Sync can start on the same frame if items
        // are already loaded.
        if (m_PlayerCharacter.m_isLoadItemComplete && m_EnemyCharacter.m_isLoadItemComplete)
        {
            ChangePhase(StagePhaseList.Sync);
        }
    }

    /// <summary>
    /// Creates the orbs and queues 50 ratio requests on the first frame; once the orbs report
    /// loaded it waits one more second and moves to WaitFadeOut.
    /// </summary>
    private void SyncPhaseUpdate()
    {
        if (IsFirstTime)
        {
            m_StageData.CreateOrbs();
            m_WaitPhaseTime = 1f;

            for (int i = 0; i < 50; i++)
            {
                // Each response is added to StageData's random list by ReceiveRandomValue.
                m_BattleEventProc.RequestUseRatio(0, 100);
            }
        }

        // The one-second countdown doesn't start until the orbs have loaded.
        if (m_OrbManager.IsLoadOrbComplete() && m_WaitPhaseTime > 0f)
        {
            m_WaitPhaseTime -= Time.deltaTime;
            if (m_WaitPhaseTime < 0f)
            {
                m_WaitPhaseTime = 0f;
                ChangePhase(StagePhaseList.WaitFadeOut);
            }
        }
    }

    /// <summary>
    /// Hides the small loading indicator and starts the loading-screen fade-out once, then moves to
    /// CameraZoomIn when the fade reports complete.
    /// </summary>
    private void WaitFadeOutPhaseUpdate()
    {
        if (IsFirstTime)
        {
            m_UIManager.m_UILoading.HideSmallLoading();
            m_UIManager.m_UILoading.LoadingScreenFadeOut();
        }

        if (m_UIManager.m_UILoading.IsLoadingScreenFadeOutComplete())
        {
            ChangePhase(StagePhaseList.CameraZoomIn);
        }
    }

    /// <summary>
    /// Plays the opening dialogue as steps 1 to 12 once the camera reaches Idle_M. Each step waits
    /// 1 second, shows the speaker's skip prompt, and on a mouse press closes the current box and
    /// opens the next. The step blocks run in order within one frame, so a step that advances also
    /// starts the next step's countdown that frame. The last press moves to WaitDecideTurn.
    /// </summary>
    private void CameraZoomInPhaseUpdate()
    {
        if (IsExitGame()) return;

        if (IsFirstTime)
        {
            // The trigger is set once; nothing below runs until the animator is in Idle_M.
            m_CamAnimator.SetTrigger("BattleIn");

            m_StageData.SetHPBarActive(true);

            // Step 1 starts the model entrance; the other steps follow from it.
            m_WaitMessageStep = 1;
        }

        if (m_CamAnimator.GetCurrentAnimatorStateInfo(0).IsName("Idle_M"))
        {
            //match1
            if (m_WaitMessageStep == 1)
            {
                m_ModelManager.m_CharacterModelList[0].GetComponentInChildren<Animator>().SetBool("Hero_In", true);
                m_AudioManager.PlayBattleSE(BattleSEList.SE_F_012);
                m_WaitPhaseTime = 1f;
                m_WaitMessageStep = 2;
            }

            if (m_WaitMessageStep == 2)
            {
                m_WaitPhaseTime -= Time.deltaTime;
                if (m_WaitPhaseTime <= 0)
                {
                    //小精靈說話
                    m_TeachObj.m_PlayerMsgText.text = this.m_UIManager.m_UILoading.GetTeachText("TeachMessage01");
                    m_TeachObj.m_PlayerMsgAnimator.SetBool("InOut", true);
                    m_TeachObj.m_PlayerMsgObject.transform.GetChild(0).localPosition = new Vector3(75.52f, 0f, 0f);

                    // PartyTracker GameFlow Event send
                    PartyTrackController.Instance.m_GameFlowEvent.SendFlowEvent(GameFlowEvent.Tutorial_002);

                    m_WaitPhaseTime = 1f;
                    m_WaitMessageStep = 3;
                }
            }

            if (m_WaitMessageStep == 3)
            {
                m_WaitPhaseTime -= Time.deltaTime;
                if (m_WaitPhaseTime <= 0)
                {
                    //小精靈說話中左下角的Skip
                    m_TeachObj.m_PlayerSkipAnimator.SetBool("InOut", true);
                    // GetMouseButtonDown is true only on the frame the button goes down, so one
                    // press advances at most one step.
                    if (Input.GetMouseButtonDown(0))
                    {
                        //小精靈關閉說話
                        m_TeachObj.m_PlayerMsgText.text = string.Empty;
                        m_TeachObj.m_PlayerMsgAnimator.SetBool("InOut", false);
                        m_TeachObj.m_PlayerSkipAnimator.SetBool("InOut", false);

                        //呂芬說話第二句
                        m_TeachObj.m_KeyManMsgText.text = this.m_UIManager.m_UILoading.GetTeachText("TeachMessage02");
                        m_TeachObj.m_KeyManInOutAnimator.SetBool("InOut", true);
                        StartCoroutine(WaitShowKeyManAction("Rouse", 0.1f));
                        m_AudioManager.PlayBattleSE(BattleSEList.SE_F_045);

                        m_WaitPhaseTime = 1f;
                        m_WaitMessageStep = 4;
                    }
                }
            }

            if (m_WaitMessageStep == 4)
            {
                m_WaitPhaseTime -= Time.deltaTime;
                if (m_WaitPhaseTime <= 0)
                {
                    //呂芬說話中右下角的Skip
                    m_TeachObj.m_KeyManSkipAnimator.SetBool("InOut", true);
                    if (Input.GetMouseButtonDown(0))
                    {
                        //呂芬關閉說話
                        m_TeachObj.m_KeyManMsgText.text = string.Empty;
                        m_TeachObj.m_KeyManInOutAnimator.SetBool("InOut", false);
                        m_TeachObj.m_KeyManSkipAnimator.SetBool("InOut", false);

                        //match2
                        m_ModelManager.m_CharacterModelList[5].GetComponentInChildren<Animator>().SetBool("Hero_In", true);
                        m_AudioManager.PlayBattleSE(BattleSEList.SE_F_012);

                        m_WaitPhaseTime = 1f;
                        m_WaitMessageStep = 5;
                    }
                }
            }

            if (m_WaitMessageStep == 5)
            {
                m_WaitPhaseTime -= Time.deltaTime;
                if (m_WaitPhaseTime <= 0)
                {
                    //小怪說話
                    m_TeachObj.m_EnemyMsgText.text = this.m_UIManager.m_UILoading.GetTeachText("TeachMessage03");
                    m_TeachObj.m_EnemyMsgAnimator.SetBool("InOut", true);
                    m_TeachObj.m_EnemyMsgObject.transform.GetChild(0).localPosition = new Vector3(-87.8f, 0f, 0f);

                    m_WaitPhaseTime = 1f;
                    m_WaitMessageStep = 6;
                }
            }

            if (m_WaitMessageStep == 6)
            {
                m_WaitPhaseTime -= Time.deltaTime;
                if (m_WaitPhaseTime <= 0)
                {
                    //小怪說話中左下角的Skip
                    m_TeachObj.m_EnemySkipAnimator.SetBool("InOut", true);
                    if (Input.GetMouseButtonDown(0))
                    {
                        //小怪關閉說話
                        m_TeachObj.m_EnemyMsgText.text = string.Empty;
                        m_TeachObj.m_EnemyMsgAnimator.SetBool("InOut", false);
                        m_TeachObj.m_EnemySkipAnimator.SetBool("InOut", false);

                        //小精靈說話第四句
                        m_TeachObj.m_PlayerMsgText.text = this.m_UIManager.m_UILoading.GetTeachText("TeachMessage04");
                        m_TeachObj.m_PlayerMsgAnimator.SetBool("InOut", true);

                        m_WaitPhaseTime = 1f;
                        m_WaitMessageStep = 7;
                    }
                }
            }

            if (m_WaitMessageStep == 7)
            {
                m_WaitPhaseTime -= Time.deltaTime;
                if (m_WaitPhaseTime <= 0)
                {
                    //小精靈說話中左下角的Skip
                    m_TeachObj.m_PlayerSkipAnimator.SetBool("InOut", true);
                    if (Input.GetMouseButtonDown(0))
                    {
                        //小精靈關閉說話
                        m_TeachObj.m_PlayerMsgText.text = string.Empty;
                        m_TeachObj.m_PlayerMsgAnimator.SetBool("InOut", false);
                        m_TeachObj.m_PlayerSkipAnimator.SetBool("InOut", false);

                        //呂芬說話第三句
                        m_TeachObj.m_KeyManMsgText.text = this.m_UIManager.m_UILoading.GetTeachText("TeachMessage05");
                        m_TeachObj.m_KeyManInOutAnimator.SetBool("InOut", true);
                        StartCoroutine(WaitShowKeyManAction("Angry", 0.1f));

                        m_WaitPhaseTime = 1f;
                        m_WaitMessageStep = 8;
                    }
                }
            }

            if (m_WaitMessageStep == 8)
            {
                m_WaitPhaseTime -= Time.deltaTime;
                if (m_WaitPhaseTime <= 0)
                {
                    //呂芬說話中右下角的Skip
                    m_TeachObj.m_KeyManSkipAnimator.SetBool("InOut", true);
                    if (Input.GetMouseButtonDown(0))
                    {
                        //呂芬關閉說話
                        m_TeachObj.m_KeyManMsgText.text = string.Empty;
                        m_TeachObj.m_KeyManInOutAnimator.SetBool("InOut", false);
                        m_TeachObj.m_KeyManSkipAnimator.SetBool("InOut", false);

                        //小怪恥笑第五句
                        m_TeachObj.m_EnemyMsgText.text = this.m_UIManager.m_UILoading.GetTeachText("TeachMessage06");
                        m_TeachObj.m_EnemyMsgAnimator.SetBool("InOut", true);

                        //match3
                        m_WaitPhaseTime = 1f;
                        m_WaitMessageStep = 9;
                    }
                }
            }

            if (m_WaitMessageStep == 9)
            {
                m_WaitPhaseTime -= Time.deltaTime;
                if (m_WaitPhaseTime <= 0)
                {
                    //小怪說話中左下角的Skip
                    m_TeachObj.m_EnemySkipAnimator.SetBool("InOut", true);
                    // At this step the key man's box opens and the enemy's closes on the same
                    // press.
                    if (Input.GetMouseButtonDown(0))
                    {
                        //呂芬說話第六句
                        m_TeachObj.m_KeyManMsgText.text = this.m_UIManager.m_UILoading.GetTeachText("TeachMessage07");
                        m_TeachObj.m_KeyManInOutAnimator.SetBool("InOut", true);
                        StartCoroutine(WaitShowKeyManAction("Call", 0.1f));

                        //小怪關閉說話
                        m_TeachObj.m_EnemyMsgText.text = string.Empty;
                        m_TeachObj.m_EnemyMsgAnimator.SetBool("InOut", false);
                        m_TeachObj.m_EnemySkipAnimator.SetBool("InOut", false);

                        m_AudioManager.PlayBattleSE(BattleSEList.SE_F_051);

                        m_WaitPhaseTime = 1f;
                        m_WaitMessageStep = 10;
                    }
                }
            }

            if (m_WaitMessageStep == 10)
            {
                m_WaitPhaseTime -= Time.deltaTime;
                if (m_WaitPhaseTime <= 0)
                {
                    //呂芬說話中右下角的Skip
                    m_TeachObj.m_KeyManSkipAnimator.SetBool("InOut", true);
                    // Steps 10 and 11 keep the key man's box open and only swap its text, hiding
                    // the skip prompt until the next 1-second wait ends.
                    if (Input.GetMouseButtonDown(0))
                    {
                        //呂芬說話第七句
                        m_TeachObj.m_KeyManMsgText.text = this.m_UIManager.m_UILoading.GetTeachText("TeachMessage08");
                        m_TeachObj.m_KeyManInOutAnimator.SetBool("InOut", true);
                        m_TeachObj.m_KeyManSkipAnimator.SetBool("InOut", false);
                        StartCoroutine(WaitShowKeyManAction("Call", 0.1f));

                        m_WaitPhaseTime = 1f;
                        m_WaitMessageStep = 11;
                    }
                }
            }

            if (m_WaitMessageStep == 11)
            {
                m_WaitPhaseTime -= Time.deltaTime;
                if (m_WaitPhaseTime <= 0)
                {
                    //呂芬說話中右下角的Skip
                    m_TeachObj.m_KeyManSkipAnimator.SetBool("InOut", true);
                    if (Input.GetMouseButtonDown(0))
                    {
                        //呂芬說話第八句
                        m_TeachObj.m_KeyManMsgText.text = this.m_UIManager.m_UILoading.GetTeachText("TeachMessage09");
                        m_TeachObj.m_KeyManInOutAnimator.SetBool("InOut", true);
                        m_TeachObj.m_KeyManSkipAnimator.SetBool("InOut", false);
                        StartCoroutine(WaitShowKeyManAction("Call", 0.1f));

                        m_WaitPhaseTime = 1f;
                        m_WaitMessageStep = 12;
                    }
                }
            }

            if (m_WaitMessageStep == 12)
            {
                m_WaitPhaseTime -= Time.deltaTime;
                if (m_WaitPhaseTime <= 0)
                {
                    //呂芬說話中右下角的Skip
                    m_TeachObj.m_KeyManSkipAnimator.SetBool("InOut", true);
                    // The final press closes the prompt and leaves the key man's last line for the
                    // next phase.
                    if (Input.GetMouseButtonDown(0))
                    {
                        m_TeachObj.m_KeyManSkipAnimator.SetBool("InOut", false);

                        ChangePhase(StagePhaseList.WaitDecideTurn);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Decides turn order in sub-steps. Two dice requests fill m_ReceiveDiceValueAry, a spoken line
    /// gates the throw, both dice are turned to fixed faces and StageData.ChangeTurn is called.
    /// Once both shakes are reported done, a priority message plays (after one extra line on the
    /// first pass), the dice disappear and the camera swings to the active side before SetOrbs.
    /// </summary>
    private void WaitDecideTurnPhaseUpdate()
    {
        if (IsExitGame()) return;

        if (IsFirstTime)
        {
            // The second request is sent only after the first value arrives, so each answer fills
            // its own slot.
            m_BattleEventProc.RequestDice();
        }

        if (m_DecideTurnStep == 0 && m_isReceiveRandom)
        {
            m_DecideTurnStep = 1;
            m_isReceiveRandom = false;
            m_ReceiveDiceValueAry[0] = m_DiceRollID;
            m_BattleEventProc.RequestDice();
        }

        if (m_DecideTurnStep == 1 && m_isReceiveRandom)
        {
            m_DecideTurnStep = 2;
            m_isReceiveRandom = false;
            m_ReceiveDiceValueAry[1] = m_DiceRollID;

            m_WaitPhaseTime = 1f;

            //先講話
            m_TeachObj.m_KeyManMsgText.text = this.m_UIManager.m_UILoading.GetTeachText("TeachMessage10");
            m_TeachObj.m_KeyManInOutAnimator.SetBool("InOut", true);
            StartCoroutine(WaitShowKeyManAction("Instruct", 0.1f));
            m_AudioManager.PlayBattleSE(BattleSEList.SE_F_045);
        }

        if (m_DecideTurnStep == 2)
        {
            m_WaitPhaseTime -= Time.deltaTime;
            if (m_WaitPhaseTime <= 0)
            {
                m_TeachObj.m_KeyManSkipAnimator.SetBool("InOut", true);
                if (Input.GetMouseButtonDown(0))
                {
                    m_WaitPhaseTime = 0f;

                    //講完才丟骰子
                    m_DecideTurnStep = 3;

                    m_TeachObj.m_KeyManMsgText.text = string.Empty;
                    m_TeachObj.m_KeyManInOutAnimator.SetBool("InOut", false);
                    m_TeachObj.m_KeyManSkipAnimator.SetBool("InOut", false);
                }
            }
        }

        if (m_DecideTurnStep == 3)
        {
            m_DecideTurnStep = 4;

            int[] tmpAry = new int[2];
            tmpAry[0] = m_ReceiveDiceValueAry[0];
            tmpAry[1] = m_ReceiveDiceValueAry[1];

            m_UIDiceShake.SetOnlyShakeDice(true);
            //順序的問題，是在 Setup 中最後呼叫 UpdateDicAction，
            //Setup 會自動恢復到原點，但是，如果之後才 TurnDice， 會看不到特效
            //解法：所以先有 m_CustomDiceLeft(Right) 的清單，再由 m_UICustomDiceLeft 去複製。並讓它處於禁 Active 狀態。
            int index = 0, maxPoint = 0;
            // Turns the player's dice to its highest-point face; the strict comparison keeps the
            // first index on ties. Example: points {1,3,6,2,6,4} give index 2.
            for (int i = 0; i < m_PlayerCharacter.m_DicePoint.Length; i++)
            {
                if (m_PlayerCharacter.m_DicePoint[i] > maxPoint)
                {
                    maxPoint = m_PlayerCharacter.m_DicePoint[i];
                    index = i;
                }
            }
            m_UIDiceShake.TurnDice(index, true, m_PlayerCharacter);

            index = 0;
            // Starting at 7 lets any face point below 7 be chosen; this picks the enemy's lowest
            // face, first index on ties. Example: points {4,1,5,1,2,3} give index 1.
            maxPoint = 7;
            for (int i = 0; i < m_EnemyCharacter.m_DicePoint.Length; i++)
            {
                if (m_EnemyCharacter.m_DicePoint[i] < maxPoint)
                {
                    maxPoint = m_EnemyCharacter.m_DicePoint[i];
                    index = i;
                }
            }
            m_UIDiceShake.TurnDice(index, false, m_EnemyCharacter);

            m_StageData.ChangeTurn();
        }

        // Both shake flags are cleared here so later phases can wait on them again.
        if (m_DecideTurnStep == 4 && m_StageData.IsPlayerDiceShakeOK() && m_StageData.IsEnemyDiceShakeOK())
        {
            // PartyTracker GameFlow Event send
            PartyTrackController.Instance.m_GameFlowEvent.SendFlowEvent(GameFlowEvent.Tutorial_003);

            m_StageData.SetPlayerDiceShakeStatus(false);
            m_StageData.SetEnemyDiceShakeStatus(false);

            //呂芬 播放第三段文字
            if (m_TeachStep == TeachStep.WaitFirstAttack)
            {
                m_TeachObj.m_KeyManMsgText.text = this.m_UIManager.m_UILoading.GetTeachText("TeachMessage11");
                m_TeachObj.m_KeyManInOutAnimator.SetBool("InOut", true);
                StartCoroutine(WaitShowKeyManAction("Instruct", 0.1f));

                m_TeachStep = TeachStep.WaitRememberOrbs;
                m_WaitPhaseTime = 1.5f;
                m_DecideTurnStep = 5;
            }
            else
            {
                m_UIManager.m_UIBattle.PlayFirstPriortyMessage(m_StageData.IsPlayerTurn());
                m_WaitPhaseTime = 1.5f;
                m_DecideTurnStep = 6;
            }
        }

        if (m_DecideTurnStep == 5)
        {
            m_WaitPhaseTime -= Time.deltaTime;
            if (m_WaitPhaseTime <= 0)
            {
                m_TeachObj.m_KeyManSkipAnimator.SetBool("InOut", true);
                if (Input.GetMouseButtonDown(0))
                {
                    m_TeachObj.m_KeyManMsgText.text = string.Empty;
                    
                    m_TeachObj.m_KeyManInOutAnimator.SetBool("InOut", false);
                    m_TeachObj.m_KeyManSkipAnimator.SetBool("InOut", false);

                    m_UIManager.m_UIBattle.PlayFirstPriortyMessage(m_StageData.IsPlayerTurn());
                    m_WaitPhaseTime = 1.5f;
                    m_DecideTurnStep = 6;
                }
            }
        }

        if (m_DecideTurnStep == 6)
        {
            m_WaitPhaseTime -= Time.deltaTime;
            if (m_WaitPhaseTime <= 0)
            {
                m_DecideTurnStep = 7;
                m_WaitPhaseTime = 0f;
                m_UIManager.m_UIBattle.StopFirstPriortyMessage();
                m_UIDiceShake.DisappearDice();
            }
        }

        // The camera trigger waits until the countdown is over and the animator is back in Idle_M.
        if (m_DecideTurnStep == 7)
        {
            m_WaitPhaseTime -= Time.deltaTime;

            if (m_WaitPhaseTime < 0f)
            {
                if (m_CamAnimator.GetCurrentAnimatorStateInfo(0).IsName("Idle_M"))
                {
                    if (m_StageData.IsPlayerTurn())
                    {
                        m_CamAnimator.SetTrigger("L");
                    }
                    else
                    {
                        m_CamAnimator.SetTrigger("R");
                    }

                    m_DecideTurnStep = 8;
                }
            }
        }

        if (m_DecideTurnStep == 8)
        {
            // Either side's settled state ends the phase.
            if (m_CamAnimator.GetCurrentAnimatorStateInfo(0).IsName("Idle_M_L_2")
                || m_CamAnimator.GetCurrentAnimatorStateInfo(0).IsName("Idle_M_R_2"))
            {
                m_DecideTurnStep = 0;
                ChangePhase(StagePhaseList.SetOrbs);
            }
        }
    }

    /// <summary>
    /// Repositions the orbs (the tutorial layout on round 0, otherwise a plain reset) and waits
    /// until all have stopped. It may play message 12, then covers every orb after 0.5 s and, 0.8 s
    /// later, enters m_WaitNextPhase.
    /// </summary>
    private void SetOrbsPhaseUpdate()
    {
        if (IsExitGame()) return;

        if (IsFirstTime)
        {
            if (m_StageData.GetNowRound() == 0)
                m_OrbManager.TeachOrbReset();
            else
                m_OrbManager.ResetOrbPostion();

            m_SetOrbsStep = 0;
        }

        if (m_SetOrbsStep == 0 && m_OrbManager.IsAllOrbStop())
        {
            // The arrival in WaitRememberOrbs adds a spoken step and moves the script to
            // WaitShakeDiceFirst; any other arrival goes straight to the covering delay.
            if (m_TeachStep == TeachStep.WaitRememberOrbs)
            {
                //先講完話，再骰骰子
                m_SetOrbsStep = 1;
                m_WaitPhaseTime = 1f;
                m_TeachStep = TeachStep.WaitShakeDiceFirst;

                //呂芬 播放第四段文字
                m_TeachObj.m_KeyManMsgText.text = this.m_UIManager.m_UILoading.GetTeachText("TeachMessage12");
                m_TeachObj.m_KeyManInOutAnimator.SetBool("InOut", true);
                StartCoroutine(WaitShowKeyManAction("Instruct", 0.1f));
            }
            else
            {
                m_SetOrbsStep = 2;
                m_WaitPhaseTime = 0.5f;
            }

        }

        if (m_SetOrbsStep == 1)
        {
            m_WaitPhaseTime -= Time.deltaTime;
            if (m_WaitPhaseTime <= 0)
            {
                m_TeachObj.m_KeyManSkipAnimator.SetBool("InOut", true);
                if (Input.GetMouseButtonDown(0))
                {
                    m_SetOrbsStep = 2;
                    m_WaitPhaseTime = 0.5f;


                    m_TeachObj.m_KeyManMsgText.text = string.Empty;
                    m_TeachObj.m_KeyManInOutAnimator.SetBool("InOut", false);
                    m_TeachObj.m_KeyManSkipAnimator.SetBool("InOut", false);
                }
            }
        }

        if (m_SetOrbsStep == 2)
        {
            m_WaitPhaseTime -= Time.deltaTime;
            if (m_WaitPhaseTime <= 0f)
            {
                m_SetOrbsStep = 3;
                m_WaitPhaseTime = 0.8f;

                m_OrbManager.AllOrbSetResetCovered();
            }
        }

        if (m_SetOrbsStep == 3)
        {
            m_WaitPhaseTime -= Time.deltaTime;
            if (m_WaitPhaseTime <= 0f)
            {
                m_SetOrbsStep = 0;
                m_WaitPhaseTime = 0f;
                // ChangePhase copies the target into m_NextPhase, so resetting m_WaitNextPhase
                // right after doesn't change where this transition goes.
                ChangePhase(m_WaitNextPhase);
                m_WaitNextPhase = StagePhaseList.WaitChangeTurn;
            }
        }
    }

    /// <summary>
    /// Starts a new turn. The first frame requests a dice value and REQUEST_RANDOM_COUNT ratio
    /// values, advances the round, ends item rounds and resets the round timer. It then aligns the
    /// camera with the active side, waits for the dice value and every ratio response, forces a
    /// face on scripted rounds and turns the dice. After the shake finishes it adds saved skill AP
    /// and enters PlayerTurnStart, with a spoken line first when the script is at WaitTurnOrbCount.
    /// </summary>
    private void WaitChangeTurnPhaseUpdate()
    {
        if (IsExitGame()) return;

        PlayerCharacter activePlayer = m_StageData.GetActivePlayer();

        if (IsFirstTime)
        {
            m_BattleEventProc.RequestDice();

            // The counter is reset before the requests so only this turn's responses count.
            m_ReceiveRandomCnt = 0;
            for (int i = 0; i < GameSetting.REQUEST_RANDOM_COUNT; i++)
            {
                m_BattleEventProc.RequestUseRatio(0, 100);
            }

            m_StageData.AddRound();

            if (m_PlayerCharacter.m_Item)
            {
                m_PlayerCharacter.m_Item.RoundEnd();
            }
            if (m_EnemyCharacter.m_Item)
            {
                m_EnemyCharacter.m_Item.RoundEnd();
            }

            m_StageData.ResetRoundTime();
            m_ChangeTurnStep = 0;
        }

        // If the camera faces the other side it is swung across; if it already faces the active
        // side the step advances without a trigger; in any other camera state this step keeps
        // waiting.
        if (m_ChangeTurnStep == 0)
        {
            if (m_StageData.IsPlayerTurn() && m_CamAnimator.GetCurrentAnimatorStateInfo(0).IsName("Idle_M_R_2"))
            {
                m_CamAnimator.SetTrigger("L");
                m_ChangeTurnStep = 1;
            }
            else if (m_StageData.IsEnemyTurn() && m_CamAnimator.GetCurrentAnimatorStateInfo(0).IsName("Idle_M_L_2"))
            {
                m_CamAnimator.SetTrigger("R");
                m_ChangeTurnStep = 1;
            }
            else if (m_StageData.IsPlayerTurn() && m_CamAnimator.GetCurrentAnimatorStateInfo(0).IsName("Idle_M_L_2") ||
                        m_StageData.IsEnemyTurn() && m_CamAnimator.GetCurrentAnimatorStateInfo(0).IsName("Idle_M_R_2"))
            {
                m_ChangeTurnStep = 1;
            }
        }

        if (m_ChangeTurnStep == 1 && m_isReceiveRandom && m_ReceiveRandomCnt >= GameSetting.REQUEST_RANDOM_COUNT)
        {
            m_ChangeTurnStep = 2;
            m_ReceiveRandomCnt = 0;
            m_isReceiveRandom = false;

            m_UIDiceShake.SetOnlyShakeDice(false);

            if (m_StageData.IsPlayerTurn())
            {
                // Checked from the latest step back to the earliest so each player turn advances
                // the script by one step; in forward order WaitShakeDiceSecond would run through
                // to WaitShowUseItem in a single frame.
                if (m_TeachStep == TeachStep.WaitShakeDiceThrid)
                {
                    m_TeachStep = TeachStep.WaitShowUseItem;
                }

                if (m_TeachStep == TeachStep.WaitShakeDiceSecond)
                {
                    m_TeachStep = TeachStep.WaitShakeDiceThrid;
                }

                if (m_TeachStep == TeachStep.WaitShakeDiceFirst)
                {
                    m_TeachStep = TeachStep.WaitTurnOrbCount;
                }

                // On scripted player rounds the first face whose point matches the round's value
                // replaces the server index. Example: at round 0.5 with points {1,2,3,4,5,6}, the
                // face with point 5 gives m_DiceRollID 4. On other rounds, or with no matching
                // face, the server value stays.
                for (int i = 0; i < activePlayer.m_DicePoint.Count(); i++)
                {
                    if (m_StageData.GetNowRound() == 0.5f && activePlayer.m_DicePoint[i] == 5)
                    {
                        m_DiceRollID = i;
                        break;
                    }

                    if (m_StageData.GetNowRound() == 1.5f && activePlayer.m_DicePoint[i] == 2)
                    {
                        m_DiceRollID = i;
                        break;
                    }

                    if (m_StageData.GetNowRound() == 2.5f && activePlayer.m_DicePoint[i] == 2)
                    {
                        m_DiceRollID = i;
                        break;
                    }
                }
            }
            else
            {
                // Enemy rounds 1 and 2 force the faces with points 2 and 3 the same way.
                for (int i = 0; i < activePlayer.m_DicePoint.Count(); i++)
                {
                    if (m_StageData.GetNowRound() == 1f && activePlayer.m_DicePoint[i] == 2)
                    {
                        m_DiceRollID = i;
                        break;
                    }

                    if (m_StageData.GetNowRound() == 2f && activePlayer.m_DicePoint[i] == 3)
                    {
                        m_DiceRollID = i;
                        break;
                    }
                }
            }

            // The returned animation index feeds the same-dice score only on the player's turn.
            int shakeAnimIndex = m_UIDiceShake.TurnDice(m_DiceRollID, m_StageData.IsPlayerTurn(), activePlayer);

            if (m_StageData.IsPlayerTurn())
            {
                m_ScoreProcess.AddShakeSameDiceCount(shakeAnimIndex);
            }
        }

        if (m_ChangeTurnStep == 2 && m_StageData.IsDiceShakeFinish())
        {
            if (m_StageData.GetNowRound() == 1.5f)
            {
                // PartyTracker GameFlow Event send
                PartyTrackController.Instance.m_GameFlowEvent.SendFlowEvent(GameFlowEvent.Tutorial_006);
            }

            if (m_StageData.GetNowRound() == 2.5f)
            {
                // PartyTracker GameFlow Event send
                PartyTrackController.Instance.m_GameFlowEvent.SendFlowEvent(GameFlowEvent.Tutorial_007);
            }

            // The shake flag is cleared so the next roll can be waited on.
            m_StageData.SetDiceShakeStatus(false);

            // Adds AP saved in m_NextActionPoint before the turn starts; PlayerTurnStart calls it
            // again on its first frame, which does nothing once m_NextActionPoint is 0.
            SkillAddActionPoint(activePlayer);

            m_isTurnOrb = false;

            if (m_TeachStep == TeachStep.WaitTurnOrbCount)
            {
                m_ChangeTurnStep = 3;
                m_WaitPhaseTime = 1f;
                m_TeachStep = TeachStep.WaitTurnOrbOne;

                m_TeachObj.m_KeyManMsgText.text = this.m_UIManager.m_UILoading.GetTeachText("TeachMessage13");
                m_TeachObj.m_KeyManInOutAnimator.SetBool("InOut", true);
                StartCoroutine(WaitShowKeyManAction("Instruct", 0.1f));
            }
            else
            {
                ChangePhase(StagePhaseList.PlayerTurnStart);
            }
        }

        if (m_ChangeTurnStep == 3)
        {
            m_WaitPhaseTime -= Time.deltaTime;
            if (m_WaitPhaseTime <= 0)
            {
                m_TeachObj.m_KeyManSkipAnimator.SetBool("InOut", true);
                if (Input.GetMouseButtonDown(0))
                {
                    m_TeachObj.m_KeyManMsgText.text = string.Empty;
                    m_TeachObj.m_KeyManInOutAnimator.SetBool("InOut", false);
                    m_TeachObj.m_KeyManSkipAnimator.SetBool("InOut", false);

                    ChangePhase(StagePhaseList.PlayerTurnStart);
                }
            }
        }
    }

    /// <summary>
    /// Runs the acting part of each turn for both sides. Every frame it clears m_WaitGoToPhase and,
    /// once m_WaitPhaseTime has run out, either steps the tutorial script, handles free orb presses
    /// on the player's turn, or applies enemy discoveries and attack damage on the enemy's turn. A
    /// turn ends through PlayerCallPhaseEnd, which sets m_isWaitRoundEnd; later frames queue
    /// PlayerTurnEnd once pending damage and orb messages are clear, and the frame's last lines
    /// call ChangePhase for whatever was queued.
    /// </summary>
    private void PlayerTurnStartPhaseUpdate()
    {
        if (IsExitGame()) return;

        PlayerCharacter activePlayer = m_StageData.GetActivePlayer();

        if (IsFirstTime)
        {
            m_StageData.SetTurnOrbFlag(true);

            // 溫柔將上回的技能加入 AP
            SkillAddActionPoint(activePlayer);

            if (m_StageData.IsEnemyTurn())
            {
                // The saved wait time is carried into m_WaitLostTimeOut and the saved slot returns
                // to its default; the item lesson copies it back.
                m_WaitLostTimeOut = m_SaveWaitTime;
                m_SaveWaitTime = ((GameSetting.TIME_LIMIT + 8f) * GameSetting.TIME_SCALE);
            }
        }

        // Reset every frame, so only a branch in this frame can queue a transition.
        m_WaitGoToPhase = StagePhaseList.Idle;

        // 如果當前有選擇球體、有技能的回合在結算時進行累加
        if (activePlayer.m_PlayerCurrentSelectOrb.Count > 0)
        {
            // Setting m_isTurnOrb holds back the enemy damage step below while a selection is
            // open; the saved AP is dropped.
            m_isTurnOrb = true;
            activePlayer.m_SaveActionPoint = 0;
        }

        // While the countdown runs, all tutorial and orb handling waits; the branches below run
        // only once it is at or below zero.
        if (m_WaitPhaseTime > 0f)
        {
            m_WaitPhaseTime -= Time.deltaTime;
        }
        else
        {
            // Starts the item lesson with message 19 and keeps turn changes blocked until it is
            // over.
            if (m_TeachStep == TeachStep.WaitShowUseItem)
            {
                m_TeachStep = TeachStep.WaitUseItem;
                m_WaitPhaseTime = 1f;

                m_TeachObj.m_KeyManMsgText.text = this.m_UIManager.m_UILoading.GetTeachText("TeachMessage19");
                m_TeachObj.m_KeyManInOutAnimator.SetBool("InOut", true);
                StartCoroutine(WaitShowKeyManAction("Instruct", 0.1f));
                m_AudioManager.PlayBattleSE(BattleSEList.SE_F_046);
                m_StageData.SetTeachChangeTurn(false);
            }
            else if (m_TeachStep == TeachStep.WaitUseItem)
            {
                m_TeachObj.m_KeyManSkipAnimator.SetBool("InOut", true);
                if (Input.GetMouseButtonDown(0))
                {
                    m_TeachStep = TeachStep.WaitUseItemClick1;
                    m_WaitPhaseTime = 1f;

                    m_TeachObj.m_KeyManMsgText.text = this.m_UIManager.m_UILoading.GetTeachText("TeachMessage20");
                    m_TeachObj.m_KeyManInOutAnimator.SetBool("InOut", true);
                    m_TeachObj.m_KeyManSkipAnimator.SetBool("InOut", false);
                    StartCoroutine(WaitShowKeyManAction("Instruct2", 0.1f));

                    // Permits the item button, then moves the cover over it at 0.8 scale.
                    m_StageData.SetTeachUseItem(true);

                    m_TeachObj.m_CoverAnimator.SetBool("CoverSide", true);
                    var transf = m_TeachObj.m_CoverObject.GetComponent<RectTransform>();
                    transf.localScale = new Vector3(0.8f, 0.8f, 0.8f);
                    m_TeachObj.m_CoverAnimator.transform.position = m_UIManager.m_UIBattle.m_ItemBtnObject.transform.position;
                }
            }
            else if (m_TeachStep == TeachStep.WaitUseItemClick1)
            {
                m_TeachObj.m_KeyManSkipAnimator.SetBool("InOut", true);
                if (Input.GetMouseButtonDown(0))
                {
                    // The arrow's Down flag doubles as a guard so the cover and arrow are set up
                    // only once; the step advances on the press either way.
                    if (m_TeachObj.m_ArrowAnimator.GetBool("Down") == false)
                    {
                        m_TeachObj.m_KeyManMsgText.text = string.Empty;

                        m_TeachObj.m_KeyManInOutAnimator.SetBool("InOut", false);
                        m_TeachObj.m_KeyManSkipAnimator.SetBool("InOut", false);

                        var rayCastImg = m_TeachObj.m_CoverObject.transform.GetChild(0).GetChild(0).
                                                    GetComponent<UnityEngine.UI.Image>();
                        // Turning off raycasts on the cover's inner image lets presses pass
                        // through to the item button under it.
                        rayCastImg.raycastTarget = false;
                        m_TeachObj.m_ArrowAnimator.SetBool("Down", true);

                        Vector3 offset = new Vector3(0f, 63f, 0f);
                        m_TeachObj.m_ArrowObject.transform.position = m_UIManager.m_UIBattle.m_ItemBtnObject.transform.position;
                        m_TeachObj.m_ArrowObject.transform.localPosition += offset;

                        m_TeachObj.m_KeyManMsgText.text = string.Empty;

                        m_TeachObj.m_KeyManInOutAnimator.SetBool("InOut", false);
                    }


                    m_TeachStep = TeachStep.WaitUseItemClick2;
                }
            }
            else if (m_TeachStep == TeachStep.WaitUseItemClick2)
            {
                // The item showing means it was used: orb turning stops, the script moves to
                // WaitTurnOrbClear, and this frame's end enters WaitItemEffect, which returns to
                // PlayerTurnStart.
                if (m_WaitGoToPhase == StagePhaseList.Idle && m_StageData.IsItemShow())
                {
                    // PartyTracker GameFlow Event send
                    PartyTrackController.Instance.m_GameFlowEvent.SendFlowEvent(GameFlowEvent.Tutorial_008);

                    m_StageData.SetTurnOrbFlag(false);

                    m_TeachStep = TeachStep.WaitTurnOrbClear;
                    m_WaitItemPhase = StagePhaseList.PlayerTurnStart;
                    m_WaitGoToPhase = StagePhaseList.WaitItemEffect;
                    m_SaveWaitTime = m_WaitLostTimeOut;

                    var rayCastImg = m_TeachObj.m_CoverObject.transform.GetChild(0).GetChild(0).
                                                GetComponent<UnityEngine.UI.Image>();
                    // Restores the cover's raycasts and hides the cover and arrow for the next
                    // lesson.
                    rayCastImg.raycastTarget = true;
                    m_TeachObj.m_CoverAnimator.SetBool("CoverSide", false);
                    m_TeachObj.m_ArrowAnimator.SetBool("Down", false);
                    var transf = m_TeachObj.m_ArrowObject.GetComponent<RectTransform>();
                    transf.localPosition = new Vector3(0f, 0f, 0f);
                }
            }
            else
            {
                if (m_DetectDelay > 0f)
                {
                    m_DetectDelay -= Time.deltaTime;
                }

                if (m_StageData.IsPlayerTurn())
                {
                    // Any open key-man line is closed by a press, and the step branches below read
                    // the same press, so one click can both close a line and advance.
                    // WaitAddAction, for example, closes message 14 and opens message 15 on one
                    // click.
                    if (m_TeachObj.m_KeyManInOutAnimator.GetBool("InOut"))
                    {
                        m_TeachObj.m_KeyManSkipAnimator.SetBool("InOut", true);
                        if (Input.GetMouseButtonDown(0))
                        {
                            m_TeachObj.m_KeyManMsgText.text = string.Empty;

                            m_TeachObj.m_KeyManInOutAnimator.SetBool("InOut", false);
                            m_TeachObj.m_KeyManSkipAnimator.SetBool("InOut", false);
                        }
                    }

                    if (m_TeachStep == TeachStep.WaitAddAction)
                    {
                        m_TeachObj.m_KeyManSkipAnimator.SetBool("InOut", true);
                        if (Input.GetMouseButtonDown(0))
                        {
                            m_TeachStep = TeachStep.WaitRoleAttack;
                            m_WaitPhaseTime = 1f;

                            m_TeachObj.m_KeyManMsgText.text = this.m_UIManager.m_UILoading.GetTeachText("TeachMessage15");
                            m_TeachObj.m_KeyManInOutAnimator.SetBool("InOut", true);

                            m_TeachObj.m_KeyManSkipAnimator.SetBool("InOut", false);
                            m_AudioManager.PlayBattleSE(BattleSEList.SE_F_044);
                            StartCoroutine(WaitShowKeyManAction("Happy", 0.1f));
                        }
                    }
                    else if (m_TeachStep == TeachStep.WaitRoleAttack)
                    {
                        m_TeachObj.m_KeyManSkipAnimator.SetBool("InOut", true);
                        if (Input.GetMouseButtonDown(0))
                        {
                            m_TeachStep = TeachStep.WaitTurnOrbThree;
                            // The 3-second countdown holds back the arrow for the next orb step.
                            m_WaitPhaseTime = 3f;
                            m_PlayerCharacter.CheckTeachOrb();

                            m_TeachObj.m_KeyManSkipAnimator.SetBool("InOut", false);

                        }
                    }
                    else if (m_TeachStep == TeachStep.WaitPlayerAttack)
                    {
                        m_TeachObj.m_KeyManSkipAnimator.SetBool("InOut", true);
                        if (Input.GetMouseButtonDown(0))
                        {
                            m_TeachStep = TeachStep.WaitShowChangeTurnRule1;
                            m_PlayerCharacter.CheckTeachOrb();

                            m_WaitPhaseTime = 2f;

                            m_TeachObj.m_KeyManSkipAnimator.SetBool("InOut", false);
                        }
                    }
                    else if (m_TeachStep == TeachStep.WaitTurnOrbLast)
                    {
                        m_TeachObj.m_KeyManSkipAnimator.SetBool("InOut", true);
                        if (Input.GetMouseButtonDown(0))
                        {
                            m_TeachStep = TeachStep.WaitTeachEnd;
                            m_PlayerCharacter.CheckTeachOrb();

                            m_TeachObj.m_KeyManSkipAnimator.SetBool("InOut", false);
                        }
                    }
                    else if (m_TeachStep == TeachStep.WaitShowChangeTurnRule1)
                    {
                        // Runs on the first frame the countdown is over, with no press needed: the
                        // cover moves to the player point UI at 1.2 scale and message 17 opens.
                        m_TeachObj.m_CoverAnimator.SetBool("CoverSide", true);

                        Vector3 offset = new Vector3(2f, -5.5165f, 0f);
                        m_TeachObj.m_CoverAnimator.transform.position = m_UIManager.m_UIBattle.m_PlayerPointObject.transform.position;
                        m_TeachObj.m_CoverAnimator.transform.localPosition += offset;

                        var transf = m_TeachObj.m_CoverObject.GetComponent<RectTransform>();
                        transf.localScale = new Vector3(1.2f, 1.2f, 1.2f);

                        m_TeachStep = TeachStep.WaitShowChangeTurnRule2;
                        m_WaitPhaseTime = 1f;

                        m_TeachObj.m_KeyManMsgText.text = this.m_UIManager.m_UILoading.GetTeachText("TeachMessage17");
                        m_TeachObj.m_KeyManInOutAnimator.SetBool("InOut", true);
                        StartCoroutine(WaitShowKeyManAction("Instruct", 0.1f));
                    }
                    else if (m_TeachStep == TeachStep.WaitShowChangeTurnRule2)
                    {
                        m_TeachObj.m_KeyManSkipAnimator.SetBool("InOut", true);
                        if (Input.GetMouseButtonDown(0))
                        {
                            m_TeachStep = TeachStep.WaitClickTurnButton1;
                            m_WaitPhaseTime = 1f;

                            m_TeachObj.m_KeyManMsgText.text = this.m_UIManager.m_UILoading.GetTeachText("TeachMessage18");
                            m_TeachObj.m_KeyManInOutAnimator.SetBool("InOut", true);

                            m_TeachObj.m_KeyManSkipAnimator.SetBool("InOut", false);
                            StartCoroutine(WaitShowKeyManAction("Instruct2", 0.1f));
                        }
                    }
                    else if (m_TeachStep == TeachStep.WaitClickTurnButton1)
                    {
                        if (Input.GetMouseButtonDown(0))
                        {
                            // Same guard pattern as the item arrow; SetTeachChangeTurn(true) lets
                            // the change-turn button through for this lesson.
                            if (m_TeachObj.m_ArrowAnimator.GetBool("Up") == false)
                            {
                                var rayCastImg = m_TeachObj.m_CoverObject.transform.GetChild(0).GetChild(0).
                                                            GetComponent<UnityEngine.UI.Image>();
                                rayCastImg.raycastTarget = false;
                                m_TeachObj.m_ArrowAnimator.SetBool("Up", true);
                                Vector3 offset = new Vector3(92.1f, -69.2f, 0f);
                                m_TeachObj.m_ArrowObject.transform.position = m_UIManager.m_UIBattle.m_PlayerPointObject.transform.position;
                                m_TeachObj.m_ArrowObject.transform.localPosition += offset;
                                var transf = m_TeachObj.m_ArrowObject.GetComponent<RectTransform>();
                                transf.localRotation = Quaternion.Euler(0, 0, 55);
                                m_StageData.SetTeachChangeTurn(true);
                            }

                            m_TeachStep = TeachStep.WaitClickTurnButton2;
                        }
                    }
                    else if (m_TeachStep == TeachStep.WaitClickTurnButton2)
                    {
                        // PlayerCallPhaseEnd sets m_isWaitRoundEnd; the script is now at
                        // WaitShakeDiceSecond, so later frames finish the turn in the free branch
                        // below.
                        if (m_StageData.IsChangeTurnClick())
                        {
                            // PartyTracker GameFlow Event send
                            PartyTrackController.Instance.m_GameFlowEvent.SendFlowEvent(GameFlowEvent.Tutorial_005);

                            m_TeachStep = TeachStep.WaitShakeDiceSecond;

                            PlayerCallPhaseEnd();

                            var rayCastImg = m_TeachObj.m_CoverObject.transform.GetChild(0).GetChild(0).
                                                        GetComponent<UnityEngine.UI.Image>();
                            rayCastImg.raycastTarget = true;
                            m_TeachObj.m_CoverAnimator.SetBool("CoverSide", false);
                            m_TeachObj.m_ArrowAnimator.SetBool("Up", false);
                            var transf = m_TeachObj.m_ArrowObject.GetComponent<RectTransform>();
                            transf.localPosition = new Vector3(0f, 10f, 0f);
                            transf.localRotation = Quaternion.Euler(0f, 0f, 0f);
                        }
                    }
                    else
                    {
                        //點完試圖換回合
                        if (m_StageData.IsChangeTurnClick())
                        {
                            // Outside the scripted branches the change-turn button ends the turn
                            // normally.
                            PlayerCallPhaseEnd();
                        }

                        // One discover request is in flight at a time: a queued orb ID from
                        // AddSendOrb is sent, and the next is sent only after CheckReceiveSendOrb
                        // confirms the echoed enemy discover ID.
                        if (m_SendDiscovedID == -1)
                        {
                            if (m_StageData.GetNowSendOrbID() != -1)
                            {
                                m_SendDiscovedID = m_StageData.GetNowSendOrbID();
                                m_BattleEventProc.RequestDiscoverOrb(m_SendDiscovedID);
                            }
                        }
                        else
                        {
                            if (m_TurnOrbID != -1)
                            {
                                if (m_StageData.CheckReceiveSendOrb(m_TurnOrbID))
                                {
                                    m_SendDiscovedID = -1;
                                    m_TurnOrbID = -1;
                                }
                            }
                        }

                        // 如果 CHANGE TURN 要延遲時
                        if (m_isWaitRoundEnd)
                        {
                            // The turn ends once no enemy attack damage is pending, all orb
                            // messages have been received, and no other phase is queued this
                            // frame.
                            if (m_SubHealth == -1 && m_StageData.IsOrbReceiveComplete() && m_WaitGoToPhase == StagePhaseList.Idle)
                            {
                                m_isWaitRoundEnd = false;
                                m_WaitGoToPhase = StagePhaseList.PlayerTurnEnd;
                            }
                        }
                        else
                        {
                            // 時間到、非該技能回合、沒有球體選擇時
                            if (m_DetectDelay <= 0f && !m_StageData.IsItemShow() && m_StageData.CanTurnOrbFlag() && !m_StageData.IsInPause() && m_PlayerCharacter.m_PlayerCurrentSelectOrb.Count < 2)
                            {
                                //呂芬 播放教學文字 先把箭頭移動
                                int TgtId = -1;

                                // Presses count only when no press delay remains, no item is
                                // showing, orb turning is allowed, the game isn't paused and fewer
                                // than two orbs are selected. Each scripted orb step first points
                                // the arrow at a fixed m_OrbAry entry: 4, 5, 2, then 6.
                                if (m_TeachStep == TeachStep.WaitTurnOrbOne)
                                {
                                    m_ArrowAnimator.transform.position = m_OrbManager.m_OrbAry[4].transform.position;
                                    m_ArrowAnimator.transform.localScale = new Vector3(40f, 40f, 40f);
                                    m_ArrowAnimator.SetBool("InOut", true);
                                }
                                else if (m_TeachStep == TeachStep.WaitTurnOrbTwo)
                                {
                                    m_ArrowAnimator.transform.position = m_OrbManager.m_OrbAry[5].transform.position;
                                    m_ArrowAnimator.transform.localScale = new Vector3(40f, 40f, 40f);
                                    m_ArrowAnimator.SetBool("InOut", true);
                                }
                                else if (m_TeachStep == TeachStep.WaitTurnOrbThree)
                                {
                                    m_ArrowAnimator.transform.position = m_OrbManager.m_OrbAry[2].transform.position;
                                    m_ArrowAnimator.transform.localScale = new Vector3(40f, 40f, 40f);
                                    m_ArrowAnimator.SetBool("InOut", true);
                                }
                                else if (m_TeachStep == TeachStep.WaitTurnOrbFour)
                                {
                                    m_ArrowAnimator.transform.position = m_OrbManager.m_OrbAry[6].transform.position;
                                    m_ArrowAnimator.transform.localScale = new Vector3(40f, 40f, 40f);
                                    m_ArrowAnimator.SetBool("InOut", true);
                                }
                                else if (m_TeachStep == TeachStep.WaitTurnOrbClear)
                                {
                                    // In WaitTurnOrbClear the arrow goes to the first covered orb,
                                    // or, with one orb already selected, to the first covered orb
                                    // of that orb's type; m_OrbID is used as the m_OrbAry index.
                                    if (m_PlayerCharacter.m_PlayerCurrentSelectOrb.Count == 0)
                                    {
                                        for (int i = 0; i < m_OrbManager.m_OrbAry.Length; i++)
                                        {
                                            if (m_OrbManager.m_OrbAry[i].CurrentState == OrbSE.OrbStateList.Covered)
                                            {
                                                TgtId = m_OrbManager.m_OrbAry[i].m_OrbID;
                                                break;
                                            }
                                        }
                                    }

                                    if (m_PlayerCharacter.m_PlayerCurrentSelectOrb.Count == 1)
                                    {
                                        for (int i = 0; i < m_OrbManager.m_OrbAry.Length; i++)
                                        {
                                            if (m_OrbManager.m_OrbAry[i].CurrentState == OrbSE.OrbStateList.Covered
                                                && m_OrbManager.m_OrbAry[i].OrbType == m_PlayerCharacter.m_PlayerCurrentSelectOrb[0].OrbType)
                                            {
                                                TgtId = m_OrbManager.m_OrbAry[i].m_OrbID;
                                                break;
                                            }
                                        }
                                    }

                                    if (TgtId != -1)
                                    {
                                        m_ArrowAnimator.transform.position = m_OrbManager.m_OrbAry[TgtId].transform.position;
                                        m_ArrowAnimator.transform.localScale = new Vector3(40f, 40f, 40f);
                                        m_ArrowAnimator.SetBool("InOut", true);
                                    }
                                }

                                // The press is raycast from the scene camera; only a collider
                                // tagged Orb on an orb in the Covered state is handled.
                                if (Input.GetMouseButtonDown(0))
                                {
                                    RaycastHit _TgtOrb = new RaycastHit();
                                    Ray ray = m_SceneCamera.ScreenPointToRay(Input.mousePosition);
                                    if (Physics.Raycast(ray, out _TgtOrb))
                                    {
                                        if (_TgtOrb.collider.tag == "Orb")
                                        {
                                            OrbSE _ClickOrb = _TgtOrb.collider.gameObject.GetComponent<OrbSE>();
                                            if (_ClickOrb.CurrentState == OrbSE.OrbStateList.Covered)
                                            {
                                                //呂芬 播放教學文字

                                                if (m_TeachStep == TeachStep.WaitTurnOrbOne)
                                                {
                                                    // Each scripted step accepts only its designated
                                                    // orb; presses on other orbs are ignored and the
                                                    // step stays where it is.
                                                    if (_ClickOrb.m_OrbID == 4)
                                                    {
                                                        m_TeachStep = TeachStep.WaitTurnOrbTwo;
                                                        m_DetectDelay = 0.1f;

                                                        m_PlayerCharacter.TeachSelectOrb(_ClickOrb);
                                                        // AddSendOrb queues the ID that the discover logic
                                                        // above sends on a later frame.
                                                        m_StageData.AddSendOrb(_ClickOrb.m_OrbID);

                                                        m_ArrowAnimator.SetBool("InOut", false);

                                                        // PartyTracker GameFlow Event send
                                                        PartyTrackController.Instance.m_GameFlowEvent.SendFlowEvent(GameFlowEvent.Tutorial_004);
                                                    }
                                                }
                                                else if (m_TeachStep == TeachStep.WaitTurnOrbTwo)
                                                {
                                                    if (_ClickOrb.m_OrbID == 5)
                                                    {
                                                        m_TeachStep = TeachStep.WaitAddAction;
                                                        m_DetectDelay = 0.1f;
                                                        m_WaitPhaseTime = 1f;

                                                        m_PlayerCharacter.TeachSelectOrb(_ClickOrb);
                                                        m_StageData.AddSendOrb(_ClickOrb.m_OrbID);

                                                        //呂芬 播放第十句
                                                        m_TeachObj.m_KeyManMsgText.text = this.m_UIManager.m_UILoading.GetTeachText("TeachMessage14");
                                                        m_TeachObj.m_KeyManInOutAnimator.SetBool("InOut", true);
                                                        StartCoroutine(WaitShowKeyManAction("Instruct", 0.1f));

                                                        m_AudioManager.PlayBattleSE(BattleSEList.SE_F_043);

                                                        m_ArrowAnimator.SetBool("InOut", false);
                                                    }
                                                }
                                                else if (m_TeachStep == TeachStep.WaitTurnOrbThree)
                                                {
                                                    if (_ClickOrb.m_OrbID == 2)
                                                    {
                                                        m_TeachStep = TeachStep.WaitTurnOrbFour;
                                                        m_DetectDelay = 0.1f;

                                                        m_PlayerCharacter.TeachSelectOrb(_ClickOrb);
                                                        m_StageData.AddSendOrb(_ClickOrb.m_OrbID);

                                                        m_ArrowAnimator.SetBool("InOut", false);
                                                    }
                                                }
                                                else if (m_TeachStep == TeachStep.WaitTurnOrbFour)
                                                {
                                                    if (_ClickOrb.m_OrbID == 6)
                                                    {
                                                        m_TeachStep = TeachStep.WaitPlayerAttack;
                                                        m_DetectDelay = 0.1f;

                                                        m_WaitPhaseTime = 1f;
                                                        m_PlayerCharacter.TeachSelectOrb(_ClickOrb);
                                                        m_StageData.AddSendOrb(_ClickOrb.m_OrbID);

                                                        //呂芬 播放第十五句
                                                        m_TeachObj.m_KeyManMsgText.text = this.m_UIManager.m_UILoading.GetTeachText("TeachMessage16");
                                                        m_TeachObj.m_KeyManInOutAnimator.SetBool("InOut", true);
                                                        StartCoroutine(WaitShowKeyManAction("Instruct2", 0.1f));

                                                        m_ArrowAnimator.SetBool("InOut", false);
                                                    }
                                                }
                                                else if (m_TeachStep == TeachStep.WaitTurnOrbClear)
                                                {
                                                    if (m_PlayerCharacter.m_PlayerCurrentSelectOrb.Count == 0)
                                                    {
                                                        for (int i = 0; i < m_OrbManager.m_OrbAry.Length; i++)
                                                        {
                                                            if (m_OrbManager.m_OrbAry[i].CurrentState == OrbSE.OrbStateList.Covered)
                                                            {
                                                                TgtId = m_OrbManager.m_OrbAry[i].m_OrbID;
                                                                break;
                                                            }
                                                        }
                                                    }

                                                    if (m_PlayerCharacter.m_PlayerCurrentSelectOrb.Count == 1)
                                                    {
                                                        for (int i = 0; i < m_OrbManager.m_OrbAry.Length; i++)
                                                        {
                                                            if (m_OrbManager.m_OrbAry[i].CurrentState == OrbSE.OrbStateList.Covered
                                                                && m_OrbManager.m_OrbAry[i].OrbType == m_PlayerCharacter.m_PlayerCurrentSelectOrb[0].OrbType)
                                                            {
                                                                TgtId = m_OrbManager.m_OrbAry[i].m_OrbID;
                                                                break;
                                                            }
                                                        }
                                                    }

                                                    // The press counts only on the orb the hint picked,
                                                    // recomputed in this frame by the same rule as the
                                                    // arrow.
                                                    if (TgtId != -1 && _ClickOrb.m_OrbID == TgtId)
                                                    {
                                                        m_DetectDelay = 0.1f;

                                                        if (m_OrbManager.CheckCoverdOrbCount() == 1)
                                                        {
                                                            m_PlayerCharacter.TeachSelectOrb(_ClickOrb);
                                                        }
                                                        else
                                                        {
                                                            m_PlayerCharacter.TeachSelectOrb(_ClickOrb);
                                                            m_PlayerCharacter.CheckTeachOrb();
                                                        }

                                                        m_StageData.AddSendOrb(_ClickOrb.m_OrbID);

                                                        m_ArrowAnimator.SetBool("InOut", false);
                                                    }

                                                    // When no covered orb remains, the lesson moves to
                                                    // WaitTurnOrbLast and message 21 opens.
                                                    if (m_OrbManager.CheckCoverdOrbCount() == 0)
                                                    {
                                                        m_TeachStep = TeachStep.WaitTurnOrbLast;
                                                        m_WaitPhaseTime = 1f;

                                                        //呂芬 播放第十六句
                                                        m_TeachObj.m_KeyManMsgText.text = this.m_UIManager.m_UILoading.GetTeachText("TeachMessage21");
                                                        m_TeachObj.m_KeyManInOutAnimator.SetBool("InOut", true);
                                                        m_AudioManager.PlayBattleSE(BattleSEList.SE_F_047);
                                                        StartCoroutine(WaitShowKeyManAction("Happy", 0.1f));

                                                        // PartyTracker GameFlow Event send
                                                        PartyTrackController.Instance.m_GameFlowEvent.SendFlowEvent(GameFlowEvent.Tutorial_009);
                                                    }
                                                }
                                                else
                                                {
                                                    // Any other step, such as WaitTeachEnd, accepts any
                                                    // covered orb.
                                                    m_DetectDelay = 0.1f;
                                                    m_PlayerCharacter.TeachSelectOrb(_ClickOrb);
                                                    m_PlayerCharacter.CheckTeachOrb();

                                                    m_StageData.AddSendOrb(_ClickOrb.m_OrbID);

                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }// not m_isWaitRoundEnd
                    }
                }
                else
                {
                    // 球被切換後，完成解除後，在這裡檢查。
                    if (m_TurnOrbID != -1 && m_StageData.CanTurnOrbFlag())
                    {
                        // 檢查球或角色 AP 是否為 0
                        bool checkDiscover = false;
                        // The enemy's discovered orb is applied only when it has AP to use it:
                        // with one orb already selected 1 AP is enough, with none it needs more
                        // than 1. Example: no selection and 1 AP leaves m_TurnOrbID waiting.
                        if (m_EnemyCharacter.m_PlayerCurrentSelectOrb.Count == 1)
                        {
                            if (m_EnemyCharacter.m_CurrentActionPoint > 0)
                                checkDiscover = true;
                        }
                        else if (m_EnemyCharacter.m_PlayerCurrentSelectOrb.Count == 0)
                        {
                            if (m_EnemyCharacter.m_CurrentActionPoint > 1)
                                checkDiscover = true;
                        }

                        if (checkDiscover && !m_StageData.IsGameOver())
                        {
                            m_EnemyCharacter.TeachSelectOrb(m_OrbManager.m_OrbAry[m_TurnOrbID]);
                            m_EnemyCharacter.CheckTeachOrb();

                            m_BattleEventProc.RequestDiscoverOrb(m_TurnOrbID);
                            m_TurnOrbID = -1;

                            m_UIManager.m_UIBattle.SetThinkingMessage(string.Empty, true, false);
                        }
                    }

                    // Enemy attack damage is applied once per attack: the saved AP is spent, HP
                    // drops and is floored at 0, m_SubHealth returns to -1 and m_isTurnOrb is set.
                    // Example: HP 10 and m_SubHealth 15 give HP 0.
                    if (m_isTurnOrb == false && m_SubHealth >= 0)
                    {
                        m_EnemyCharacter.m_CurrentActionPoint -= m_EnemyCharacter.m_SaveActionPoint;
                        m_EnemyCharacter.m_CurrentHealthPoint -= m_SubHealth;

                        if (m_EnemyCharacter.m_CurrentHealthPoint < 0)
                        {
                            m_EnemyCharacter.m_CurrentHealthPoint = 0;
                        }

                        m_SubHealth = -1;
                        CheckGameOver();
                        m_isTurnOrb = true;
                    }

                    if (m_isEnemyRoundEnd)
                    {
                        // Repeated every frame while the flag is set; each call leaves the same
                        // state, so the repeats change nothing.
                        PlayerCallPhaseEnd();
                    }

                    // m_isWaitRoundEnd == true 表示是技能回合，技能會時間到才換回合。
                    // 以 m_SubHealth == -1，表示技能執行完畢，此時換回合。
                    if (m_isWaitRoundEnd)
                    {
                        if (m_SubHealth == -1 && m_WaitGoToPhase == StagePhaseList.Idle)
                        {
                            m_isWaitRoundEnd = false;
                            m_WaitGoToPhase = StagePhaseList.PlayerTurnEnd;
                        }
                    }
                }
            }
        }
        // Checked each frame of this phase, since damage lands here and in CheckSelectOrbs.
        CheckLowHealthMusic();

        if (m_WaitGoToPhase != StagePhaseList.Idle)
        {
            ChangePhase(m_WaitGoToPhase);
        }
    }

    /// <summary>
    /// Covers any orbs the active player left selected and clears the selection, then picks the
    /// phase after effects: GameOver (clearing the flag), SetOrbs when every orb is disabled,
    /// otherwise WaitChangeTurn. It always routes through WaitEffect, so it finishes in a single
    /// frame.
    /// </summary>
    private void PlayerTurnEndPhaseUpdate()
    {
        if (IsExitGame())
            return;

        PlayerCharacter activePlayer = m_StageData.GetActivePlayer();

        if (IsFirstTime)
        {
            m_StageData.SetTurnOrbFlag(false);
        }

        // 沒有觸發 DISABLE Orb 的話才手動 Disable。
        foreach (var orb in activePlayer.m_PlayerCurrentSelectOrb)
        {
            orb.SetCovered();
        }

        activePlayer.m_PlayerCurrentSelectOrb.Clear();

        if (m_StageData.IsGameOver())
        {
            m_StageData.SetGameOver(false);
            m_WaitNextPhase = StagePhaseList.GameOver;
        }
        else if (m_OrbManager.IsAllOrbDisabled())
        {
            m_WaitNextPhase = StagePhaseList.SetOrbs;
        }
        else
        {
            m_WaitNextPhase = StagePhaseList.WaitChangeTurn;
        }

        ChangePhase(StagePhaseList.WaitEffect);
    }

    /// <summary>
    /// Plays the scripted ending once effects stop: after 1.5 s the battle UI slides out, after 2 s
    /// the camera shock and a looping sound start, after 2 s the enemy's line opens, and two
    /// press-gated lines follow before Release. The effect check comes before IsFirstTime so the
    /// one-time setup isn't consumed while effects still play.
    /// </summary>
    private void GameOverPhaseUpdate()
    {
        if (IsExitGame())
            return;

        if (m_EffProc.IsEffectPlaying())
            return;

        if (IsFirstTime)
        {
            m_UIManager.m_UIBattle.CloseIconInfo();

            m_StageData.SetTurnOrbFlag(false);
            m_GameOverPhaseUpdateDelay = 1.5f;

            m_ResultStep = 0;
        }

        if (m_ResultStep == 0)
        {
            m_GameOverPhaseUpdateDelay -= Time.deltaTime;
            if (m_GameOverPhaseUpdateDelay <= 0f)
            {
                m_ResultStep = 1;
                m_GameOverPhaseUpdateDelay = 2f;

                m_UIManager.m_UIBattle.PlayBattleUIInOut(false);
            }
        }

        if (m_ResultStep == 1)
        {
            m_GameOverPhaseUpdateDelay -= Time.deltaTime;
            if (m_GameOverPhaseUpdateDelay <= 0f)
            {
                m_ResultStep = 2;
                m_GameOverPhaseUpdateDelay = 2f;

                m_CamAnimator.SetTrigger("Shock_Loop");
                m_AudioManager.PlayLoopEffect(BattleSEList.SE_B_040, true);
            }
        }

        if (m_ResultStep == 2)
        {
            m_GameOverPhaseUpdateDelay -= Time.deltaTime;
            if (m_GameOverPhaseUpdateDelay <= 0f)
            {
                m_ResultStep = 3;
                m_GameOverPhaseUpdateDelay = 1f;

                //小怪說話
                m_TeachObj.m_EnemyMsgText.text = this.m_UIManager.m_UILoading.GetTeachText("TeachMessage22");
                m_TeachObj.m_EnemyMsgAnimator.SetBool("InOut", true);
                m_TeachObj.m_EnemyMsgObject.transform.GetChild(0).localPosition = new Vector3(-35.6f, 0f, 0f);
            }
        }

        if (m_ResultStep == 3)
        {
            m_GameOverPhaseUpdateDelay -= Time.deltaTime;
            if (m_GameOverPhaseUpdateDelay <= 0f)
            {
                //小怪說話中左下角的Skip
                m_TeachObj.m_EnemySkipAnimator.SetBool("InOut", true);
                if (Input.GetMouseButtonDown(0))
                {
                    m_ResultStep = 4;
                    m_GameOverPhaseUpdateDelay = 1f;

                    //小怪關閉說話
                    m_TeachObj.m_EnemyMsgText.text = string.Empty;
                    m_TeachObj.m_EnemyMsgAnimator.SetBool("InOut", false);

                    //呂芬說話第十八句
                    m_TeachObj.m_KeyManMsgText.text = this.m_UIManager.m_UILoading.GetTeachText("TeachMessage23");
                    m_TeachObj.m_KeyManInOutAnimator.SetBool("InOut", true);
                    m_TeachObj.m_EnemySkipAnimator.SetBool("InOut", false);
                    m_AudioManager.PlayBattleSE(BattleSEList.SE_F_046);
                    StartCoroutine(WaitShowKeyManAction("Scare", 0.1f));
                }
            }
        }

        if (m_ResultStep == 4)
        {
            m_GameOverPhaseUpdateDelay -= Time.deltaTime;
            if (m_GameOverPhaseUpdateDelay <= 0f)
            {
                m_TeachObj.m_KeyManSkipAnimator.SetBool("InOut", true);
                if (Input.GetMouseButtonDown(0))
                {
                    m_ResultStep = 5;
                    m_GameOverPhaseUpdateDelay = 1f;

                    m_TeachObj.m_KeyManMsgText.text = string.Empty;
                    m_TeachObj.m_KeyManInOutAnimator.SetBool("InOut", false);
                    m_TeachObj.m_KeyManSkipAnimator.SetBool("InOut", false);

                    ChangePhase(StagePhaseList.Release);
                }
            }
        }
    }

    /// <summary>
    /// Fires the key-man animator trigger after the given delay; every caller passes 0.1 s right
    /// after opening the message box.
    /// </summary>
    private IEnumerator WaitShowKeyManAction(string action, float _DelayTime)
    {
        yield return new WaitForSeconds(_DelayTime);
        m_TeachObj.m_KeyManAnimator.SetTrigger(action);
    }

    /// <summary>
    /// The first frame reports tutorial completion and requests tutorial progress with a timeout,
    /// showing a loading mask. The callbacks set m_isEndTeachBattle and m_isReturnStartPage; that
    /// flag starts a black fade-in, and once the fade reports complete every resource is released,
    /// all handlers are unsubscribed and the stage goes to the start page or the lobby.
    /// </summary>
    private void ReleasePhaseUpdate()
    {
        if (IsFirstTime)
        {
            MonoSingleton<SocketNetManager>.Instance.m_FacebookAgent.AppEvents_Tutorial();

            // PartyTracker
            PartyTrackController.Instance.SendEvent(PartyTrackEvent.TutorialComplete);

            m_isReturnStartPage = false;
            m_isEndTeachBattle = false;

            MonoSingleton<SocketNetManager>.Instance.RequestTutorialProgress(TutorialProgress.TutorialProgressBattle, RequestTutorialProgressReaction);
            // Scheduled by name; RequestTutorialProgressReaction cancels it, and if it fires first
            // the later reply is ignored.
            Invoke("RequestTutorialProgressTimeoutAction", MonoSingleton<DataTable>.Instance.GetOZGameSetting().timeoutSetting);

            MonoSingleton<UIManager>.Instance.m_UILoading.ShowSmallLoading(LanguageParser.GetText("Connect01"));
            MonoSingleton<UIManager>.Instance.m_UILoading.ShowCoverMask();
        }

        if (m_isEndTeachBattle)
        {
            m_UIManager.m_UILoading.BlackScreenFadeIn();
            m_isEndTeachBattle = false;
        }

        if (m_UIManager.m_UILoading.IsBlackScreenFadeInComplete())
        {
            m_PlayerCharacter.ReleaseCharacters();
            m_EnemyCharacter.ReleaseCharacters();

            m_EffProc.ReleaseAllEffecct();
            m_ModelManager.ReleaseAllModel();
            m_UIManager.Release();
            m_SceneManager.Release();
            m_AudioManager.Stop();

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

            // Runs after the specific unsubscriptions above.
            m_BattleEventProc.ReleaseAllEvent();

            if (m_isReturnStartPage)
            {
                MonoSingleton<DataTable>.Instance.Release();

                m_AudioManager.Release();

                // 放棄才會在此關斷
                MonoSingleton<SocketNetManager>.Instance.DisconnectFromServer();

                m_StageManager.ChangeStage(StageManager.StageList.None, false);
                MonoSingleton<ResourceManager>.Instance.LoadLevelAsync("StartPage");
            }
            else
            {
                m_StageManager.ChangeStage(StageManager.StageList.LobbyStage);
                // Idle has no case in Update, so nothing here runs again while the lobby loads.
                m_StageData.SetCurrentPhase(StagePhaseList.Idle);
                m_UIManager.m_UILoading.ShowSmallLoading(LanguageParser.GetText("SmallLoading01"));
            }
        }
    }

    /// <summary>
    /// Handles the progress reply only while the timeout is still pending. Status 1 with a phase
    /// from 0 to 5 stores the new progress and ends the battle toward the lobby; anything else
    /// shows an error whose close ends it toward the start page.
    /// </summary>
    private void RequestTutorialProgressReaction(Packet.AdvanceTutorialProgressRes _RespPak)
    {
        MonoSingleton<UIManager>.Instance.m_UILoading.CloseCoverMask();
        MonoSingleton<UIManager>.Instance.m_UILoading.HideSmallLoading();

        if (IsInvoking("RequestTutorialProgressTimeoutAction"))
        {
            CancelInvoke("RequestTutorialProgressTimeoutAction");

            if (_RespPak.status_code == 1 && _RespPak.new_tutorial_phase >= 0 &&
                                            _RespPak.new_tutorial_phase <= 5)
            {
                MonoSingleton<Player>.Instance.m_TutorialProgress = (TutorialProgress)_RespPak.new_tutorial_phase;

                m_isEndTeachBattle = true;
                m_isReturnStartPage = false;

                m_isEndTeachBattle = true;
            }
            else
            {
                MonoSingleton<UIManager>.Instance.m_UILoading.ShowMsg(LanguageParser.GetText("StatusCode-21"), false, CheckCloseAction);
            }
        }
    }

    /// <summary>
    /// Offers a retry: Yes repeats the request with a new timeout, No ends the battle toward the
    /// start page.
    /// </summary>
    private void RequestTutorialProgressTimeoutAction()
    {
        MonoSingleton<UIManager>.Instance.m_UILoading.HideSmallLoading();
        MonoSingleton<UIManager>.Instance.m_UILoading.CloseCoverMask();
        MonoSingleton<UIManager>.Instance.m_UILoading.ShowCheckMsg(LanguageParser.GetText("StatusCode-18"), false, CheckYesAction, CheckNoAction);
    }

    /// <summary>
    /// Resends the progress request exactly as the first Release frame does, with a fresh timeout.
    /// </summary>
    private void CheckYesAction()
    {
        MonoSingleton<UIManager>.Instance.m_UILoading.HideCheckMsg();
        m_isReturnStartPage = false;
        m_isEndTeachBattle = false;

        MonoSingleton<SocketNetManager>.Instance.RequestTutorialProgress(TutorialProgress.TutorialProgressBattle, RequestTutorialProgressReaction);
        Invoke("RequestTutorialProgressTimeoutAction", MonoSingleton<DataTable>.Instance.GetOZGameSetting().timeoutSetting);

        MonoSingleton<UIManager>.Instance.m_UILoading.ShowSmallLoading(LanguageParser.GetText("Connect01"));
        MonoSingleton<UIManager>.Instance.m_UILoading.ShowCoverMask();
    }

    /// <summary>
    /// Declining the retry ends the battle and returns to the start page.
    /// </summary>
    private void CheckNoAction()
    {
        MonoSingleton<UIManager>.Instance.m_UILoading.HideCheckMsg();

        m_isEndTeachBattle = true;
        m_isReturnStartPage = true;
    }

    /// <summary>
    /// Closing the error also ends the battle toward the start page.
    /// </summary>
    private void CheckCloseAction()
    {
        MonoSingleton<UIManager>.Instance.m_UILoading.HideCheckMsg();

        m_isEndTeachBattle = true;
        m_isReturnStartPage = true;
    }

    /// <summary>
    /// Sends the pending phase index once, plus an end-round request when WaitEffect marked one,
    /// then enters the phase only when the send is acknowledged and the phase from GetEnemyPhase
    /// equals m_NextPhase.
    /// </summary>
    private void WaitPhaseUpdate()
    {
        if (IsExitGame())
            return;

        if (IsFirstTime)
        {
            m_isSendPhaseOK = false;
            m_BattleEventProc.RequestSendPhase((int)m_NextPhase);
            // m_isSendRoundEndOK is set back to true before the request, so a second Wait phase
            // doesn't resend it.
            if (m_isSendRoundEndOK == false)
            {
                m_isSendRoundEndOK = true;
                m_BattleEventProc.RequestEndRound();
            }
        }

        if (m_isSendPhaseOK && m_EnemyPhase == m_NextPhase)
        {
            // Current phase is Wait here, so ChangePhase enters m_NextPhase instead of waiting
            // again.
            ChangePhase(m_NextPhase);
        }
    }

    /// <summary>
    /// Waits for effects to stop, enters m_WaitNextPhase, then computes the next m_WaitNextPhase
    /// and the turn-change flag. ChangePhase here only stores the target and parks in Wait, and
    /// m_isWaitChangeTurn is read when that Wait completes, so setting it after the call still
    /// swaps the turn on entry.
    /// </summary>
    private void WaitEffectPhaseUpdate()
    {
        if (IsExitGame())
        {
            return;
        }

        if (!m_EffProc.IsEffectPlaying())
        {
            m_UIManager.m_UIBattle.PlayBattleUIInOut(true);

            ChangePhase(m_WaitNextPhase);

            m_isWaitChangeTurn = false;

            PlayerCharacter activePlayer = m_StageData.GetActivePlayer();

            // On the enemy's turn the side changes only after its end-round event has arrived;
            // otherwise the next target is PlayerTurnStart.
            if (m_StageData.IsEnemyTurn())
            {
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
                // On the player's turn, heading to SetOrbs with more than 1 AP (saved AP included)
                // keeps the turn, so SetOrbs later leads back to PlayerTurnStart. Example: 1
                // current plus 1 saved is 2 and the turn continues; 1 plus 0 changes the turn and
                // queues an end-round send.
                int tmpHealthPoint = activePlayer.m_CurrentActionPoint + activePlayer.m_NextActionPoint;
                if (m_WaitNextPhase == StagePhaseList.SetOrbs && tmpHealthPoint > 1)
                {
                    m_WaitNextPhase = StagePhaseList.PlayerTurnStart;
                }
                else
                {
                    m_isWaitChangeTurn = true;
                    m_isSendRoundEndOK = false;
                    m_WaitNextPhase = StagePhaseList.WaitChangeTurn;
                }
            }
        }
    }

    /// <summary>
    /// Resolves an item once effects stop and its use is confirmed. It shows the item on the dice
    /// UI once and activates it when StageData stops reporting it shown; then it either returns to
    /// m_WaitItemPhase or, for a dice item, waits for a dice value, turns the dice and returns once
    /// the shake finishes.
    /// </summary>
    private void WaitItemEffectPhaseUpdate()
    {
        if (IsExitGame())
            return;

        if (IsFirstTime)
        {
            m_isItemShow = false;
            m_isItemActived = false;
        }

        if (!m_EffProc.IsEffectPlaying() && m_isUseItemOK)
        {
            PlayerCharacter activePlayer = m_StageData.GetActivePlayer();

            if (!m_isItemShow)
            {
                m_UIDiceShake.ItemShow(m_StageData.IsPlayerTurn());
                m_isItemShow = true;
            }

            if (!m_isItemActived && !m_StageData.IsItemShow())
            {
                m_isItemActived = true;
                activePlayer.m_Item.Active(SkillTriggerTiming.PlayerActive);

                if (m_StageData.IsUseDiceItem())
                {
                    m_StageData.SetUseDiceItem(false);
                    m_isWaitDice = true;
                    m_StageData.SetDiceShakeStatus(false);
                    m_EffProc.PlayItemMessage(LanguageParser.GetText(@"ItemDice"), activePlayer);

                    if (activePlayer == m_StageData.GetPlayer())
                    {
                        m_ScoreProcess.AddUseItemScore();
                    }
                }
                else
                {
                    // Clearing m_isItemActived lets a later item activate on a future entry.
                    m_isItemActived = false;
                    ChangePhase(m_WaitItemPhase);
                }
            }

            if (m_isWaitDice)
            {
                if (m_isReceiveRandom)
                {
                    m_isReceiveRandom = false;
                    if (m_StageData.IsPlayerTurn())
                    {
                        m_DiceRollID = 1;
                    }
                    // The player's index is fixed at 1, so the formula gives 2 + floor(1 × 16.67 /
                    // 25) = 2 + 0 = 2. For the enemy the server index is used: 5 gives 2 +
                    // floor(3.33) = 5; every result is clamped to 0..5.
                    m_DiceRollID = Mathf.Clamp(2 + (int)Math.Floor(m_DiceRollID * 16.666666f / 25), 0, 5);
                    int shakeAnimIndex = m_UIDiceShake.TurnDice(m_DiceRollID, m_StageData.IsPlayerTurn(), activePlayer, false);
                    if (m_StageData.IsPlayerTurn())
                    {
                        m_ScoreProcess.AddShakeSameDiceCount(shakeAnimIndex);
                    }
                }

                if (m_StageData.IsDiceShakeFinish())
                {
                    m_isWaitDice = false;
                    m_StageData.SetDiceShakeStatus(false);
                    m_isItemActived = false;
                    m_EffProc.StopItemMessage(activePlayer);

                    m_isUseItemOK = false;
                    ChangePhase(m_WaitItemPhase);
                }
            }
        }
    }
    #endregion
    #endregion

    #region Functions
    /// <summary>
    /// Resolves the active side's two selected orbs, so at least two must be in
    /// m_PlayerCurrentSelectOrb. A matching pair is disabled and gives 1 AP, then plays the last
    /// skill of character 0 when no enabled orb remains (type 1) or the attack of the character at
    /// 1 + orb type (type 2). A mismatch makes character 0 attack and covers both orbs again after
    /// 0.4 s (type 3). Damage then goes into the target's pending array and the turn may end.
    /// </summary>
    public void CheckSelectOrbs()
    {
        // 0:不作事, 1:合體, 2:攻擊角色, 3:自身傷害
        int SkillType = -1;
        PlayerCharacter ActionPlayer = m_PlayerCharacter;
        PlayerCharacter TargetPlayer = m_EnemyCharacter;

        if (m_StageData.IsEnemyTurn())
        {
            ActionPlayer = m_EnemyCharacter;
            TargetPlayer = m_PlayerCharacter;
        }

        // Only the first two selected orbs are compared.
        TypeList[] _CheckOrb = { ActionPlayer.m_PlayerCurrentSelectOrb[0].OrbType, ActionPlayer.m_PlayerCurrentSelectOrb[1].OrbType };

        if (_CheckOrb[0] == _CheckOrb[1])
        {
            ActionPlayer.m_PlayerCurrentSelectOrb[0].SetDisabled();
            ActionPlayer.m_PlayerCurrentSelectOrb[1].SetDisabled();

            if (m_StageData.IsPlayerTurn())
            {
                m_UIManager.m_UIBattle.m_UIActionPoint.SetActionAddFlag();
            }

            // The extra AP goes to current AP directly, without the ACTION_POINT_LIMIT cap of
            // SkillAddActionPoint.
            ActionPlayer.m_CurrentActionPoint++;

            if (m_OrbManager.CheckEnableOrbCount() == 0)
            {
                if (ActionPlayer == m_StageData.GetPlayer())
                {
                    m_ScoreProcess.AddLastAtkScore();
                }

                m_UIManager.m_UIBattle.PlayLastSkillUI(m_StageData.GetActivePlayer());
                ActionPlayer.m_OwnedCharacter[0].LastSkillActive();
                SkillType = 1;
            }
            else
            {
                // Orb types map to characters offset by one, since index 0 holds the character
                // used for mismatches and the last skill.
                ActionPlayer.m_OwnedCharacter[1 + (int)_CheckOrb[0]].Attack();
                SkillType = 2;
            }


            if (ActionPlayer == m_StageData.GetPlayer())
            {
                m_ScoreProcess.AddPairScore();
            }

            //AI Info
            StageManager.Instance.m_AIProcess.RemoveSaveOrb(ActionPlayer.m_PlayerCurrentSelectOrb[0].m_OrbID);
            StageManager.Instance.m_AIProcess.RemoveSaveOrb(ActionPlayer.m_PlayerCurrentSelectOrb[1].m_OrbID);
            //AI Info

            ActionPlayer.m_PlayerCurrentSelectOrb.Clear();
        }
        else
        {
            if (ActionPlayer == m_StageData.GetPlayer())
            {
                m_ScoreProcess.ResetPairCount();
            }
            // Used AP is counted for both sides.
            m_ScoreProcess.AddUsedActionPoint();

            ActionPlayer.m_OwnedCharacter[0].Attack();

            // The selection is cleared right away; the coroutine keeps its own references to the
            // two orbs.
            StartCoroutine(WaitSetCover(ActionPlayer.m_PlayerCurrentSelectOrb[0],
                            ActionPlayer.m_PlayerCurrentSelectOrb[1], 0.4f));
            ActionPlayer.m_PlayerCurrentSelectOrb.Clear();

            SkillType = 3;
        }

        #region 扣血、結束該角色選擇
        int skillIndex = 0;
        int healthPoint = 0;
        int tmpHealthPoint = 0;

        if (SkillType == 1)
        {
            skillIndex = 0;
        }
        else if (SkillType == 2)
        {
            skillIndex = 1 + (int)_CheckOrb[0];
            // Only the type 2 and type 3 outcomes add saved AP here.
            SkillAddActionPoint(ActionPlayer);
        }
        else if (SkillType == 3)
        {
            skillIndex = 0;
            SkillAddActionPoint(ActionPlayer);
        }

        if (SkillType != -1)
        {
            // Damage = attack value × stage multiplier (1 in Bonus1) × product of
            // m_AtkMultipleAry, then plus the percent bonus and the flat bonus, then × the
            // target's defense multiple, with a floor of 1. Example: 10 × 1.2 × 1 = 12, +50% gives
            // 18, +2 gives 20, × 0.5 defense gives 10.
            float tmpestimate = m_StageData.GetStageAttackMultiple();
            float totalAtkMultiple = 1f;

            // The product reads one entry per owned character from the skill character's array, so
            // that array must be at least as long as m_OwnedCharacter.
            for (int i = 0; i < ActionPlayer.m_OwnedCharacter.Length; i++)
            {
                totalAtkMultiple *= ActionPlayer.m_OwnedCharacter[skillIndex].m_AtkMultipleAry[i];
            }

            if (m_StageData.GetStagePlayKind() == StagePlayKind.Bonus1)
                tmpestimate = 1.0f;

            if (ActionPlayer == m_EnemyCharacter)
            {
                healthPoint = (int)(ActionPlayer.m_OwnedCharacter[skillIndex].m_AttackPointValue * tmpestimate * totalAtkMultiple);
                if (SkillType == 1)
                {
                    float tmpAtlMultiple = ActionPlayer.m_OwnedCharacter[0].m_AtkMultiple;
                    float tmpAtkMultipleRange = ActionPlayer.m_OwnedCharacter[0].m_AtkMultipleRange;
                    // For the enemy's last skill the multiplier grows by up to its range, scaled
                    // by a stored random value read as a percent. Example: multiple 1.5, range 1
                    // and random 40 give 1.9.
                    if (tmpAtkMultipleRange > 0)
                    {
                        int indexRandom = m_StageData.GetRandomValue();
                        tmpAtlMultiple += tmpAtkMultipleRange * Mathf.Clamp((0.01f * indexRandom), 0, 1);
                    }
                    healthPoint = (int)(healthPoint * tmpAtlMultiple);
                }
                healthPoint += (int)(healthPoint * ActionPlayer.m_OwnedCharacter[skillIndex].m_AddRatioAtkPoint / 100f);
                healthPoint += (int)ActionPlayer.m_OwnedCharacter[skillIndex].m_AddAtkPoint;
                tmpHealthPoint = (int)(healthPoint * TargetPlayer.m_CalcPlayerInfo.defenseMultiple);
            }
            else
            {
                healthPoint = (int)(ActionPlayer.m_OwnedCharacter[skillIndex].m_AttackPointValue * tmpestimate * totalAtkMultiple);

                healthPoint += (int)(healthPoint * ActionPlayer.m_OwnedCharacter[skillIndex].m_AddRatioAtkPoint / 100f);
                healthPoint += (int)ActionPlayer.m_OwnedCharacter[skillIndex].m_AddAtkPoint;

                // For the player, a total of exactly 1 skips the defense multiple.
                if (healthPoint != 1)
                {
                    tmpHealthPoint = (int)(healthPoint * TargetPlayer.m_CalcPlayerInfo.defenseMultiple);
                }
                else
                {
                    tmpHealthPoint = (int)healthPoint;
                }
            }

            if (tmpHealthPoint <= 0)
                tmpHealthPoint = 1;

            // The enemy's last skill adds the enemy's own current HP to the target's pending
            // damage instead of the computed amount.
            if (SkillType == 1 && ActionPlayer == m_EnemyCharacter)
            {
                TargetPlayer.m_NeedSubHealthAry[skillIndex] += m_EnemyCharacter.m_CurrentHealthPoint;
            }
            else
            {
                TargetPlayer.m_NeedSubHealthAry[skillIndex] += tmpHealthPoint;
            }

            // Checked before the turn-end rules so a finishing blow ends the turn at once.
            CheckGameOver();

            // The player's turn ends when 1 or fewer AP remain (saved AP included), every orb is
            // disabled or the game is over; the enemy's turn ends only on the last two.
            if (m_StageData.IsPlayerTurn())
            {
                int tmpHealth = ActionPlayer.m_CurrentActionPoint + ActionPlayer.m_NextActionPoint;
                if (tmpHealth <= 1 || m_OrbManager.IsAllOrbDisabled() || m_StageData.IsGameOver())
                {
                    PlayerCallPhaseEnd();
                }

                if (m_StageData.IsGameOver())
                {
                    m_ScoreProcess.AddLastAttackEndGamePoint();
                }
            }
            else
            {
                if (m_OrbManager.IsAllOrbDisabled() || m_StageData.IsGameOver())
                {
                    PlayerCallPhaseEnd();
                }
            }

        }

        #endregion
    }

    private IEnumerator WaitSetCover(OrbSE orb1, OrbSE orb2, float _DelayTime)
    {
        yield return new WaitForSeconds(_DelayTime);
        orb1.SetCovered();
        orb2.SetCovered();
    }

    /// <summary>
    /// Two-stage switch. From any phase but Wait it records the target in m_NextPhase and enters
    /// Wait; from Wait it enters m_NextPhase, also calling ChangeTurn and clearing m_SendDiscovedID
    /// when m_isWaitChangeTurn is set. Either way IsFirstTime is re-armed for the next updater.
    /// Example: ChangePhase(SetOrbs) from WaitDecideTurn enters Wait, and WaitPhaseUpdate later
    /// calls ChangePhase(m_NextPhase) to start SetOrbs.
    /// </summary>
    private void ChangePhase(StagePhaseList _TgtPhase)
    {
        StagePhaseList tmpPhase = m_StageData.GetCurrentPhase();

        if (tmpPhase != StagePhaseList.Wait)
        {
            m_NextPhase = _TgtPhase;
            m_StageData.SetCurrentPhase(StagePhaseList.Wait);
        }
        else if (m_isWaitChangeTurn)
        {
            m_StageData.SetCurrentPhase(m_NextPhase);
            m_StageData.ChangeTurn();
            m_isWaitChangeTurn = false;
            m_SendDiscovedID = -1;
        }
        else
        {
            m_StageData.SetCurrentPhase(m_NextPhase);
        }

        IsFirstTime = true;
    }

    /// <summary>
    /// Moves saved AP into current AP, capped at ACTION_POINT_LIMIT, zeroes the saved AP and shows
    /// the SkillAP message; with no saved AP it does nothing. Example: with a limit of 5, 4 current
    /// and 3 saved give 5.
    /// </summary>
    private void SkillAddActionPoint(PlayerCharacter player)
    {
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
            MonoSingleton<StageManager>.Instance.m_EffectProcess.PlayItemMessage(LanguageParser.GetText("SkillAP"), player);
        }
    }

    /// <summary>
    /// Blocks further change-turn presses and orb turning and marks the turn for ending;
    /// PlayerTurnStart finishes it once pending work settles.
    /// </summary>
    private void PlayerCallPhaseEnd()
    {
        m_StageData.SetChangeTurnFlag(false);
        m_StageData.SetTurnOrbFlag(false);

        if (m_isWaitRoundEnd == false)
        {
            m_isWaitRoundEnd = true;
        }
    }

    /// <summary>
    /// Sets game over when either side's HP minus its pending damage is 0 or less, or its HP
    /// already is. A side with the relive skill clears the flag, and the enemy is checked last, so
    /// its relive skill clears a flag the player's check set. Example: HP 5 with pending {3, 2}
    /// ends the game.
    /// </summary>
    public void CheckGameOver()
    {
        #region for遊戲最後9個1血問題
        foreach (PlayerCharacter targetPlayer in m_PlayerAry)
        {
            int checkRestHP = 0;
            foreach (int value in targetPlayer.m_NeedSubHealthAry)
            {
                checkRestHP += value;
            }

            if (targetPlayer.m_CurrentHealthPoint - checkRestHP <= 0 || targetPlayer.m_CurrentHealthPoint <= 0)
            {
                m_StageData.SetGameOver(true);
            }

            if (targetPlayer.m_isReliveSkill)
            {
                m_StageData.SetGameOver(false);
            }
        }
        #endregion
    }

    /// <summary>
    /// Raises the music pitch when either side drops below 30% of its max HP and restores it when
    /// both are back at or above; the flag makes each crossing call the audio manager once.
    /// Example: max 100 and HP 29 raises it.
    /// </summary>
    private void CheckLowHealthMusic()
    {
        if (m_PlayerCharacter.m_CurrentHealthPoint < m_PlayerCharacter.m_CalcPlayerInfo.maxHealthPoint * 0.3f ||
            m_EnemyCharacter.m_CurrentHealthPoint < m_EnemyCharacter.m_CalcPlayerInfo.maxHealthPoint * 0.3f)
        {
            if (m_isPlayLowHPMusic == false)
            {
                m_isPlayLowHPMusic = true;
                m_AudioManager.AdjustMusicPitch();
            }
        }
        else
        {
            if (m_isPlayLowHPMusic == true)
            {
                m_isPlayLowHPMusic = false;
                m_AudioManager.RestoreMusicPitch();
            }
        }
    }

    /// <summary>
    /// Also enables the player's dice shake whenever any phase send is acknowledged, if the dice
    /// shaker exists.
    /// </summary>
    private void ReceiveChangePhaseSuccess(object sender, EventArgs e)
    {
        if (m_UIDiceShake)
        {
            m_UIDiceShake.SetPlayerShakeDice(true);
        }

        m_isSendPhaseOK = true;
    }

    /// <summary>
    /// Only phase indexes other than PlayerShakeDice and EnemyShakeDice (18 and 19, as BattleStage reads
    /// them) are stored in m_EnemyPhase. PlayerShakeDice only enables the enemy dice shake, and
    /// EnemyShakeDice is dropped here.
    /// </summary>
    private void GetEnemyPhase(object sender, OnGetEnemyPhaseIndexArgs e)
    {
        if (e.PhaseIndex == (int)StagePhaseList.PlayerShakeDice)
        {
            m_UIDiceShake.SetEnemyShakeDice(true);
        }
        else if (e.PhaseIndex == (int)StagePhaseList.EnemyShakeDice)
        {
            //優化過後ChangeTurn已經關掉，所以改聽server通知來關掉，以防有在等待狀態沒開導致系統卡住問題
        }
        else
        {
            m_EnemyPhase = (StagePhaseList)e.PhaseIndex;
        }
    }

    /// <summary>
    /// Marks the enemy's item as used and lets WaitItemEffect proceed.
    /// </summary>
    private void GetEnemyUseItem(object sender, OnGetEnemyUseItemArgs e)
    {
        m_StageData.SetItemStatus(true);

        m_EnemyCharacter.m_isItemUsed = true;
        m_isUseItemOK = true;
    }

    private void ReceiveDiscovedSuccess(object sender, EventArgs e)
    {
    }

    /// <summary>
    /// Consumed by PlayerTurnStart: on the enemy's turn it selects this orb, on the player's turn
    /// it confirms the pending discover.
    /// </summary>
    private void ReceiveEnemyDiscoved(object sender, OnGetEnemyDiscoverOrbArgs e)
    {
        m_TurnOrbID = e.m_OrbID;
    }

    private void ReceiveEnemyRoundEnd(object sender, EventArgs e)
    {
        m_isEnemyRoundEnd = true;
    }

    /// <summary>
    /// Re-arms the end-round send for the next player turn end.
    /// </summary>
    private void ReceiveRoundEndSuccess(object sender, EventArgs e)
    {
        m_isSendRoundEndOK = true;
    }

    /// <summary>
    /// An acknowledged attack clears any pending enemy damage.
    /// </summary>
    private void ReceiveAttackSuccess(object sender, EventArgs e)
    {
        m_SubHealth = -1;
    }

    private void ReceiveEnemyAttack(object sender, OnGetEnemyAttackArgs e)
    {
        // Held until the enemy-turn damage step in PlayerTurnStart applies it.
        m_SubHealth = e.m_AttackPoint;
    }

    /// <summary>
    /// Converts the 1-based face number to a 0-based index. Example: 6 becomes 5.
    /// </summary>
    private void ReceiveDiceValue(object sender, OnGetDiceArgs e)
    {
        m_DiceRollID = e.m_DiceNum - 1;

        m_isReceiveRandom = true;
    }

    private void ReceiveRandomValue(object sender, OnGetRatioResponseArgs e)
    {
        // Each value is stored for later random draws, such as the last-skill multiplier in
        // CheckSelectOrbs.
        m_StageData.AddRandomAry(e.RatioNum);
        m_ReceiveRandomCnt++;
    }

    private void ReceiveUseItemSuccess(object sender, EventArgs e)
    {
        m_isUseItemOK = true;
    }

    /// <summary>
    /// When StageData reports an exit, jumps straight to Release without the Wait handshake and
    /// re-arms IsFirstTime; callers return immediately on true.
    /// </summary>
    public bool IsExitGame()
    {
        if (m_StageData.IsExitGame())
        {
            m_StageData.SetCurrentPhase(StagePhaseList.Release);
            IsFirstTime = true;
            return true;
        }
        else
        {
            return false;
        }
    }
#endregion

}
