/*
 * Switches the game between scenes. ChangeStage tears down the current stage's components, child
 * objects, process references and audio; a coroutine then additively loads the target scene,
 * unloads the previous one, adopts the scene's root object as a child and looks up its stage
 * component. m_IsChangeStageComplete is false from the start of a switch until its coroutine
 * finishes. For battles, InitialStageData then creates process objects under the same transform,
 * so the next switch destroys them along with the other children. Connection loss is recorded by a
 * socket event and applied when IsLostConnect is polled.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;

public class StageManager : MonoSingleton<StageManager> {

    #region 各場景的Stage
    /// <summary>
    /// The names double as scene and root-object names through ToString. SingleStage and
    /// VersusStage have no scene of their own and load BattleStage.
    /// </summary>
    public enum StageList {None, LobbyStage, BattleStage, SingleStage, VersusStage, FarmStage, TeachStage, RankStage}; 
    public LobbyStage m_LobbyStage;
    public BattleStage m_BattleStage;
    public FarmStage m_FarmStage;
    public TeachStage m_TeachStage;
    public RankStage m_RankStage;
    #endregion
    #region 遊戲流程資料
    public StageData m_StageData; // 遊戲進行核心的相關資料
    public RoleActionProcess m_ActionProcess; // 角色動畫/攻擊過程控制
    public EffectProcess m_EffectProcess; // 戰鬥中的特效
    public BattleEventProcess m_BattleEventProc; // 主要處理進行中的遊戲,玩家與引擎互動的event data存取&處理.
    public AIProcess m_AIProcess;
    public ScoreProcess m_ScoreProcess; // 計分處理.
    #endregion
    /// <summary>
    /// Cleared at the start of every switch and set again once the switch finishes, so callers can
    /// poll it.
    /// </summary>
    public bool m_IsChangeStageComplete = true;

    public StageList m_PreStage;
    public StageList m_CurrentStage;
    public int m_ShopIndex;
    public bool m_isVersus = true;

    #region 連線遊戲相關
    /// <summary>
    /// Set by the socket event handler, and turned into the lost state only by the next
    /// IsLostConnect call.
    /// </summary>
    private bool m_isLostConnectEvent = false;
    private bool m_isLostConnect = false;
    private bool m_isHow2Play = false; //教學用,不上網

    #endregion
    /// <summary>
    /// Battle-type targets release the flow audio and all other targets release the battle audio,
    /// before the matching set is loaded below. isAdditive is passed through to the scene load.
    /// </summary>
    public void ChangeStage(StageList _TgtStage, bool isAdditive = true)
    {
        if (_TgtStage == StageList.BattleStage ||
           _TgtStage == StageList.SingleStage ||
           _TgtStage == StageList.VersusStage ||
           _TgtStage == StageList.TeachStage)
        {
            MonoSingleton<AudioManager>.Instance.ReleaseFlowAudio();
        }
        else
        {
            MonoSingleton<AudioManager>.Instance.ReleaseBattleAudio();
        }
        
        m_PreStage = m_CurrentStage;
        m_IsChangeStageComplete = false;

        // Destroying these components removes only the components. The child loop below destroys
        // the objects under this transform, which include adopted stage roots and process objects.
        if (m_LobbyStage != null)
        {
            Destroy(m_LobbyStage);
            m_LobbyStage = null;
        }
        if (m_BattleStage != null)
        {
            Destroy(m_BattleStage);
            m_BattleStage = null;
        }
        if (m_TeachStage != null)
        {
            Destroy(m_TeachStage);
            m_TeachStage = null;
        }
        if (m_FarmStage != null)
        {
            Destroy(m_FarmStage);
            m_FarmStage = null;
        }
        foreach (Transform item in this.gameObject.transform)
        {
            Destroy(item.gameObject);
        }
        // 流程相關
        m_EffectProcess = null;
        m_ActionProcess = null;
        m_AIProcess = null;
        m_BattleEventProc = null;
        m_StageData = null;
        m_ScoreProcess = null;
        // Runs after the references are nulled, so the assets they held can be unloaded.
        Resources.UnloadUnusedAssets();

        switch (_TgtStage)
        {
            case StageList.None:
                break;
            case StageList.BattleStage:
            case StageList.SingleStage:
            case StageList.VersusStage:
            case StageList.TeachStage:
                MonoSingleton<AudioManager>.Instance.LoadBattleMusic();
                MonoSingleton<AudioManager>.Instance.LoadBattleEffect();
                MonoSingleton<AudioManager>.Instance.LoadVoice();
                break;
            default:
                MonoSingleton<AudioManager>.Instance.LoadFlowMusic();
                MonoSingleton<AudioManager>.Instance.LoadFlowEffect();
                break;
        }

        if (_TgtStage != StageList.None)
        {
            StartCoroutine(ChangeStageCoroutine(_TgtStage, isAdditive));
        }
        else // 沒有要進入其他場景 當前場景被清空
        {
            // A None target finishes at once with no scene loaded, leaving m_PreStage as the stage
            // just left.
            m_CurrentStage = StageList.None;
            m_IsChangeStageComplete = true;
        }
    }

    IEnumerator ChangeStageCoroutine(StageList _TgtStage, bool isAdditive = true)
    {
        StageList stage = _TgtStage;
        // Single and Versus share the BattleStage scene. stage is the scene name, while _TgtStage
        // still selects the mode settings below.
        if (_TgtStage == StageList.SingleStage || _TgtStage == StageList.VersusStage)
            stage = StageList.BattleStage;

        // The new scene loads before the old one is unloaded, so one scene stays loaded throughout
        // the switch.
        yield return MonoSingleton<ResourceManager>.Instance.LoadLevelAsync(stage.ToString(), isAdditive);
        if (m_CurrentStage != StageList.None)
        {
            UnityEngine.SceneManagement.SceneManager.UnloadScene(m_CurrentStage.ToString());
        }

        m_CurrentStage = stage;
        m_isHow2Play = false;


        if (_TgtStage == StageList.TeachStage)
        {
            MonoSingleton<Player>.Instance.m_CurrentPlayingStage = "0001";
            m_isVersus = false;
            m_isHow2Play = true;
        }
        else if (_TgtStage == StageList.SingleStage)
        {
            m_isVersus = false;
        }
        else if (_TgtStage == StageList.VersusStage)
        {
            m_isVersus = true;
            MonoSingleton<SocketNetManager>.Instance.OnLostConnect += LostConnectEvent;
            MonoSingleton<Player>.Instance.m_CurrentPlayingStage = "0001";

        }

        // Every switch clears the lost state; InitialStageData may set it again for an AI enemy.
        m_isLostConnect = false;

        // Needs a root object named exactly like the scene. It is re-parented here so that the
        // next switch's child loop destroys it.
        GameObject CurrentStageObject = GameObject.Find(stage.ToString());
        CurrentStageObject.transform.SetParent(this.gameObject.transform);

        switch (_TgtStage)
        {
            case StageList.LobbyStage:
                m_LobbyStage = this.gameObject.GetComponentInChildren<LobbyStage>();
                m_LobbyStage.m_PreStage = m_PreStage;
                m_LobbyStage.m_CurrentPhase = LobbyStage.PhaseList.Load;
                break;
            case StageList.BattleStage:
                m_BattleStage = this.gameObject.GetComponentInChildren<BattleStage>();
                break;
            case StageList.SingleStage:
                m_BattleStage = this.gameObject.GetComponentInChildren<BattleStage>();
                break;
            case StageList.VersusStage:
                m_BattleStage = this.gameObject.GetComponentInChildren<BattleStage>();
                break;
            case StageList.FarmStage:
                m_FarmStage = this.gameObject.GetComponentInChildren<FarmStage>();
                break;
            case StageList.TeachStage:
                m_TeachStage = this.gameObject.GetComponentInChildren<TeachStage>();
                break;
            case StageList.RankStage:
                m_RankStage = this.gameObject.GetComponentInChildren<RankStage>();
                break;
            default:
                break;
        }
        // Set only after the component lookup, so a caller that sees true can use the new stage
        // field.
        m_IsChangeStageComplete = true;
    }

    /// <summary>
    /// Destroys the children and swaps battle audio for flow audio without the stage-field and
    /// process resets of ChangeStage, then opens the lobby's select-team phase as if coming from
    /// VersusStage.
    /// </summary>
    public void ChangeStageToLobbySelectTeam()
    {
        m_IsChangeStageComplete = false;
        foreach (Transform item in this.gameObject.transform)
        {
            Destroy(item.gameObject);
        }
        MonoSingleton<AudioManager>.Instance.ReleaseBattleAudio();
        Resources.UnloadUnusedAssets();
        MonoSingleton<AudioManager>.Instance.LoadFlowMusic();
        MonoSingleton<AudioManager>.Instance.LoadFlowEffect();
        StartCoroutine(ChangeStageToSelectTeamCoroutine());
    }

    IEnumerator ChangeStageToSelectTeamCoroutine()
    {
        bool waiting = true;
        // The load is not yielded on. The completion callback clears waiting, and the loop checks
        // it once per frame.
        MonoSingleton<ResourceManager>.Instance.LoadLevelAsync(StageList.LobbyStage.ToString(), true, () => { waiting = false; });
        while (waiting)
        {
            yield return null;
        }

        if (m_CurrentStage != StageList.None)
        {
            UnityEngine.SceneManagement.SceneManager.UnloadScene(m_CurrentStage.ToString());
        }
        m_CurrentStage = StageList.LobbyStage;
        GameObject LobbyStageObject = GameObject.Find("LobbyStage");
        m_LobbyStage = LobbyStageObject.GetComponent<LobbyStage>();
        m_LobbyStage.gameObject.transform.SetParent(this.gameObject.transform);
        m_LobbyStage.m_PreStage = StageList.VersusStage;
        m_LobbyStage.ChangePhaseToSelectTeamFromVersusStage();
        m_IsChangeStageComplete = true;
    }

    public void ChangeStageToLobbyBrowseMap()
    {
        ChangeStageToLobbyBrowseMap("01", "0101", "0102");
    }
    /// <summary>
    /// Same flow as ChangeStageToLobbySelectTeam, except that unused assets are unloaded after the
    /// lobby is ready and the lobby opens its map phase as if coming from SingleStage.
    /// </summary>
    public void ChangeStageToLobbyBrowseMap(string _WorldID, string _FromStage, string _ToStage)
    {
        m_IsChangeStageComplete = false;
        foreach (Transform item in this.gameObject.transform)
        {
            Destroy(item.gameObject);
        }

        MonoSingleton<AudioManager>.Instance.ReleaseBattleAudio();
        MonoSingleton<AudioManager>.Instance.LoadFlowMusic();
        MonoSingleton<AudioManager>.Instance.LoadFlowEffect();

        StartCoroutine(ChangeStageToLobbyCoroutine(_WorldID, _FromStage, _ToStage));
    }

    IEnumerator ChangeStageToLobbyCoroutine(string _WorldID, string _FromStage, string _ToStage)
    {
        bool waiting = true;
        MonoSingleton<ResourceManager>.Instance.LoadLevelAsync(StageList.LobbyStage.ToString(), true, () => { waiting = false; });
        while (waiting)
        {
            yield return null;
        }
       
        if (m_CurrentStage != StageList.None)
        {
            UnityEngine.SceneManagement.SceneManager.UnloadScene(m_CurrentStage.ToString());
        }
        m_CurrentStage = StageList.LobbyStage;
        GameObject LobbyStageObject = GameObject.Find("LobbyStage");
        m_LobbyStage = LobbyStageObject.GetComponent<LobbyStage>();
        m_LobbyStage.gameObject.transform.SetParent(this.gameObject.transform);
        m_LobbyStage.m_PreStage = StageList.SingleStage;
        m_LobbyStage.ChangePhaseToBrowseMapFromSingleStage();
        m_IsChangeStageComplete = true;


        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Call after a battle switch has set m_isVersus. Each process gets its own GameObject under
    /// this transform. An AI enemy marks the connection as lost and turns networking off; otherwise
    /// networking is on only in versus mode.
    /// </summary>
    public StageData InitialStageData()
    {
        m_EffectProcess = new GameObject("EffectProcess").AddComponent<EffectProcess>();
        m_EffectProcess.transform.parent = this.transform;

        m_ActionProcess = new GameObject("ActionProcess").AddComponent<RoleActionProcess>();
        m_ActionProcess.transform.parent = this.transform;

        m_AIProcess = new GameObject("AIProcess").AddComponent<AIProcess>();
        m_AIProcess.transform.parent = this.transform;

        m_BattleEventProc = new GameObject("BattleEventProc").AddComponent<BattleEventProcess>();
        m_BattleEventProc.transform.parent = this.transform;

        if (MonoSingleton<SocketNetManager>.Instance.m_EnemyIsAI)
        {
            m_isLostConnect = true;
            m_BattleEventProc.SetUseNetwork(false);
        }
        else
        {
            m_BattleEventProc.SetUseNetwork(m_isVersus);
        }

        m_StageData = new GameObject("StageData").AddComponent<StageData>();
        m_StageData.transform.parent = this.transform;

        m_ScoreProcess = new GameObject("ScoreProcess").AddComponent<ScoreProcess>();
        m_ScoreProcess.transform.parent = this.transform;


        return m_StageData;
    }

    public bool IsBattleStage()
    {
        // Uses Unity object truthiness, so a destroyed stage component counts as absent.
        if (m_BattleStage || m_TeachStage)
        {
            return true;
        }
        return false;
    }

    public bool GetFirstStage()
    {
        // True only in a battle or teaching stage whose current playing stage id is 0101.
        if (IsBattleStage() && MonoSingleton<Player>.Instance.m_CurrentPlayingStage.Equals("0101"))
        {
            return true;
        }
        return false;
    }
    #region 連線遊戲相關
    private void LostConnectEvent(object sender, System.EventArgs e)
    {
        m_isLostConnectEvent = true;
    }

    /// <summary>
    /// Folds a pending socket event into the lost state at the next poll, so the state changes on
    /// the caller's side rather than inside the event handler.
    /// </summary>
    public bool IsLostConnect()
    {
        if (m_isLostConnectEvent)
        {
            SetLostConnect();
            m_isLostConnectEvent = false;
        }

        return m_isLostConnect;
    }
    /// <summary>
    /// Acts once; later calls do nothing until a stage switch clears the state. Needs
    /// m_BattleEventProc to exist, which means InitialStageData must have run.
    /// </summary>
    public void SetLostConnect()
    {
        if (!m_isLostConnect)
        {
            if (MonoSingleton<UIManager>.Instance.m_UIBattle)
            {

            }

            m_isLostConnect = true;
            m_BattleEventProc.SetUseNetwork(false);   
        }
    }

    public bool IsHow2Play()
    {
        return m_isHow2Play;
    }
    #endregion


    public bool IsLobbyPageUIChangeComplete()
    {

        if (m_LobbyStage)
        {
            // Complete once the page-change animator's state on layer 0 has played past one full
            // length (normalizedTime above 1) and no transition is running; false when there is no
            // lobby.
            if (m_LobbyStage.m_UIChangePageAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime > 1.0f && !m_LobbyStage.m_UIChangePageAnimator.IsInTransition(0))
            {
                return true;
            }
        }
        return false;
    }
}
