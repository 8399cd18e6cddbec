/*
 * Builds the team-edit screen's two role-data panels when it wakes. Each prefab is instantiated
 * under this object, reset to zero position and unit scale, stretched by zeroing its offsets, and
 * its UIRoleData is kept. The loading screen is then pointed at this screen's UI camera.
 */
using UnityEngine;

public class UITeamEdit : MonoBehaviour
{
	public UITeamPanel		m_UITeamPanel;
	public UIRoleData		m_UIHeroRoleDataPanel;
	public UIRoleData		m_UIMonsterRoleDataPanel;

	public Animator			m_PageControlAnimator;
	public Camera			m_UICamera;

	public UITeamPanel		m_UITeamPanelPrefab;
	public GameObject 		m_UIHeroRoleDataPanelPrefab;
	public GameObject 		m_UIMonsterRoleDataPanelPrefab;

	public UITeach m_UITeachPrefab;

	void Awake()
	{
		// Parenting happens after instantiation, so position and scale are then reset to local
		// defaults.
		GameObject _NewHeroPanelDataPrefab	= Instantiate(m_UIHeroRoleDataPanelPrefab) as GameObject;
		_NewHeroPanelDataPrefab.transform.SetParent(transform);
		_NewHeroPanelDataPrefab.transform.localPosition	= Vector3.zero;
		_NewHeroPanelDataPrefab.transform.localScale	= Vector3.one;
		m_UIHeroRoleDataPanel							= _NewHeroPanelDataPrefab.GetComponent<UIRoleData>();

		RectTransform _NewHeroPanelDataPrefabRect 		= _NewHeroPanelDataPrefab.GetComponent<RectTransform>();
		// Zero offsets put the panel's edges exactly on its anchors, so with stretched anchors it
		// fills this object.
		_NewHeroPanelDataPrefabRect.offsetMax			= Vector2.zero;
		_NewHeroPanelDataPrefabRect.offsetMin			= Vector2.zero;

		GameObject _NewMonsterPanelDataPrefab			= Instantiate(m_UIMonsterRoleDataPanelPrefab) as GameObject;
		// Same steps as for the hero panel, applied to the monster panel.
		_NewMonsterPanelDataPrefab.transform.SetParent(transform);
		_NewMonsterPanelDataPrefab.transform.localPosition	= Vector3.zero;
		_NewMonsterPanelDataPrefab.transform.localScale		= Vector3.one;
		m_UIMonsterRoleDataPanel							= _NewMonsterPanelDataPrefab.GetComponent<UIRoleData>();

		RectTransform _NewMonsterPanelDataPrefabRect 		= _NewMonsterPanelDataPrefab.GetComponent<RectTransform>();
		_NewMonsterPanelDataPrefabRect.offsetMax			= Vector2.zero;
		_NewMonsterPanelDataPrefabRect.offsetMin			= Vector2.zero;

		// Set reference for loading (so there is no more transition)
		MonoSingleton<UIManager>.Instance.m_UILoading.m_UICamera = m_UICamera;
	}

	void Start ()
	{
		
	}
	
	void Update ()
	{
		
	}
}
