/*
 * Shows one pet of a team as a card with its icon, HP, attack, speed and skill icon. It caches
 * each pet's computed stats in the edit panel's dictionary, keyed by pet code, so later cards and
 * refreshes reuse them. Initial fills the card. A press held for m_Delay seconds opens the pet's
 * detail page, and OpenCharacterBook opens the role book only if that press did not already open
 * the details. RefreshCharacterInfo redraws the card from the cache for a newly chosen pet.
 */
using UnityEngine;
using Packet;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Cached display stats for one pet code, plus the first normal skill that has an icon.
/// </summary>
[System.Serializable]
public class UICharacterParam
{
	public int 		m_Rarity;
	public int 		m_HealthPoint;
	public int 		m_AttackPoint;
	public string 	m_SpeedPoint;
	public string 	m_BindHeroID;
	public SkillID	m_SkillID;
}

public class UITeamEditInfoPanel : MonoBehaviour,IPointerDownHandler,IPointerUpHandler,IPointerExitHandler
{
	[Header("Editor Ref.")]
	public Animator	m_ChangeAnimator;
	public Image	m_RoleImage;
	public Image	m_BuffIconImage;
	public Text		m_RoleHealthPoint;
	public Text		m_RoleAtkPoint;
	public Text		m_RoleSpeedPoint;
	public Button	m_PanelButton;

	[Header("Runtime Ref.")]
	public UITeamEditPanel 		m_UITeamEditPanel;
	public CharacterParameter	m_CharacterParam;
	public team					m_PresentTeam;
	public int					m_PetIndex;

	private float				m_PressTime; //記錄按下了幾秒
	private bool				m_isDown; //是否按下中
	private bool				m_isOpenRoleInfo; //是否顯示角色資訊
	public float				m_Delay = 0.5f; //設定計數時間

	/// <summary>
	/// Counts held time only while pressed. Once it reaches m_Delay the press is consumed, so the
	/// details open once per press.
	/// </summary>
	void Update()
	{
		if(m_isDown) //是否被按下
		{
			m_PressTime += Time.deltaTime; //開始計時
			if(m_PressTime >= m_Delay) //現在的計時超過我們設定的時間時做的事情
			{
				m_PressTime = 0f;
				m_isDown = false;
				ShowCharacterInfo();
			}
		}
	}

	public void Initial()
	{
		// The icon sprite is taken from the Image on a loaded prefab, not from a sprite asset.
		Object _LoadedObj		= MonoSingleton<ResourceManager>.Instance.LoadAsset("UI/Character/Icon/Monster/Icon_" + IDConverter.GetStringID(m_PresentTeam.pet_list[m_PetIndex].pet_code));
		m_RoleImage.sprite 		= ((GameObject)_LoadedObj).GetComponent<Image>().sprite;
		
		CharacterParameter _CharacterParam 	= MonoSingleton<DataCenter>.Instance.GetCharacterParam(IDConverter.GetStringID(m_PresentTeam.pet_list[m_PetIndex].pet_code));
		// Starts from the base table stats; advanced bonuses are added on top in the cache-miss
		// branch.
		m_CharacterParam.m_HealthPoint		= _CharacterParam.m_HealthPoint;
		m_CharacterParam.m_AttackPoint		= _CharacterParam.m_AttackPoint;
		m_CharacterParam.m_SpeedPoint		= _CharacterParam.m_SpeedPoint;
		m_CharacterParam.m_BindHeroID		= _CharacterParam.m_BindHeroID;
		m_CharacterParam.m_Rarity			= _CharacterParam.m_Rarity;

		// On a cache hit only HP and attack come from the cache, because those already include
		// bonuses; speed, bind hero and rarity stay from the table.
		if(m_UITeamEditPanel.m_CharacterParamDic.Count > 0 && m_UITeamEditPanel.m_CharacterParamDic.ContainsKey(m_PresentTeam.pet_list[m_PetIndex].pet_code))
		{
			m_CharacterParam.m_HealthPoint				= m_UITeamEditPanel.m_CharacterParamDic[m_PresentTeam.pet_list[m_PetIndex].pet_code].m_HealthPoint;
			m_CharacterParam.m_AttackPoint				= m_UITeamEditPanel.m_CharacterParamDic[m_PresentTeam.pet_list[m_PetIndex].pet_code].m_AttackPoint;
		}
		else
		{
			// Create new character parameter.
			UICharacterParam _NewCharacterParameter	= new UICharacterParam();

			// Get character prefab.
			string petCode = IDConverter.GetStringID(m_PresentTeam.pet_list[m_PetIndex].pet_code);
			GameObject _CharacterObj = MonoSingleton<ResourceManager>.Instance.LoadAsset("Character/" + petCode + ".asset") as GameObject;

			Character _Character 		= _CharacterObj.GetComponent<Character>();

			if(!MonoSingleton<DataTable>.Instance.GetOZGameSetting().isFunctionEnabled(OZGameSetting.FunctionVersionControl.AdvancedSkill))
			{
				// do nothing.
			}
			else
			{
				// Rarity selects the buff-level table, and the star level is cumulative_number
				// plus one, so cumulative_number 0 gives star 1.
				OZGameSetting.BuffLevel _CurrentLevel = MonoSingleton<DataTable>.Instance.GetOZGameSetting().rarityBuffLevelSetting[_CharacterParam.m_Rarity];
				int _PresentStarLevel = m_PresentTeam.pet_list[m_PetIndex].cumulative_number + 1;
				int _BuffLevel = _CurrentLevel.GetCurrentBuffLevelAlt(_PresentStarLevel);

				if (_BuffLevel >= 0)
				{
					// compute the total hp and atk
					int _HP = 0;
					int _Atk = 0;
					System.Collections.Generic.List<AbilitySetting> _AbilityList = new System.Collections.Generic.List<AbilitySetting>();
					// Sums advanced entries 0 through the buff level, capped at the list size.
					// Buff level 1 with three entries adds entries 0 and 1; a negative level adds
					// nothing.
					for(int i = 0; i <= _BuffLevel && i < _Character.advancedSetting.Count; i++)
					{
						_AbilityList.Add(_Character.advancedSetting[i]);
					}
					for(int i = 0; i < _AbilityList.Count; i++)
					{
						_HP += _AbilityList[i].hp;
						_Atk += _AbilityList[i].atk;
					}
					m_CharacterParam.m_HealthPoint += _HP;
					m_CharacterParam.m_AttackPoint += _Atk;
				}
			}

			// Takes the first normal skill that has a mapped icon. If none has one, m_SkillID
			// stays at its default value.
			foreach(SkillBase _SkillBase in _Character.m_NormalSkillAry)
			{
				if(m_UITeamEditPanel.m_SkillIconMapping[_SkillBase.m_ID] != null)
				{
					_NewCharacterParameter.m_SkillID	= _SkillBase.m_ID;
					break;
				}
			}
		    
			// Get the character parameter and apply to UI.
			_NewCharacterParameter.m_HealthPoint	= m_CharacterParam.m_HealthPoint;
			_NewCharacterParameter.m_AttackPoint	= m_CharacterParam.m_AttackPoint;
			_NewCharacterParameter.m_SpeedPoint		= m_CharacterParam.m_SpeedPoint;
			_NewCharacterParameter.m_BindHeroID		= m_CharacterParam.m_BindHeroID;
			_NewCharacterParameter.m_Rarity			= m_CharacterParam.m_Rarity;

			// Caching here lets RefreshCharacterInfo and later Initial calls for the same pet code
			// skip the asset load and the bonus sum.
			m_UITeamEditPanel.m_CharacterParamDic.Add(m_PresentTeam.pet_list[m_PetIndex].pet_code, _NewCharacterParameter);
		}
		
		// Set value to UI display info.
		LanguageParser.GetCurrentFont(m_RoleHealthPoint);
		m_RoleHealthPoint.text	= m_CharacterParam.m_HealthPoint.ToString();
		LanguageParser.GetCurrentFont(m_RoleAtkPoint);
		m_RoleAtkPoint.text		= m_CharacterParam.m_AttackPoint.ToString();
		LanguageParser.GetCurrentFont(m_RoleSpeedPoint);
		m_RoleSpeedPoint.text	= m_CharacterParam.m_SpeedPoint;
		
		// The skill is read from the cache, which the branch above has filled in either case. The
		// icon stays hidden for None or for an unmapped skill.
		SkillID _Type = m_UITeamEditPanel.m_CharacterParamDic[m_PresentTeam.pet_list[m_PetIndex].pet_code].m_SkillID;
		m_BuffIconImage.transform.gameObject.SetActive(false);
		if(_Type != SkillID.None)
		{
			
			if(m_UITeamEditPanel.m_SkillIconMapping[_Type] != null)
			{
				m_BuffIconImage.sprite = m_UITeamEditPanel.m_SkillIconMapping[_Type];
				m_BuffIconImage.transform.gameObject.SetActive(true);
			}
		}

		m_PanelButton.enabled = false;
	}

	public void ShowCharacterInfo()
	{
		// Marks the current press as having opened the details, which OpenCharacterBook checks.
		m_isOpenRoleInfo = true;
		// Opens details for this card's pet in m_PresentTeam at the pet index.
		MonoSingleton<UIManager>.Instance.m_UILobby.m_UIMonsterRoleDataPanel.OpenPage(m_PresentTeam.pet_list[m_PetIndex], null);
		MonoSingleton<AudioManager>.Instance.PlayFlowSE(15);
	}

	public void OpenCharacterBook()
	{
		// Skips the book when the current press already opened the details page. OnPointerDown
		// clears this flag for each new press.
		if(m_isOpenRoleInfo == false)
		{
			m_UITeamEditPanel.OpenRoleBookWindow(m_PetIndex);
			// Records this card and its parent list on the edit panel as the current ones.
			m_UITeamEditPanel.m_CurrentEditInfoPanel 		= this;
			m_UITeamEditPanel.m_CurrentEditInfoTeamList 	= this.GetComponentInParent<UITeamEditInfoPanelList>();
		}
	}

	// Refresh the displaying character information.
	public void RefreshCharacterInfo(int _PetCode, Image _Image)
	{
		// Expects _PetCode to be cached already, as Initial does; _Image supplies the new icon
		// sprite.
		UICharacterParam _Param 	= m_UITeamEditPanel.m_CharacterParamDic[_PetCode];

		// Set character image.
		m_RoleImage.sprite			= _Image.sprite;

		// Set character parameter.
		m_RoleHealthPoint.text 		= _Param.m_HealthPoint.ToString();
		m_RoleAtkPoint.text 		= _Param.m_AttackPoint.ToString();
		m_RoleSpeedPoint.text 		= _Param.m_SpeedPoint;

		SkillID _Type = m_UITeamEditPanel.m_CharacterParamDic[_PetCode].m_SkillID;
		if(_Type != SkillID.None)
		{
			m_BuffIconImage.sprite = m_UITeamEditPanel.m_SkillIconMapping[_Type];
			m_BuffIconImage.transform.gameObject.SetActive(true);
		}
		else
		{
			m_BuffIconImage.transform.gameObject.SetActive(false);
		}

		// Play transition animation.
		m_ChangeAnimator.SetTrigger("Btn_Change");
	}

    /// <summary>
    /// Each new press restarts the timer and clears the opened-details flag.
    /// </summary>
    public void OnPointerDown(PointerEventData eventData)
    {
		m_isDown = true;
		m_isOpenRoleInfo = false;
		m_PressTime = 0;
	}

	//滑鼠放開
	public void OnPointerUp(PointerEventData eventData)
	{
		// Releasing before m_Delay cancels the long press; leaving the card does the same.
		m_isDown = false;
	}

	//滑鼠離開
	public void OnPointerExit (PointerEventData eventData) 
	{ 
		m_isDown = false;
	}
}
