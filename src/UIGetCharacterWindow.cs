/*
 * Shows a single obtained character. It fills in the name, an optional partner icon and label, the
 * rarity stars and a rarity animation trigger, then loads the character's model under a pivot and
 * opens through the animator's "InOut" flag. While the pointer is held, mouse movement spins the
 * model. A release with little movement, or an escape click once the animation has finished,
 * closes the window and invokes the callback stored by ShowWithCharacter. Models are destroyed
 * when the window is disabled or on an explicit release.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UIGetCharacterWindow : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {
	[Header("Runtime Param.")]
	public bool m_IsRotating;
	public Vector3 m_MouseRef,m_MouseOffset,m_Rotation;
	
	[Header("Editor Ref.")]
	public GameObject[] m_StarObjectAry;
	public Animator m_WindowAnimatorComponent;
	public Transform m_CharacterPosTransform;
	public delegate void CheckFinished();
	[Space(10.0f)]
	public Text m_CharacterNameTextComponent;
	public Text m_BindHeroNameTextComponent;
	public Image m_BindHeroIconImageComponent;
	public Sprite[] m_HeroIconSpriteAry;
	
	[Header("Editor Param.")]
	//角色旋轉靈敏度
	[Tooltip("角色旋轉靈敏度 Default = 0.4")]
	public float m_CharacterRotateSensitivity;
	//判斷拖拉旋轉的最小值, 越小越容易判定為旋轉, 越大越容易判定為點擊
	[Tooltip("判斷拖拉旋轉的最小值, 越小越容易判定為旋轉, 越大越容易判定為點擊 Default = 0.6f")]
	public float m_DragFactorValue;

	/// <summary>
	/// Set by ShowWithCharacter and invoked by CloseWindow without a null check, so the window must
	/// be shown before it can be closed.
	/// </summary>
	public CheckFinished myCheckFinishedAction;
	
	private void ShowWindow() {
		m_CharacterPosTransform.localRotation = Quaternion.identity;
		m_WindowAnimatorComponent.SetBool("InOut", true);
	}

	private void Update() {
		UpdateRotate();
		//Window Closing
		if(m_WindowAnimatorComponent.GetCurrentAnimatorStateInfo(0).normalizedTime > 1.0f && !m_WindowAnimatorComponent.IsInTransition(0))
		{
			if(m_WindowAnimatorComponent.GetBool("InOut")){
				if(MonoSingleton<UIManager>.Instance.m_UILoading.IsClickEscape()){
					CloseWindow();
				}
			}
		}
	}

	private void OnDisable() {
		ReleaseCharacter();
	}

	private void UpdateRotate() {
		if(m_IsRotating) {
			m_MouseOffset = Input.mousePosition - m_MouseRef;
			// Horizontal and vertical movement both spin the model about Y; with sensitivity 0.4,
			// moving 10 pixels right turns it -4 degrees that frame. The reference is reset each
			// frame so only the latest movement counts.
			m_Rotation.y = -(m_MouseOffset.x + m_MouseOffset.y) * m_CharacterRotateSensitivity;
			m_CharacterPosTransform.Rotate(m_Rotation);
			m_MouseRef = Input.mousePosition;
		}
	}
	
	public void ReleaseCharacter() {
		foreach (Transform child in m_CharacterPosTransform) {
			// Destroy is deferred to the end of the frame, so the children can be removed while
			// the transform is still being enumerated.
			GameObject.Destroy(child.gameObject);
		}
	}
	
	public void CloseWindow() {
		foreach (GameObject starObjectAry in m_StarObjectAry) {
			starObjectAry.SetActive(false);			
		}
		m_WindowAnimatorComponent.SetBool("InOut", false);
		myCheckFinishedAction();
	}
	
	public void ShowWithCharacter(string _CharacterID, int _CharacterRarity, CheckFinished _CheckFinishedAction) {
		CharacterParameter CharacterData = MonoSingleton<DataCenter>.Instance.GetCharacterParam(_CharacterID);
		
		if(CharacterData.m_BindHeroID == "Common"){
			m_BindHeroIconImageComponent.enabled = false;
			m_BindHeroNameTextComponent.enabled = false;
		}
		else{
			// The characters at index 3 and 4 of the bind ID pick both the icon and the "Partner"
			// text key: "07" there selects sprite 7 and key "Partner07". The ID must be at least
			// five characters long, with digits in those places.
			m_BindHeroIconImageComponent.sprite = m_HeroIconSpriteAry[int.Parse(CharacterData.m_BindHeroID.Substring(3,2))];
			m_BindHeroIconImageComponent.enabled = true;
			LanguageParser.GetCurrentFont(m_BindHeroNameTextComponent);
			m_BindHeroNameTextComponent.text = LanguageParser.GetText("Partner"+CharacterData.m_BindHeroID.Substring(3,2));
			m_BindHeroNameTextComponent.enabled = true;
		}
		
		LanguageParser.GetCurrentFont(m_CharacterNameTextComponent);
		m_CharacterNameTextComponent.text = LanguageParser.GetCharacterData(_CharacterID)[0];
		
		// Requires at least five star objects. Rarity 3 shows stars 0 to 2 and hides 3 and 4.
		for (int iCounter = 0; iCounter <= 4; iCounter++) {
			m_StarObjectAry[iCounter].SetActive(iCounter < _CharacterRarity);
		}
		
		// A rarity outside 0 to 4 sets no trigger.
		switch (_CharacterRarity) {
			case 0:
				m_WindowAnimatorComponent.SetTrigger("Level_D");
				break;
			case 1:
				m_WindowAnimatorComponent.SetTrigger("Level_C");
				break;
			case 2:
				m_WindowAnimatorComponent.SetTrigger("Level_B");
				break;
			case 3:
				m_WindowAnimatorComponent.SetTrigger("Level_A");
				break;
			case 4:
				m_WindowAnimatorComponent.SetTrigger("Level_S");
				break;
		}
								   
		m_CharacterPosTransform.localRotation = Quaternion.identity;
		MonoSingleton<ModelManager>.Instance.LoadModelAndSetPositionAndSetHeroInAndSetScaleAndRotate(_CharacterID,m_CharacterPosTransform,Vector3.one,Vector3.zero, true);
		myCheckFinishedAction = _CheckFinishedAction;
		ShowWindow();
		MonoSingleton<AudioManager>.Instance.PlayFlowSE(30);
	}

	public void OnPointerDown(PointerEventData _Data)
	{
		m_IsRotating = true;
		m_MouseRef = Input.mousePosition;
	}

	public void OnPointerUp(PointerEventData _Data)
	{
		m_IsRotating = false;
		// This is the pixel distance from press to release. At or below m_DragFactorValue the
		// release counts as a tap and closes the window; above it, it counts as a drag and the
		// window stays open.
		if(Vector2.Distance(_Data.pressPosition,_Data.position) > m_DragFactorValue){
			return;
		}

		CloseWindow();
	}
}
