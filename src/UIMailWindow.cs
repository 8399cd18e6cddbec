/*
 * Runs the lobby mail window: Initial builds one UIMail row per stored message into a gift grid or
 * a message grid and fills the service page text with a number derived from the player ID.
 * SwitchPage toggles which of the three page roots is active, and the Escape check in Update
 * returns to the main menu, which also destroys all rows. HandleAllGiftMail claims every gift at
 * once through two chained server requests that share one timeout name; the second reply updates
 * the lobby's gold and diamond values and clears the gift grid.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class UIMailWindow : MonoBehaviour
{
    #region Declare
    public enum MailPageEnumList
    {
        Gift, Msg, Service
    }
    [Header("Runtime Ref")]
    public DataCenter m_DataCenter;
    [Header("Runtime Param.")]
    public MailPageEnumList currentPage;
    [Header("Editor Ref")]
    public Animator m_WindowAnimatorComponent;
    [Space(10f)]
    public RectTransform m_GiftMailGrid;
    public RectTransform m_MsgMailGrid;
    public Text serviceTextComponent;
    [Space(10f)]
    public GameObject giftGridParentGameObject;
    public GameObject msgGridParentGameObject;
    public GameObject serviceParentGameObject;
    [Space(10f)]
    public UIMail GiftMailPrefab;
    public UIMail MsgMailPrefab;
    public UIMail[] m_UIMailAry;

    public Button rcvAllGiftBtn;
    #endregion

    void Awake()
    {
        m_DataCenter = MonoSingleton<DataCenter>.Instance;
        currentPage = MailPageEnumList.Gift;
    }

    /// <summary>
    /// Escape closes the window only while InOut is set and the layer 0 state has played past its
    /// end with no transition, so it cannot fire during the opening animation.
    /// </summary>
    void Update()
    {
        if (m_WindowAnimatorComponent.GetBool("InOut"))
        {
            if (m_WindowAnimatorComponent.GetCurrentAnimatorStateInfo(0).normalizedTime > 1f &&
                !m_WindowAnimatorComponent.IsInTransition(0) &&
                MonoSingleton<UIManager>.Instance.m_UILoading.IsClickEscape())
            {
                GoToMainMenu();
            }
        }
    }

    /// <summary>
    /// Destroy is deferred to the end of the frame, so the children can be enumerated while each is
    /// marked for destruction.
    /// </summary>
    void ReleaseMail()
    {
        foreach (Transform m_Mail in m_MsgMailGrid.transform)
        {
            Destroy(m_Mail.gameObject);
        }

        foreach (Transform m_Mail in m_GiftMailGrid.transform)
        {
            Destroy(m_Mail.gameObject);
        }
    }

    #region Lobby-Mail
    /// <summary>
    /// Rows are added without clearing the grids first, so each call relies on ReleaseMail having
    /// emptied them since the previous one.
    /// </summary>
    public void Initial()
    {
        int ServiceNum = 0;
        try
        {
            // The service number is derived from m_PlayerID: its digits are reversed, prefixed
            // with 9 and parsed, 12768246 is added, the sum is written in octal, "1" is appended,
            // that string is reversed and parsed, and 22560525 is added. Example: ID 123 gives
            // 9321, then 12777567, octal 60574137, 605741371 reversed to 173147506, and finally
            // 195708031.
            ServiceNum = int.Parse(new string((Convert.ToString(int.Parse("9" +
                new string(MonoSingleton<SocketNetManager>.Instance.m_PlayerID.ToString().Reverse().ToArray())) + 12768246, 8) + "1").Reverse().ToArray())) + 22560525;
        }
        catch { }
        // If any step above throws, e.g. an ID whose reversed digits overflow int, ServiceNum
        // stays 0 and 0 is shown.
        LanguageParser.GetCurrentFont(serviceTextComponent);
        serviceTextComponent.text = LanguageParser.GetText("ServiceContent") + ServiceNum;

        // Rows are built in list order. An entry with message_sid 0 is skipped.
        foreach (Packet.message m_Mail in m_DataCenter.m_Data.m_MailDataList)
        {
            if (m_Mail.message_sid.Equals(0))
            {
                continue;
            }

            // Type 0 rows go to the gift grid; type 2 rows use the gift prefab but land in the
            // message grid; type 1 and any other type use the message prefab in the message grid.
            switch (m_Mail.message_type)
            {
                case 0: // Gift
                    UIMail tempMail = (UIMail)Instantiate(GiftMailPrefab);
                    tempMail.m_Mail = m_Mail;
                    tempMail.transform.SetParent(m_GiftMailGrid);
                    // Position and scale are reset after SetParent, which keeps world placement by
                    // default and would otherwise leave the row offset or scaled inside the grid.
                    tempMail.transform.localPosition = Vector3.zero;
                    tempMail.transform.localScale = Vector3.one;
                    break;
                case 1: // Announcement
                    UIMail tempMail2 = (UIMail)Instantiate(MsgMailPrefab);
                    tempMail2.m_Mail = m_Mail;
                    tempMail2.transform.SetParent(m_MsgMailGrid);
                    tempMail2.transform.localPosition = Vector3.zero;
                    tempMail2.transform.localScale = Vector3.one;
                    break;
                case 2:
                    UIMail tempMail3 = (UIMail)Instantiate(GiftMailPrefab);
                    tempMail3.m_Mail = m_Mail;
                    tempMail3.transform.SetParent(m_MsgMailGrid);
                    tempMail3.transform.localPosition = Vector3.zero;
                    tempMail3.transform.localScale = Vector3.one;
                    break;
                default:
                    UIMail tempMail4 = (UIMail)Instantiate(MsgMailPrefab);
                    tempMail4.m_Mail = m_Mail;
                    tempMail4.transform.SetParent(m_MsgMailGrid);
                    tempMail4.transform.localPosition = Vector3.zero;
                    tempMail4.transform.localScale = Vector3.one;
                    break;
            }
        }
    }

    IEnumerator InitialMailListCoroutine()
    {
        yield return null;
    }

    /// <summary>
    /// InOut drives the window animator's open and close states; Update reads it to decide whether
    /// Escape may close the window.
    /// </summary>
    public void ShowWindow()
    {
        m_WindowAnimatorComponent.SetBool("InOut", true);
    }

    public void HideWindow()
    {
        m_WindowAnimatorComponent.SetBool("InOut", false);
    }

    /// <summary>
    /// Changes the lobby phase first, then destroys all rows so the next Initial starts from empty
    /// grids.
    /// </summary>
    public void GoToMainMenu()
    {
        MonoSingleton<StageManager>.Instance.m_LobbyStage.ChangePhaseToMainMenuFromMail();
        ReleaseMail();
    }

    public void HandleAllGiftMail()
    {
        // Only type 0 mail with a nonzero sid is sent; if none remains, nothing is requested and
        // no loading is shown.
        long[] m_RcvMailSidAry = (from x in m_DataCenter.m_Data.m_MailDataList where x.message_type.Equals(0) && !x.message_sid.Equals(0) select x.message_sid).ToArray();
        if (m_RcvMailSidAry.Length > 0)
        {
            MonoSingleton<UIManager>.Instance.m_UILoading.ShowSmallLoading(LanguageParser.GetText("Connect01"));
            Invoke("HandleAllGiftMailTimeoutAction", MonoSingleton<DataTable>.Instance.GetOZGameSetting().timeoutSetting);
            MonoSingleton<SocketNetManager>.Instance.RequestHandleMail(m_RcvMailSidAry, 3, HandleAllGiftMailReaction);
        }
    }

    void HandleAllGiftMailReaction(Packet.MessageActionRes _RespPak)
    {
        // The same timeout name guards this request and the attribute request that follows, so one
        // pending Invoke covers the whole chain.
        if (IsInvoking("HandleAllGiftMailTimeoutAction"))
        {
            CancelInvoke("HandleAllGiftMailTimeoutAction");
            if (_RespPak.status_code == 1)
            {
                // The timeout is restarted before the attribute request. All type 0 entries leave
                // the shared list, including any with sid 0 that were never sent.
                Invoke("HandleAllGiftMailTimeoutAction", MonoSingleton<DataTable>.Instance.GetOZGameSetting().timeoutSetting);
                m_DataCenter.m_Data.m_MailDataList.RemoveAll(x => x.message_type == 0);
                MonoSingleton<SocketNetManager>.Instance.RequestPlayerAttributeData(SyncPlayerAttDataReaction);
            }
            else if (_RespPak.status_code == -43)
            {
                MonoSingleton<UIManager>.Instance.m_UILoading.HideSmallLoading();
                MonoSingleton<UIManager>.Instance.m_UILoading.ShowMsg(LanguageParser.GetText("StatusCode-43"));
            }
            else
            {
                MonoSingleton<UIManager>.Instance.m_UILoading.HideSmallLoading();
                MonoSingleton<UIManager>.Instance.m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"));
                MonoSingleton<SocketNetManager>.Instance.DisconnectFromServer();
            }
        }
    }

    void SyncPlayerAttDataReaction(Packet.ReplyUserAttributeUnit _RespPak)
    {
        // A reply after the restarted timeout fired is ignored; one that arrives in time hides the
        // loading indicator whatever its status.
        if (IsInvoking("HandleAllGiftMailTimeoutAction"))
        {
            CancelInvoke("HandleAllGiftMailTimeoutAction");
            MonoSingleton<UIManager>.Instance.m_UILoading.HideSmallLoading();
            if (_RespPak.status_code == 1)
            {
                if (MonoSingleton<UIManager>.Instance.m_UILobby)
                {
                    MonoSingleton<UIManager>.Instance.m_UILobby.m_UIMainPanel.SetGold(_RespPak.user_attribute.account_gold);
                    // The diamond value is official plus account emeralds, e.g. 5 and 30 give 35.
                    MonoSingleton<UIManager>.Instance.m_UILobby.m_UIMainPanel.SetDiamond(_RespPak.user_attribute.official_emerald + _RespPak.user_attribute.account_emerald);
                }
                // Gift rows are destroyed directly without the per-row effect, matching the
                // entries already removed from the list.
                foreach (Transform Child in m_GiftMailGrid)
                {
                    Destroy(Child.gameObject);
                }

                if (MonoSingleton<UIManager>.Instance.m_UILobby)
                {
                    MonoSingleton<UIManager>.Instance.m_UILobby.m_UIMainPanel.RefeshPanelState();
                }
            }
            else
            {
                MonoSingleton<UIManager>.Instance.m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"));
                MonoSingleton<SocketNetManager>.Instance.DisconnectFromServer();
            }
        }
    }

    void HandleAllGiftMailTimeoutAction()
    {
        MonoSingleton<UIManager>.Instance.m_UILoading.HideSmallLoading();
        MonoSingleton<UIManager>.Instance.m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"));
        MonoSingleton<SocketNetManager>.Instance.DisconnectFromServer();
    }

    /// <summary>
    /// The int is cast to the enum as 0 Gift, 1 Msg, 2 Service. Choosing the current page, or a
    /// value outside 0 to 2, does nothing, so no sound plays.
    /// </summary>
    public void SwitchPage(int _PageType)
    {
        MailPageEnumList m_EnumType = (MailPageEnumList)_PageType;
        if (currentPage != m_EnumType)
        {
            switch (m_EnumType)
            {
                case MailPageEnumList.Gift:
                    SwitchToGiftPage();
                    break;
                case MailPageEnumList.Msg:
                    SwitchToMsgPage();
                    break;
                case MailPageEnumList.Service:
                    SwitchToServicePage();
                    break;
            }
        }
    }

    /// <summary>
    /// Each page switch plays the same sound, shows only its own root, and leaves the receive-all
    /// button interactable only on the gift page.
    /// </summary>
    void SwitchToGiftPage()
    {
        MonoSingleton<AudioManager>.Instance.PlayFlowSE(17);

        currentPage = MailPageEnumList.Gift;
        msgGridParentGameObject.SetActive(false);
        serviceParentGameObject.SetActive(false);
        giftGridParentGameObject.SetActive(true);
        rcvAllGiftBtn.interactable = true;
    }

    void SwitchToMsgPage()
    {
        MonoSingleton<AudioManager>.Instance.PlayFlowSE(17);

        currentPage = MailPageEnumList.Msg;
        serviceParentGameObject.SetActive(false);
        giftGridParentGameObject.SetActive(false);
        msgGridParentGameObject.SetActive(true);
        rcvAllGiftBtn.interactable = false;

        // The message and service pages also send a flow event; the gift page sends none.
        MonoSingleton<PartyTrackController>.Instance.m_GameFlowEvent.SendFlowEvent(GameFlowEvent.SelectPost);
    }

    void SwitchToServicePage()
    {
        MonoSingleton<AudioManager>.Instance.PlayFlowSE(17);

        currentPage = MailPageEnumList.Service;
        giftGridParentGameObject.SetActive(false);
        msgGridParentGameObject.SetActive(false);
        serviceParentGameObject.SetActive(true);
        rcvAllGiftBtn.interactable = false;

        MonoSingleton<PartyTrackController>.Instance.m_GameFlowEvent.SendFlowEvent(GameFlowEvent.SelectFAQ);
    }
    #endregion
}
