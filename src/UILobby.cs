/*
 * Root of the lobby UI, holding references to the lobby's pages and windows so other components
 * can reach them through UIManager.m_UILobby. On Awake it creates the hero and monster role-data
 * panels from their prefabs when those are assigned. It then registers itself with UIManager,
 * moves under UIManager's object and hands its camera to the loading UI. Hero and monster buttons
 * read the panels and camera from here, so they depend on this Awake having run.
 */
using UnityEngine;

public class UILobby : MonoBehaviour {
	
	[Header("Runtime Ref.")]
	public UIProductPreviewWindow m_UIItemPreviewWindow;
	[Space(10)]
	public UIMainPage	  		m_UIMainPanel;
	public UITeamPanel 	 		m_UITeamPanel;
	public UISelectWorld 		m_UIWorldPanel;
	public UISelectMap			m_UIMapPanel;
	public UIRoleData 			m_UIHeroRoleDataPanel;
	public UIRoleData 			m_UIMonsterRoleDataPanel;
	public UILobbyOption 		m_UIOptionPanel;
	public UICommunityPanel 	m_UICommunityPanel;
	public UIShopPanel 	  		m_UIShopPanel;
	public UIGachaPanel			m_UIGachaPanel;
	public UIRankPanel			m_UIRankPanel;
	public UIGachaShow	 		m_UIGachaShow;
	public UIMatchRoom			m_UIMatchRoom;
	public UISelectTeamPanel	m_UISelectTeamPanel;
	public UIGameListPanel		m_UIGameListPanel;
	public UIStageDetailPanel	m_UIStageDetailPanel;
	public UINetworkMatchPanel	m_UINetworkMatchPanel;
	public UITeamEditPanel 		m_UITeamEditPanel;
	[Space(10)]
	public UITeach 				m_UITeachPanel;
	[Space(10)]
	public UICheckWindow		m_UICheckWindow;
	public UIPlayerDataWindow	m_UIPlayerDataWindow;
	public UIMailWindow			m_UIMailWindow;
	public UIGetCharacterWindow m_UIGetCharacterWindow;
	public UIGetMultipleCharacterWindow m_UIGetMultipleCharacterWindow;
	[Header("Editor Ref.")]
	public Animator				m_PageControlAnimator;
	public Animator				m_UnlockWorldKeyAnimator;
	public Camera				m_UICamera;
	public LobbySceneRoot		m_LobbySceneRoot;
	public RectTransform pageTransform;
	public RectTransform windowTransform;
	[Space(10)]
	public GameObject 			m_UIHeroRoleDataPanelPrefab;
	public GameObject 			m_UIMonsterRoleDataPanelPrefab;
	public UITeach 				m_UITeachPrefab;


	public FingerTouchPlane 	CoinTree1Btn;
	public FingerTouchPlane 	CoinTree2Btn;
	public FingerTouchPlane 	CoinTree3Btn;

	/// <summary>
	/// Write-only: forwards the unread-message count to the main page. The value is dropped when no
	/// main page is assigned.
	/// </summary>
	public int newMsgCount{
		set{
			if(m_UIMainPanel == null){
				return;
			}
			m_UIMainPanel.newMsgCount = value;
		}
	}

	void Awake () {
		// Each created panel is parented here with zero position, unit scale and zero offsets, so
		// its rect matches its anchors inside this object instead of keeping the prefab's
		// placement.
		if(m_UIHeroRoleDataPanelPrefab != null){
			GameObject _TempPanel = Instantiate(m_UIHeroRoleDataPanelPrefab) as GameObject;
			_TempPanel.transform.SetParent(transform);
			_TempPanel.transform.localPosition = Vector3.zero;
			_TempPanel.transform.localScale = Vector3.one;
			m_UIHeroRoleDataPanel = _TempPanel.GetComponent<UIRoleData>();
			RectTransform _TempPanelRect = _TempPanel.GetComponent<RectTransform>();
			_TempPanelRect.offsetMax = Vector2.zero;
			_TempPanelRect.offsetMin = Vector2.zero;
		}
		if(m_UIMonsterRoleDataPanelPrefab != null){
			GameObject _TempPanel = Instantiate(m_UIMonsterRoleDataPanelPrefab) as GameObject;
			_TempPanel.transform.SetParent(transform);
			_TempPanel.transform.localPosition = Vector3.zero;
			_TempPanel.transform.localScale = Vector3.one;
			m_UIMonsterRoleDataPanel = _TempPanel.GetComponent<UIRoleData>();
			RectTransform _TempPanelRect = _TempPanel.GetComponent<RectTransform>();
			_TempPanelRect.offsetMax = Vector2.zero;
			_TempPanelRect.offsetMin = Vector2.zero;
		}
		MonoSingleton<UIManager>.Instance.m_UILoading.m_UICamera = m_UICamera;
		gameObject.transform.SetParent(MonoSingleton<UIManager>.Instance.gameObject.transform);
		MonoSingleton<UIManager>.Instance.m_UILobby = this;
	}
	
	void Start () {
		
	}
}
