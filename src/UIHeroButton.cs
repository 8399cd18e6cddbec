/*
 * A hero icon that, when the pointer is released, either opens the hero's info page or starts a
 * drag. Initial must run first: it fetches the role-data panel and UI camera from the lobby
 * registered in UIManager, and it loads the icon sprite by character ID.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UIHeroButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {

	[Header("Runtime Ref.")]
	public UIRoleData m_UIHeroRoleData;
	public Camera m_UICamera;
	public RectTransform m_OnDragParentTransform;
	[Header("Runtime Param.")]
	public string m_CharacterID;
	[Header("Editor Ref.")]
	public Button m_ButtonComponent;
	public Image m_CharacterImageComponent;
		
	public UITeamBuildHeroDragButton m_OnDragButtonPrefab;

	public void Initial(){
		m_UIHeroRoleData = MonoSingleton<UIManager>.Instance.m_UILobby.m_UIHeroRoleDataPanel;
		m_UICamera = MonoSingleton<UIManager>.Instance.m_UILobby.m_UICamera;
		m_CharacterImageComponent.sprite = MonoSingleton<ResourceManager>.Instance.LoadAsset<Sprite>("UI/Character/Icon/Hero/Icon_"+ m_CharacterID);
	}	
	
	public void ShowCharacterInfo(){
		int HeroNumID = IDConverter.GetNumericID(m_CharacterID);
		// Looks up the player's role whose role_code equals the numeric form of m_CharacterID. If
		// none matches, Find yields null and OpenPage receives that.
		m_UIHeroRoleData.OpenPage(MonoSingleton<Player>.Instance.m_RemoteData.user_role.Find(x => x.role_code == HeroNumID),null);
	}
	
	public void OnPointerDown(PointerEventData _EventData){
	}
	
	public void OnPointerUp(PointerEventData _EventData){
		if(_EventData.dragging == true){
			Vector2 _TempDirection = _EventData.delta;
			// A drag counts only when the last movement is more vertical than horizontal; for
			// example, a delta of (2, 9) starts a drag but (9, 2) does not.
			if(Mathf.Abs(_TempDirection.x) < Mathf.Abs(_EventData.delta.y)){
				if(m_ButtonComponent.interactable == true){
					BegainDrag();
				}
			}
			else{
				if(_EventData.dragging == false){
					ShowCharacterInfo();
				}
			}
		}
		else{
			if(_EventData.dragging == false){
				ShowCharacterInfo();
			}
		}
	}
	
	private void BegainDrag(){
		m_ButtonComponent.interactable = false;
		UITeamBuildHeroDragButton _TempDragPanel = Instantiate(m_OnDragButtonPrefab, 
		                                                       m_UICamera.ScreenToWorldPoint(Input.mousePosition), 
		                                                       Quaternion.identity) as UITeamBuildHeroDragButton;
		_TempDragPanel.m_BelongingButton = this;
		_TempDragPanel.transform.SetParent(m_OnDragParentTransform);
		// Expects the button's grandparent to carry a ScrollRect. It is disabled so the list does
		// not scroll while the drag copy moves, and the copy keeps references to it and to this
		// button.
		ScrollRect _TempTeamBuildScrollRect = transform.parent.parent.GetComponent<ScrollRect>();
		_TempDragPanel.m_BelongingScrollRect = _TempTeamBuildScrollRect;
		_TempTeamBuildScrollRect.enabled = false;
	}
}
