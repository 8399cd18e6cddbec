/*
 * Drives a lobby team-editing panel in which the player picks a team from a horizontal boat strip
 * and fills it with a captain, four pets, one item, one orb and one dice. Initial builds the item,
 * orb and dice grids from the player's remote item list, and OnDisable destroys every grid child
 * again. The m_CurrentEditTeam setter is the hub: changing the team clears the monster grid,
 * refreshes the other grids, the count label and the stat texts, and writes the choice back to the
 * player's local data. The monster grid is rebuilt by the RefreshMonsterGridButton coroutine, and
 * m_isLoadFinish blocks team switching until that rebuild is done. Update moves a hidden scroll
 * dummy toward the selected team's page and routes the Escape key to the topmost open popup or to
 * QuitEdit.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class UITeamPanel : MonoBehaviour
{
	[Header("Runtime Ref.")]
    public Player m_Player;
	public LobbyStage m_LobbyStage;

	public UITeamBoatList m_UITeamBoatList;

	/// <summary>
	/// Backing field for m_CurrentEditTeam. OnDisable sets it to null directly so that no refresh
	/// runs against a null team, and the next OnEnable then assigns it through the setter.
	/// </summary>
	private Packet.team _CurrentEditTeam;
	public Packet.team m_CurrentEditTeam
	{
		get
		{
			return _CurrentEditTeam;
		}
		// The refresh chain runs only when a different team object is assigned. The write-back to
		// the player's current team runs on every assignment, including a repeat of the same team.
		set
		{
			if (_CurrentEditTeam != value)
			{
				_CurrentEditTeam = value;
				// This clears and destroys the monster buttons without rebuilding them. The
				// rebuild happens later, in RefreshMonsterGridButton, started from OnEnable or
				// from UpdateDummyPosition once the strip has settled.
				RefreshMonsterGridButtonStates();
				RefreshItemGridButtonStates();
				RefreshOrbGridButtonStates();
				RefreshDiceGridButtonStates();
				RefreshGridCountInfo();
				RefreshTotalHP();
				CloseCharacterParam();
				UpdateTeamInfomation();
			}

			m_Player.m_LocalData.m_CurrentTeam = _CurrentEditTeam;
		}
	}

	public UIMonsterButton[] m_ButtonAry;
	public List<UIMonsterButton> m_UIMonsterButtonList;
	public List<Transform> m_UIMonsterButtonTransList;

	[Header("Runtime Param.")]
    public LobbyStage.PhaseList m_PrePhase;

    /// <summary>
    /// Starts true and is set false by Initial. QuitEdit sets it true again, which stops Update
    /// from calling QuitEdit a second time on later Escape presses.
    /// </summary>
    private bool m_isBackToLobby = true;
    /// <summary>
    /// Set false while RefreshMonsterGridButton is building or waiting on sprites. GoToNextTeam and
    /// GoToPreviousTeam do nothing until it is true again.
    /// </summary>
    private bool m_isLoadFinish = true;

    public bool m_IsGoing;
    /// <summary>
    /// True from a team switch until the dummy reaches the target page. While it is set, Update
    /// keeps calling UpdateDummyPosition and the team arrows are ignored.
    /// </summary>
    private bool m_isChangeTeam;
    public UIFilterWindow.SortTypeEnumList currentSortType;


	[Header("Editor Ref.")]
    public RectTransform m_PanelRecTransform;

    public UIMonsterButton m_MonsterPrefab;
    public UITeamBuildItemButton m_ItemPrefab;
	public UITeamBuildOrbButton m_OrbPrefab;
	public UITeamBuildDiceButton m_DicePrefab;
    public Text m_GridCountInfo;
    public RectTransform m_HeroGridTransform;
    public RectTransform m_MonsterGridTransform;
    public ScrollRect monsterGridScrollRect;
    public RectTransform m_ItemGridTransform;
	public RectTransform m_OrbGridTransform;
	public RectTransform m_DiceGridTransform;
	public Transform m_BtnCollection;


	[Tooltip("使用箭頭切換的速度( Default = 3000.0 )")]
    [Header("Editor Param.")]
    public float m_CutoverSpeed;
	[Tooltip("拖動結束後定位的速度( Default = 500.0 )")]
	public float m_RelocationSpeed;
	public ScrollRect m_DummyScrollRect;
	public RectTransform m_BoatScrollDummy;

    public Text m_TeamTotalHPTextComponent;
    public Animator m_CharacterParamColloctionAnimator;
    public Animator[] m_CharacterParamAnimatorAry;
    public Text[] m_CharacterParamAtkTextComponentAry;
    public Text[] m_CharacterParamSpdTextComponentAry;

    [Space(10)]
    public GameObject m_OKBtnObj;
    public GameObject m_HomeBtnObj;
    public GameObject m_ArrowCollectionObj;
    public Toggle m_SwitchMonsterBtn;
    public Toggle m_SwitchItemBtn;
    public Toggle m_SwitchOrbBtn;
    public Toggle m_SwitchDiceBtn;
    public Animator sortWindowAnimator;

    public GameObject arrowButtonLeft;
    public GameObject arrowButtonRight;
    [Space(10)]
    public Button sortSwitchButton;

    /// <summary>
    /// When m_isNeedRefreshIcon is set, Update activates one button of m_CurrentHeroMonsterList
    /// every 0.05 seconds, starting at m_RefreshIconIdx, until it passes the last button.
    /// </summary>
    private bool m_isNeedRefreshIcon;
    private int m_RefreshIconIdx;
    private float m_WaitRefreshIconTime;
	

	void Awake()
	{
		// Caches the boat list from the lobby scene root. Initial fetches it again before it
		// positions the list.
		m_UITeamBoatList = MonoSingleton<SceneManager>.Instance.m_LobbySceneRoot.m_TeamPanel.m_TeamBoatList;
	}

	//--------------------------

	public void Initial()
	{
		// Enables the Escape-to-quit branch in Update for this editing session.
		m_isBackToLobby = false;

		if (m_LobbyStage == null)
		{
			m_LobbyStage = MonoSingleton<StageManager>.Instance.m_LobbyStage;
		}

		if (m_Player == null)
		{
			m_Player = MonoSingleton<Player>.Instance;
		}
        // Each owned team gets one 1280-pixel page on the dummy. For example, three teams give a
        // width of 3840.
        m_BoatScrollDummy.sizeDelta = new Vector2(1280 * m_Player.m_LocalData.m_OwnedTeam.Count, m_BoatScrollDummy.sizeDelta.y);

		IniMonsterPanel();
		IniItemPanel();
		IniOrbPanel();
		IniDicePanel();

        // Puts the dummy on the current team's page. For example, index 2 gives x = -2560. If the
        // current team is not in the owned list, IndexOf returns -1 and x becomes +1280.
        Vector2 _pos = new Vector2(-1 * m_Player.m_LocalData.m_OwnedTeam.IndexOf(m_Player.m_LocalData.m_CurrentTeam) * 1280f, 0.0f);
        m_BoatScrollDummy.anchoredPosition = _pos;
        m_UITeamBoatList = MonoSingleton<SceneManager>.Instance.m_LobbySceneRoot.m_TeamPanel.m_TeamBoatList;
        m_UITeamBoatList.SetBoatListPosition(m_BoatScrollDummy.anchoredPosition.x);
        m_BtnCollection.GetComponent<RectTransform>().position = Vector3.zero;
	}

    void OnEnable()
    {
        // SetBoatPos does anything only while m_IsGoing is set.
        SetBoatPos(m_BoatScrollDummy.anchoredPosition);
		// Only the first enable after OnDisable finds null here. The assignment goes through the
		// setter, so the full refresh runs.
		if (m_CurrentEditTeam == null)
		{
        	m_CurrentEditTeam = MonoSingleton<Player>.Instance.m_LocalData.m_CurrentTeam;
		}
		// Rebuilds the monster grid for the current captain. The other three grids already exist,
		// so only their interactable and visible states are updated.
		StartCoroutine(RefreshMonsterGridButton());
		RefreshItemGridButtonStates();
		RefreshOrbGridButtonStates();
		RefreshDiceGridButtonStates();
    }

	/// <summary>
	/// Destroys the children of all four grids and drops the edit team. Initial has to run again
	/// before the item, orb and dice grids are populated again.
	/// </summary>
	void OnDisable()
	{
		ReleaseMonsterPanel();
		ReleaseItemPanel();
		ReleaseOrbPanel();
		ReleaseDicePanel();
		_CurrentEditTeam = null;
	}
	
	//--------------------------

	void Update()
	{
		if (m_isChangeTeam)
		{
			UpdateDummyPosition();
		}

        // Escape is handled by the first open popup in this order: hero data page, monster data
        // page, sort window. Only when none of them is open does it quit the editor. Each popup
        // closes only after its animator is ready.
        if (MonoSingleton<StageManager>.Instance.IsLobbyPageUIChangeComplete())
        {
            if (MonoSingleton<UIManager>.Instance.m_UILobby.m_UIHeroRoleDataPanel.IsOpenPage())
            {
                if (MonoSingleton<UIManager>.Instance.m_UILobby.m_UIHeroRoleDataPanel.IsAnimatorStateReady())
                {
                    if (MonoSingleton<UIManager>.Instance.m_UILoading.IsClickEscape())
                    {
                        MonoSingleton<UIManager>.Instance.m_UILobby.m_UIHeroRoleDataPanel.ClosePage();
                    }
                }
            }
            else if (MonoSingleton<UIManager>.Instance.m_UILobby.m_UIMonsterRoleDataPanel.IsOpenPage())
            {
                if (MonoSingleton<UIManager>.Instance.m_UILobby.m_UIMonsterRoleDataPanel.IsAnimatorStateReady())
                {
                    if (MonoSingleton<UIManager>.Instance.m_UILoading.IsClickEscape())
                    {
                        MonoSingleton<UIManager>.Instance.m_UILobby.m_UIMonsterRoleDataPanel.ClosePage();
                    }
                }
            }
            else if (sortWindowAnimator.GetBool("InOut"))
            {
                // normalizedTime above 1 with no transition in progress means the sort window's
                // opening animation has finished. An Escape press during the animation is ignored.
                if (sortWindowAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime > 1f && !sortWindowAnimator.IsInTransition(0))
                {
                    if (MonoSingleton<UIManager>.Instance.m_UILoading.IsClickEscape())
                    {
                        sortWindowAnimator.SetBool("InOut", false);
                    }
                }
            }
            else if (!m_isBackToLobby && MonoSingleton<UIManager>.Instance.m_UILoading.IsClickEscape())
            {
                QuitEdit();
            }
        }

        if (m_isNeedRefreshIcon)
        {
            m_WaitRefreshIconTime -= Time.deltaTime;

            if (m_WaitRefreshIconTime <= 0.0f)
            {
                // Resets the countdown, so icons appear at a rate of one per 0.05 seconds rather
                // than all in one frame.
                m_WaitRefreshIconTime = 0.05f;

                m_CurrentHeroMonsterList[m_RefreshIconIdx].gameObject.SetActive(true);
                
                m_RefreshIconIdx++;

                if (m_RefreshIconIdx == m_CurrentHeroMonsterList.Count)
                {
                    m_isNeedRefreshIcon = false;
                }
            }
        }
	}

    /// <summary>
    /// Slides the dummy one frame's step toward the current team's page. The speed depends on
    /// whether the move came from an arrow press. For example, at 3000 px/s and a 0.02 s frame, the
    /// step is 60 px, so one page of 1280 px takes about 22 frames.
    /// </summary>
    void UpdateDummyPosition()
    {
        int _teaIndex = (m_Player.m_LocalData.m_OwnedTeam.IndexOf(m_CurrentEditTeam));
        // Vector2.MoveTowards lands exactly on the target when the remaining distance is no larger
        // than the step. That is why the exact float comparison eventually succeeds and the else
        // branch runs.
        if (m_BoatScrollDummy.anchoredPosition.x != -1 * _teaIndex * 1280.0f)
        {
            Vector2 _targetDummyPos = new Vector2(-1 * _teaIndex * 1280.0f, 0.0f);

            if (m_IsGoing)
            {
                m_BoatScrollDummy.anchoredPosition = Vector2.MoveTowards(m_BoatScrollDummy.anchoredPosition, _targetDummyPos, m_CutoverSpeed * Time.deltaTime);
            }
            else
            {
                m_BoatScrollDummy.anchoredPosition = Vector2.MoveTowards(m_BoatScrollDummy.anchoredPosition, _targetDummyPos, m_RelocationSpeed * Time.deltaTime);
            }
        }
        else
        {
            // Arrival ends the switch: the flags are cleared, the boat list shows the new team,
            // and the monster grid that the setter cleared is rebuilt.
            m_IsGoing = false;
            m_isChangeTeam = false;
            m_UITeamBoatList.RefreshTeamBoatPresentTeam();
            StartCoroutine(RefreshMonsterGridButton());
        }
    }

	void IniMonsterPanel()
	{
		if (m_Player.m_RemoteData.user_pet != null)
		{
		}

		// Empties the data center's list of new character IDs each time the panel is initialised.
		MonoSingleton<DataCenter>.Instance.m_Data.newCharacterIDList.Clear();
	}

	void ReleaseMonsterPanel()
	{
		// Destroy is deferred to the end of the frame, so these children remain under the grid for
		// the rest of the current frame.
		foreach(Transform _Grid in m_MonsterGridTransform)
		{
			Destroy(_Grid.gameObject);
		}
	}

	void IniItemPanel()
	{
		// Integer division by 100000 keeps the leading digits of item_code as a category. For
		// example, 412345 / 100000 = 4, so that entry goes to the item grid. Category 5 fills the
		// orb grid and category 3 fills the dice grid.
		List<Packet.UserItem> _ItemList = m_Player.m_RemoteData.user_item.FindAll(x => (x.item_code / 100000) == 4);
		foreach(Packet.UserItem _Item in _ItemList)
		{
			UITeamBuildItemButton _UIItem = Instantiate(m_ItemPrefab);
			// The button is parented and its scale reset to one before Initial, so it sits in the
			// grid's layout at its natural size.
			_UIItem.transform.SetParent(m_ItemGridTransform);
			_UIItem.transform.localScale = Vector3.one;
			_UIItem.m_ItemData = _Item;
			// Each grid button gets the panel rect as its drag parent. The orb and dice loops
			// below do the same.
			_UIItem.m_OnDragParentTransform = m_PanelRecTransform;
			_UIItem.Initial();
		}
	}
	
	void ReleaseItemPanel()
	{
		foreach(Transform _Grid in m_ItemGridTransform)
		{
			Destroy(_Grid.gameObject);
		}
	}

	void IniOrbPanel()
	{
		List<Packet.UserItem> _OrbList = m_Player.m_RemoteData.user_item.FindAll(x => (x.item_code / 100000) == 5);
		foreach(Packet.UserItem _Orb in _OrbList)
		{
			UITeamBuildOrbButton _UIOrb = Instantiate(m_OrbPrefab);
			_UIOrb.transform.SetParent(m_OrbGridTransform);
			_UIOrb.transform.localScale = Vector3.one;
			_UIOrb.m_OrbData = _Orb;
			_UIOrb.m_OnDragParentTransform = m_PanelRecTransform;
			_UIOrb.Initial();
		}
	}
	
	void ReleaseOrbPanel()
	{
		foreach(Transform _Grid in m_OrbGridTransform)
		{
			Destroy(_Grid.gameObject);
		}
	}

	void IniDicePanel()
	{
		List<Packet.UserItem> _DiceList = m_Player.m_RemoteData.user_item.FindAll(x => (x.item_code / 100000) == 3);
		foreach(Packet.UserItem _Dice in _DiceList)
		{
			UITeamBuildDiceButton _UIDice = Instantiate(m_DicePrefab);
			_UIDice.transform.SetParent(m_DiceGridTransform);
			_UIDice.transform.localScale = Vector3.one;
			_UIDice.m_DiceData = _Dice;
			_UIDice.m_OnDragParentTransform = m_PanelRecTransform;
			_UIDice.Initial();
		}
	}

	void ReleaseDicePanel()
	{
		foreach(Transform _Grid in m_DiceGridTransform)
		{
			Destroy(_Grid.gameObject);
		}
	}

	//--------------------------

	public void ChangeHero(int _heroID)
	{
		// The captain is set on the team directly. The setter is not triggered, so only the
		// refreshes listed below run.
		m_CurrentEditTeam.captain = _heroID;
		RefreshDiceGridButtonStates();
		// RefreshMonsterGridButtonStates destroys the old monster buttons, but the destruction is
		// deferred. DetachChildren removes them from the grid at once, so the coroutine's
		// GetComponentsInChildren and the count label see only the new buttons.
		RefreshMonsterGridButtonStates();
		m_MonsterGridTransform.DetachChildren();
		StartCoroutine(RefreshMonsterGridButton());
		UpdateTeamInfomation();
		// Seat 0 of the displayed boat is the captain, so pets use seats 1 to 4.
		m_UITeamBoatList.m_CurrentDisplayTeamBoat.ChangeCharacter(0, IDConverter.GetStringID(_heroID));
	}

	public void ChangeCharacter(int _CharacterIndex, string _CharacterID)
	{
		int _PetNumID = IDConverter.GetNumericID(_CharacterID);

		// Stores the owned pet whose pet_code matches the given ID into the chosen slot. If no
		// owned pet matches, Find returns null for that slot.
		m_CurrentEditTeam.pet_list[_CharacterIndex] = m_Player.m_RemoteData.user_pet.Find( x => x.pet_code == _PetNumID );

		RefreshMonsterGridButtonUsedState();
		RefreshGridMonsterCountInfo();
		// The stat text arrays and the boat seats put the captain at index 0, so pet slot
		// _CharacterIndex is shown at _CharacterIndex + 1.
		ChangeCharacterParam(_CharacterIndex + 1, _CharacterID);
		RefreshTotalHP();

		// Opens the stat panel the first time a pet is placed and leaves it open on later
		// placements.
		if (!m_CharacterParamColloctionAnimator.GetBool("Info"))
		{
        	m_CharacterParamColloctionAnimator.SetBool("Info", true);
		}

		m_UITeamBoatList.m_CurrentDisplayTeamBoat.ChangeCharacter(_CharacterIndex + 1, _CharacterID);
	}

	public void ChangeItem(string _ItemID)
	{
		m_CurrentEditTeam.item_code = IDConverter.GetNumericID(_ItemID);

		RefreshItemGridButtonStates();

		m_UITeamBoatList.m_CurrentDisplayTeamBoat.ChangeItem(_ItemID);

		// During the team-edit tutorial step, equipping an item advances the tutorial coroutine on
		// the lobby stage.
		if (m_Player.m_TutorialProgress == TutorialProgress.TutorialProgressTeamEdit)
		{
			StartCoroutine(m_LobbyStage.TeamEditTutorial_4());
		}
	}

	public void ChangeOrb(string _OrbID)
	{
		m_CurrentEditTeam.bead_code = IDConverter.GetNumericID(_OrbID);

		RefreshOrbGridButtonStates();

		m_UITeamBoatList.m_CurrentDisplayTeamBoat.ChangeOrb(_OrbID);
	}

	public void ChangeDice(string _DiceID)
	{
		m_CurrentEditTeam.dice_code = IDConverter.GetNumericID(_DiceID);

		RefreshDiceGridButtonStates();

		m_UITeamBoatList.m_CurrentDisplayTeamBoat.ChangeDice(_DiceID);
	}

	//--------------------------

	public void RefreshMonsterGridButtonUsedState()
	{
		// A pet already in the team shows as non-interactable. RefreshGridMonsterCountInfo counts
		// those buttons as used.
		for(int i = 0; i < m_CurrentHeroMonsterList.Count; i++)
		{
			m_CurrentHeroMonsterList[i].m_ButtonComponent.interactable = !m_CurrentEditTeam.pet_list.Contains(m_CurrentHeroMonsterList[i].m_CharacterData);
		}
	}

	/// <summary>
	/// The monster buttons built for the current captain. RefreshMonsterGridButtonStates clears the
	/// list, and the coroutine and the icon reveal in Update read it.
	/// </summary>
	List<UIMonsterButton> m_CurrentHeroMonsterList = new List<UIMonsterButton>();
	IEnumerator RefreshMonsterGridButton()
	{
		// Blocks team switching until every new button has loaded its sprite.
		m_isLoadFinish = false;

		string currentHeroStringID = IDConverter.GetStringID(m_CurrentEditTeam.captain);

		foreach(Packet.UserPet _MonsterData in m_Player.m_RemoteData.user_pet)
		{
			CharacterParameter _CharacterParam = MonoSingleton<DataCenter>.Instance.GetCharacterParam(_MonsterData.pet_code);

			// A pet is listed when its bind ID is "Common" or matches the current captain's string
			// ID. Pets bound to other heroes get no button.
			if (_CharacterParam.m_BindHeroID == "Common" ||
				_CharacterParam.m_BindHeroID == currentHeroStringID)
			{
                    UIMonsterButton newUIMonsterButton = Instantiate(m_MonsterPrefab);
                    newUIMonsterButton.transform.SetParent(m_MonsterGridTransform);
                    newUIMonsterButton.transform.localScale = Vector3.one;
                    newUIMonsterButton.m_CharacterData = _MonsterData;
                    newUIMonsterButton.m_OnDragParentTransform = m_PanelRecTransform;
                    newUIMonsterButton.Initial();
                    // Each button stays hidden until all sprites have loaded, so the grid appears
                    // in one step.
                    newUIMonsterButton.gameObject.SetActive(false);
                    m_CurrentHeroMonsterList.Add(newUIMonsterButton);
			}
		}

        // Each pass sets the flag to true and then clears it on any button that is not ready,
        // yielding one frame for each such button. The loop ends on the first pass in which every
        // sprite reports complete.
        while(!m_isLoadFinish)
        {
            m_isLoadFinish = true;
            for(int i = 0; i < m_CurrentHeroMonsterList.Count; i++)
            {
                if (!m_CurrentHeroMonsterList[i].IsLoadSpriteComplete())
                {
                    m_isLoadFinish = false;
                    yield return null;
                }
            }
        }

        for(int i = 0; i < m_CurrentHeroMonsterList.Count; i++)
        {
            m_CurrentHeroMonsterList[i].gameObject.SetActive(true);
        }

		// The cached array and lists include inactive buttons, and the sort methods reorder this
		// transform list.
		m_ButtonAry = m_MonsterGridTransform.GetComponentsInChildren<UIMonsterButton>(true);

		m_UIMonsterButtonList = new List<UIMonsterButton>(m_ButtonAry);
		m_UIMonsterButtonTransList = m_UIMonsterButtonList.Select(x => x.transform).ToList();

		RefreshMonsterGridButtonUsedState();
		// Re-applies the sort that was last chosen, so a rebuilt grid keeps the player's ordering.
		SwitchSortType(currentSortType);
        RefreshGridMonsterCountInfo();
	}
	
	public void RefreshMonsterGridButtonStates()
	{
		ReleaseMonsterPanel();
		m_ButtonAry = null;
        m_CurrentHeroMonsterList.Clear();
	}




	/// <summary>
	/// Greys out only the item equipped on the team. Every other item stays clickable. The orb
	/// method below does the same using bead_code.
	/// </summary>
	public void RefreshItemGridButtonStates()
	{
		foreach(Transform _Grid in m_ItemGridTransform)
		{
			UITeamBuildItemButton _ItemButton = _Grid.GetComponent<UITeamBuildItemButton>();
			if (_ItemButton.m_ItemData.item_code == m_CurrentEditTeam.item_code)
			{
				_ItemButton.m_ButtonComponent.interactable = false;
			}
			else
			{
				_ItemButton.m_ButtonComponent.interactable = true;
			}
		}
	}
	
	public void RefreshOrbGridButtonStates()
	{
		foreach(Transform _Grid in m_OrbGridTransform)
		{
			UITeamBuildOrbButton _OrbButton = _Grid.GetComponent<UITeamBuildOrbButton>();
			if (_OrbButton.m_OrbData.item_code == m_CurrentEditTeam.bead_code)
			{
				_OrbButton.m_ButtonComponent.interactable = false;
			}
			else
			{
				_OrbButton.m_ButtonComponent.interactable = true;
			}
		}
	}

	public void RefreshDiceGridButtonStates()
	{
		foreach(Transform _Grid in m_DiceGridTransform)
		{
			UITeamBuildDiceButton _DiceButton = _Grid.GetComponent<UITeamBuildDiceButton>();
			// Compares characters 1 to 2 of the dice's string ID with characters 3 to 4 of the
			// captain's string ID. A dice is shown when these match or when its pair is "00".
			// Hidden dice drop out of the count, because the count checks only active children.
			string _CheckDiceCharacter = IDConverter.GetStringID(_DiceButton.m_DiceData.item_code).Substring(1, 2);
			string _CheckLeaderCharacter = IDConverter.GetStringID(m_CurrentEditTeam.captain).Substring(3, 2);
			if (_CheckDiceCharacter == "00" || _CheckDiceCharacter == _CheckLeaderCharacter)
			{
				_DiceButton.gameObject.SetActive(true);
			}
			else
			{
				_DiceButton.gameObject.SetActive(false);
			}
			// Independently of visibility, the equipped dice is made non-interactable.
			if (_DiceButton.m_DiceData.item_code == m_CurrentEditTeam.dice_code)
			{
				_DiceButton.m_ButtonComponent.interactable = false;
			}
			else
			{
				_DiceButton.m_ButtonComponent.interactable = true;
			}
		}
	}

	
	/// <summary>
	/// Writes "usable/total" over the visible monster buttons. For example, 10 visible buttons with
	/// 3 pets already in the team give "7/10". The item, orb and dice versions below count their
	/// own grid in the same way.
	/// </summary>
	public void RefreshGridMonsterCountInfo()
	{
		int _UsableCount = 0;
		int _TotalCount = 0;
		foreach(Transform _grid in m_MonsterGridTransform)
		{
			// activeInHierarchy is false for children of a hidden grid and for buttons still
			// waiting on their sprite, so neither is counted.
			if (_grid.gameObject.activeInHierarchy)
			{
				_TotalCount++;
				if (_grid.GetComponent<Button>().interactable)
					_UsableCount++;
			}
		}

		m_GridCountInfo.text = _UsableCount.ToString() + "/" + _TotalCount.ToString();
	}

	public void RefreshGridItemCountInfo()
	{
		int _UsableCount = 0;
		int _TotalCount = 0;
		foreach(Transform _grid in m_ItemGridTransform)
		{
			if (_grid.gameObject.activeInHierarchy)
			{
				_TotalCount++;
				if (_grid.GetComponent<Button>().interactable)
					_UsableCount++;
			}
		}

		m_GridCountInfo.text = _UsableCount.ToString() + "/" + _TotalCount.ToString();

	}

	public void RefreshGridOrbCountInfo()
	{
		int _UsableCount = 0;
		int _TotalCount = 0;
		foreach(Transform _grid in m_OrbGridTransform)
		{
			if (_grid.gameObject.activeInHierarchy)
			{
				_TotalCount++;
				if (_grid.GetComponent<Button>().interactable)
					_UsableCount++;
			}
		}

		m_GridCountInfo.text = _UsableCount.ToString() + "/" + _TotalCount.ToString();
	}

	public void RefreshGridDiceCountInfo()
	{
		int _UsableCount = 0;
		int _TotalCount = 0;
		foreach(Transform _grid in m_DiceGridTransform)
		{
			if (_grid.gameObject.activeInHierarchy)
			{
				_TotalCount++;
				if (_grid.GetComponent<Button>().interactable)
					_UsableCount++;
			}
		}

		m_GridCountInfo.text = _UsableCount.ToString() + "/" + _TotalCount.ToString();
	}

    /// <summary>
    /// Sums all four grids. Children of hidden grid parents are not activeInHierarchy, so in effect
    /// only the grid currently on screen contributes.
    /// </summary>
    public void RefreshGridCountInfo()
    {
        int _UsableCount = 0;
        int _TotalCount = 0;
        foreach(Transform _grid in m_MonsterGridTransform)
        {
            if (_grid.gameObject.activeInHierarchy)
            {
                _TotalCount++;
                if (_grid.GetComponent<Button>().interactable)
                    _UsableCount++;
            }
        }

        foreach(Transform _grid in m_ItemGridTransform)
        {
            if (_grid.gameObject.activeInHierarchy)
            {
                _TotalCount++;
                if (_grid.GetComponent<Button>().interactable)
                    _UsableCount++;
            }
        }

        foreach(Transform _grid in m_OrbGridTransform)
        {
            if (_grid.gameObject.activeInHierarchy)
            {
                _TotalCount++;
                if (_grid.GetComponent<Button>().interactable)
                    _UsableCount++;
            }
        }

        foreach(Transform _grid in m_DiceGridTransform)
        {
            if (_grid.gameObject.activeInHierarchy)
            {
                _TotalCount++;
                if (_grid.GetComponent<Button>().interactable)
                    _UsableCount++;
            }
        }

        m_GridCountInfo.text = _UsableCount.ToString() + "/" + _TotalCount.ToString();
    }

	//--------------------------

	public void ToggleCharacterParam()
	{
        // Flips the stat panel open or closed by inverting the animator's "Info" flag.
        m_CharacterParamColloctionAnimator.SetBool("Info", !m_CharacterParamColloctionAnimator.GetBool("Info"));
	}

	public void CloseCharacterParam()
	{
		if (m_CharacterParamColloctionAnimator.GetBool("Info"))
		{
        	m_CharacterParamColloctionAnimator.SetBool("Info", false);
		}
	}

	public void RefreshTotalHP()
	{
        // Seat 0 is the captain, and seats 1 to 4 come from pet_list[0..3]. The team must
        // therefore hold four non-null pets, or reading pet_code throws.
        CharacterParameter[] _CharacterInfoAry = new CharacterParameter[5];
        DataCenter _DataCenter = MonoSingleton<DataCenter>.Instance;
        _CharacterInfoAry[0] = _DataCenter.GetCharacterParam(IDConverter.GetStringID(m_CurrentEditTeam.captain));
        _CharacterInfoAry[1] = _DataCenter.GetCharacterParam(IDConverter.GetStringID(m_CurrentEditTeam.pet_list[0].pet_code));
        _CharacterInfoAry[2] = _DataCenter.GetCharacterParam(IDConverter.GetStringID(m_CurrentEditTeam.pet_list[1].pet_code));
        _CharacterInfoAry[3] = _DataCenter.GetCharacterParam(IDConverter.GetStringID(m_CurrentEditTeam.pet_list[2].pet_code));
        _CharacterInfoAry[4] = _DataCenter.GetCharacterParam(IDConverter.GetStringID(m_CurrentEditTeam.pet_list[3].pet_code));

		int _TotalHP = 0;

		// For example, HP values 500, 300, 300, 200 and 200 give a total of 1500.
		_TotalHP = _TotalHP + _CharacterInfoAry[0].m_HealthPoint;
        _TotalHP = _TotalHP + _CharacterInfoAry[1].m_HealthPoint;
        _TotalHP = _TotalHP + _CharacterInfoAry[2].m_HealthPoint;
        _TotalHP = _TotalHP + _CharacterInfoAry[3].m_HealthPoint;
        _TotalHP = _TotalHP + _CharacterInfoAry[4].m_HealthPoint;

		m_TeamTotalHPTextComponent.text = _TotalHP.ToString();
	}

	void ChangeCharacterParam(int _CharacterIndex, string _CharacterID)
	{
        // The animation trigger is set only on an active, enabled animator. The text values below
        // are updated either way.
        if (m_CharacterParamAnimatorAry[_CharacterIndex].isActiveAndEnabled)
            m_CharacterParamAnimatorAry[_CharacterIndex].SetTrigger("InOut");

        CharacterParameter _characterInfo = MonoSingleton<DataCenter>.Instance.GetCharacterParam(_CharacterID);

        m_CharacterParamAtkTextComponentAry[_CharacterIndex].text = _characterInfo.m_AttackPoint.ToString();
        m_CharacterParamSpdTextComponentAry[_CharacterIndex].text = _characterInfo.m_SpeedPoint.ToString();
	}

    void UpdateTeamInfomation()
    {
        // Performs the same five-seat lookup as RefreshTotalHP and adds the attack and speed texts
        // for every seat. The precondition of four pets holding data applies here too.
        CharacterParameter[] _CharacterInfoAry = new CharacterParameter[5];
        DataCenter _DataCenter = MonoSingleton<DataCenter>.Instance;
        _CharacterInfoAry[0] = _DataCenter.GetCharacterParam(IDConverter.GetStringID(m_CurrentEditTeam.captain));
        _CharacterInfoAry[1] = _DataCenter.GetCharacterParam(IDConverter.GetStringID(m_CurrentEditTeam.pet_list[0].pet_code));
        _CharacterInfoAry[2] = _DataCenter.GetCharacterParam(IDConverter.GetStringID(m_CurrentEditTeam.pet_list[1].pet_code));
        _CharacterInfoAry[3] = _DataCenter.GetCharacterParam(IDConverter.GetStringID(m_CurrentEditTeam.pet_list[2].pet_code));
        _CharacterInfoAry[4] = _DataCenter.GetCharacterParam(IDConverter.GetStringID(m_CurrentEditTeam.pet_list[3].pet_code));

        int _TotalHP = 0;

        _TotalHP = _TotalHP + _CharacterInfoAry[0].m_HealthPoint;
        _TotalHP = _TotalHP + _CharacterInfoAry[1].m_HealthPoint;
        _TotalHP = _TotalHP + _CharacterInfoAry[2].m_HealthPoint;
        _TotalHP = _TotalHP + _CharacterInfoAry[3].m_HealthPoint;
        _TotalHP = _TotalHP + _CharacterInfoAry[4].m_HealthPoint;
        m_TeamTotalHPTextComponent.text = _TotalHP.ToString();

        m_CharacterParamAtkTextComponentAry[0].text = _CharacterInfoAry[0].m_AttackPoint.ToString();
        m_CharacterParamAtkTextComponentAry[1].text = _CharacterInfoAry[1].m_AttackPoint.ToString();
        m_CharacterParamAtkTextComponentAry[2].text = _CharacterInfoAry[2].m_AttackPoint.ToString();
        m_CharacterParamAtkTextComponentAry[3].text = _CharacterInfoAry[3].m_AttackPoint.ToString();
        m_CharacterParamAtkTextComponentAry[4].text = _CharacterInfoAry[4].m_AttackPoint.ToString();

        m_CharacterParamSpdTextComponentAry[0].text = _CharacterInfoAry[0].m_SpeedPoint.ToString();
        m_CharacterParamSpdTextComponentAry[1].text = _CharacterInfoAry[1].m_SpeedPoint.ToString();
        m_CharacterParamSpdTextComponentAry[2].text = _CharacterInfoAry[2].m_SpeedPoint.ToString();
        m_CharacterParamSpdTextComponentAry[3].text = _CharacterInfoAry[3].m_SpeedPoint.ToString();
        m_CharacterParamSpdTextComponentAry[4].text = _CharacterInfoAry[4].m_SpeedPoint.ToString();
    }
	
	//--------------------------

	public void DisableToggles()
	{
		// Setting enabled to false on the Toggle and Button components stops them from responding
		// to input while keeping them visible. EnableToggles reverses this.
		m_SwitchMonsterBtn.enabled = false;
        m_SwitchItemBtn.enabled = false;
        m_SwitchOrbBtn.enabled = false;
        m_SwitchDiceBtn.enabled = false;
        sortSwitchButton.enabled = false;
	}

	public void DisableDragArrowAndToggles()
	{
		// Stops both dragging the boat strip and using the team arrows. EnableDragArrowAndToggles
		// turns both back on.
		m_DummyScrollRect.enabled = false;
		m_ArrowCollectionObj.SetActive(false);
	}

	public void EnableToggles()
	{
		m_SwitchMonsterBtn.enabled = true;
        m_SwitchItemBtn.enabled = true;
        m_SwitchOrbBtn.enabled = true;
        m_SwitchDiceBtn.enabled = true;
        sortSwitchButton.enabled = true;
	}

	public void EnableDragArrowAndToggles()
	{
		m_DummyScrollRect.enabled = true;
		m_ArrowCollectionObj.SetActive(true);
	}

	void HideMonsterButton()
	{
	}

	public void SwitchGridToHero()
	{
		HideMonsterButton();

		// Exactly one grid parent is active after each SwitchGridTo method. Sorting is allowed
		// only on the monster grid, because the sort methods reorder only monster buttons.
		m_MonsterGridTransform.parent.gameObject.SetActive(false);
		m_ItemGridTransform.parent.gameObject.SetActive(false);
		m_OrbGridTransform.parent.gameObject.SetActive(false);
		m_DiceGridTransform.parent.gameObject.SetActive(false);
		m_HeroGridTransform.parent.gameObject.SetActive(true);
		sortSwitchButton.interactable = false;

		// With the hero grid showing, the four counted grids are all hidden, so this writes "0/0".
		RefreshGridCountInfo();
	}

	public void SwitchGridToMonster()
	{
		m_ItemGridTransform.parent.gameObject.SetActive(false);
		m_OrbGridTransform.parent.gameObject.SetActive(false);
		m_DiceGridTransform.parent.gameObject.SetActive(false);
		m_HeroGridTransform.parent.gameObject.SetActive(false);
		m_MonsterGridTransform.parent.gameObject.SetActive(true);
        sortSwitchButton.interactable = true;

		RefreshGridMonsterCountInfo();
	}
	
	public void SwitchGridToItem()
	{
		HideMonsterButton();

		m_OrbGridTransform.parent.gameObject.SetActive(false);
		m_DiceGridTransform.parent.gameObject.SetActive(false);
		m_HeroGridTransform.parent.gameObject.SetActive(false);
		m_MonsterGridTransform.parent.gameObject.SetActive(false);
		m_ItemGridTransform.parent.gameObject.SetActive(true);
        sortSwitchButton.interactable = false;

		RefreshGridItemCountInfo();
	}

	public void SwitchGridToDice()
	{
		HideMonsterButton();

        m_OrbGridTransform.parent.gameObject.SetActive(false);
		m_HeroGridTransform.parent.gameObject.SetActive(false);
		m_MonsterGridTransform.parent.gameObject.SetActive(false);
		m_ItemGridTransform.parent.gameObject.SetActive(false);
		m_DiceGridTransform.parent.gameObject.SetActive(true);
        sortSwitchButton.interactable = false;

		RefreshGridDiceCountInfo();
	}

	public void SwitchGridToOrb()
	{
		HideMonsterButton();

        m_HeroGridTransform.parent.gameObject.SetActive(false);
		m_MonsterGridTransform.parent.gameObject.SetActive(false);
		m_ItemGridTransform.parent.gameObject.SetActive(false);
		m_DiceGridTransform.parent.gameObject.SetActive(false);
		m_OrbGridTransform.parent.gameObject.SetActive(true);
        sortSwitchButton.interactable = false;

		RefreshGridOrbCountInfo();
	}

	public void ShowCharacterInfo(int _SeatIndex)
	{
		if (_SeatIndex == 0)
		{
			// Seat 0 opens the hero page for the captain's role. Seats 1 to 4 open the monster
			// page for pet_list[seat - 1], looked up in the player's owned pets by pet_code.
			MonoSingleton<UIManager>.Instance.m_UILobby.m_UIHeroRoleDataPanel.OpenPage(MonoSingleton<Player>.Instance.m_RemoteData.user_role.Find( x => x.role_code == m_CurrentEditTeam.captain ), null);
		}
		else
		{
			MonoSingleton<UIManager>.Instance.m_UILobby.m_UIMonsterRoleDataPanel.OpenPage(MonoSingleton<Player>.Instance.m_RemoteData.user_pet.Find( x => x.pet_code == m_CurrentEditTeam.pet_list[_SeatIndex - 1].pet_code ), null);
		}
	}

    public void QuitEdit()
    {
        // Set before the phase change so that Escape does not call QuitEdit again while the
        // transition plays.
        m_isBackToLobby = true;

        // The editor goes back to the phase it was opened from. The three select-team phases share
        // one return path. Any other value of m_PrePhase changes nothing, although m_isBackToLobby
        // is already set.
        switch (m_PrePhase)
        {
            case LobbyStage.PhaseList.SelectTeam:
            case LobbyStage.PhaseList.SelectTeamEnd:
            case LobbyStage.PhaseList.SelectTeamStoryLoad:
                m_LobbyStage.ChangePhaseToSelectTeamFromTeamEdit();
                break;
                
            case LobbyStage.PhaseList.SelectTeamStory:
                m_LobbyStage.ChangePhaseToSelectTeamStoryFromTeamEdit();
                break;
				
            case LobbyStage.PhaseList.MainMenu:
                m_LobbyStage.ChangePhaseToMainMenuFromTeamEdit();
                break;
        }
    }

	public void ApplyEdit()
	{
		// Uses the same phase routing as QuitEdit, but leaves m_isBackToLobby unchanged.
		switch (m_PrePhase)
        {
            case LobbyStage.PhaseList.SelectTeam:
            case LobbyStage.PhaseList.SelectTeamEnd:
            case LobbyStage.PhaseList.SelectTeamStoryLoad:
                m_LobbyStage.ChangePhaseToSelectTeamFromTeamEdit();
                break;
                
            case LobbyStage.PhaseList.SelectTeamStory:
                m_LobbyStage.ChangePhaseToSelectTeamStoryFromTeamEdit();
                break;
				
            case LobbyStage.PhaseList.MainMenu:
                m_LobbyStage.ChangePhaseToMainMenuFromTeamEdit();
                break;
        }
	}

    public void SetBoatPos(Vector2 _Pos)
    {
        // The boat list follows the dummy's x position only while an arrow-driven move is active.
        // In any other case the call does nothing.
        if (m_IsGoing)
        {
            m_UITeamBoatList.SetBoatListPosition(m_BoatScrollDummy.GetComponent<RectTransform>().anchoredPosition.x);
            m_BtnCollection.GetComponent<RectTransform>().position = Vector3.zero;
        }
    }

    public void GoToNextTeam()
    {
        // Ignored while the monster grid is still building or while a previous switch is still
        // sliding.
        if (!m_isLoadFinish || m_isChangeTeam)
        {
            return;
        }

        // For example, with three teams and index 1, the editor moves to index 2. At index 2
        // nothing happens. The setter refreshes the panel at once, and Update then slides the
        // dummy at m_CutoverSpeed.
        int _currentTeamIndex = m_Player.m_LocalData.m_OwnedTeam.IndexOf(m_CurrentEditTeam);
        if (_currentTeamIndex + 1 < m_Player.m_LocalData.m_OwnedTeam.Count)
        {
            m_CurrentEditTeam = m_Player.m_LocalData.m_OwnedTeam[_currentTeamIndex + 1];
            m_IsGoing = true;
            m_isChangeTeam = true;
        }
    }

    public void GoToPreviousTeam()
    {
        if (!m_isLoadFinish || m_isChangeTeam)
        {
            return;
        }

        int _currentTeamIndex = m_Player.m_LocalData.m_OwnedTeam.IndexOf(m_CurrentEditTeam);
        // At index 0 there is no previous team, so the call does nothing.
        if (_currentTeamIndex - 1 >= 0)
        {
            m_CurrentEditTeam = m_Player.m_LocalData.m_OwnedTeam[_currentTeamIndex - 1];
            m_IsGoing = true;
            m_isChangeTeam = true;
        }
    }

    public void GridGoToNextItem()
    {
        // Shifts the first visible grid, checked in the order hero, monster, item, orb, dice, left
        // by 127 pixels. GridGoToPreItem shifts it right by the same amount.
        if (m_HeroGridTransform.parent.gameObject.activeSelf)
        {
            m_HeroGridTransform.anchoredPosition -= new Vector2(127f, 0);
        }
        else if (m_MonsterGridTransform.parent.gameObject.activeSelf)
        {
            m_MonsterGridTransform.anchoredPosition -= new Vector2(127f, 0);
        }
        else if (m_ItemGridTransform.parent.gameObject.activeSelf)
        {
            m_ItemGridTransform.anchoredPosition -= new Vector2(127f, 0);
        }
        else if (m_OrbGridTransform.parent.gameObject.activeSelf)
        {
            m_OrbGridTransform.anchoredPosition -= new Vector2(127f, 0);
        }
        else if (m_DiceGridTransform.parent.gameObject.activeSelf)
        {
            m_DiceGridTransform.anchoredPosition -= new Vector2(127f, 0);
        }
    }

    public void GridGoToPreItem()
    {
        if (m_HeroGridTransform.parent.gameObject.activeSelf)
        {
            m_HeroGridTransform.anchoredPosition += new Vector2(127f, 0);
        }
        else if (m_MonsterGridTransform.parent.gameObject.activeSelf)
        {
            m_MonsterGridTransform.anchoredPosition += new Vector2(127f, 0);
        }
        else if (m_ItemGridTransform.parent.gameObject.activeSelf)
        {
            m_ItemGridTransform.anchoredPosition += new Vector2(127f, 0);
        }
        else if (m_OrbGridTransform.parent.gameObject.activeSelf)
        {
            m_OrbGridTransform.anchoredPosition += new Vector2(127f, 0);
        }
        else if (m_DiceGridTransform.parent.gameObject.activeSelf)
        {
            m_DiceGridTransform.anchoredPosition += new Vector2(127f, 0);
        }
    }

    public void OpenSortWindow()
    {
        sortWindowAnimator.SetBool("InOut", true);
    }

    public void SwitchSortType(UIFilterWindow.SortTypeEnumList _SortType)
    {
        // Rarity is sorted first every time. LINQ OrderBy is stable, so the chosen sort then keeps
        // rarity order among buttons with equal keys. Each sort method also records itself as
        // currentSortType.
        SortByRarity();
        
		switch(_SortType)
        {
            case UIFilterWindow.SortTypeEnumList.ObtainDate:
			    SortByObtainDate();
                break;

			case UIFilterWindow.SortTypeEnumList.Rarity:
				SortByRarity();
				break;

			case UIFilterWindow.SortTypeEnumList.HP:
				SortByHP();
				break;

            case UIFilterWindow.SortTypeEnumList.AtkPoint:
                SortByAtkPoint();
                break;

			case UIFilterWindow.SortTypeEnumList.SpdPoint:
                SortBySpdPoint();
				break;
        }
        // Picking a sort closes the sort window.
        sortWindowAnimator.SetBool("InOut", false);
    }
    
	void SortByObtainDate()
	{
        currentSortType = UIFilterWindow.SortTypeEnumList.ObtainDate;
		// Each sort sets the ascending order of the transform list, and ReorderTrans then turns it
		// into the on-screen child order.
		m_UIMonsterButtonTransList = m_UIMonsterButtonTransList.OrderBy(x => x.GetComponent<UIMonsterButton>().m_CharacterData.create_date).ToList();
        ReorderTrans();
	}

    void SortByRarity()
    {
        currentSortType = UIFilterWindow.SortTypeEnumList.Rarity;
        m_UIMonsterButtonTransList = m_UIMonsterButtonTransList.OrderBy(x => x.GetComponent<UIMonsterButton>().m_CharacterParam.m_Rarity).ToList();
        ReorderTrans();
    }

	void SortByHP()
	{
        currentSortType = UIFilterWindow.SortTypeEnumList.HP;
		m_UIMonsterButtonTransList = m_UIMonsterButtonTransList.OrderBy(x => x.GetComponent<UIMonsterButton>().m_CharacterParam.m_HealthPoint).ToList();
        ReorderTrans();
	}

    void SortByAtkPoint()
    {
        currentSortType = UIFilterWindow.SortTypeEnumList.AtkPoint;
        m_UIMonsterButtonTransList = m_UIMonsterButtonTransList.OrderBy(x => x.GetComponent<UIMonsterButton>().m_CharacterParam.m_AttackPoint).ToList();
        ReorderTrans();
    }

	void SortBySpdPoint()
	{
        currentSortType = UIFilterWindow.SortTypeEnumList.SpdPoint;
        // The speed value is a string and is parsed as an integer, so "10" sorts after "9". A
        // non-numeric value makes int.Parse throw a FormatException.
        m_UIMonsterButtonTransList = m_UIMonsterButtonTransList.OrderBy(x => int.Parse(x.GetComponent<UIMonsterButton>().m_CharacterParam.m_SpeedPoint)).ToList();
        ReorderTrans();
	}

    void ReorderTrans()
    {
        // Moving each transform to the front in list order leaves the last one first, so the grid
        // shows the ascending list reversed. For example, HP values [50, 80, 120] display as 120,
        // 80, 50.
        foreach(Transform _Trans in m_UIMonsterButtonTransList)
        {
            _Trans.SetAsFirstSibling();
        }

        GridLayoutGroup glg = m_MonsterGridTransform.GetComponent<GridLayoutGroup>();
        // Disabling and re-enabling the GridLayoutGroup forces it to lay the children out again in
        // their new sibling order.
        glg.enabled = false;
        glg.enabled = true;
    }
}
