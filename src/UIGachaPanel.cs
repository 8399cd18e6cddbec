/*
 * Builds and tears down the lobby gacha list. Initial shows the player's gold and combined emerald
 * balance, then instantiates one UIGacha card for each machine in DataCenter's m_GachaDataList
 * that passes the tutorial, free-gacha and start-time filters. Each card gets its machine data and
 * Initial before it is parented into the layout grid. Update returns to the main menu on escape.
 * Disabling the panel destroys the cards and clears the shared machine list, so the list must be
 * refilled before the next Initial.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class UIGachaPanel : MonoBehaviour
{
    [Header("Runtime Param.")]
    public bool m_isInGachaFlow = false;
    [Header("Editor Ref.")]
    public Text m_GoldTextComponent = null;
    public Text m_EmeraldTextComponent = null;
    public HorizontalLayoutGroup m_GachaListGrid;
    public Transform m_HomeButtonTransform;
    [Space(10f)]
    public UIGacha m_GoldGachaPrefab = null;
    public UIGacha m_EmeraldGachaPrefab = null;
    public UIGacha m_EventGachaPrefab = null;
    public UIGacha m_FreeGachaPrefab = null;
    [Header("Editor Param.")]
    [Tooltip("使用箭頭切換的速度(Default = 3000.0)")]
    public float m_CutoverSpeed;
    [Tooltip("拖動結束後定位的速度(Default = 500.0)")]
    public float m_RelocationSpeed;

    /// <summary>
    /// Keeps the list to one free-machine card per Initial, even if the data holds several 400001
    /// entries.
    /// </summary>
    private bool m_isExistFreeGacha = false;
    /// <summary>
    /// True until Initial runs and again after GachaPanelEnd, so escape triggers the return to the
    /// main menu only once.
    /// </summary>
    private bool m_isBackToLobby = true;

    private void OnEnable()
    {
        m_isInGachaFlow = false;
    }

    private void Start()
    {
        try
        {
            // Resets the Btn flag of the multiple-character result window; any exception from this
            // chain of references is ignored.
            MonoSingleton<UIManager>.Instance.m_UILobby.m_UIGetMultipleCharacterWindow.m_WindowAnimatorComponent.SetBool("Btn", false);
        }
        catch { }
    }

    private void Update()
    {
        // Escape counts only after the lobby page change has completed, outside a pull flow, and
        // before a return is already under way.
        if (MonoSingleton<StageManager>.Instance.IsLobbyPageUIChangeComplete() == true &&
            m_isInGachaFlow == false && m_isBackToLobby == false &&
            MonoSingleton<UIManager>.Instance.m_UILoading.IsClickEscape() == true)
        {
            GachaPanelEnd();
        }
    }

    public void Initial()
    {
        m_isBackToLobby = false;
        m_isExistFreeGacha = false;
        m_GoldTextComponent.text = MonoSingleton<Player>.Instance.m_RemoteAttData.account_gold.ToString();
        m_EmeraldTextComponent.text = (MonoSingleton<Player>.Instance.m_RemoteAttData.account_emerald + MonoSingleton<Player>.Instance.m_RemoteAttData.official_emerald).ToString();

        foreach (Packet.GashaponMachine GachaData in MonoSingleton<DataCenter>.Instance.m_GachaDataList)
        {
            // Until the tutorial is complete, only machine 300001 is listed.
            if (MonoSingleton<Player>.Instance.m_TutorialProgress != TutorialProgress.TutorialProgressComplete)
            {
                //新手狀態固定開啟戒火之種
                if (GachaData.machine_code != 300001)
                {
                    continue;
                }
            }
            else
            {
                //免費轉蛋
                if (MonoSingleton<Player>.Instance.m_FreeGachaStatus > 0 && MonoSingleton<Player>.Instance.m_FreeGachaRemainTimes > 0)
                {
                    // While the player has a positive free status and free pulls left, only the
                    // free machine 400001 is listed and every other machine is skipped; otherwise
                    // the free machine is hidden.
                    if (GachaData.machine_code != 400001)
                    {
                        continue;
                    }
                }
                else if (GachaData.machine_code == 400001)
                {
                    continue;
                }
            }

            //時間驗證
            DateTime StartingDate = DateTime.MinValue;
            StartingDate = DateTime.SpecifyKind(StartingDate, DateTimeKind.Utc);
            // A starting_date of 0 means always open. A yyyyMMddHHmm value is marked UTC and moved
            // back 8 hours, the same conversion UIGacha uses for expiry. An unparsable value gives
            // MaxValue, which keeps the machine hidden.
            if (GachaData.starting_date == 0L)
            {
                StartingDate = DateTime.MinValue;
                StartingDate = DateTime.SpecifyKind(StartingDate, DateTimeKind.Utc);
            }
            else if (DateTime.TryParseExact(GachaData.starting_date.ToString(), "yyyyMMddHHmm", null, System.Globalization.DateTimeStyles.None, out StartingDate))
            {
                StartingDate = DateTime.SpecifyKind(StartingDate, DateTimeKind.Utc);
                StartingDate = StartingDate.AddHours(-8);
            }
            else
            {
                StartingDate = DateTime.MaxValue;
                StartingDate = DateTime.SpecifyKind(StartingDate, DateTimeKind.Utc);
            }

            // A machine is listed only once the current UTC time is strictly past its start.
            if (DateTime.UtcNow <= StartingDate)
            {
                continue;
            }
            // Each machine code picks its card prefab, and codes not listed here produce no card.
            switch (GachaData.machine_code)
            {
                case 100001: //寶石轉蛋
                    {
                        UIGacha gachaInstance = GameObject.Instantiate(m_EmeraldGachaPrefab) as UIGacha;
                        gachaInstance.m_GachaData = GachaData;
                        // Initial runs before parenting and before the card's Start, which reads
                        // what Initial set.
                        gachaInstance.Initial();
                        gachaInstance.transform.SetParent(m_GachaListGrid.transform);
                        gachaInstance.transform.localPosition = Vector3.zero;
                        // Scale is reset because SetParent keeps world scale; the layout group
                        // places the card.
                        gachaInstance.transform.localScale = Vector3.one;
                        break;
                    }
                case 200001: //金幣轉蛋
                    {
                        UIGacha gachaInstance = GameObject.Instantiate(m_GoldGachaPrefab) as UIGacha;
                        gachaInstance.m_GachaData = GachaData;
                        gachaInstance.Initial();
                        gachaInstance.transform.SetParent(m_GachaListGrid.transform);
                        gachaInstance.transform.localPosition = Vector3.zero;
                        gachaInstance.transform.localScale = Vector3.one;
                        break;
                    }
                case 300001: //限定轉蛋
                    {
                        UIGacha gachaInstance = GameObject.Instantiate(m_EventGachaPrefab) as UIGacha;
                        gachaInstance.m_GachaData = GachaData;
                        gachaInstance.Initial();
                        gachaInstance.transform.SetParent(m_GachaListGrid.transform);
                        gachaInstance.transform.localPosition = Vector3.zero;
                        gachaInstance.transform.localScale = Vector3.one;
                        break;
                    }
                case 400001: //免費轉蛋
                    // Only the first free-machine entry gets a card.
                    if (m_isExistFreeGacha == true)
                    {
                        break;
                    }
                    UIGacha gachaInstance2 = GameObject.Instantiate(m_FreeGachaPrefab) as UIGacha;
                    gachaInstance2.m_GachaData = GachaData;
                    gachaInstance2.Initial();
                    gachaInstance2.transform.SetParent(m_GachaListGrid.transform);
                    gachaInstance2.transform.localPosition = Vector3.zero;
                    gachaInstance2.transform.localScale = Vector3.one;
                    m_isExistFreeGacha = true;
                    break;
            }
        }
    }

    public void GachaPanelEnd()
    {
        // Set first so Update does not call this again while the phase change runs.
        m_isBackToLobby = true;
        MonoSingleton<StageManager>.Instance.m_LobbyStage.ChangePhaseToMainMenuFromGacha();
    }

    private void OnDisable()
    {
        // Leaving the page destroys the cards and empties the shared machine list, so the next
        // visit's Initial depends on the list being refilled.
        ReleaseGachaList();

        if (MonoSingleton<DataCenter>.Instance.m_GachaDataList != null)
        {
            MonoSingleton<DataCenter>.Instance.m_GachaDataList.Clear();
        }
    }

    private void Release()
    {
        ReleaseGachaList();

        if (MonoSingleton<DataCenter>.Instance.m_GachaDataList != null)
        {
            MonoSingleton<DataCenter>.Instance.m_GachaDataList.Clear();
        }
    }

    private void ReleaseGachaList()
    {
        // Destroy takes effect at the end of the frame, so children can be destroyed while
        // iterating them.
        foreach (Transform gachaTrans in m_GachaListGrid.transform)
        {
            Destroy(gachaTrans.gameObject);
        }
    }

    public void PlayFlowSE(FlowSEList _FlowSE)
    {
        MonoSingleton<AudioManager>.Instance.PlayFlowSE(_FlowSE);
    }

    public void GoToNextCacha()
    {
    }

    public void GoToPreviousGacha()
    {
    }
}
