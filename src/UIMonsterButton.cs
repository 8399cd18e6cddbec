/*
 * A monster icon built from one owned pet record. Initial looks up the character parameters,
 * lights one star per rarity level, and sets the bound-hero badge and the icon. It can also show
 * the copy count and a new-character label. Releasing the pointer either starts a drag or, once
 * the tutorial is complete, opens the monster info page with the pet record. IsLoadSpriteComplete
 * reports whether the icon sprite has been assigned.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UIMonsterButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {

	[Header("Runtime Ref.")]
	public UIRoleData m_UIMonsterRoleData;
	public Camera m_UICamera;
	public RectTransform m_OnDragParentTransform;
	public Packet.UserPet m_CharacterData;
	public CharacterParameter m_CharacterParam;
	[Header("Editor Ref.")]
	public Button m_ButtonComponent;
	public Image m_CharacterImageComponent;
	public GameObject[] m_StarObjAry;
		
	public UITeamBuildMonsterDragButton m_OnDragButtonPrefab;
	public Image m_BindHeroImageComponent;
	public Sprite[] m_HeroIcon;

	[Header("Editor Param.")]
	public bool enableAmount;
	public bool enableStates;

	public Text characterAmountTextComponent;

	public GameObject newCharacterLabel;

	private bool m_isLoadSpriteComplete;
	
	public void Initial(){
		m_isLoadSpriteComplete = false;
		InitialRarity();
		InitialCharacterImage();
		if(enableAmount){
			InitialCharacterAomunt();
		}
		if(enableStates){
			InitialStates();
		}
		// The role-data panel and camera are read from the lobby only when UIManager has one
		// registered; otherwise these fields keep their previous values.
		if(MonoSingleton<UIManager>.Instance.m_UILobby != null){
			m_UIMonsterRoleData = MonoSingleton<UIManager>.Instance.m_UILobby.m_UIMonsterRoleDataPanel;
			m_UICamera = MonoSingleton<UIManager>.Instance.m_UILobby.m_UICamera;
		}
	}

	void Awake(){
	}

	void InitialStates(){
		// The label is shown only for a pet code in DataCenter's new-character list whose record
		// has a cumulative_number of zero.
		newCharacterLabel.SetActive(
						MonoSingleton<DataCenter>.Instance.m_Data.newCharacterIDList.Contains(m_CharacterData.pet_code) 
						&& m_CharacterData.cumulative_number == 0);
	}

	void InitialRarity(){
		CharacterParameter _TempParam = MonoSingleton<DataCenter>.Instance.GetCharacterParam(m_CharacterData.pet_code);
		m_CharacterParam = _TempParam;
		try{
			// Stars are indexed from 1, so rarity 3 activates elements 1, 2 and 3 and leaves
			// element 0 alone. Any exception in the loop, such as an index past the array, is
			// caught and ignored.
			for(int i = 1; i <= _TempParam.m_Rarity; ++i){
				m_StarObjAry[i].SetActive(true);
			}
		}catch(Exception){
			
		}
	}

	void InitialCharacterAomunt(){
		if(characterAmountTextComponent != null){
			// The text adds one to cumulative_number, so 2 shows "x3". The text is visible only
			// when cumulative_number is above 0.
			characterAmountTextComponent.text = "x" + (m_CharacterData.cumulative_number + 1);
			characterAmountTextComponent.gameObject.SetActive(m_CharacterData.cumulative_number > 0);
		}
	}

	void InitialCharacterImage(){
		string _TempStringID = IDConverter.GetStringID(m_CharacterData.pet_code);
		CharacterParameter _TempParam = MonoSingleton<DataCenter>.Instance.GetCharacterParam(_TempStringID);
		try{
			// A bind ID of "Common" hides the badge's parent. Otherwise the two characters at
			// positions 3 and 4 of the ID are parsed as an index into m_HeroIcon, so "02" selects
			// m_HeroIcon[2]. A parse or index failure is swallowed, and the badge stays as it was.
			if(_TempParam.m_BindHeroID == "Common"){
				m_BindHeroImageComponent.transform.parent.gameObject.SetActive(false);
			}else{
			m_BindHeroImageComponent.sprite = 
			m_HeroIcon[int.Parse(_TempParam.m_BindHeroID.Substring(3, 2))];
			m_BindHeroImageComponent.transform.parent.gameObject.SetActive(true);
			}
		}catch(Exception){
			
		}
		UnityEngine.Object _TempCharacterSprite = MonoSingleton<ResourceManager>.Instance.LoadAsset("UI/Character/Icon/Monster/Icon_"
		                                                          + IDConverter.GetStringID(m_CharacterData.pet_code));
		InitialCharacterImageFinAction(_TempCharacterSprite);
	}
	
	private void InitialCharacterImageFinAction(UnityEngine.Object _Obj){
		m_CharacterImageComponent.sprite = ((GameObject)_Obj).GetComponent<Image>().sprite;
		// Set only after the sprite is assigned, so a caller polling IsLoadSpriteComplete sees
		// true once the icon is in place.
		m_isLoadSpriteComplete = true;
	}

	public void ShowCharacterInfo(){
		m_UIMonsterRoleData.OpenPage(m_CharacterData, null);
	}

	public void OnPointerDown(PointerEventData _EventData){
	}
	
	public void OnPointerUp(PointerEventData _EventData){
		if(_EventData.dragging == true){
			Vector2 _TempDirection = _EventData.delta;
			if(Mathf.Abs(_TempDirection.x) < Mathf.Abs(_EventData.delta.y)){
				if(m_ButtonComponent.interactable == true){
					BegainDrag();
				}
			}
			else{
				if(_EventData.dragging == false){
					if(MonoSingleton<Player>.Instance.m_TutorialProgress == TutorialProgress.TutorialProgressComplete){
						ShowCharacterInfo();
					}
				}
			}
		}
		else{
			if(_EventData.dragging == false){
				if(MonoSingleton<Player>.Instance.m_TutorialProgress == TutorialProgress.TutorialProgressComplete){
					ShowCharacterInfo();
				}
			}
		}
	}

	private void BegainDrag(){
		m_ButtonComponent.interactable = false;
		UITeamBuildMonsterDragButton _TempDragPanel = Instantiate(m_OnDragButtonPrefab, 
		                                                          m_UICamera.ScreenToWorldPoint(Input.mousePosition), 
		                                                          Quaternion.identity) as UITeamBuildMonsterDragButton;
		_TempDragPanel.m_BelongingButton = this;
		_TempDragPanel.transform.SetParent(m_OnDragParentTransform);
		ScrollRect _TempTeamBuildScrollRect = transform.parent.parent.GetComponent<ScrollRect>();
		_TempDragPanel.m_BelongingScrollRect = _TempTeamBuildScrollRect;
		_TempTeamBuildScrollRect.enabled = false;
	}

	public bool IsLoadSpriteComplete(){
		return m_isLoadSpriteComplete;
	}
}
