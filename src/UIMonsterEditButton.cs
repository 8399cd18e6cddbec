/*
 * A monster tile in a team-editing list. It tells a tap from a long press, fills the tile's stat
 * texts and icons, and caches each pet's computed stats by pet code in the team edit panel's
 * dictionary. Initial needs m_CharacterData, m_CharacterParam and m_UITeamEditPanel already set.
 * It runs InitialMonsterInfo, which adds the cache entry when it is absent, before
 * InitialCharacterImage, which reads that entry by key. Holding the pointer past m_Delay opens the
 * role data page and sets m_isOpenRoleInfo, and that flag makes RefreshChangeMonster ignore the
 * tap that follows.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class UIMonsterEditButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler {
    [Header("Runtime Ref.")]
    public Camera m_UICamera;
    public UIRoleData m_UIMonsterRoleData;
    public Packet.UserPet m_CharacterData;
    public CharacterParameter m_CharacterParam;
    public UISelectMonsterWindow m_UISelectMonsterWindow;
    public UITeamEditPanel m_UITeamEditPanel;
    public SkillID m_SkillID;
    /// <summary>
    /// Seconds the pointer has been held in the current press. It is counted only while m_isDown is
    /// true.
    /// </summary>
    private float m_PressTime;
    private bool m_isDown;
    /// <summary>
    /// Set once a long press has opened role info. Only OnPointerDown clears it.
    /// </summary>
    private bool m_isOpenRoleInfo;
    [Header("Editor Param.")]
    public float m_Delay = 0.500f;
    [Header("Editor Ref.")]
    public Image m_MonsterImage;
    public Image m_BindHeroImage;
    public GameObject m_SelectLableObj;
    public GameObject m_NewCharacterLabel;
    public GameObject[] m_StarObjAry;
    public GameObject m_StarLableObj;
    public Text m_AttackTextObj;
    public Text m_SpeedTextObj;
    public Text m_HealthTextObj;

    /// <summary>
    /// The page opens once per press because m_isDown is cleared when it fires. At 60 frames per
    /// second (about 0.0167 s each), the default 0.5 s delay fires on roughly the 30th frame.
    /// </summary>
    private void Update() {
        if (m_isDown) {
            m_PressTime += Time.deltaTime;
            if (m_PressTime >= m_Delay) {
                m_PressTime = 0f;
                m_isDown = false;
                m_isOpenRoleInfo = true;
                MonoSingleton<UIManager>.Instance.m_UILobby.m_UIMonsterRoleDataPanel.OpenPage(m_CharacterData, null);
                MonoSingleton<AudioManager>.Instance.PlayFlowSE(15);
            }
        }
    }
    public void Initial() {
        // The role data panel and UI camera are taken from the lobby only when it exists;
        // otherwise the current field values are kept.
        if (MonoSingleton<UIManager>.Instance.m_UILobby != null) {
            m_UIMonsterRoleData = MonoSingleton<UIManager>.Instance.m_UILobby.m_UIMonsterRoleDataPanel;
            m_UICamera = MonoSingleton<UIManager>.Instance.m_UILobby.m_UICamera;
        }
        InitialMonsterInfo();
        InitialCharacterImage();
    }
    private void InitialMonsterInfo() {
        // Base stats from DataCenter are copied field by field into m_CharacterParam before any
        // cached or advanced values are applied.
        CharacterParameter characterParam = MonoSingleton<DataCenter>.Instance.GetCharacterParam(m_CharacterData.pet_code);
        m_CharacterParam.m_HealthPoint = characterParam.m_HealthPoint;
        m_CharacterParam.m_AttackPoint = characterParam.m_AttackPoint;
        m_CharacterParam.m_SpeedPoint = characterParam.m_SpeedPoint;
        m_CharacterParam.m_BindHeroID = characterParam.m_BindHeroID;
        m_CharacterParam.m_Rarity = characterParam.m_Rarity;
        // On a cache hit only HP, attack and the skill come from the cache; speed, bind hero and
        // rarity keep the base values copied above.
        if (m_UITeamEditPanel.m_CharacterParamDic.Count > 0 && m_UITeamEditPanel.m_CharacterParamDic.ContainsKey(m_CharacterData.pet_code)) {
            m_CharacterParam.m_HealthPoint = m_UITeamEditPanel.m_CharacterParamDic[m_CharacterData.pet_code].m_HealthPoint;
            m_CharacterParam.m_AttackPoint = m_UITeamEditPanel.m_CharacterParamDic[m_CharacterData.pet_code].m_AttackPoint;
            m_SkillID = m_UITeamEditPanel.m_CharacterParamDic[m_CharacterData.pet_code].m_SkillID;
        } else {
            UICharacterParam newItem = new UICharacterParam();
            string stringID = IDConverter.GetStringID(m_CharacterData.pet_code);
            // On a cache miss the character prefab is loaded by its string ID so its advanced
            // settings and normal skills can be read.
            GameObject characterPrefab = MonoSingleton<ResourceManager>.Instance.LoadAsset("Character/" + stringID + ".asset") as GameObject;
            Character character = characterPrefab.GetComponent<Character>();

            if (MonoSingleton<DataTable>.Instance.GetOZGameSetting().isFunctionEnabled(OZGameSetting.FunctionVersionControl.AdvancedSkill)) {
                OZGameSetting.BuffLevel rarityBuffSetting = MonoSingleton<DataTable>.Instance.GetOZGameSetting().rarityBuffLevelSetting[characterParam.m_Rarity];
                // The pet's cumulative_number plus one is passed as the standing when looking up
                // the buff level for this rarity.
                int currentStandingForLevel = m_CharacterData.cumulative_number + 1;
                int currentBuffLevelByResult = rarityBuffSetting.GetCurrentBuffLevelAlt(currentStandingForLevel);

                // A negative buff level adds no advanced bonus.
                if (currentBuffLevelByResult >= 0) {
                    List<AbilitySetting> currentAbilitySettingList = new List<AbilitySetting>();
                    int totalAbilityHP = 0;
                    int totalAbilityAttack = 0;

                    // Entries 0 through the buff level are summed inclusively, capped at the list
                    // length. Buff level 2 with five entries adds entries 0, 1 and 2; with only
                    // two entries it adds 0 and 1.
                    for (int level = 0; level <= currentBuffLevelByResult && level < character.advancedSetting.Count; ++level) {
                        currentAbilitySettingList.Add( character.advancedSetting[level] );
                    }

                    for (int index = 0; index < currentAbilitySettingList.Count; ++index) {
                        totalAbilityHP += currentAbilitySettingList[index].hp;
                        totalAbilityAttack += currentAbilitySettingList[index].atk;
                    }

                    m_CharacterParam.m_HealthPoint += totalAbilityHP;
                    m_CharacterParam.m_AttackPoint += totalAbilityAttack;
                }
            }

            // Assign SkillID
            m_SkillID = SkillID.None;

            // check has skill in normal skill
            foreach (SkillBase normalSkill in character.m_NormalSkillAry) {
                // The first normal skill whose mapping entry is true wins. If none matches,
                // m_SkillID stays None and the cached item's skill keeps its default.
                if (m_UITeamEditPanel.m_SkillIconMapping[normalSkill.m_ID]) {
                    m_SkillID = normalSkill.m_ID;
                    newItem.m_SkillID = normalSkill.m_ID;
                    break;
                }
            }

            // Add Data to DataDic for cache
            newItem.m_HealthPoint = m_CharacterParam.m_HealthPoint;
            newItem.m_AttackPoint = m_CharacterParam.m_AttackPoint;
            newItem.m_SpeedPoint = m_CharacterParam.m_SpeedPoint;
            newItem.m_BindHeroID = m_CharacterParam.m_BindHeroID;
            newItem.m_Rarity = m_CharacterParam.m_Rarity;
            // The cached values include any advanced bonus. Add would throw on a duplicate key,
            // which the ContainsKey branch above prevents.
            m_UITeamEditPanel.m_CharacterParamDic.Add(m_CharacterData.pet_code, newItem);
        }
        // The star loop starts at index 1, so element 0 is never turned on. Rarity 3 activates
        // elements 1, 2 and 3, which requires the array to be longer than the rarity. Stars are
        // only switched on here, never off.
        for (int index = 1; index <= characterParam.m_Rarity; ++index) {
            m_StarObjAry[index].SetActive(true);
        }
        m_AttackTextObj.text = m_CharacterParam.m_AttackPoint.ToString();
        m_SpeedTextObj.text = m_CharacterParam.m_SpeedPoint.ToString();
        m_HealthTextObj.text = m_CharacterParam.m_HealthPoint.ToString();
    }
    /// <summary>
    /// Hides all labels, then shows the one matching the sort. ObtainDate and Rarity both show the
    /// star label, and any other sort type leaves everything hidden.
    /// </summary>
    public void RefreshMonsterInfo(UIFilterWindow.SortTypeEnumList _SortType) {
        m_StarLableObj.SetActive(false);
        m_AttackTextObj.gameObject.SetActive(false);
        m_SpeedTextObj.gameObject.SetActive(false);
        m_HealthTextObj.gameObject.SetActive(false);
        switch (_SortType) {
            case UIFilterWindow.SortTypeEnumList.ObtainDate: {
                    m_StarLableObj.SetActive(true);
                    break;
                }
            case UIFilterWindow.SortTypeEnumList.Rarity: {
                    m_StarLableObj.SetActive(true);
                    break;
                }
            case UIFilterWindow.SortTypeEnumList.HP: {
                    m_HealthTextObj.gameObject.SetActive(true);
                    break;
                }
            case UIFilterWindow.SortTypeEnumList.AtkPoint: {
                    m_AttackTextObj.gameObject.SetActive(true);
                    break;
                }
            case UIFilterWindow.SortTypeEnumList.SpdPoint: {
                    m_SpeedTextObj.gameObject.SetActive(true);
                    break;
                }
        }
    }
    private void InitialCharacterImage() {
        UICharacterParam characterParam = m_UITeamEditPanel.m_CharacterParamDic[m_CharacterData.pet_code];
        // A bind hero ID of "Common" hides the whole hero badge by deactivating the image's
        // parent.
        if (characterParam.m_BindHeroID == "Common") {
            m_BindHeroImage.transform.parent.gameObject.SetActive(false);
        } else {
            // Otherwise the two characters starting at position 3 of the ID are parsed as an index
            // into m_HeroIcon. For example "07" selects m_HeroIcon[7]. The ID therefore needs at
            // least five characters with digits at that position.
            m_BindHeroImage.sprite = MonoSingleton<UIManager>.Instance.m_UILobby.m_UITeamEditPanel.m_HeroIcon[
                                          int.Parse(characterParam.m_BindHeroID.Substring(3, 2))];
            m_BindHeroImage.transform.parent.gameObject.SetActive(true);
        }
        // The icon asset is loaded as a GameObject, and the sprite of its Image component is
        // copied onto this tile.
        System.Object _MonsterImageObj = MonoSingleton<ResourceManager>.Instance.LoadAsset("UI/Character/Icon/Monster/Icon_" + IDConverter.GetStringID(m_CharacterData.pet_code));
        m_MonsterImage.sprite = ((GameObject)_MonsterImageObj).GetComponent<Image>().sprite;
    }
    public void InitialStates() {
        m_NewCharacterLabel.SetActive(false);
        // The "new" label shows when the pet code is in the local new-character list. The code is
        // also recorded in the panel's m_CheckPetList, and the Exists check keeps it from being
        // added twice.
        if (MonoSingleton<Player>.Instance.m_LocalData.m_NewCharacterIDList != null)
            if (MonoSingleton<Player>.Instance.m_LocalData.m_NewCharacterIDList.Exists(x => x == m_CharacterData.pet_code)) {
                m_NewCharacterLabel.SetActive(true);
                if (!MonoSingleton<UIManager>.Instance.m_UILobby.m_UITeamEditPanel.m_CheckPetList.Exists(x => x == m_CharacterData.pet_code)) {
                    MonoSingleton<UIManager>.Instance.m_UILobby.m_UITeamEditPanel.m_CheckPetList.Add(m_CharacterData.pet_code);
                }
            }
    }
    public void RefreshChangeMonster() {
        // A long press sets m_isOpenRoleInfo, and the button also has to be interactable before a tap
        // takes effect.
        if (m_isOpenRoleInfo == false && GetComponent<Button>().interactable) {
            // A valid tap reports this pet and its image to the select window, swaps the new label
            // for the selected label and plays sound effect 15.
            m_UISelectMonsterWindow.RefreshChangeMonster(m_CharacterData.pet_code, m_MonsterImage);
            m_NewCharacterLabel.SetActive(false);
            m_SelectLableObj.SetActive(true);
            MonoSingleton<AudioManager>.Instance.PlayFlowSE(15);
        }
    }
    public void OnPointerDown(PointerEventData eventData) {
        // Each press restarts the timer and clears m_isOpenRoleInfo, so an earlier long press does
        // not block this press's tap.
        m_isDown = true;
        m_isOpenRoleInfo = false;
        m_PressTime = 0f;
    }
    public void OnPointerUp(PointerEventData eventData) {
        // Releasing stops the timer without resetting m_PressTime; OnPointerDown resets it on the
        // next press.
        m_isDown = false;
    }
    public void OnPointerExit(PointerEventData eventData) {
        // Dragging off the tile cancels the long press the same way releasing does.
        m_isDown = false;
    }
}
