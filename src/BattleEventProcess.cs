/*
 * Routes battle requests and their responses between the battle code and one of two back ends: a
 * socket server manager or a local AI process, chosen by m_isUseNetwork. Each Request method sends
 * its call to whichever back end is current. Each back-end event is caught by a private Receive or
 * Get handler, which raises a matching public event with this object as sender. Callers subscribe
 * only to this class's events, so switching back ends does not make them resubscribe. No response
 * is relayed until AddBattleEvent has run, and SetUseNetwork swaps back ends by releasing
 * subscriptions, changing the flag, then adding them again.
 */
using UnityEngine;

public class BattleEventProcess : MonoBehaviour
{
    /// <summary>
    /// Captured once in Awake from the StageManager singleton, so a later change to that
    /// singleton's field is not seen here.
    /// </summary>
    private AIProcess m_AIProcess;
    private SocketNetManager m_SocketManager;
    /// <summary>
    /// Picks the back end for both sends and subscriptions. It starts false, so AI is used until
    /// SetUseNetwork(true). Change it only through SetUseNetwork while subscribed, because
    /// ReleaseAllEvent reads it to choose which back end to unsubscribe from.
    /// </summary>
    private bool m_isUseNetwork; //是否使用Server戰鬥
    /// <summary>
    /// Set by AddBattleEvent and never cleared, so after the first add every ReleaseAllEvent call
    /// performs its unsubscription.
    /// </summary>
    private bool m_isInitial; // 是否完成初始化

    /// <summary>
    /// Subscribers attach to these relay events rather than to a back end, so they keep receiving
    /// results across SetUseNetwork switches.
    /// </summary>
    public event System.EventHandler<OnGetEnemyDiscoverOrbArgs> OnGetEnemyDiscoverOrb;
    public event System.EventHandler<OnGetEnemyPhaseIndexArgs> OnGetEnemyPhaseIndex;
    public event System.EventHandler<OnGetRatioResponseArgs> OnGetRatioResponse;
    public event System.EventHandler<OnGetEnemyUseItemArgs> OnGetEnemyUseItem;
    public event System.EventHandler<OnGetEnemyAttackArgs> OnGetEnemyAttack;
    public event System.EventHandler<OnGetDiceArgs> OnGetDice;
    public event System.EventHandler OnRequestDiscoverOrbSuccess;
    public event System.EventHandler OnRequestSendPhaseSuccess;
    public event System.EventHandler OnRequestEndRoundSuccess;
    public event System.EventHandler OnSendActionPointSuccess;
    public event System.EventHandler OnRequestUseItemSuccess;
    public event System.EventHandler OnRequestAttackSuccess;
    public event System.EventHandler OnGetEnemyEndRound;
    
    // Awake is called when the script instance is being loaded
    private void Awake()
    {
        // Only references are gathered here. Nothing is subscribed, so no events arrive until
        // AddBattleEvent or SetUseNetwork runs.
        m_AIProcess = MonoSingleton<StageManager>.Instance.m_AIProcess;
        m_SocketManager = MonoSingleton<SocketNetManager>.Instance;
        m_isUseNetwork = false;
        m_isInitial = false;
    }

    private void Start()
    {
    }
    

    #region Event Process
    
    /// <summary>
    /// 將事件加入Server/AI事件
    /// </summary>
    public void AddBattleEvent()
    {
        // The network branch subscribes 13 handlers and the AI branch 11. The AI branch leaves out
        // OnSendActionPointSuccess and OnGetEnemyAttack, so in AI mode this class never raises
        // those two. With standard C# events, calling this twice without ReleaseAllEvent adds
        // every handler again, and each public event would then fire twice per back-end event.
        if(m_isUseNetwork)
        {
            m_SocketManager.OnRequestSendPhaseSuccess += new System.EventHandler(ReceiveChangePhaseSuccess);
            m_SocketManager.OnRequestDiscoverOrbSuccess += new System.EventHandler(ReceiveDiscovedSuccess);
            m_SocketManager.OnSendActionPointSuccess += new System.EventHandler(ReceiveSendActionSuccess);
            m_SocketManager.OnRequestEndRoundSuccess += new System.EventHandler(ReceiveRoundEndSuccess);
            m_SocketManager.OnRequestUseItemSuccess += new System.EventHandler(ReceiveUseItemSuccess);
            m_SocketManager.OnRequestAttackSuccess += new System.EventHandler(ReceiveAttackSuccess);

            m_SocketManager.OnGetEnemyDiscoverOrb += new System.EventHandler<OnGetEnemyDiscoverOrbArgs>(ReceiveEnemyDiscoved);
            m_SocketManager.OnGetEnemyEndRound   += new System.EventHandler(ReceiveEnemyRoundEnd);
            m_SocketManager.OnGetRatioResponse   += new System.EventHandler<OnGetRatioResponseArgs>(ReceiveRandomValue);
            m_SocketManager.OnGetEnemyAttack     += new System.EventHandler<OnGetEnemyAttackArgs>(ReceiveEnemyAttack);
            m_SocketManager.OnGetEnemyPhaseIndex += new System.EventHandler<OnGetEnemyPhaseIndexArgs>(GetEnemyPhase);
            m_SocketManager.OnGetEnemyUseItem    += new System.EventHandler<OnGetEnemyUseItemArgs>(GetEnemyUseItem);
            m_SocketManager.OnGetDice            += new System.EventHandler<OnGetDiceArgs>(ReceiveDiceValue);
        }
        else
        {
            m_AIProcess.OnRequestSendPhaseSuccess += new System.EventHandler(ReceiveChangePhaseSuccess);
            m_AIProcess.OnRequestDiscoverOrbSuccess += new System.EventHandler(ReceiveDiscovedSuccess);
            m_AIProcess.OnRequestEndRoundSuccess += new System.EventHandler(ReceiveRoundEndSuccess);
            m_AIProcess.OnRequestUseItemSuccess += new System.EventHandler(ReceiveUseItemSuccess);
            m_AIProcess.OnRequestAttackSuccess += new System.EventHandler(ReceiveAttackSuccess);
            m_AIProcess.OnGetEnemyDiscoverOrb += new System.EventHandler<OnGetEnemyDiscoverOrbArgs>(ReceiveEnemyDiscoved);
            m_AIProcess.OnGetEnemyEndRound   += new System.EventHandler(ReceiveEnemyRoundEnd);
            m_AIProcess.OnGetRatioResponse   += new System.EventHandler<OnGetRatioResponseArgs>(ReceiveRandomValue);

            m_AIProcess.OnGetEnemyPhaseIndex += new System.EventHandler<OnGetEnemyPhaseIndexArgs>(GetEnemyPhase);

            m_AIProcess.OnGetEnemyUseItem    += new System.EventHandler<OnGetEnemyUseItemArgs>(GetEnemyUseItem);
            m_AIProcess.OnGetDice            += new System.EventHandler<OnGetDiceArgs>(ReceiveDiceValue);
        }

        // Lets ReleaseAllEvent know there are subscriptions to remove.
        m_isInitial = true;
    }

    /// <summary>
    /// 移除Server/AI事件
    /// </summary>
    public void ReleaseAllEvent()
    {
        // Before any AddBattleEvent there is nothing attached. For example, the first
        // SetUseNetwork call passes through here and goes straight to setting the flag.
        if(!m_isInitial)
            return;

        // This branch must match the one AddBattleEvent took. It does so only because
        // m_isUseNetwork has not changed since then, which SetUseNetwork ensures by releasing
        // before it changes the flag.
        if (m_isUseNetwork)
        {
            // Removing a freshly built delegate works because C# delegate equality compares the
            // target and method, so it matches the delegate added earlier.
            m_SocketManager.OnRequestSendPhaseSuccess -= new System.EventHandler(ReceiveChangePhaseSuccess);
            m_SocketManager.OnRequestDiscoverOrbSuccess -= new System.EventHandler(ReceiveDiscovedSuccess);
            m_SocketManager.OnSendActionPointSuccess -= new System.EventHandler(ReceiveSendActionSuccess);
            m_SocketManager.OnRequestEndRoundSuccess -= new System.EventHandler(ReceiveRoundEndSuccess);
            m_SocketManager.OnRequestUseItemSuccess -= new System.EventHandler(ReceiveUseItemSuccess);
            m_SocketManager.OnRequestAttackSuccess -= new System.EventHandler(ReceiveAttackSuccess);
            m_SocketManager.OnGetEnemyDiscoverOrb -= new System.EventHandler<OnGetEnemyDiscoverOrbArgs>(ReceiveEnemyDiscoved);
            m_SocketManager.OnGetEnemyEndRound   -= new System.EventHandler(ReceiveEnemyRoundEnd);
            m_SocketManager.OnGetRatioResponse   -= new System.EventHandler<OnGetRatioResponseArgs>(ReceiveRandomValue);
            m_SocketManager.OnGetEnemyAttack     -= new System.EventHandler<OnGetEnemyAttackArgs>(ReceiveEnemyAttack);
            m_SocketManager.OnGetEnemyPhaseIndex -= new System.EventHandler<OnGetEnemyPhaseIndexArgs>(GetEnemyPhase);
            m_SocketManager.OnGetEnemyUseItem    -= new System.EventHandler<OnGetEnemyUseItemArgs>(GetEnemyUseItem);
            m_SocketManager.OnGetDice            -= new System.EventHandler<OnGetDiceArgs>(ReceiveDiceValue);
        }
        else
        {
            m_AIProcess.OnRequestSendPhaseSuccess -= new System.EventHandler(ReceiveChangePhaseSuccess);
            m_AIProcess.OnRequestDiscoverOrbSuccess -= new System.EventHandler(ReceiveDiscovedSuccess);
            m_AIProcess.OnRequestEndRoundSuccess -= new System.EventHandler(ReceiveRoundEndSuccess);
            m_AIProcess.OnRequestUseItemSuccess -= new System.EventHandler(ReceiveUseItemSuccess);
            m_AIProcess.OnRequestAttackSuccess -= new System.EventHandler(ReceiveAttackSuccess);
            m_AIProcess.OnGetEnemyDiscoverOrb -= new System.EventHandler<OnGetEnemyDiscoverOrbArgs>(ReceiveEnemyDiscoved);
            m_AIProcess.OnGetEnemyEndRound   -= new System.EventHandler(ReceiveEnemyRoundEnd);
            m_AIProcess.OnGetRatioResponse   -= new System.EventHandler<OnGetRatioResponseArgs>(ReceiveRandomValue);
            m_AIProcess.OnGetEnemyPhaseIndex -= new System.EventHandler<OnGetEnemyPhaseIndexArgs>(GetEnemyPhase);
            m_AIProcess.OnGetEnemyUseItem    -= new System.EventHandler<OnGetEnemyUseItemArgs>(GetEnemyUseItem);
            m_AIProcess.OnGetDice            -= new System.EventHandler<OnGetDiceArgs>(ReceiveDiceValue);
        }
    }
    #endregion

    #region SendMethod
    /// <summary>
    /// Request某回合的關卡資訊
    /// </summary>
    /// <param name="phase"></param>
    public void RequestSendPhase(int phase)
    {
        // No value comes back. The back end's OnRequestSendPhaseSuccess reaches callers through
        // ReceiveChangePhaseSuccess as this class's OnRequestSendPhaseSuccess.
        if(m_isUseNetwork)
        {
            // 使用網路連線
            m_SocketManager.RequestSendPhase(phase);
        }
        else
        {
            // 使用AI
            m_AIProcess.RequestSendPhase(phase);
        }
    }

    /// <summary>
    /// Request某回合結束
    /// </summary>
    public void RequestEndRound()
    {
        if (m_isUseNetwork)
        {
            // 使用網路連線
            m_SocketManager.RequestEndRound();
        }
        else
        {
            // 使用AI
            m_AIProcess.RequestEndRound();
        }
    }

    /// <summary>
    /// Request 消除迷片
    /// </summary>
    /// <param name="id"></param>
    public void RequestDiscoverOrb(int id)
    {
        // The second argument differs by back end: null for the socket manager, false for the AI.
        // Success is relayed as OnRequestDiscoverOrbSuccess.
        if (m_isUseNetwork)
        {
            // 使用網路連線
            m_SocketManager.RequestDiscoverOrb(id, null);
        }
        else
        {
            // 使用AI
            m_AIProcess.RequestDiscoverOrb(id,false);
        }
    }

    /// <summary>
    /// Request使用亂數
    /// </summary>
    public void RequestUseRatio(int min, int max)
    {
        // min and max reach only the AI, since the socket request takes no range. In both modes
        // the value comes back through OnGetRatioResponse.
        if (m_isUseNetwork)
        {
            // 使用網路連線
            m_SocketManager.RequestUseRatio();
        }
        else
        {
            // 使用AI
            m_AIProcess.RequestUseRatio(min,max);
        }
    }

    /// <summary>
    /// Request投骰子
    /// </summary>
    public void RequestDice()
    {
        // The socket manager is given GameSetting.DICE_FACE, while the AI call takes no argument.
        // The rolled value is relayed through OnGetDice.
        if (m_isUseNetwork)
        {
            // 使用網路連線
            m_SocketManager.RequestDice(GameSetting.DICE_FACE);
        }
        else
        {
            // 使用AI
            m_AIProcess.RequestDice();
        }
    }

    /// <summary>
    /// Request攻擊敵人
    /// </summary>
    /// <param name="hp"></param>
    public void RequestAttackEnemy(int hp)
    {
        // hp is passed unchanged to either back end. The result comes back as
        // OnRequestAttackSuccess.
        if (m_isUseNetwork)
        {
            // 使用網路連線
            m_SocketManager.RequestAttackEnemy(hp);
        }
        else
        {
            // 使用AI
            m_AIProcess.RequestAttackEnemy(hp);
        }
    }

    /// <summary>
    /// Request 使用道具
    /// </summary>
    public void RequestUseItem()
    {
        // The socket request is built from the current team's item_code on the Player singleton,
        // plus fixed 1, 1 and null. The AI call takes no argument, so the item choice in AI mode
        // lies with the AI.
        if(m_isUseNetwork)
        {
            // 使用網路連線
            m_SocketManager.RequestUseItem(MonoSingleton<Player>.Instance.m_LocalData.m_CurrentTeam.item_code, 1, 1,null);
        }
        else
        {
            // 使用AI
            m_AIProcess.RequestUseItem();
        }
    }
    #endregion

    #region ReceiveMethod

    /// <summary>
    /// 收到下一回合事件回應
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void ReceiveChangePhaseSuccess(object sender, System.EventArgs e)
    {
        // The null check skips raising when nobody subscribes, since invoking a null delegate
        // would throw NullReferenceException. The sender becomes this and e becomes
        // EventArgs.Empty, so subscribers never see the back-end object or its original arguments.
        if (OnRequestSendPhaseSuccess != null)
        {
            OnRequestSendPhaseSuccess(this, System.EventArgs.Empty);
        }
    }

    private void GetEnemyPhase(object sender, OnGetEnemyPhaseIndexArgs e)
    {
        if (OnGetEnemyPhaseIndex != null)
        {
            // Typed arguments are passed on as the same instance, so subscribers read the back
            // end's data directly.
            OnGetEnemyPhaseIndex(this, e);
        }
    }

    /// <summary>
    /// 收到迷片及敵人資訊
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void ReceiveDiscovedSuccess(object sender, System.EventArgs e)
    {
        if (OnRequestDiscoverOrbSuccess != null)
        {
            OnRequestDiscoverOrbSuccess(this, System.EventArgs.Empty);
        }
    }

    /// <summary>
    /// 收到敵人發動清除Orb攻擊
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void ReceiveEnemyDiscoved(object sender, OnGetEnemyDiscoverOrbArgs e)
    {
        if (OnGetEnemyDiscoverOrb != null)
        {
            OnGetEnemyDiscoverOrb(this, e);
        }
    }

    /// <summary>
    /// 收到敵人發動回合結束攻擊
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void ReceiveEnemyRoundEnd(object sender, System.EventArgs e)
    {
        if (OnGetEnemyEndRound != null)
        {
            OnGetEnemyEndRound(this, System.EventArgs.Empty);
        }
    }

    /// <summary>
    /// 接收到回合結束成功
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void ReceiveRoundEndSuccess(object sender, System.EventArgs e)
    {
        if (OnRequestEndRoundSuccess != null)
        {
            OnRequestEndRoundSuccess(this, System.EventArgs.Empty);
        }
    }

    /// <summary>
    /// 玩家攻擊敵人傷害計算結果
    /// </summary>
    private void ReceiveAttackSuccess(object sender, System.EventArgs e)
    {
        if (OnRequestAttackSuccess != null)
        {
            OnRequestAttackSuccess(this, System.EventArgs.Empty);
        }
    }

    /// <summary>
    /// 玩家收到敵人發動攻擊
    /// </summary>
    private void ReceiveEnemyAttack(object sender, OnGetEnemyAttackArgs e)
    {
        // Subscribed only in network mode, so this relay is silent while the AI back end is
        // active.
        if (OnGetEnemyAttack != null)
        {
            OnGetEnemyAttack(this, e);
        }
    }

    /// <summary>
    /// 收到骰子點數
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void ReceiveDiceValue(object sender, OnGetDiceArgs e)
    {
        if (OnGetDice != null)
        {
            OnGetDice(this, e);
        }
    }

    /// <summary>
    /// 收到亂數值
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void ReceiveRandomValue(object sender, OnGetRatioResponseArgs e)
    {
        // The same instance the back end raised is passed on, for both the socket and the AI ratio
        // response.
        if (OnGetRatioResponse != null)
        {
            OnGetRatioResponse(this, e);
        }
    }

    /// <summary>
    /// 接收Action發送成功
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void ReceiveSendActionSuccess(object sender, System.EventArgs e)
    {
        // Like ReceiveEnemyAttack, this is attached only in network mode.
        if (OnSendActionPointSuccess != null)
        {
            OnSendActionPointSuccess(this, System.EventArgs.Empty);
        }
    }

    /// <summary>
    /// 敵人使用道具
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void GetEnemyUseItem(object sender, OnGetEnemyUseItemArgs e)
    {
        if (OnGetEnemyUseItem != null)
        {
            OnGetEnemyUseItem(this, e);
        }
    }

    /// <summary>
    /// 收到使用道具成功
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void ReceiveUseItemSuccess(object sender, System.EventArgs e)
    {
        if (OnRequestUseItemSuccess != null)
        {
            OnRequestUseItemSuccess(this, System.EventArgs.Empty);
        }
    }
    #endregion

    #region public Method

    /// <summary>
    /// 設定是否使用Server
    /// </summary>
    /// <param name="isUse">是否使用</param>
    public void SetUseNetwork(bool isUse)
    {
        // Order matters here. Release runs while the flag still names the old back end. Changing
        // the flag first would unsubscribe from the new back end and leave the old handlers
        // attached. Passing the current value simply re-subscribes to the same back end.
        ReleaseAllEvent();
        m_isUseNetwork = isUse;
        AddBattleEvent();
    }

    /// <summary>
    /// 取得是否使用Network
    /// </summary>
    public bool IsUseNetwork()
    {
        // Reports the flag that both Request methods and subscriptions follow. It is false until
        // SetUseNetwork(true).
        return m_isUseNetwork;
    }
    #endregion
}
