/*
 * Shows a window for picking a pet to put into one slot of the current team. ShowWindow stores the
 * slot index and calls Initial, which builds one icon button per eligible owned pet and refreshes
 * the panels. Clicking an icon calls RefreshChangeMonster, which shows the candidate's stats next
 * to the current pet's, with up and down arrows, and recomputes the team's total HP.
 * ChangeMonsterOK then either swaps two team slots or replaces the slot through UITeamEditPanel.
 * SwitchSortType reorders the icons in the grid and saves the chosen sort type.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;
using Packet;

public class UISelectMonsterWindow : MonoBehaviour {

    /// <summary>
    /// Filled by Initial with one entry per eligible pet. m_UIMonsterButtonTransList starts in the
    /// same order, but sorting reorders only that transform list, so the two lists' orders differ
    /// afterwards.
    /// </summary>
    public List<UIMonsterEditButton> m_MonsterIconList = new List<UIMonsterEditButton>();
    [Header("Editor Ref")]
    public Animator m_WindowAnimator;
    public RectTransform m_MonsterGridTransform;
    public UITeamEditPanel m_UITeamEditPanel;
    public Image m_CurrentMonsterImage, m_CurrentMonsterBuffImage;
    public Text m_CurrentMonsterHPText, m_CurrentMonsterAtkText, m_CurrentMonsterSpdText;
    public Image m_ChangeMonsterImage, m_ChangeMonsterBuffImage;
    public Text m_ChangeMonsterHPText, m_ChangeMonsterAtkText, m_ChangeMonsterSpdText;
    public Text m_TotalPetAmount;
    public Text m_TotalHPText;

    public GameObject m_HealthUpObject, m_HealthDownObject;
    public GameObject m_AttackUpObject, m_AttackDownObject;
    public GameObject m_SpeedUpObject, m_SpeedDownObject; 
    public Animator m_SortWindowAnimator;
    public GameObject m_MonsterPrefab;
    public GameObject m_OKButtonObject;

    [Header("Runtime Ref")]
    public Player m_Player;
    public UITeamEditInfoPanel m_UITeamEditInfoPanel;
    public List<Transform> m_UIMonsterButtonTransList;
    public UIFilterWindow.SortTypeEnumList m_CurrentSortType;

    /// <summary>
    /// Index of the team slot being edited. It stays -1 until ShowWindow sets it, and
    /// RefreshCurrentMonster and RefreshTotalHP index pet_list with it.
    /// </summary>
    private int m_NeedChangePetIndex = -1;
    /// <summary>
    /// Pet code of the candidate picked in this window. -1 means no candidate is picked, and
    /// RefreshCurrentMonster resets it to that on every open.
    /// </summary>
    private int m_CurrntChangePetCode = -1;
    private team m_CurrentTeam;
    private Image m_CurrentChangePetImage;

	// Use this for initialization
	void Start () {
        // Initial and SwitchSortType read m_Player, so this has to run before the first
        // ShowWindow.
        m_Player = MonoSingleton<Player>.Instance;
        m_CurrentSortType = m_Player.m_LocalData.m_SortType;
	}

    void Initial()
    {
        // The icon grid is rebuilt only when the current team object has changed. Reopening the
        // window for the same team reuses the existing buttons and only refreshes them.
        if(m_CurrentTeam != m_Player.m_LocalData.m_CurrentTeam)
        {
            ReleasePanel();

            m_CurrentTeam = m_Player.m_LocalData.m_CurrentTeam;

            int i_Num = 0;
            CharacterParameter _Param;
            string l_BindID = IDConverter.GetStringID(m_CurrentTeam.captain);

            foreach(UserPet _Pet in m_Player.m_RemoteData.user_pet)
            {
                _Param = MonoSingleton<DataCenter>.Instance.GetCharacterParam(_Pet.pet_code);

                // Only pets whose bind ID is "Common" or matches the captain's string ID get a
                // button.
                if (_Param.m_BindHeroID == "Common" || _Param.m_BindHeroID == l_BindID)
                {
                    GameObject objMonsterButton = Instantiate(m_MonsterPrefab) as GameObject;
                    objMonsterButton.transform.SetParent(m_MonsterGridTransform);
                    objMonsterButton.transform.localScale = Vector3.one;

                    UIMonsterEditButton l_UIMonsterEditButton = objMonsterButton.GetComponent<UIMonsterEditButton>();
                    l_UIMonsterEditButton.m_UITeamEditPanel = m_UITeamEditPanel;
                    l_UIMonsterEditButton.m_CharacterData = _Pet;
                    l_UIMonsterEditButton.m_UISelectMonsterWindow = this;
                    // The button's fields are assigned before its own Initial runs.
                    l_UIMonsterEditButton.Initial();

                    m_MonsterIconList.Add(l_UIMonsterEditButton);

                    i_Num++;
                }
            }

            m_UIMonsterButtonTransList = m_MonsterIconList.Select(x => x.transform).ToList();
            m_TotalPetAmount.text = i_Num.ToString();
        }

        RefreshCurrentMonster();
        RefreshTotalHP();
        // Reapplies the stored sort type, so a newly built grid comes up already ordered.
        SwitchSortType(m_CurrentSortType);
    }

    public void RefreshCurrentMonster()
    {
        // Looks up the stats of the pet currently in the slot being edited. m_NeedChangePetIndex
        // must already be a valid slot index here.
        UICharacterParam l_UICharacterParam = m_UITeamEditPanel.m_CharacterParamDic[m_CurrentTeam.pet_list[m_NeedChangePetIndex].pet_code];
        m_CurrntChangePetCode = -1;

        for(int i = 0; i < m_MonsterIconList.Count; i++)
        {
            m_MonsterIconList[i].gameObject.SetActive(true);

            // Both preview panels start with the current pet's sprite. Its buff icon is shown only
            // when its skill is not None.
            if (m_MonsterIconList[i].m_CharacterData.pet_code == m_CurrentTeam.pet_list[m_NeedChangePetIndex].pet_code)
            {
                m_CurrentMonsterImage.sprite = m_MonsterIconList[i].m_MonsterImage.sprite;
                m_ChangeMonsterImage.sprite = m_MonsterIconList[i].m_MonsterImage.sprite;

                m_CurrentMonsterBuffImage.transform.gameObject.SetActive(false);
                m_ChangeMonsterBuffImage.transform.gameObject.SetActive(false);
                if (m_MonsterIconList[i].m_SkillID != SkillID.None)
                {
                    m_CurrentMonsterBuffImage.sprite = m_UITeamEditPanel.m_SkillIconMapping[m_MonsterIconList[i].m_SkillID];
                    m_ChangeMonsterBuffImage.sprite = m_UITeamEditPanel.m_SkillIconMapping[m_MonsterIconList[i].m_SkillID];
                    m_CurrentMonsterBuffImage.transform.gameObject.SetActive(true);
                    m_ChangeMonsterBuffImage.transform.gameObject.SetActive(true);
                }
            }

            m_MonsterIconList[i].InitialStates();

            // The pet already in the slot gets a disabled button so it cannot be picked as its own
            // replacement. Every other button is enabled again.
            if (m_MonsterIconList[i].m_CharacterData.pet_code == m_CurrentTeam.pet_list[m_NeedChangePetIndex].pet_code)
            {
                m_MonsterIconList[i].GetComponent<Button>().interactable = false;
            }
            else
            {
                m_MonsterIconList[i].GetComponent<Button>().interactable = true;
            }
        }

        // The "change" side starts with the same numbers as the "current" side, so all six arrows
        // are hidden until a candidate is picked.
        m_CurrentMonsterHPText.text = l_UICharacterParam.m_HealthPoint.ToString();
        m_ChangeMonsterHPText.text = l_UICharacterParam.m_HealthPoint.ToString();
        
        m_CurrentMonsterAtkText.text = l_UICharacterParam.m_AttackPoint.ToString();
        m_ChangeMonsterAtkText.text = l_UICharacterParam.m_AttackPoint.ToString();
        
        m_CurrentMonsterSpdText.text = l_UICharacterParam.m_SpeedPoint.ToString();
        m_ChangeMonsterSpdText.text = l_UICharacterParam.m_SpeedPoint.ToString();
        
        m_HealthUpObject.SetActive(false);
        m_HealthDownObject.SetActive(false);
        m_AttackUpObject.SetActive(false);
        m_AttackDownObject.SetActive(false);
        m_SpeedUpObject.SetActive(false);
        m_SpeedDownObject.SetActive(false);
    }

    public void RefreshChangeMonster(int _PetCode, Image _Image)
    {
        // Clicking the same candidate again does nothing, which skips the full refresh below.
        if (m_CurrntChangePetCode == _PetCode)
        {
            return;
        }

        m_CurrntChangePetCode = _PetCode;
        // The image is kept for ChangeMonsterOK, which passes it to ChangeMonsterAction.
        m_CurrentChangePetImage = _Image;

        UICharacterParam l_UICharacterParam = m_UITeamEditPanel.m_CharacterParamDic[_PetCode];

        int i;
        for (i = 0; i < m_MonsterIconList.Count; i++ )
        {
            // Hides the selection label on every icon and resets each one. The clicked icon is not
            // shown here setting its own label again.
            m_MonsterIconList[i].m_SelectLableObj.SetActive(false);
            m_MonsterIconList[i].InitialStates();
        }

        m_ChangeMonsterImage.sprite = _Image.sprite;
        m_ChangeMonsterHPText.text = l_UICharacterParam.m_HealthPoint.ToString();
        m_ChangeMonsterAtkText.text = l_UICharacterParam.m_AttackPoint.ToString();
        m_ChangeMonsterSpdText.text = l_UICharacterParam.m_SpeedPoint.ToString();

        SkillID l_SkillID = m_UITeamEditPanel.m_CharacterParamDic[_PetCode].m_SkillID;
        m_ChangeMonsterBuffImage.transform.gameObject.SetActive(false);
        if (l_SkillID != SkillID.None)
        {
            m_ChangeMonsterBuffImage.sprite = m_UITeamEditPanel.m_SkillIconMapping[l_SkillID];
            m_ChangeMonsterBuffImage.transform.gameObject.SetActive(true);
        }

        // Stats of the pet currently in the slot, used as the baseline for the arrows. For
        // example, a candidate with higher HP and lower attack shows the HP up arrow and the
        // attack down arrow, while equal values hide both arrows.
        UICharacterParam l_UIOriginCharacterParam = m_UITeamEditPanel.m_CharacterParamDic[m_CurrentTeam.pet_list[m_NeedChangePetIndex].pet_code];

        if (l_UICharacterParam.m_HealthPoint > l_UIOriginCharacterParam.m_HealthPoint)
        {
            m_HealthUpObject.SetActive(true);
            m_HealthDownObject.SetActive(false);
        }
        else if (l_UICharacterParam.m_HealthPoint < l_UIOriginCharacterParam.m_HealthPoint)
        {
            m_HealthUpObject.SetActive(false);
            m_HealthDownObject.SetActive(true);
        }
        else 
        {
            m_HealthUpObject.SetActive(false);
            m_HealthDownObject.SetActive(false);
        }

        if (l_UICharacterParam.m_AttackPoint > l_UIOriginCharacterParam.m_AttackPoint)
        {
            m_AttackUpObject.SetActive(true);
            m_AttackDownObject.SetActive(false);
        }
        else if (l_UICharacterParam.m_AttackPoint < l_UIOriginCharacterParam.m_AttackPoint)
        {
            m_AttackUpObject.SetActive(false);
            m_AttackDownObject.SetActive(true);
        }
        else 
        {
            m_AttackUpObject.SetActive(false);
            m_AttackDownObject.SetActive(false);
        }

        // Speed is stored as a string, so it is parsed to an int for a numeric comparison. If the
        // text is not an integer, int.Parse throws.
        if (int.Parse(l_UICharacterParam.m_SpeedPoint) > int.Parse(l_UIOriginCharacterParam.m_SpeedPoint))
        {
            m_SpeedUpObject.SetActive(true);
            m_SpeedDownObject.SetActive(false);
        }
        else if (int.Parse(l_UICharacterParam.m_SpeedPoint) < int.Parse(l_UIOriginCharacterParam.m_SpeedPoint))
        {
            m_SpeedUpObject.SetActive(false);
            m_SpeedDownObject.SetActive(true);
        }
        else 
        {
            m_SpeedUpObject.SetActive(false);
            m_SpeedDownObject.SetActive(false);
        }

        RefreshTotalHP();
    }

    public void RefreshTotalHP()
    {
        int l_BattleRank = MonoSingleton<Player>.Instance.m_RemoteAttData.battle_rank;
        // The base is the captain's HP plus battle_rank minus battle_rank / ADV_RANK_BASE, using
        // integer division. For example, with a rank of 25 and a base of 10 the bonus is 25 - 2 =
        // 23.
        int l_TotalHP = MonoSingleton<DataCenter>.Instance.GetCharacterParam(IDConverter.GetStringID(m_CurrentTeam.captain)).m_HealthPoint + (l_BattleRank - l_BattleRank / GameSetting.ADV_RANK_BASE);
        bool l_HasSamePet = false;

        if(m_CurrntChangePetCode != -1)
        {
            // Checks whether the candidate already sits in another slot. Only slots 0 to 3 are
            // read, so pet_list needs at least four entries.
            for (int i = 0; i < 4; i++)
            {
                if (i != m_NeedChangePetIndex && m_CurrentTeam.pet_list[i].pet_code == m_CurrntChangePetCode)
                {
                    l_HasSamePet = true;
                    break;
                }
            }
        }

        for (int i = 0; i < 4; i++)
        {
            // The candidate's HP replaces the edited slot's HP only when the candidate is not
            // already elsewhere in the team. A swap keeps the same four pets, so in that case all
            // original HP values are summed. For example, with slot HPs 10, 20, 30, 40, editing
            // slot 0 with a new pet of 50 HP gives 140 plus the base. Picking the pet from slot 2
            // instead keeps 100 plus the base.
            if(i == m_NeedChangePetIndex && m_CurrntChangePetCode != -1 && !l_HasSamePet)
            {
                l_TotalHP += m_UITeamEditPanel.m_CharacterParamDic[m_CurrntChangePetCode].m_HealthPoint;
            }
            else
            {
                l_TotalHP += m_UITeamEditPanel.m_CharacterParamDic[m_CurrentTeam.pet_list[i].pet_code].m_HealthPoint;
            }
        }

        m_TotalHPText.text = l_TotalHP.ToString();
    }

    /// <summary>
    /// Closes the window without applying anything. The chosen candidate code stays until the next
    /// RefreshCurrentMonster resets it.
    /// </summary>
    public void QuitSelectMonster()
    {
        for (int i = 0; i < m_MonsterIconList.Count; i++)
        {
            m_MonsterIconList[i].m_SelectLableObj.SetActive(false);
        }

        HideWindow();
    }

    public void ChangeMonsterOK()
    {
        if (m_CurrntChangePetCode != -1)
        {
            int l_SwapPetIndex = -1;
            for (int i = 0; i < m_CurrentTeam.pet_list.Count; i++ )
            {
                // The loop does not break, so if several other slots hold this pet code, the last
                // one is swapped.
                if(i != m_NeedChangePetIndex && m_CurrntChangePetCode == m_CurrentTeam.pet_list[i].pet_code)
                {
                    l_SwapPetIndex = i;

                }
            }
            
            // If the candidate is already in the team, the two slots trade places. Otherwise the
            // edited slot is replaced with the candidate and its icon image.
            if(l_SwapPetIndex != -1)
            {
                m_UITeamEditPanel.SwapMonsterAction(m_NeedChangePetIndex, l_SwapPetIndex);
            }
            else
            {
                m_UITeamEditPanel.ChangeMonsterAction(m_CurrntChangePetCode, m_CurrentChangePetImage, m_NeedChangePetIndex);
            }
        }

        for (int i = 0; i < m_MonsterIconList.Count; i++)
        {
            m_MonsterIconList[i].m_SelectLableObj.SetActive(false);
        }

        // Re-enables every button, including the one RefreshCurrentMonster disabled for the slot's
        // current pet.
        for (int i = 0; i < m_MonsterIconList.Count; i++)
        {
            m_MonsterIconList[i].GetComponent<Button>().interactable = true;
        }

        HideWindow();
    }
    
    public void ReleasePanel()
    {
        // Both lists are emptied before the child objects are destroyed, so nothing keeps pointing
        // at the old buttons. Unity destroys the objects at the end of the frame, not immediately.
        m_UIMonsterButtonTransList.Clear();
        m_MonsterIconList.Clear();
        foreach (Transform child in m_MonsterGridTransform)
            Destroy(child.gameObject);
    }
    
    public bool IsOpenWindow()
    {
        // The window counts as open while the animator's "InOut" bool is true, which ShowWindow
        // and HideWindow set.
        if (m_WindowAnimator.GetBool("InOut")) { return true; }
        return false;
    }

    public void ShowWindow(int _PetIdx)
    {
        // Resets only the grid's horizontal position and keeps its vertical one.
        m_MonsterGridTransform.anchoredPosition = new Vector2(0f, m_MonsterGridTransform.anchoredPosition.y);

        // The slot index has to be set before Initial, because RefreshCurrentMonster and
        // RefreshTotalHP index the team with it.
        m_NeedChangePetIndex = _PetIdx;
        Initial();

        m_WindowAnimator.SetBool("InOut", true);
    }

    public void HideWindow()
    {
        m_WindowAnimator.SetBool("InOut", false);
    }

    public bool IsOpenSortWindow()
    {
        if(m_SortWindowAnimator.GetBool("InOut")) { return true; }
        return false;
    }

    public void OpenSortWindow()
    {
        m_SortWindowAnimator.SetBool("InOut", true);
        MonoSingleton<AudioManager>.Instance.PlayFlowSE(FlowSEList.SE_F_016);
    }

    public void CloseSortWindow()
    {
        m_SortWindowAnimator.SetBool("InOut", false);
    }

    public void SwitchSortType(UIFilterWindow.SortTypeEnumList _SortType)
    {
        // The sound plays only when the sort window is open, so a sort picked there is heard,
        // while the re-sort Initial runs with the sort window closed stays silent.
        if (IsOpenSortWindow())
        {
            MonoSingleton<AudioManager>.Instance.PlayFlowSE(FlowSEList.SE_F_016);
        }

        // Rarity order comes first. Because OrderBy keeps the existing order for equal keys,
        // rarity decides between pets that tie on the chosen key. An unknown sort type hits the
        // default case and keeps the rarity order, with m_CurrentSortType already set to Rarity.
        SortByRarity();

        switch (_SortType)
        {
            case (UIFilterWindow.SortTypeEnumList.ObtainDate):
                SortByObtainDate();
                break;
            case (UIFilterWindow.SortTypeEnumList.Rarity):
                SortByRarity();
                break;
            case (UIFilterWindow.SortTypeEnumList.HP):
                SortByHP();
                break;
            case (UIFilterWindow.SortTypeEnumList.AtkPoint):
                SortByAtkPoint();
                break;
            case (UIFilterWindow.SortTypeEnumList.SpdPoint):
                SortBySpdPoint();
                break;
            default:
                break;
        }

        m_SortWindowAnimator.SetBool("InOut", false);
        // Saves the sort type set by the sort methods, not the argument, so the fallback to Rarity
        // is what gets stored.
        m_Player.m_LocalData.m_SortType = m_CurrentSortType;

        for (int i = 0; i < m_MonsterIconList.Count; i++)
        {
            // Each button refreshes the info it shows for the active sort type.
            m_MonsterIconList[i].RefreshMonsterInfo(m_CurrentSortType);
        }
    }

    void SortByObtainDate()
    {
        m_CurrentSortType = UIFilterWindow.SortTypeEnumList.ObtainDate;
        // Each sort method records its type, orders the transform list ascending by its key and
        // then applies that order to the grid.
        m_UIMonsterButtonTransList = m_UIMonsterButtonTransList.OrderBy(x => x.GetComponent<UIMonsterEditButton>().m_CharacterData.create_date).ToList();
        ReorderTrans();     
    }

    void SortByRarity()
    {
        m_CurrentSortType = UIFilterWindow.SortTypeEnumList.Rarity;
        m_UIMonsterButtonTransList = m_UIMonsterButtonTransList.OrderBy(x => x.GetComponent<UIMonsterEditButton>().m_CharacterParam.m_Rarity).ToList();
        ReorderTrans();
    }

    void SortByHP()
    {
        m_CurrentSortType = UIFilterWindow.SortTypeEnumList.HP;
        m_UIMonsterButtonTransList = m_UIMonsterButtonTransList.OrderBy(x =>x.GetComponent<UIMonsterEditButton>().m_CharacterParam.m_HealthPoint).ToList();
        ReorderTrans();
    }

    void SortByAtkPoint()
    {
        m_CurrentSortType = UIFilterWindow.SortTypeEnumList.AtkPoint;
        m_UIMonsterButtonTransList = m_UIMonsterButtonTransList.OrderBy(x => x.GetComponent<UIMonsterEditButton>().m_CharacterParam.m_AttackPoint).ToList();
        ReorderTrans();
    }

    void SortBySpdPoint()
    {
        m_CurrentSortType = UIFilterWindow.SortTypeEnumList.SpdPoint;
        // Speed is sorted as a parsed int, not as text. If the text is not an integer, int.Parse
        // throws.
        m_UIMonsterButtonTransList = m_UIMonsterButtonTransList.OrderBy(x => int.Parse(x.GetComponent<UIMonsterEditButton>().m_CharacterParam.m_SpeedPoint)).ToList();
        ReorderTrans(); 
    }

    void ReorderTrans()
    {
        // Moving each transform to the front in ascending list order leaves the last one first. So
        // the grid shows the largest key first. For example, keys 1, 3, 2 sort to 1, 2, 3 and show
        // as 3, 2, 1.
        foreach (Transform l_ButtonTrans in m_UIMonsterButtonTransList)
        {
            l_ButtonTrans.SetAsFirstSibling();
        }
        
        var l_GridLayoutGroup = m_MonsterGridTransform.GetComponent<GridLayoutGroup>();
        // Turning the GridLayoutGroup off and on again makes it lay out the children in the new
        // sibling order.
        l_GridLayoutGroup.enabled = false;
        l_GridLayoutGroup.enabled = true;
    }
}
