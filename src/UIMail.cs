/*
 * Fills one mail row from the Packet.message in m_Mail and lets the player claim its attachment.
 * Start runs Initial, which sets sender and title text by message type, sender and item type, then
 * InitialMark picks the icon and InitialRcvTime formats the creation time. Claiming is a chain:
 * GetMailAttchment sends a handle-mail request under a timeout Invoke, its reply starts a player
 * attribute request under a second timeout, and that reply updates the lobby's gold and emerald
 * texts and starts PlayEffectAndDesObj, which destroys the row once the effect animation settles.
 * Each reply is acted on only while its own timeout is still pending.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

public class UIMail : MonoBehaviour
{
    [Header("Runtime Ref.")]
    public Packet.message m_Mail;
    [Header("Editor Ref.")]
    public Button m_RcvBtnComponent;
    public Text m_MailSenderTextComponent;
    public Text m_MailTitleTextComponent;
    public Text m_RcvTimeTextComponent;
    public Image m_MailIconImageComponent;
    /// <summary>
    /// InitialMark reads indices 1, 2 and 3, so the array needs at least four entries; index 0 is
    /// never assigned here, so item types without a case keep the prefab's sprite.
    /// </summary>
    public Sprite[] m_MailIconSpriteAry;
    [Space(10f)]
    public Animator m_RcvEffectAnimator;

    // Use this for initialization
    void Start()
    {
        Initial();
    }

    /// <summary>
    /// Only message types 0 and 1 set text; any other type leaves the prefab's sender and title
    /// text as they are. Each text component gets the current font before its text is set.
    /// </summary>
    private void Initial()
    {
        if (m_Mail.message_type.Equals(0))
        {
            // 官方贈送
            if (m_Mail.sender_access_id.Equals(" "))
            {
                switch (m_Mail.item_type)
                {
                    // Item type 6 is titled with the Gold text and 7 with the Emerald text, each
                    // followed by the amount, e.g. an amount of 500 appends " x500".
                    case 6:
                        LanguageParser.GetCurrentFont(m_MailSenderTextComponent);
                        m_MailSenderTextComponent.text = LanguageParser.GetText("OfficialGift");
                        LanguageParser.GetCurrentFont(m_MailTitleTextComponent);
                        m_MailTitleTextComponent.text = LanguageParser.GetText("Gold") + " x" + m_Mail.item_amount;
                        break;
                    case 7:
                        LanguageParser.GetCurrentFont(m_MailSenderTextComponent);
                        m_MailSenderTextComponent.text = LanguageParser.GetText("OfficialGift");
                        LanguageParser.GetCurrentFont(m_MailTitleTextComponent);
                        m_MailTitleTextComponent.text = LanguageParser.GetText("Emerald") + " x" + m_Mail.item_amount;
                        break;
                    // Here content is passed as a text key, so the title is whatever
                    // LanguageParser returns for it.
                    default:    // 可能為訊息
                        LanguageParser.GetCurrentFont(m_MailSenderTextComponent);
                        m_MailSenderTextComponent.text = LanguageParser.GetText("OfficialGift");
                        LanguageParser.GetCurrentFont(m_MailTitleTextComponent);
                        m_MailTitleTextComponent.text = LanguageParser.GetText(m_Mail.content);
                        break;
                }
            }
            // 玩家贈送
            else
            {
                switch (m_Mail.item_type)
                {
                    case 6:
                        LanguageParser.GetCurrentFont(m_MailSenderTextComponent);
                        // The sender id sits between the FriendsGift01 and FriendsGift02 texts.
                        // Player gifts have no Emerald case, so item type 7 falls to the default
                        // and is titled from content.
                        m_MailSenderTextComponent.text = LanguageParser.GetText("FriendsGift01") + m_Mail.sender_access_id + LanguageParser.GetText("FriendsGift02");
                        LanguageParser.GetCurrentFont(m_MailTitleTextComponent);
                        m_MailTitleTextComponent.text = LanguageParser.GetText("Gold") + " x" + m_Mail.item_amount;
                        break;
                    default:
                        LanguageParser.GetCurrentFont(m_MailSenderTextComponent);
                        m_MailSenderTextComponent.text = LanguageParser.GetText("FriendsGift01") + m_Mail.sender_access_id + LanguageParser.GetText("FriendsGift02");
                        LanguageParser.GetCurrentFont(m_MailTitleTextComponent);
                        m_MailTitleTextComponent.text = LanguageParser.GetText(m_Mail.content);
                        break;
                }
            }
        }
        else if (m_Mail.message_type.Equals(1))
        {
            // Type 1 mail shows the News text as sender and uses content as the title's text key,
            // whatever its item type.
            LanguageParser.GetCurrentFont(m_MailSenderTextComponent);
            m_MailSenderTextComponent.text = LanguageParser.GetText("News");
            LanguageParser.GetCurrentFont(m_MailTitleTextComponent);
            m_MailTitleTextComponent.text = LanguageParser.GetText(m_Mail.content);
        }

        // Initial Mail Info.
        InitialMark();
        InitialRcvTime();
    }

    void OnDestroy()
    {
        StopAllCoroutines();
    }

    /// <summary>
    /// Icons are set only for type 0 mail: item type 2 uses sprite 3, 6 uses sprite 1 and 7 uses
    /// sprite 2.
    /// </summary>
    void InitialMark()
    {
        if (m_Mail.message_type != 0)
            return;

        switch (m_Mail.item_type)
        {
            case 2:
                m_MailIconImageComponent.sprite = m_MailIconSpriteAry[3];
                break;
            case 6:
                m_MailIconImageComponent.sprite = m_MailIconSpriteAry[1];
                break;
            case 7:
                m_MailIconImageComponent.sprite = m_MailIconSpriteAry[2];
                break;
        }
    }

    /// <summary>
    /// The culture follows the UI language, with en-US for every language other than Japanese,
    /// Traditional Chinese and Thai; it is used only for the date part.
    /// </summary>
    void InitialRcvTime()
    {
        System.Globalization.CultureInfo cultureInfo = null;
        switch (MonoSingleton<UIManager>.Instance.m_CurrentLanguage)
        {
            case SystemLanguage.Japanese:
                cultureInfo = new System.Globalization.CultureInfo("ja-JP");
                break;
            case SystemLanguage.ChineseTraditional:
                cultureInfo = new System.Globalization.CultureInfo("zh-TW");
                break;
            case SystemLanguage.Thai:
                cultureInfo = new System.Globalization.CultureInfo("th-TH");
                break;
            default:
                cultureInfo = new System.Globalization.CultureInfo("en-US");
                break;
        }

        // create_date is read as milliseconds since the Unix epoch: multiplying by 10000 gives
        // ticks, and adding the epoch's own ticks makes an absolute DateTime. Example: create_date
        // 1000 adds 10,000,000 ticks, one second after the epoch.
        long ProvidedTicks = m_Mail.create_date * 10000;
        ProvidedTicks = ProvidedTicks + new System.DateTime(1970, 1, 1).Ticks;

        System.DateTime sysDateTime = new System.DateTime(ProvidedTicks, System.DateTimeKind.Utc);
        // The value is taken as UTC, moved back eight hours, then converted to the device's local
        // time zone, so the shown time depends on the player's time zone.
        sysDateTime = sysDateTime.AddHours(-8);
        sysDateTime = sysDateTime.ToLocalTime();

        switch (m_Mail.message_type)
        {
            case 0: // 郵件顯示日期與玩家時區相關
                LanguageParser.GetCurrentFont(m_RcvTimeTextComponent);
                // The date uses the chosen culture, while the short time is formatted with the
                // thread's current culture since no culture is passed.
                m_RcvTimeTextComponent.text = sysDateTime.ToString("d", cultureInfo) + " " + sysDateTime.ToString("t");
                break;
            case 1: // 消息為UTC+8時區
                LanguageParser.GetCurrentFont(m_RcvTimeTextComponent);
                // Other message types leave the time text unchanged.
                m_RcvTimeTextComponent.text = sysDateTime.ToString("d", cultureInfo);
                break;
        }
    }

    #region Lobby-Mail
    /// <summary>
    /// Claims this single mail with action code 3. The timeout is scheduled before the request is
    /// sent, so a reply that arrives at once still finds it pending; the loading indicator stays up
    /// until a reply or the timeout hides it.
    /// </summary>
    public void GetMailAttchment()
    {
        MonoSingleton<UIManager>.Instance.m_UILoading.ShowSmallLoading(LanguageParser.GetText("Connect01"));
        Invoke("GetMailAttchmentTimeoutReaction", MonoSingleton<DataTable>.Instance.GetOZGameSetting().timeoutSetting);
        MonoSingleton<SocketNetManager>.Instance.RequestHandleMail(new long[] { m_Mail.message_sid }, 3, GetMailAttchmentReaction);
    }

    /// <summary>
    /// Null or empty URLs are ignored; anything else goes to Application.OpenURL.
    /// </summary>
    public void OpenPage(string _URL)
    {
        if (string.IsNullOrEmpty(_URL))
        {
            return;
        }

        Application.OpenURL(_URL);
    }

    void GetMailAttchmentReaction(Packet.MessageActionRes _RespPak)
    {
        // If the timeout already fired, the reply is dropped, since the timeout has already shown
        // a failure and disconnected.
        if (IsInvoking("GetMailAttchmentTimeoutReaction"))
        {
            CancelInvoke("GetMailAttchmentTimeoutReaction");
            if (_RespPak.status_code == 1)
            {
                // On success the loading indicator stays visible and a second timeout guards the
                // attribute request. The mail leaves the shared DataCenter list at once, before
                // the attribute reply, so it is gone from the list even if that request later
                // fails.
                Invoke("RequestPlayerAttributeDataTimeoutAction", MonoSingleton<DataTable>.Instance.GetOZGameSetting().timeoutSetting);
                MonoSingleton<SocketNetManager>.Instance.RequestPlayerAttributeData(RequestPlayerAttributeDataReaction);
                MonoSingleton<DataCenter>.Instance.m_Data.m_MailDataList.Remove(m_Mail);
            }
            else if (_RespPak.status_code == -43)
            {
                MonoSingleton<UIManager>.Instance.m_UILoading.HideSmallLoading();
                MonoSingleton<UIManager>.Instance.m_UILoading.ShowMsg(LanguageParser.GetText("StatusCode-43"));
            }
            else
            {
                MonoSingleton<UIManager>.Instance.m_UILoading.HideSmallLoading();
            }
        }
    }

    /// <summary>
    /// Shows the failure and disconnects; because the reply handler checks IsInvoking, a reply
    /// arriving after this does nothing.
    /// </summary>
    void GetMailAttchmentTimeoutReaction()
    {
        MonoSingleton<UIManager>.Instance.m_UILoading.HideSmallLoading();
        MonoSingleton<UIManager>.Instance.m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"));
        MonoSingleton<SocketNetManager>.Instance.DisconnectFromServer();
    }

    /// <summary>
    /// Loading is hidden as soon as a reply arrives in time, whatever its status.
    /// </summary>
    void RequestPlayerAttributeDataReaction(Packet.ReplyUserAttributeUnit _RespPak)
    {
        if (IsInvoking("RequestPlayerAttributeDataTimeoutAction"))
        {
            CancelInvoke("RequestPlayerAttributeDataTimeoutAction");
            MonoSingleton<UIManager>.Instance.m_UILoading.HideSmallLoading();
            if (_RespPak.status_code == 1)
            {
                // The reply's attributes replace the player's stored copy before the lobby texts
                // are read from it.
                MonoSingleton<Player>.Instance.m_RemoteAttData = _RespPak.user_attribute;

                MonoSingleton<UIManager>.Instance.m_UILobby.m_UIMainPanel.m_GoldTextComponent.text = MonoSingleton<Player>.Instance.m_RemoteAttData.account_gold.ToString();
                // The emerald text is the sum of account and official emeralds, e.g. 30 and 5 show
                // 35.
                MonoSingleton<UIManager>.Instance.m_UILobby.m_UIMainPanel.m_EmeraldTextComponent.text = (MonoSingleton<Player>.Instance.m_RemoteAttData.account_emerald + MonoSingleton<Player>.Instance.m_RemoteAttData.official_emerald).ToString();

                // The effect and row removal start only after the server confirms the claim and
                // the attributes are refreshed.
                StartCoroutine(PlayEffectAndDesObj());

                if (MonoSingleton<UIManager>.Instance.m_UILobby)
                {
                    MonoSingleton<UIManager>.Instance.m_UILobby.m_UIMainPanel.RefeshPanelState();
                }
            }
            else
            {
                MonoSingleton<UIManager>.Instance.m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"));
            }
        }
    }

    /// <summary>
    /// The button is disabled first so the row cannot send a second claim while it plays out.
    /// Triggers exist for item types 2, 6 and 7; other types play no effect and the loop below only
    /// waits for the layers to be idle.
    /// </summary>
    IEnumerator PlayEffectAndDesObj()
    {
        m_RcvBtnComponent.interactable = false;

        switch (m_Mail.item_type)
        {
            case 2:
                m_RcvEffectAnimator.SetTrigger("Add_CapsuleBall-2");
                break;
            case 6:
                m_RcvEffectAnimator.SetTrigger("Add_Coin");
                break;
            case 7:
                m_RcvEffectAnimator.SetTrigger("Add_Diamond");
                break;
        }

        // The half-second wait gives the trigger time to move the layers out of Idle; without it
        // the check below could see the pre-trigger Idle state and destroy the row at once.
        yield return new WaitForSeconds(0.5f);

        // The row is kept until layers 0 to 3 are all in Idle and none of them is transitioning.
        while (!m_RcvEffectAnimator.GetCurrentAnimatorStateInfo(0).IsName("Idle") || m_RcvEffectAnimator.IsInTransition(0) ||
            !m_RcvEffectAnimator.GetCurrentAnimatorStateInfo(1).IsName("Idle") || m_RcvEffectAnimator.IsInTransition(1) ||
            !m_RcvEffectAnimator.GetCurrentAnimatorStateInfo(2).IsName("Idle") || m_RcvEffectAnimator.IsInTransition(2) ||
            !m_RcvEffectAnimator.GetCurrentAnimatorStateInfo(3).IsName("Idle") || m_RcvEffectAnimator.IsInTransition(3))
            yield return null;

        Destroy(gameObject);
    }

    /// <summary>
    /// Same failure handling as the claim timeout, for the attribute request; by then the mail has
    /// already been removed from the list.
    /// </summary>
    void RequestPlayerAttributeDataTimeoutAction()
    {
        MonoSingleton<UIManager>.Instance.m_UILoading.HideSmallLoading();
        MonoSingleton<UIManager>.Instance.m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"));
        MonoSingleton<SocketNetManager>.Instance.DisconnectFromServer();
    }
    #endregion
}
