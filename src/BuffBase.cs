/*
 * Runs one kind of buff on a character by holding every Setting that feeds it, keyed by the skill
 * that supplied it, while one current setting drives Trigger. AddSetting and RemoveSetting switch
 * the component on while settings remain and off when none are left. Enabling shows the effect on
 * the owner's model and the battle icon, and disabling hides them two seconds later in
 * DelayDisable. Trigger calls the ExecOnce or Accumulation hook chosen by the current setting's
 * affect type; subclasses override these hooks and the AttackEnd, AttackMiss, RoundEnd, AdjustDmg
 * and isHit members that BuffManager fans out. BuffManager calls Init before the first AddSetting,
 * and the owner comparisons in OnEnable and the icon refresh depend on that order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Character;

public class BuffBase : MonoBehaviour
{
    /// <summary>
    /// Cached copies of this component's own GameObject and Transform, assigned in Awake; they hide
    /// the inherited members of the same name, so they are null until Awake has run.
    /// </summary>
    protected GameObject gameObject;
    protected Transform transform;
    /// <summary>
    /// Updated whenever _setting gets a non-null value, and passed to eventDestroy handlers as the
    /// key of this buff.
    /// </summary>
    protected SkillID _id;

    protected PlayerCharacter _owner;
    /// <summary>
    /// At most one entry per skill, because AddSetting replaces any existing entry for the same
    /// skill.
    /// </summary>
    protected Dictionary<SkillBase, SkillBase.Setting> _dataDict = new Dictionary<SkillBase, SkillBase.Setting>();
    protected BuffManager _buffManager;

    /// <summary>
    /// The setting used by Trigger and the effect lookups: the one added last, or after its skill
    /// is removed, the last remaining entry in the dictionary. Assigning null leaves _id unchanged.
    /// </summary>
    protected SkillBase.Setting _setting
    {
        get
        {
            return _settingCache;
        }
        set
        {
            _settingCache = value;
            if (value != null)
            {
                _id = _settingCache.skill.m_ID;
            }
        }
    }
    SkillBase.Setting _settingCache;

    public event Action<SkillID> eventDestroy;

    /// <summary>
    /// Spawned effect instances by effect index, filled lazily by _effect and destroyed in
    /// OnDestroy.
    /// </summary>
    Dictionary<int, GameObject> _effectDict = new Dictionary<int, GameObject>();

    /// <summary>
    /// Returns the instance for effects[idx] of the current setting, creating it at this object's
    /// position and rotation on first use and reusing it afterwards. Returns null when there is no
    /// setting, or when the index is past the end or holds no prefab; ElementAtOrDefault keeps a
    /// large index from throwing. The instance gets no parent, so it stays where it was spawned.
    /// </summary>
    protected GameObject _effect(int idx)
    {
        if (_setting == null)
        {
            return null;
        }
        GameObject newEffect = null;
        _effectDict.TryGetValue(idx, out newEffect);

        if (newEffect == null)
        {
            if (_setting.effects.ElementAtOrDefault(idx) == null)
            {
                return null;
            }

            newEffect = GameObject.Instantiate(_setting.effects[idx]);
            newEffect.transform.position = gameObject.transform.position;
            newEffect.transform.rotation = gameObject.transform.rotation;
            if (newEffect != null)
            {
                _effectDict.Add(idx, newEffect);
            }
        }
        return newEffect;
    }

    /// <summary>
    /// Character model that the persistent effect is attached to; chosen in OnEnable and not
    /// cleared here.
    /// </summary>
    protected GameObject _modelCache;

    /// <summary>
    /// Effect 0 of the current setting, created once and placed at the origin of _modelCache with
    /// no rotation. OnEnable sets _modelCache before it reads this property. Returns null when
    /// there is no setting or effect 0 is missing.
    /// </summary>
    private GameObject _buffEffect
    {
        get
        {
            if (_setting == null)
            {
                return null;
            }
            if (_buffEffectCache == null && _setting.effects.Count > 0 && _setting.effects[0] != null)
            {
                _buffEffectCache = GameObject.Instantiate(_setting.effects[0]);
                _buffEffectCache.gameObject.transform.SetParent(_modelCache.transform);
                _buffEffectCache.gameObject.transform.localPosition = Vector3.zero;
                _buffEffectCache.gameObject.transform.localRotation = Quaternion.identity;
            }
            return _buffEffectCache;
        }
    }

    GameObject _buffEffectCache;
    protected void Awake()
    {
        gameObject = base.gameObject;
        transform = base.transform;

        // Keeps a newly added buff switched off until AddSetting enables it with a setting.
        this.enabled = false;
    }

    protected void OnEnable()
    {
        // Cancels a hide that is still pending from a recent disable, so a buff enabled again
        // within two seconds keeps its effects visible.
        CancelInvoke("DelayDisable");

        RefreshIcon();

        if (_modelCache == null && _setting != null)
        {
            // Model index 5 is used when the owner is the stage's enemy, index 0 otherwise.
            int idx = _owner == StageManager.Instance.m_StageData.GetEnemy() ? 5 : 0;
            GameObject j = ModelManager.Instance.m_CharacterModelList[idx];

            _modelCache = j;
        }

        if (_buffEffect != null)
        {
            _buffEffect.SetActive(true);
        }

        if (UIManager.Instance != null)
        {
            // Shows the icon again whenever the battle UI reloads; OnDisable unsubscribes so the
            // handler is not added twice.
            UIManager.Instance.m_EventLoadUIBattle += RefreshIcon;
        }
    }

    protected void OnDisable()
    {
        // The icon refresh and effect hiding wait two seconds; OnEnable and OnDestroy cancel this
        // pending call.
        Invoke("DelayDisable", 2.0f);

        if (UIManager.Instance != null)
        {
            UIManager.Instance.m_EventLoadUIBattle -= RefreshIcon;
        }
    }

    protected void OnDestroy()
    {
        // Handlers run once and are then dropped. BuffGroup subscribes Remove and then DestroyBuff
        // here, so the group resets this buff's skills and then forgets it.
        if (eventDestroy != null)
        {
            eventDestroy(_id);
            eventDestroy = null;
        }

        CancelInvoke("DelayDisable");

        if (_buffEffectCache != null)
        {
            GameObject.Destroy(_buffEffectCache);
        }

        foreach (GameObject effect in _effectDict.Values)
        {
            GameObject.Destroy(effect);
        }
        _effectDict.Clear();
    }

    public void Init(PlayerCharacter owner, BuffManager manager)
    {
        _owner = owner;
        _buffManager = manager;
    }

    /// <summary>
    /// Runs two seconds after a disable: the icon refresh passes the enabled flag, now false, and
    /// each spawned effect is hidden but kept for reuse.
    /// </summary>
    void DelayDisable()
    {
        RefreshIcon();

        if(_buffEffect != null)
        {
            _buffEffect.SetActive(false);
        }

        foreach (GameObject effect in _effectDict.Values)
        {
            effect.SetActive(false);
        }
    }

    /// <summary>
    /// Makes the new setting current and calls Active before storing it, so Active still sees any
    /// earlier entry for the same skill. A null setting is ignored.
    /// </summary>
    public void AddSetting(SkillBase.Setting setting)
    {
        if (setting == null)
        {
            return;
        }

        _setting = setting;
        Active(setting);
        if (_dataDict.ContainsKey(setting.skill))
        {
            _dataDict.Remove(setting.skill);
        }
        _dataDict.Add(setting.skill, setting);

        // Always true here since an entry was just added; the first setting therefore enables the
        // component and runs OnEnable.
        this.enabled = _dataDict.Count > 0;
    }

    /// <summary>
    /// Deactive runs before the entry is removed. If the removed skill was current, the last
    /// remaining entry in enumeration order becomes current; when none remain, _setting keeps the
    /// removed setting while the component is disabled.
    /// </summary>
    public void RemoveSetting(SkillBase skill)
    {
        Deactive(skill);
        _dataDict.Remove(skill);
        if (_setting != null && _setting.skill == skill && _dataDict.Count > 0)
        {
            _setting = _dataDict.Values.Last();
        }

        DelayEnableCheck();
    }

    void DelayEnableCheck()
    {
        this.enabled = _dataDict.Count > 0;
    }

    /// <summary>
    /// Calls Reset on each stored skill without removing any entry; the loop walks a copy so
    /// changes to _dataDict during Reset do not break enumeration.
    /// </summary>
    public void ClearAllSkill()
    {
        foreach (var setting in _dataDict.Values.ToArray())
        {
            setting.skill.Reset();
        }
    }

    public void Trigger(SkillBase.CheckSkillData data)
    {
        // Ignored while disabled, without a current setting, or when the current skill is not in
        // its active turn. Only the current setting's affect type picks the hook, though a hook
        // may loop over all of _dataDict.
        if (this.enabled == false || _setting == null || _setting.skill.isActiveTurn == false)
        {
            return;
        }

        switch (_setting.affectType)
        {
            case SkillBase.Setting.AffectType.Once:
                ExecOnce(data);
                break;
            case SkillBase.Setting.AffectType.Accumulation:
                Accumulation(data);
                break;
            default:
                break;
        }
    }

    virtual protected void Active(SkillBase.Setting setting)
    {

    }

    virtual protected void Deactive(SkillBase skill)
    {

    }

    virtual protected void ExecOnce(SkillBase.CheckSkillData data)
    {

    }

    virtual protected void Accumulation(SkillBase.CheckSkillData data)
    {

    }

    /// <summary>
    /// Depth-first search that checks model itself first, then each child subtree in order,
    /// returning the first object whose name matches or null.
    /// </summary>
    protected GameObject GetChildByName(GameObject model, string objectName)
    {
        if (model.name == objectName)
        {
            return model;
        }

        for (int i = 0; i < model.transform.childCount; i++)
        {
            Transform childTransform = model.transform.GetChild(i);
            GameObject child = GetChildByName(model.transform.GetChild(i).gameObject, objectName);
            if (child != null)
            {
                return child;
            }
        }
        return null;
    }

    /// <summary>
    /// Shows or hides this buff's battle icon, passing whether the owner is the stage's player and
    /// the current enabled state. Falls back to UIManager's battle UI when none is given, and does
    /// nothing outside play mode or when the UI, its icon manager or the stage is missing.
    /// </summary>
    void RefreshIcon(UIBattle ui = null)
    {
        if (Application.isPlaying == false)
        {
            return;
        }
        if (ui == null && UIManager.Instance != null)
        {
            ui = UIManager.Instance.m_UIBattle;
        }
        if (ui == null || ui.BattleStateIconManager == null || StageManager.Instance == null)
        {
            return;
        }

        ui.BattleStateIconManager.EnableIcon(_setting.skill.m_ID, this, _owner == StageManager.Instance.m_StageData.GetPlayer(), this.enabled);
    }

    /// <summary>
    /// Plays a tagged message on the owner's side, or with opposite set on the other side. Example:
    /// owner is the enemy and opposite is true, so the player is targeted; an owner that is not the
    /// player counts as the enemy side.
    /// </summary>
    protected void ShowMessage(string tag, bool opposite = false)
    {
        PlayerCharacter target = null;
        if (opposite)
        {
            target = StageManager.Instance.m_StageData.GetPlayer() == _owner ?
                        StageManager.Instance.m_StageData.GetEnemy() : StageManager.Instance.m_StageData.GetPlayer();
        }
        else
        {
            target = StageManager.Instance.m_StageData.GetPlayer() == _owner ?
                    StageManager.Instance.m_StageData.GetPlayer() : StageManager.Instance.m_StageData.GetEnemy();
        }
        StageManager.Instance.m_EffectProcess.PlayItemMsgWithTag(tag, target);
    }

    /// <summary>
    /// Default answers for the hooks BuffManager fans out: nothing is sealed, no damage change,
    /// hits allowed and every status check passes.
    /// </summary>
    virtual public bool IsCharacterSealed(global::Character actor)
    {
        return false;
    }

    virtual public void AttackEnd()
    {

    }

    virtual public void AttackMiss()
    {

    }

    virtual public void RoundEnd()
    {

    }

    /// <summary>
    /// BuffGroup reports a miss as soon as any buff returns false here.
    /// </summary>
    virtual public bool isHit
    {
        get
        {
            return true;
        }
    }

    virtual public bool CheckStatus(SkillBase.CheckSkillData data)
    {
        return true;
    }

    virtual public void AdjustDmg(SkillID id, ref int dmg)
    {

    }

    /// <summary>
    /// Like _oppositePlayer below, any owner that is not the stage's player counts as the enemy
    /// side.
    /// </summary>
    protected bool _isPlayer
    {
        get
        {
            return _owner == StageManager.Instance.m_StageData.GetPlayer();
        }
    }

    protected PlayerCharacter _oppositePlayer
    {
        get
        {
            return _owner == StageManager.Instance.m_StageData.GetPlayer() ? StageManager.Instance.m_StageData.GetEnemy() : StageManager.Instance.m_StageData.GetPlayer();
        }
    }

    // 觸發相關技能的角色集合
    public List<global::Character> triggerCharacters
    {
        // Builds a new list on each read from the owned character of each stored setting, skipping
        // nulls; the same character can appear more than once.
        get
        {
            var charaList = new List<global::Character>();

            foreach(var se in _dataDict)
            {
                // 沒有相關角色的就不管
                if (se.Value.ownedCharacter == null)
                {
                    continue;
                }

                charaList.Add(se.Value.ownedCharacter);
            }

            return charaList;
        }
    }
}
