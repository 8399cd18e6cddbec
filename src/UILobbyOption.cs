/*
 * Runs the lobby settings panel. It opens and closes through the animator's InOut flag, copies the
 * stored sound and music switches into paired toggles, and binds the game account to Facebook.
 * Binding is a callback chain: login, then a user-name request, then a server bind request, all
 * guarded by a 20-second Invoke timer. Any failed step, or the timer firing, ends in
 * BindFacebookTimeoutAction. A server reply is acted on only while that timer is still pending.
 */
using UnityEngine;
using UnityEngine.UI;

public class UILobbyOption : MonoBehaviour
{
    [Header("Runtime Ref")]
    public Player               m_Player;
    public AudioManager         m_AudioManager;
    public SocketNetManager     m_SocketNetManager;
    public UILoading            m_UILoading;

    [Header("Editor Ref")]
    public Animator             m_PanelAnimator;
    public Toggle               m_SoundOnBtn;
    public Toggle               m_SoundOffBtn;
    public Toggle               m_MusicOnBtn;
    public Toggle               m_MusicOffBtn;
    public Animator             m_FacebookBtnAnimatorComponent;

    /// <summary>
    /// The Runtime Ref fields are overwritten here from the singletons, replacing any values
    /// assigned in the inspector.
    /// </summary>
    private void Awake()
    {
        m_Player            = MonoSingleton<Player>         .Instance;
        m_AudioManager      = MonoSingleton<AudioManager>   .Instance;
        m_SocketNetManager  = MonoSingleton<SocketNetManager>.Instance;
        m_UILoading         = MonoSingleton<UIManager>      .Instance.m_UILoading;
    }

    private void Update()
    {
        // 動畫播放結束 + 非動畫過場狀態 + 偵測到 Esc 鍵被按下，則關閉設定視窗
        if (m_PanelAnimator.GetBool("InOut"))
        {
            if (m_PanelAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime > 1 &&
                !m_PanelAnimator.IsInTransition(0)                                &&
                MonoSingleton<UIManager>.Instance.m_UILoading.IsClickEscape()     )
            {
                HidePanel();
            }
        }
    }

#region Toggle
    // 用戶打開設定頁面時 Runtime 使用，可視為初始化設定頁面
    public void Initial()
    {
        RefreshSoundToggle();                       // 聲音開關再檢查一次
        StartCoroutine(StartRefreshFacebookToggle());     // 等待介面元素的動畫初始化後再更新臉書圖鈕
    }

    // 檢查聲音開關
    private void RefreshSoundToggle()
    {
        // Each Off toggle is set to the opposite of its On toggle, so every pair mirrors one
        // stored audio flag.
        m_SoundOnBtn.isOn   = m_AudioManager.IsSoundON();
        m_SoundOffBtn.isOn  = !m_SoundOnBtn.isOn;
        m_MusicOnBtn.isOn   = m_AudioManager.IsMusicON();
        m_MusicOffBtn.isOn  = !m_MusicOnBtn.isOn;
    }

    // 等待臉書圖鈕動畫元件初始化
    private System.Collections.IEnumerator StartRefreshFacebookToggle()
    {
        while (!m_FacebookBtnAnimatorComponent.isInitialized)
        {
            yield return null;
        }
        // Checkmark is applied now and again 0.5 s later through Invoke. Invoke finds
        // RefreshFacebookToggle by its string name, so renaming that method silently drops the
        // second update.
        m_FacebookBtnAnimatorComponent.SetBool("Checkmark", m_Player.m_LocalData.m_IsBind);
        Invoke("RefreshFacebookToggle", 0.5f);
    }

    // 更新臉書綁定圖鈕
    private void RefreshFacebookToggle()
    {
        m_FacebookBtnAnimatorComponent.SetBool("Checkmark", m_Player.m_LocalData.m_IsBind);
    }

#endregion Toggle

#region 介面開關
    // 顯示設定介面
    public void ShowPanel()
    {
        m_PanelAnimator.SetBool("InOut", true);
    }

    // 檢查設定面板處於打開狀態
    private bool IsOptionOpening()
    {
        // True only while the panel is shown and its animation has finished outside a transition.
        // The click handlers use this to play their feedback sound only on a fully open panel.
        if (m_PanelAnimator.GetBool("InOut"))
        {
            if (m_PanelAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime > 1 &&
                !m_PanelAnimator.IsInTransition(0)                                )
            {
                return true;
            }
        }
        return false;
    }

    // 隱藏設定介面
    public void HidePanel()
    {
        m_PanelAnimator.SetBool("InOut", false);
        // Closing also makes the lobby stage change phase back to the main menu.
        MonoSingleton<StageManager>.Instance.m_LobbyStage.ChangePhaseToMainMenuFromOption();
    }
#endregion 介面開關

#region ClickActions
    public void SoundOn()
    {
        // The stored flag is checked before it is updated, so the sound plays only when sound
        // switches from off to on.
        if (IsOptionOpening() && !m_Player.m_LocalData.m_IsSoundOn)
        {
            MonoSingleton<AudioManager>.Instance.PlayFlowSE(15);
        }
        m_Player.m_LocalData.m_IsSoundOn = true;
        MonoSingleton<AudioManager>.Instance.SoundOn();
    }

    public void SoundOff()
    {
        m_Player.m_LocalData.m_IsSoundOn = false;
        MonoSingleton<AudioManager>.Instance.SoundOff();
    }

    public void MusicOn()
    {
        if (IsOptionOpening() && !m_Player.m_LocalData.m_IsMusicOn)
        {
            MonoSingleton<AudioManager>.Instance.PlayFlowSE(15);
        }
        m_Player.m_LocalData.m_IsMusicOn = true;
        MonoSingleton<AudioManager>.Instance.MusicOn();
    }

    public void MusicOff()
    {
        // Unlike SoundOff, MusicOff also plays the feedback sound, when music was on before the
        // click.
        if (IsOptionOpening() && m_Player.m_LocalData.m_IsMusicOn)
        {
            MonoSingleton<AudioManager>.Instance.PlayFlowSE(15);
        }
        m_Player.m_LocalData.m_IsMusicOn = false;
        MonoSingleton<AudioManager>.Instance.MusicOff();
    }
    
    public void PressFacebook()
    {
        if (IsOptionOpening())
        {
            MonoSingleton<AudioManager>.Instance.PlayFlowSE(15);
        }
        // On an already bound account the press only plays the sound.
        if (!m_Player.m_LocalData.m_IsBind)
        {
            BindFacebook();
        }
    }
    
    // 綁定臉書
    public void BindFacebook()
    {
        // The timer starts before login, so it bounds the whole chain and also marks a bind
        // attempt as pending. BindSNSReaction checks that mark with IsInvoking.
        Invoke("BindFacebookTimeoutAction", 20);
        m_UILoading.ShowSmallLoading(LanguageParser.GetText("Connect01"), null, null);
        // The login result goes to RequestLoginReaction. On success it requests the user name,
        // which is then sent to the server with the agent's user id and regen id.
        m_SocketNetManager.m_FacebookAgent.LoginFacebook(RequestLoginReaction);
    }

    // 驗證臉書
    private void RequestLoginReaction(bool _IsSuccess)
    {
        if (_IsSuccess)
        {
            m_SocketNetManager.m_FacebookAgent.RequestUserName(RequestUserNameReaction);
        }
        else
        {
            BindFacebookTimeoutAction();
        }
    }
    
    // 取得臉書名字
    private void RequestUserNameReaction(bool _IsSuccess, string _NameString)
    {
        if (_IsSuccess)
        {
            m_SocketNetManager.RequestBindSNS(1, m_SocketNetManager.m_FacebookAgent.m_UserID, m_SocketNetManager.m_FacebookAgent.m_UserRegenID, _NameString, BindSNSReaction);
        }
        else
        {
            BindFacebookTimeoutAction();
        }
    }
    
    // 綁定遊戲帳號與臉書帳號
    private void BindSNSReaction(Packet.UserAccessBindRes _RespPak)
    {
        // 不管連結成功或者失敗主機都會發出回應，此時應先判斷時間有沒有超過了，如果已經超過時間就直接略過封包
        if (IsInvoking("BindFacebookTimeoutAction"))
        {
            // Cancelling first keeps the timeout from firing later and showing a failure message
            // over the result.
            CancelInvoke("BindFacebookTimeoutAction");
            m_UILoading.HideSmallLoading();
            // Status 1 records the binding in local save data, sends tracking events, disconnects
            // and offers a return to the start page. Status -37 asks for confirmation, which runs
            // AgreeBindAction. Any other status only hides the loading indicator.
            if (_RespPak.status_code == 1)
            {
                m_Player.m_LocalData.m_IsBind           = true;
                m_Player.m_LocalData.m_FacebookMail     = m_SocketNetManager.m_FacebookAgent.m_UserRegenID;
                m_Player.m_LocalData.m_FacebookID       = m_SocketNetManager.m_FacebookAgent.m_UserID;
                MonoSingleton<Player>               .Instance.SavePlayerLocalSaveData();
                MonoSingleton<PartyTrackController> .Instance.SendEvent(PartyTrackEvent.FBBindingComplete);
                m_SocketNetManager.m_FacebookAgent.AppEvent_FBBindingSuccess();
                m_SocketNetManager.DisconnectFromServer();
                m_UILoading.ShowCheckMsg(LanguageParser.GetText("FBConnectSuccess"), false, null, null, MonoSingleton<StageManager>.Instance.m_LobbyStage.GoToStartPage, null, false, "Yes", "No");
            }
            else if (_RespPak.status_code == -37)
            {
                m_UILoading.ShowCheckMsg(LanguageParser.GetText("FBConnectCheck"), true, null, null, AgreeBindAction, null, false, "Yes", "No");
            }
        }
    }
    
    // 同意綁定臉書蓋掉之前暫存的遊戲帳號
    private void AgreeBindAction()
    {
        m_UILoading.HideCheckMsg();
        // The local save is reset before the Facebook fields are written, so the saved data keeps
        // the binding but drops the previous local progress.
        m_Player.ResetPlayerLocalSaveData();
        m_Player.m_LocalData.m_IsBind           = true;
        m_Player.m_LocalData.m_FacebookMail     = m_SocketNetManager.m_FacebookAgent.m_UserRegenID;
        m_Player.m_LocalData.m_FacebookID       = m_SocketNetManager.m_FacebookAgent.m_UserID;
        MonoSingleton<Player>               .Instance.SavePlayerLocalSaveData();
        m_SocketNetManager.DisconnectFromServer();
        // Both buttons of the final message lead to the start page.
        m_UILoading.ShowCheckMsg(LanguageParser.GetText("FBConnectSuccess"), false, null, null, MonoSingleton<StageManager>.Instance.m_LobbyStage.GoToStartPage, MonoSingleton<StageManager>.Instance.m_LobbyStage.GoToStartPage, false, "Yes", "No");
    }

    private void ReLoginAction(Packet.UserLoginRes _RespPak)
    {
        // The same timer guard as binding applies: a login reply that arrives after
        // ReLoginTimeoutAction has fired is ignored.
        if (IsInvoking("ReLoginTimeoutAction"))
        {
            CancelInvoke("ReLoginTimeoutAction");
            m_UILoading.HideSmallLoading();
            // On success the lobby main panel's name, gold, emerald and rank labels are refreshed
            // from remote attribute data. Otherwise the client disconnects and a failure message
            // leads back to the start page.
            if (_RespPak.status_code == 1)
            {
                m_UILoading.ShowMsg(LanguageParser.GetText("FBConnectSuccess"), false, null, null);
                MonoSingleton<UIManager>.Instance.m_UILobby.m_UIMainPanel.m_PlayerName.text = m_Player.m_RemoteAttData.account_nickname;
                MonoSingleton<UIManager>.Instance.m_UILobby.m_UIMainPanel.m_GoldTextComponent.text = m_Player.m_RemoteAttData.account_gold.ToString();
                MonoSingleton<UIManager>.Instance.m_UILobby.m_UIMainPanel.m_EmeraldTextComponent.text = (m_Player.m_RemoteAttData.account_emerald + m_Player.m_RemoteAttData.account_emerald).ToString();
                MonoSingleton<UIManager>.Instance.m_UILobby.m_UIMainPanel.m_PlayerRankTextComponent.text = MonoSingleton<Player>.Instance.m_RemoteAttData.battle_rank.ToString();
            }
            else
            {
                MonoSingleton<SocketNetManager>.Instance.DisconnectFromServer();
                m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"), false, MonoSingleton<StageManager>.Instance.m_LobbyStage.GoToStartPage, null);
            }
        }
    }

    private void ReLoginTimeoutAction()
    {
        m_SocketNetManager.DisconnectFromServer();
        m_UILoading.HideSmallLoading();
        m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"), false, MonoSingleton<StageManager>.Instance.m_LobbyStage.GoToStartPage, null);
    }

    private void SyncAttDataReaction(Packet.ReplyUserAttributeUnit _RespPak)
    {
        if (_RespPak.status_code == 1)
        {
            MonoSingleton<UIManager>.Instance.m_UILobby.m_UIMainPanel.m_PlayerName.text = MonoSingleton<Player>.Instance.GetPlayerName();
        }
    }

    // 不管是綁定回應超時還是平台回應超時都要執行
    private void BindFacebookTimeoutAction()
    {
        // The failure callbacks call this while the timer is still pending, so it has to be
        // cancelled here. When the timer fires on its own, nothing remains to cancel.
        if (IsInvoking("BindFacebookTimeoutAction"))
        {
            CancelInvoke("BindFacebookTimeoutAction");
        }
        m_UILoading.HideSmallLoading();
        m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"), false, null, null);
        m_SocketNetManager.DisconnectFromServer();
    }

    // 取得臉書頭貼
    private void GetUserImageAction(Sprite _Image)
    {
        // The sprite is kept on the Player singleton as well as shown on the main panel image.
        MonoSingleton<UIManager>.Instance.m_UILobby.m_UIMainPanel.m_PlayerImage.sprite = _Image;
        MonoSingleton<Player>.Instance.m_FacebookImage = _Image;
    }
#endregion ClickActions

}
