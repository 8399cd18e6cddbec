/*
 * Shows a character detail panel for either a hero (UserRole) or a monster (UserPet). Each
 * OpenPage overload loads the character asset and spawns its model under
 * m_CharacterModelTransform. It then fills the name, skill, stat and icon widgets and sets the
 * animator bool "InOut" to true. Pointer down and up toggle m_IsRotating, which Update reads every
 * frame to spin the model with the mouse. For heroes, the costume menu calls back into ChangeHero,
 * which swaps the model, updates the matching owned team's captain and forwards the choice to
 * m_ChangeHeroAction; monsters also get buff and experience progress from rarity settings.
 * ClosePage destroys the spawned model, clears m_SpriteList, resets both animator bools and fires
 * closeAction once.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Packet;
using System.Collections.Generic;
using System;

/**
 * @brief UI 上角色資料控制.
 */
public class UIRoleData : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
	/**
	 * @brief 角色屬性類型.
	 */
	public enum CharacterType
	{
		Hero,    /**< 英雄. */
		Monster  /**< 怪獸. */
	}

	[Header("Runtime Ref.")]
	public ModelManager m_ModelManager;    /**< 角色模型管理器. */
	/// <summary>
	/// Set by the hero OpenPage overload, invoked by ChangeHero after the new model is loaded, and
	/// set back to null by ClosePage.
	/// </summary>
	public Action<UserRole> m_ChangeHeroAction;
	
	[Space(10)]
	public Character m_CharacterData;      /**< 角色資料. */
	/// <summary>
	/// Stored by the hero OpenPage and read later by InitialCostumeButton and ShowCostumeMenu, so
	/// those must run after OpenPage.
	/// </summary>
	public UserRole HeroUserData;
	/// <summary>
	/// Stored by the monster OpenPage; InitialExpInfo and InitialBuffPanel read cumulative_number
	/// from it.
	/// </summary>
	public UserPet MonsterUserData;
	public CharacterParameter m_CharacterParam; /**< 額外參數,怪獸專用. */
	/// <summary>
	/// Invoked at most once per opening: ClosePage calls it and then sets it back to null.
	/// </summary>
	public Action closeAction;
	
	[Header("Runtime Param.")]
	public bool m_IsRotating;              /**< 是否正在旋轉中. */
	/// <summary>
	/// Mouse position from the previous rotating frame; OnPointerDown seeds it so the first delta
	/// is measured from the press point.
	/// </summary>
	public Vector3 m_MouseRef;
	public Vector3 m_MouseOffset;
	/// <summary>
	/// Only the y component is ever written, so the model turns about a single axis.
	/// </summary>
	public Vector3 m_Rotation;             /**< 彙整旋轉方向. */

	[Header("Editor Ref.")]
	public Animator m_PanelAnimator;          /**< 角色資料面板動畫器. */
	public UICostumeMenu m_CostumeMenu;
	public SkillIconMapping m_SkillIconMapping;
	[Space(10)]
	public Text m_CharacterNameUI;         /**< 角色名稱UI. */
	public Text m_CharacterescriptionUI;   /**< 角色描述UI. */
	public Transform m_CharacterModelTransform; /**< 角色模型變換. */
	public Image m_BindHeroIconImageComponent;  /**< 綁定英雄icon影像物件. */

	[Space(10)]
	public Text m_HealthPointUI;           /**< 生命點數. */
	public Text m_AttackPointUI;		   /**< 攻擊點數. */
	public Text m_SpeedPointUI;			   /**< 移動速度點數. */
	public Slider m_ExpSliderComponent;      /**< 熟悉度滑桿物件. */
	public Text m_ExpTextComponent;      /**< 熟悉度數量文字物件. */
	public Image[] m_EquipFruitImageComponentAry;
	public GameObject[] m_StarObjectAry;   /**< 角色星星裝飾. */

	[Space(10)]
	public Text m_ActiveSkillNameUI;       /**< 主動技能名稱UI. */
	public Text m_ActiveSkillDescriptionUI;/**< 主動技能描述UI. */
	public Text m_PassiveSkillNameUI;      /**< 被動技能名稱UI. */
	public Text m_PassiveSkillDescriptionUI;/**< 被動技能描述UI. */
	public Image m_SkillIconImageComponent; /**< 技能圖示影像物件. */

	[Space(10)]
	public Image m_DiceSkillIconImageComponent;
	public Image m_LastSkillIconImageComponent;

	[Space(10)]
	public List<Sprite> m_SpriteList = new List<Sprite>();   /**< 角色技能影像列表. */
	[Space(10)]
	public Sprite[] m_HeroIconSpriteAry; /**< 英雄icon列表. */

	/// <summary>
	/// One slot per advanced setting; slots beyond the character's advancedSetting count are hidden
	/// by InitialBuffPanel.
	/// </summary>
	public UIBuffInfo[] buffInfoAry;

	[Space(10)]
	public GameObject m_HeroCostumeButtonGameObject;
	public Text m_HeroCostumeButtonTextComponent;

	[Header("Editor Param.")]
	public RectTransform m_ScrollRectTransform;
	public CharacterType m_RoleType;   /**< 角色屬性類型. */
	[Tooltip("角色旋轉靈敏度 Default = 0.4")]
	public float m_CharacterRotateSensitivity;   /**< 角色旋轉靈敏度. */

	/**
	 * @brief 抓對應物件參考.
	 */
	void Awake()
	{
		// Cached here because both OpenPage overloads and ChangeHero load models through it.
		m_ModelManager = MonoSingleton<ModelManager>.Instance;
		m_IsRotating = false;
	}

	void Update()
	{
		UpdateRotate();
	}

	/**
	 * @brief 更新角色旋轉.
	 */
	private void UpdateRotate()
	{
		if (m_IsRotating)
		{
			// Uses the delta since the last frame rather than since the press, so rotation is
			// incremental.
			m_MouseOffset = (Input.mousePosition - m_MouseRef);
			// X and y movement are summed and negated. Example: 10 px right and 5 px up at
			// sensitivity 0.4 gives -(15) * 0.4 = -6 degrees this frame, so rightward and upward
			// drags turn the model the same way.
			m_Rotation.y = -(m_MouseOffset.x + m_MouseOffset.y) * m_CharacterRotateSensitivity;
			m_CharacterModelTransform.Rotate(m_Rotation);
			// Advancing the reference stops the same movement from being applied again on the next
			// frame.
			m_MouseRef = Input.mousePosition;
		}
	}
	/**
	 * @brief 開啟角色資料面板.
	 *
	 * @param _CharacterData
	 */
	public void OpenPage(UserRole _CharacterData, Action<UserRole> _changeHeroAction = null)
	{
		m_ChangeHeroAction = _changeHeroAction;
		HeroUserData = _CharacterData;
		// This string ID drives the asset path, model name, dice skill key, language lookup and
		// character parameters below.
		string _Name = IDConverter.GetStringID(_CharacterData.role_code);
		GameObject _Character = MonoSingleton<ResourceManager>.Instance.LoadAsset("Character/" + _Name + ".asset") as GameObject;
		m_CharacterData = _Character.GetComponent<Character>();
		// The model becomes a child of m_CharacterModelTransform, which is how ReleaseResources
		// and ReleaseModel find it to destroy it.
		m_ModelManager.LoadModelAndSetPositionAndSetHeroInAndSetScaleAndRotate(_Name, m_CharacterModelTransform, Vector3.one, Vector3.zero, true);

		// The key is "D", then the two characters at index 3 of _Name, then "001"; a name shorter
		// than five characters makes Substring throw.
		var skillList = MonoSingleton<DataTable>.Instance.GetDiceSkill("D" + _Name.Substring(3, 2) + "001");
		List<Sprite> diceSkillSpriteList = new List<Sprite>();
		foreach (var item in skillList)
        {
			var temp = MonoSingleton<DataTable>.Instance.GetSkillIconFileName(item);
			if (temp != null)
            {
				diceSkillSpriteList.Add(temp);
            }
        }

		List<Sprite> lastSkillSprite = new List<Sprite>();
		foreach (var item in m_CharacterData.m_LastSkillAry)
        {
			// Skips entries whose ID is 0 or has no mapped sprite; only the first collected sprite
			// is displayed below.
			if ((int)item.m_ID != 0 && m_SkillIconMapping[item.m_ID] != null)
			{
				lastSkillSprite.Add(m_SkillIconMapping[item.m_ID]);
			}
        }
		// With no usable sprite, the whole parent container is hidden rather than left showing an
		// old icon.
		if (lastSkillSprite.Count > 0)
        {
			m_LastSkillIconImageComponent.transform.parent.gameObject.SetActive(true);
			m_LastSkillIconImageComponent.sprite = lastSkillSprite[0];
		}
        else
        {
			m_LastSkillIconImageComponent.transform.parent.gameObject.SetActive(false);
		}

        if (diceSkillSpriteList.Count > 0)
        {
			m_DiceSkillIconImageComponent.transform.parent.gameObject.SetActive(true);
			m_DiceSkillIconImageComponent.sprite = diceSkillSpriteList[0];
        }
		else
        {
			m_DiceSkillIconImageComponent.transform.parent.gameObject.SetActive(false);
		}

		// Indexes 0 to 5 are read, so the returned array must hold at least six entries; indexes 2
		// and 3 are used only for the Hero type.
		string[] _LanguageData = LanguageParser.GetCharacterData(_Name);
		{
			LanguageParser.GetCurrentFont(m_CharacterNameUI);
			m_CharacterNameUI.text = _LanguageData[0];       

			LanguageParser.GetCurrentFont(m_CharacterescriptionUI);
			m_CharacterescriptionUI.text = _LanguageData[1]; 

			if (m_RoleType == CharacterType.Hero)
			{
				LanguageParser.GetCurrentFont(m_ActiveSkillNameUI);
				m_ActiveSkillNameUI.text = _LanguageData[2];

				LanguageParser.GetCurrentFont(m_ActiveSkillDescriptionUI);
				m_ActiveSkillDescriptionUI.text = _LanguageData[3];
			}

			LanguageParser.GetCurrentFont(m_PassiveSkillNameUI);
			m_PassiveSkillNameUI.text = _LanguageData[4];     
			
			LanguageParser.GetCurrentFont(m_PassiveSkillDescriptionUI);
			string tempDescription = _LanguageData[5];

			int battleRank = MonoSingleton<Player>.Instance.m_RemoteAttData.battle_rank;
			// The rank bonus uses integer division. Example: battle_rank 25 with ADV_RANK_BASE 10
			// adds 2, so m_LastAtkPoint 3 gives a minimum of 5.
			int minAtkPoint = m_CharacterData.m_LastAtkPoint + battleRank / GameSetting.ADV_RANK_BASE;
			if (m_CharacterData.m_LastAtkPointRange > 0)
			{
				// Continuing the example, m_LastAtkPointRange 2 gives 3 + 2 + 2 = 7, so the line
				// reads "5 ~ 7".
				int maxAtkPoint = m_CharacterData.m_LastAtkPoint + m_CharacterData.m_LastAtkPointRange + battleRank / GameSetting.ADV_RANK_BASE;
				tempDescription = tempDescription + "\n" + LanguageParser.GetText("AtkPoint") + " " + minAtkPoint + " ~ " + maxAtkPoint;
			}
			else
			{
				tempDescription = tempDescription + "\n" + LanguageParser.GetText("AtkPoint") + " " + minAtkPoint;
			}
			m_PassiveSkillDescriptionUI.text = tempDescription;     

			// 清除星星
			foreach (GameObject _StarObject in m_StarObjectAry)
			{
				// Every star is switched off first, so a lower-rarity character never keeps stars
				// from the previous page.
				_StarObject.SetActive(false);
			}

			var tempCharData = MonoSingleton<DataCenter>.Instance.GetCharacterParam(_Name);
			if (m_RoleType == CharacterType.Monster)
			{
				// Stars 1 through m_Rarity are lit and index 0 stays off, so m_StarObjectAry needs
				// more than m_Rarity entries.
				for (int _Rarity = 1; _Rarity <= tempCharData.m_Rarity; ++_Rarity) // 開啟星星UI
				{
					m_StarObjectAry[_Rarity].SetActive(true);
				}
			}

			// HP status
			int HP = m_CharacterData.healthPoint + (battleRank - battleRank / GameSetting.ADV_RANK_BASE);
			LanguageParser.GetCurrentFont(m_HealthPointUI);
			m_HealthPointUI.text = HP.ToString();

			// Attack status
			LanguageParser.GetCurrentFont(m_AttackPointUI);
			m_AttackPointUI.text = m_CharacterData.m_AttackPointValue.ToString();

			// Move speed status
			LanguageParser.GetCurrentFont(m_SpeedPointUI);
			// m_Speed is already a string and is shown unchanged.
			m_SpeedPointUI.text = m_CharacterData.m_Speed;

			// Bind hero icon
			if (tempCharData.m_BindHeroID == "Common")
			{
				m_BindHeroIconImageComponent.transform.parent.gameObject.SetActive(false);
			}
			else
			{
				// Takes the two characters at index 3 of the bind ID as a number; int.Parse throws
				// if they are not digits.
				int _index = int.Parse(tempCharData.m_BindHeroID.Substring(3, 2));
				m_BindHeroIconImageComponent.sprite = m_HeroIconSpriteAry[_index];
				m_BindHeroIconImageComponent.transform.parent.gameObject.SetActive(true);
			}

			// 打開頁面自動清空滑軌
			m_ScrollRectTransform.anchoredPosition = Vector2.zero;

            // When costumes are disabled, the costume button is not touched here and keeps
            // whatever active state it already had.
            if (MonoSingleton<DataTable>.Instance.GetOZGameSetting().isHeroCostumeEnabled)
            {
				InitialCostumeButton();
            }

			// 播放進場動畫
			m_PanelAnimator.SetBool("InOut", true);
		}
    }

    /// <summary>
    /// Shows the costume button and sets its label from the "CostumeName" entry in the hero's
    /// language XML.
    /// </summary>
    private void InitialCostumeButton()
    {
		m_HeroCostumeButtonGameObject.SetActive(MonoSingleton<DataTable>.Instance.GetOZGameSetting().isHeroCostumeEnabled);

		// If loading the XML or looking up the key throws, the label keeps its previous text.
		try
		{
			string filepath = "/Character/";
			string characterId = IDConverter.GetStringID(HeroUserData.role_code);
			Dictionary<string, string> languageData = LanguageParser.LoadLangXML(filepath + characterId);
			m_HeroCostumeButtonTextComponent.text = languageData["CostumeName"];
		}
		catch (Exception)
		{
		}
	}

	/// <summary>
	/// Monster version of the page: it also records the character parameters and adds the buff and
	/// experience panels.
	/// </summary>
	public void OpenPage(UserPet _CharacterData, Action _closeAction = null)
	{
		closeAction = _closeAction;
		MonsterUserData = _CharacterData;
		string _Name = IDConverter.GetStringID(_CharacterData.pet_code);
		GameObject _Character = MonoSingleton<ResourceManager>.Instance.LoadAsset("Character/" + _Name + ".asset") as GameObject;
		m_CharacterData = _Character.GetComponent<Character>();
		m_ModelManager.LoadModelAndSetPositionAndSetHeroInAndSetScaleAndRotate(_Name, m_CharacterModelTransform, Vector3.one, Vector3.zero, true);

		// Normal skills are collected before last skills, so the displayed first icon comes from a
		// normal skill when one has a mapped sprite.
		foreach (var item in m_CharacterData.m_NormalSkillAry)
		{
			if ( m_SkillIconMapping[item.m_ID] != null )
			{
				m_SpriteList.Add(m_SkillIconMapping[item.m_ID]);
			}
		}
		foreach (var item in m_CharacterData.m_LastSkillAry)
		{
			if ( m_SkillIconMapping[item.m_ID] != null )
            {
				m_SpriteList.Add(m_SkillIconMapping[item.m_ID]);
			}
		}
		// Only entry 0 of m_SpriteList is displayed; because the list is emptied only in
		// ReleaseResources, ClosePage must run between openings.
		if (m_SpriteList.Count > 0)
		{
			m_SkillIconImageComponent.sprite = m_SpriteList[0];
			m_SkillIconImageComponent.transform.parent.gameObject.SetActive(true);
		}
		else
		{
			m_SkillIconImageComponent.transform.parent.gameObject.SetActive(false);
		}

		string[] _LanguageData = LanguageParser.GetCharacterData(_Name);
		{
			LanguageParser.GetCurrentFont(m_CharacterNameUI);
			m_CharacterNameUI.text = _LanguageData[0];

			LanguageParser.GetCurrentFont(m_CharacterescriptionUI);
			m_CharacterescriptionUI.text = _LanguageData[1];

			if (m_RoleType == CharacterType.Hero)
			{
				LanguageParser.GetCurrentFont(m_ActiveSkillNameUI);
				m_ActiveSkillNameUI.text = _LanguageData[2];

				LanguageParser.GetCurrentFont(m_ActiveSkillDescriptionUI);
				m_ActiveSkillDescriptionUI.text = _LanguageData[3];
			}

			LanguageParser.GetCurrentFont(m_PassiveSkillNameUI);
			m_PassiveSkillNameUI.text = _LanguageData[4];

			LanguageParser.GetCurrentFont(m_PassiveSkillDescriptionUI);
			m_PassiveSkillDescriptionUI.text = _LanguageData[5];

			// 清除星星
			foreach (GameObject _StarObject in m_StarObjectAry)
			{
				_StarObject.SetActive(false);
			}

			var tempCharData = MonoSingleton<DataCenter>.Instance.GetCharacterParam(_Name);
			// Stored here because InitialExpInfo and InitialBuffPanel read m_Rarity from it, so it
			// must be set before they are called.
			m_CharacterParam = tempCharData;

			if (m_RoleType == CharacterType.Monster)
			{
				for (int _Rarity = 1; _Rarity <= tempCharData.m_Rarity; ++_Rarity) // 開啟星星UI
				{
					m_StarObjectAry[_Rarity].SetActive(true);
				}
			}

			// HP status
			m_HealthPointUI.text = m_CharacterData.healthPoint.ToString();

			// Attack status
			m_AttackPointUI.text = m_CharacterData.m_AttackPointValue.ToString();

			// Move speed status
			m_SpeedPointUI.text = m_CharacterData.m_Speed;

			// Bind hero icon
			if (tempCharData.m_BindHeroID == "Common")
			{
				m_BindHeroIconImageComponent.transform.parent.gameObject.SetActive(false);
			}
			else
			{
				int _index = int.Parse(tempCharData.m_BindHeroID.Substring(3, 2));
				m_BindHeroIconImageComponent.sprite = m_HeroIconSpriteAry[_index];
				m_BindHeroIconImageComponent.transform.parent.gameObject.SetActive(true);
			}

			// buff 面板
			InitialBuffPanel();
			// Both panels run after the base HP and attack text is set, so InitialBuffPanel can
			// overwrite those labels with bonus text.
			InitialExpInfo();

			// 打開頁面自動清空滑軌
			m_ScrollRectTransform.anchoredPosition = Vector2.zero;

			// 播放進場動畫
			m_PanelAnimator.SetBool("InOut", true);
		}
	}

	/// <summary>
	/// Shows experience progress as text plus a 0-to-1 slider; count is cumulative_number + 1.
	/// </summary>
	private void InitialExpInfo()
    {
		if (!MonoSingleton<DataTable>.Instance.GetOZGameSetting().isFunctionEnabled(OZGameSetting.FunctionVersionControl.AdvancedSkill))
        {
			// Without the AdvancedSkill function, only the raw count is shown and the slider stays
			// empty.
			m_ExpTextComponent.text = (MonsterUserData.cumulative_number + 1).ToString();
			m_ExpSliderComponent.value = 0.0f;
			return;
        }

		var temp = MonoSingleton<DataTable>.Instance.GetOZGameSetting();
		OZGameSetting.BuffLevel settings;
		int count = MonsterUserData.cumulative_number + 1;
		// A rarity outside the settings array, or a setting with no levels, is shown as a full "1
		// / 1".
		if (m_CharacterParam.m_Rarity < temp.rarityBuffLevelSetting.Length)
        {
			settings = MonoSingleton<DataTable>.Instance.GetOZGameSetting().rarityBuffLevelSetting[m_CharacterParam.m_Rarity];
		}
        else
        {
			m_ExpTextComponent.text = "1 / 1";
			m_ExpSliderComponent.value = 1.0f;
			return;
		}
		if (settings.LevelStart.Length == 0)
		{
			m_ExpTextComponent.text = "1 / 1";
			m_ExpSliderComponent.value = 1.0f;
			return;
		}
		// At or past the maximum count, the slider is full. With buff transform items the text
		// reads max / max; otherwise it shows the surplus. Example: GetMaxCount 10, last
		// LevelStart 5 and cumulative_number 11 give 11 + 1 - 10 + 5 = 7, shown as "7 / 5".
		if (count >= settings.GetMaxCount())
		{
			int _max = settings.LevelStart[settings.LevelStart.Length - 1];
			int _currentCount = 0;
			if (MonoSingleton<DataTable>.Instance.GetOZGameSetting().isBuffTransformItemEnabled)
			{
				_currentCount = _max;
			}
			else
			{
				_currentCount = MonsterUserData.cumulative_number + 1 - settings.GetMaxCount() + _max;
			}
 			
			m_ExpTextComponent.text = _currentCount + " / " + _max;
			m_ExpSliderComponent.value = 1.0f;
		}
        else
        {

		    
            int _count = count;
		    // Progress within the current level is count minus the total required for that level,
		    // out of the next level's LevelStart value. Example: if level is 0, the total is 3,
		    // count is 5 and LevelStart[1] is 4, the text is "2 / 4" and the slider is 0.5.
		    int _level = settings.GetCurrentBuffLevelAlt(_count);
		    int _value = 0;
		    int _last = 0;
		    _last = settings.GetTotalRequiredCountAlt(_level);
		    _value = _count - _last;
            Debug.Log("Start Velue: " + _value);
		    int _max = 0;
		    _max = settings.LevelStart[_level + 1];
		    m_ExpTextComponent.text = string.Format("{0} / {1}", _value, _max);
		    m_ExpSliderComponent.value = (float)_value / (float)_max;
        }


	}

	/// <summary>
	/// Lists the character's advanced settings in buffInfoAry and adds the summed HP and attack
	/// bonuses of the reached levels to the stat labels.
	/// </summary>
	private void InitialBuffPanel()
    {
		if (!MonoSingleton<DataTable>.Instance.GetOZGameSetting().isFunctionEnabled(OZGameSetting.FunctionVersionControl.AdvancedSkill))
        {
			return;
        }

		if (m_CharacterParam.m_Rarity >= MonoSingleton<DataTable>.Instance.GetOZGameSetting().rarityBuffLevelSetting.Length)
		{
			return;
		}
		var settings = MonoSingleton<DataTable>.Instance.GetOZGameSetting().rarityBuffLevelSetting[m_CharacterParam.m_Rarity];
		int count = MonsterUserData.cumulative_number + 1;
		int level = settings.GetCurrentBuffLevelAlt(count);
		for (int i = 0; i < buffInfoAry.Length; i++)
		{
			// Slots are display-only because their buttons are made non-interactable; slots at
			// index up to level get true for DisTransparent.
			if (i < m_CharacterData.advancedSetting.Count)
			{
				buffInfoAry[i].Initial(m_CharacterData.advancedSetting[i]);
				buffInfoAry[i].gameObject.SetActive(true);
				buffInfoAry[i].buttonComponent.interactable = false;
				buffInfoAry[i].DisTransparent(i <= level);
			}
			else
			{
				buffInfoAry[i].gameObject.SetActive(false);
			}
 		}

		// A negative level means no level has been reached, so the stat labels keep their base
		// values.
		if ( level >= 0 )
        {
			try
			{
				List<AbilitySetting> achievedSetting = new List<AbilitySetting>();
				// Sums levels 0 through level, capped at the number of settings the character
				// actually has.
				for (int i = 0; i <= level; i++)
				{
					if (i < m_CharacterData.advancedSetting.Count)
                    {
						achievedSetting.Add(m_CharacterData.advancedSetting[i]);
					}
				}

				int tempHP = 0;
				int tempAtk = 0;
				foreach (var item in achievedSetting)
				{
					tempHP += item.hp;
					tempAtk += item.atk;
				}

				if (tempHP != 0)
				{
					LanguageParser.GetCurrentFont(m_HealthPointUI);
					// Format "+##;-##; " shows a sign on both positive and negative values.
					// Example: m_HealthPoint 100 with a total of 20 shows "100(+20)".
					m_HealthPointUI.text = string.Format("{0}({1})", m_CharacterData.m_HealthPoint, tempHP.ToString("+##;-##; "));
				}

				if (tempAtk != 0)
				{
					LanguageParser.GetCurrentFont(m_AttackPointUI);
					m_AttackPointUI.text = string.Format("{0}({1})", m_CharacterData.m_AttackPoint, tempAtk.ToString("+##;-##; "));
				}
			}
			catch (Exception)
            {
			}
		}
	}

	public void ShowCostumeMenu()
    {
		if (MonoSingleton<DataTable>.Instance.GetOZGameSetting().isHeroCostumeEnabled)
		{
			// ChangeHero receives the chosen hero. HideCostumeMenu(UserRole) is added to
			// changeHeroAction so that picking a hero also clears the "SelectPage" bool.
			m_CostumeMenu.Initial(HeroUserData, ChangeHero);
			m_CostumeMenu.changeHeroAction += HideCostumeMenu;
			m_PanelAnimator.SetBool("SelectPage", true);
        }
    }

	private void ChangeHero(UserRole _heroData)
    {
		// Integer division by 100 matches codes that differ only in their last two digits.
		// Example: 10203 and 10201 both give 102. Only the first matching team is updated.
		var teamData = MonoSingleton<Player>.Instance.m_LocalData.m_OwnedTeam.Find(x => x.captain / 100 == _heroData.role_code / 100);
		if (teamData != null)
		{
			teamData.captain = _heroData.role_code;
		}

		// The old model is destroyed before the new one loads, so only the chosen hero remains
		// under the transform.
		ReleaseModel();

		string _Name = IDConverter.GetStringID(_heroData.role_code);
		m_ModelManager.LoadModelAndSetPositionAndSetHeroInAndSetScaleAndRotate(_Name, m_CharacterModelTransform, Vector3.one, Vector3.zero, true);
		// Clears any rotation left over from earlier drags so the new model starts facing forward.
		m_CharacterModelTransform.localRotation = Quaternion.identity;

		if (m_ChangeHeroAction != null)
		{
			m_ChangeHeroAction(_heroData);
		}
    }

	public void HideCostumeMenu()
    {
		m_PanelAnimator.SetBool("SelectPage", false);
    }

	/// <summary>
	/// This overload matches the Action&lt;UserRole&gt; signature so it can be added to the costume
	/// menu's changeHeroAction.
	/// </summary>
	public void HideCostumeMenu(UserRole _role)
	{
		HideCostumeMenu();
	}

	/**
	 * @brief 關閉角色資料面板.
	 */
	public void ClosePage()
	{
		// Rotation is reset before the children are destroyed, so the next opened model starts
		// unrotated.
		m_CharacterModelTransform.localRotation = Quaternion.identity;
		ReleaseResources();
		// 播放退場動畫
		m_PanelAnimator.SetBool("InOut", false);
		m_PanelAnimator.SetBool("SelectPage", false);
		// Dropped here so a later monster page cannot invoke a leftover hero callback.
		m_ChangeHeroAction = null;

		if (closeAction != null)
		{
			closeAction.Invoke();
			closeAction = null;
		}
	}
	/**
	 * @brief 動畫狀態.
	 *
	 * @return
	 */
	public bool IsOpenPage()
	{
		// Reflects the requested "InOut" state rather than animation progress;
		// IsAnimatorStateReady reports whether playback has finished.
		if (m_PanelAnimator.GetBool("InOut"))
			return true;
		return false;
	}

	/**
	 * @brief 回傳面板是否播放結束.
	 *
	 * @return false 播放中 true 播放結束.
	 */
	public bool IsAnimatorStateReady()
	{
		// First Detect
		if (m_PanelAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime > 1.0f && !m_PanelAnimator.IsInTransition(0))
			return true;
		// Returns true only once layer 0's current state has run past one full pass and no
		// transition is in progress.
		return false;
	}

	private void InitialDataPage()
	{
	}

	/**
	 * @brief 刪除本次開啟面板所使用到的所有資源.
	 */
	private void ReleaseResources()
	{
		// Removes every spawned model; the model Transform itself stays for the next OpenPage.
		foreach (Transform _child in m_CharacterModelTransform)
		{
			UnityEngine.Object.Destroy(_child.gameObject);
		}
		m_SpriteList.Clear();
	}

	private void ReleaseModel()
    {
		foreach (Transform _child in m_CharacterModelTransform)
		{
			UnityEngine.Object.Destroy(_child.gameObject);
		}
	}

	/************************************************************************************************/
	// IPointerDownHandler
	// IPointerUpHandler

	public void OnPointerDown(PointerEventData _Data)
	{
		m_IsRotating = true;
		// Seeding the reference here keeps UpdateRotate from jumping by the distance moved since
		// the last drag.
		m_MouseRef = Input.mousePosition;
	}
	public void OnPointerUp(PointerEventData _Data)
	{
		m_IsRotating = false;
	}
}
