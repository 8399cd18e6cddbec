/*
 * Loads the game's lookup tables from Tables assets through ResourceManager and answers queries on
 * them: skill and advanced-skill icons, dice skills and settings, game settings, and character
 * parameters. Initial starts one asynchronous load for each table still null. Each field stays
 * null until its callback runs, so lookups made earlier hit a null table. Character parameters are
 * copied into a string-keyed dictionary that DataCenter reads. The dice mapping is the only table
 * cloned with Instantiate, and it can be reloaded synchronously when its content check fails.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class DataTable : MonoSingleton<DataTable>
{
    private SkillIconMapping _skillIconMapping;
    private DiceSkillMapping _diceSkillMapping;
    private OZGameSetting oZGameSetting;
    private IconMapping _advancedSkillIconMapping;
    private CharacterParameterCollection characterParameterCollection;

    public Dictionary<string, CharacterParameter> m_CharacterParamDic = new Dictionary<string, CharacterParameter>();
    
    void Awake()
    {
    }

    public void Initial()
    {
        if (_skillIconMapping == null)
        {
            MonoSingleton<ResourceManager>.Instance.LoadAssetAsyc("Tables/SkillIconMapping", (UnityEngine.Object table) =>
            {
                _skillIconMapping = table as SkillIconMapping;
                _skillIconMapping.Initial();
            }, null);
        }

        if (_diceSkillMapping == null)
        {
            MonoSingleton<ResourceManager>.Instance.LoadAssetAsyc("Tables/DiceSkillMapping", (UnityEngine.Object table) =>
            {
                // Instantiate makes a copy of the asset, so Init works on that copy rather than on
                // the loaded asset itself.
                _diceSkillMapping = Instantiate(table) as DiceSkillMapping;
                _diceSkillMapping.Init();
            }, null);
        }

        if (oZGameSetting == null)
        {
            MonoSingleton<ResourceManager>.Instance.LoadAssetAsyc("Tables/OZGameSetting", (UnityEngine.Object table) =>
            {
                oZGameSetting = table as OZGameSetting;
            }, null);
        }

        if (characterParameterCollection == null)
        {
            MonoSingleton<ResourceManager>.Instance.LoadAssetAsyc("Tables/CharacterParameterCollection", (UnityEngine.Object table) =>
            {
                characterParameterCollection = table as CharacterParameterCollection;
                // The dictionary is filled only once the collection has loaded; until then
                // m_CharacterParamDic stays empty.
                InitialCharacterParamDic();
            }, null);
        }

        if (_advancedSkillIconMapping == null)
        {
            MonoSingleton<ResourceManager>.Instance.LoadAssetAsyc("Tables/AdvancedSkillIconMapping", (UnityEngine.Object table) => 
            {
                _advancedSkillIconMapping = table as IconMapping;
                _advancedSkillIconMapping.Initial();
            }, null);
        }
    }

    public bool ReloadDiceSkillMapping()
    {
        // Loads synchronously, unlike Initial. A null result leaves the current mapping in place
        // and returns false.
        UnityEngine.Object l_Table = MonoSingleton<ResourceManager>.Instance.LoadAsset("Tables/DiceSkillMapping");
        if(l_Table == null)
        {
            return false;
        }
        else
        {
            Debug.LogWarning("重新讀取骰子與技能資訊列表!");
            _diceSkillMapping = Instantiate(l_Table) as DiceSkillMapping;
            _diceSkillMapping.Init();
        }
        return true;
    }
    
    private void InitialCharacterParamDic()
    {
        CharacterParameterCollection l_CharacterParameterCollection = this.characterParameterCollection;

        try
        {
            // Keys and values are paired by index. A duplicate key, or a value list shorter than
            // the key list, throws, and the catch stops filling there while keeping the pairs
            // already added.
            for (int i = 0; i < l_CharacterParameterCollection.m_CharacterParameterKeyList.Count; i++)
            {
                m_CharacterParamDic.Add(l_CharacterParameterCollection.m_CharacterParameterKeyList[i], l_CharacterParameterCollection.m_CharacterParameterList[i]);
            }
        }
        catch (Exception e)
        { }
    }

    void OnDestroy()
    {
    }

    public void Release()
    {
    }

    public Sprite GetSkillIconFileName(SkillID id)
    {
        return _skillIconMapping[id];
    }

    public Sprite GetAdvancedSkillIcon(int id)
    {
        return _advancedSkillIconMapping[id];
    }

    public List<SkillID> GetDiceSkill(string id)
    {
        return _diceSkillMapping.GetSkillsByDiceID(id);
    }

    public DiceSkillMapping.DiceMappingData GetDiceSetting(string id)
    {
        // A failed content check triggers a synchronous reload before the lookup. The lookup then
        // runs on whatever mapping is in place afterwards.
        if(!_diceSkillMapping.ContentCheck())
        {
            ReloadDiceSkillMapping();
        }
        return _diceSkillMapping[id];
    }

    public void PrintDiceSkillMappingLog()
    {
        _diceSkillMapping.PrintLog();
    }

    public OZGameSetting GetOZGameSetting()
    {
        return oZGameSetting;
    }

    public bool isFunctionEnabled(OZGameSetting.FunctionVersionControl fun)
    {
        return oZGameSetting.isFunctionEnabled(fun);
    }
}
