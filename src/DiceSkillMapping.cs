/*
 * A ScriptableObject table that maps string ids to a pair of dice and skill settings. The editor
 * fills the serialized list. Init copies each entry into a dictionary keyed by id and then empties
 * the list, so Init must run before any lookup. ContentCheck, GetSkillsByDiceID and the indexer
 * read only the dictionary. A second Init call rebuilds from the now empty list and so leaves the
 * dictionary empty too.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[System.Serializable]
public class DiceSkillMapping : ScriptableObject {

    /// <summary>
    /// 骰子與技能的設定表格
    /// </summary>
    [SerializeField] private List<DiceMappingData> _mappingList = new List<DiceMappingData>();

    // 存取使用的字典
    private Dictionary<string, DiceMappingData> _mappingDict = new Dictionary<string, DiceMappingData>();

    private void Start() {
    }

    /// <summary>
    /// 初始化完把 list 清空
    /// </summary>
    public void Init() {
        // Clearing first means repeated calls never keep stale entries, though only the first call
        // has list data to copy.
        _mappingDict.Clear();
        foreach (var item in _mappingList) {
            // Dictionary.Add throws on a repeated id, so two list entries with the same id stop
            // Init partway, before the list is cleared.
            _mappingDict.Add(item.id, item);
        }

        // From here on the dictionary is the only copy of the table for the rest of this run.
        _mappingList.Clear();
    }

    /// <summary>
    /// 檢查存取物件的內容是否有效
    /// </summary>
    /// <returns></returns>
    public bool ContentCheck() {
        foreach(var item in _mappingDict) {
            // Stops at the first entry missing its dice or its skill and returns false. An empty
            // dictionary, as before Init, passes and returns true.
            if (item.Value.settingProperty.skillProperty == null || item.Value.settingProperty.diceProperty == null) {
                Debug.LogWarningFormat("骰子列表錯誤!dice={0},skill:{1}", item.Value.settingProperty.diceProperty, item.Value.settingProperty.skillProperty);
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// 依指定ID取得技能
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public List<SkillID> GetSkillsByDiceID(string id)
    {
        DiceMappingData data = null;
        // TryGetValue leaves data null on a miss, so an unknown id falls through to a new empty
        // list instead of null.
        _mappingDict.TryGetValue(id, out data);
        if (data != null)
        {
            // The skill list comes from the entry's CustomSkillSetting, which must be set;
            // ContentCheck confirms this for every entry.
            return data.settingProperty.skillProperty.GetSkillIDFromChild();
        }
        return new List<SkillID>();
    }

    /// <summary>
    /// 依指定ID取得骰子
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public DiceMappingData this[string id] {
        get {
            // An unknown id gives null rather than the KeyNotFoundException a plain dictionary
            // read would throw.
            if (_mappingDict.ContainsKey(id))
                return _mappingDict[id];

            return null;
        }
    }

    public void PrintLog() {
        Debug.Log("Log in _mappingList !");
        // After Init this loop prints nothing, because Init has emptied the list; only the
        // dictionary loop below shows entries.
        foreach (var dice in _mappingList) {
            Debug.LogWarningFormat("dice.id:{0} ,dice.dice:{1} ,dice.skill:{2}", dice.id, dice.settingProperty.diceProperty, dice.settingProperty.skillProperty);
        }

        Debug.Log("Log in _mappingDict !");
        foreach (var dice in _mappingDict) {
            Debug.LogWarningFormat("dice.id:{0} ,dice.dice:{1} ,dice.skill:{2}", dice.Value.id, dice.Value.settingProperty.diceProperty, dice.Value.settingProperty.skillProperty);
        }
    }

    /// <summary>
    /// 單一骰子的資料
    /// </summary>
    [System.Serializable]
    public class DiceMappingData {
        public string id;   // 骰子 ID

        [SerializeField]
        private Data setting;    // 骰子資料

        public Data settingProperty {
            get {
                return setting;
            }
            set {
                // A null value is still stored; the setter only logs a warning so the clearing
                // shows in the console.
                setting = value;
                if (setting == null) {
                    Debug.LogWarning("骰子設定被清空!");
                }
            }
        }

        /// <summary>
        /// 骰子屬性
        /// </summary>
        [System.Serializable]
        public class Data {
            [SerializeField]
            private Dice dice;  // 骰子
            [SerializeField]
            private CustomSkillSetting skill; // 技能

            public Dice diceProperty {
                get {
                    return dice;
                }
                set {
                    // As with the outer setter, null is accepted and stored, with a warning
                    // logged.
                    dice = value;
                    if (dice == null) {
                        Debug.LogWarning("骰子資料被清空!");
                    }
                }
            }

            public CustomSkillSetting skillProperty {
                get {
                    return skill;
                }
                set {
                    // Storing null here makes ContentCheck fail for this entry and would break
                    // GetSkillsByDiceID for its id.
                    skill = value;
                    if (skill == null) {
                        Debug.LogWarning("骰子技能資料被清空!");
                    }
                }
            }
        }
    }
}
