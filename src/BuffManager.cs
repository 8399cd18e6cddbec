/*
 * Sorts a character's buffs into groups keyed by the activation timing they were added under, with
 * at most one buff component per skill id in a group. Each group owns a root GameObject under this
 * manager, and each buff sits on its own child named after its skill id. Trigger runs the buffs of
 * the matching group, then sends AttackEnd, AttackMiss or RoundEnd to every group for those
 * timings; the damage, hit and revive queries also walk all groups. A destroyed buff reports back
 * through eventDestroy, so its group resets its skills and drops it from the table.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using static Character;

public class BuffManager : MonoBehaviour
{
    /// <summary>
    /// Buffs of one timing keyed by skill id. Most loops walk a ToArray snapshot, so changes to
    /// _buffs made during a buff call do not break enumeration.
    /// </summary>
    class BuffGroup
    {
        Dictionary<SkillID, BuffBase> _buffs = new Dictionary<SkillID, BuffBase>();

        BuffManager _buffManager;
        PlayerCharacter _playerCache;
        GameObject _root;

        public BuffGroup(string name, Transform parent, PlayerCharacter player, BuffManager manager)
        {
            _playerCache = player;
            _root = new GameObject(name);
            _root.transform.SetParent(parent);
            _buffManager = manager;
        }

        /// <summary>
        /// Reuses the buff for the setting's skill id or creates one on a new child object, wiring
        /// its destroy event and calling Init before the first AddSetting. BuffType only matters on
        /// creation: a later add with the same id feeds the existing component whatever its type.
        /// Returns null for a null setting.
        /// </summary>
        public BuffBase Add<BuffType>(SkillBase.Setting setting) where BuffType : BuffBase
        {
            if (setting == null)
            {
                return null;
            }

            BuffBase buff = null;
            _buffs.TryGetValue(setting.skill.m_ID, out buff);
            if (buff == null)
            {
                var child = new GameObject(setting.skill.m_ID.ToString());
                child.transform.SetParent(_root.transform);
                buff = child.AddComponent<BuffType>();
                // Order matters: Remove resets the buff's skills while it is still in _buffs, then
                // DestroyBuff drops the entry.
                buff.eventDestroy += Remove;
                buff.eventDestroy += DestroyBuff;
                buff.Init(_playerCache, _buffManager);
                _buffs.Add(setting.skill.m_ID, buff);
            }
            buff.AddSetting(setting);
            return buff;
        }

        /// <summary>
        /// Destroys the buff component and removes its entry; unknown ids are ignored.
        /// </summary>
        public void DestroyBuff(SkillID id)
        {
            if (_buffs.ContainsKey(id) == false)
            {
                return;
            }
            GameObject.Destroy(_buffs[id]);
            _buffs.Remove(id);
        }

        /// <summary>
        /// Only resets the skills of that buff; the component and its entry stay in place.
        /// </summary>
        public void Remove(SkillID id)
        {
            if (_buffs.ContainsKey(id))
            {
                _buffs[id].ClearAllSkill();
            }
        }

        /// <summary>
        /// Removes the skill's setting from every buff in the group; each buff switches itself off
        /// when left with no settings.
        /// </summary>
        public void Remove(SkillBase skill)
        {
            foreach (var buff in _buffs.Values)
            {
                buff.RemoveSetting(skill);
            }
        }

        public void Trigger(SkillBase.CheckSkillData data)
        {
            foreach (var buff in _buffs.Values.ToArray())
            {
                buff.Trigger(data);
            }
        }

        public void RoundEnd()
        {
            foreach (var se in _buffs.Values.ToArray())
            {
                se.RoundEnd();
            }
        }

        public void AttackEnd()
        {
            foreach (var se in _buffs.Values.ToArray())
            {
                se.AttackEnd();
            }
        }

        public void AttackMiss()
        {
            foreach (var se in _buffs.Values.ToArray())
            {
                se.AttackMiss();
            }
        }

        public void AdjustDmg(SkillID id, ref int dmg)
        {
            foreach (var se in _buffs.Values.ToArray())
            {
                se.AdjustDmg(id, ref dmg);
            }
        }

        /// <summary>
        /// False as soon as one buff reports a miss; true for an empty group.
        /// </summary>
        public bool isHit
        {
            get
            {
                foreach (var se in _buffs.Values.ToArray())
                {
                    if (se.isHit == false)
                    {
                        return false;
                    }
                }
                return true;
            }
        }


        public BuffBase GetBuff(SkillID id)
        {
            if (_buffs.ContainsKey(id) == false)
            {
                return null;
            }
            return _buffs[id];
        }

        // 封印類Buff取得
        public List<ISealState> sealTyprBuffs
        {
            get
            {
                var sealData = new List<ISealState>();

                foreach(var se in _buffs)
                {
                    if((se.Value is ISealState) == false || se.Value.enabled == false)
                    {
                        continue;
                    }

                    sealData.Add(se.Value as ISealState);
                }

                return sealData;
            }
        }
    }

    private PlayerCharacter _playerCache;
    /// <summary>
    /// Found lazily from the nearest PlayerCharacter on this object or its parents unless assigned;
    /// each group keeps the value it got at creation, so a later assignment does not reach existing
    /// groups.
    /// </summary>
    public PlayerCharacter player
    {
        get
        {
            if (_playerCache == null)
            {
                _playerCache = gameObject.GetComponentInParent<PlayerCharacter>();
            }
            return _playerCache;
        }
        set
        {
            _playerCache = value;
        }
    }

    Dictionary<SkillActiveTiming, BuffGroup> _buffGroups = new Dictionary<SkillActiveTiming, BuffGroup>();

    /// <summary>
    /// Creates the timing's group on first use, named after the timing and parented to this object.
    /// The same skill id added under two timings produces two separate buffs.
    /// </summary>
    public BuffBase AddBuff<BuffType>(SkillActiveTiming timing, SkillBase.Setting setting) where BuffType : BuffBase
    {
        BuffGroup bg = null;
        _buffGroups.TryGetValue(timing, out bg);
        if (bg == null)
        {
            bg = new BuffGroup(timing.ToString(), gameObject.transform, player, this);
            _buffGroups.Add(timing, bg);
        }
        return bg.Add<BuffType>(setting);
    }

    public void RemoveBuff(SkillBase skill)
    {
        foreach (BuffGroup bg in _buffGroups.Values)
        {
            bg.Remove(skill);
        }
    }

    /// <summary>
    /// Unlike the SkillBase overload, this leaves all settings in place and only calls
    /// ClearAllSkill on matching buffs.
    /// </summary>
    public void RemoveBuff(SkillID skillID)
    {
        foreach (BuffGroup bg in _buffGroups.Values)
        {
            bg.Remove(skillID);
        }
    }

    /// <summary>
    /// Only the group for this timing gets Trigger, but for AttackEnd, AttackMiss and RoundEnd
    /// every group then gets the matching callback. Example: RoundEnd triggers the RoundEnd group's
    /// buffs, then calls RoundEnd on the buffs of all groups, that one included.
    /// </summary>
    public void Trigger(SkillActiveTiming timing, SkillBase.CheckSkillData data)
    {
        BuffGroup bg = null;
        _buffGroups.TryGetValue(timing, out bg);
        if (bg != null)
        {
            bg.Trigger(data);
        }

        foreach(var se in _buffGroups)
        {
            switch (timing)
            {
                case SkillActiveTiming.AttackEnd:
                    se.Value.AttackEnd();
                    break;
                case SkillActiveTiming.AttackMiss:
                    se.Value.AttackMiss();
                    break;
                case SkillActiveTiming.RoundEnd:
                    se.Value.RoundEnd();
                    break;
            }
        }
    }


    /// <summary>
    /// 根据id调整基础伤害值
    /// </summary>
    /// <param name="id">技能ID</param>
    /// <param name="dmg">基础伤害</param>
    public void AdjustDmg(SkillID id, ref int dmg)
    {
        // The same dmg passes through every group in turn, so each buff sees the value left by the
        // ones before it.
        foreach (BuffGroup bg in _buffGroups.Values)
        {
            bg.AdjustDmg(id, ref dmg);
        }
    }


    /// <summary>
    /// 回合结束时, 该回合是否Hit成功
    /// </summary>
    public bool isHit
    {
        get
        {
            // True when there are no groups at all.
            foreach (BuffGroup bg in _buffGroups.Values)
            {
                if (bg.isHit == false)
                {
                    return false;
                }
            }

            return true;
        }
    }

    /// <summary>
    /// 是否觸發復生
    /// </summary>
    public bool isReliveTriggered
    {
        // Looks up the Revive buff in each group, skips missing or disabled ones, and collects
        // distinct owned characters of their settings; a single such character makes this true.
        // Example: an enabled Revive buff whose settings all have a null ownedCharacter gives
        // false.
        get
        {
            var triggerChara = new List<Character>();

            foreach(var se in _buffGroups.Values)
            {
                var d = se.GetBuff(SkillID.Revive);
                if(d == null || d.enabled == false)
                {
                    continue;
                }
                var re = d.triggerCharacters;

                foreach(var chara in re)
                {
                    if (triggerChara.Contains(chara))
                    {
                        continue;
                    }

                    triggerChara.Add(chara);
                }
            }

            return triggerChara.Count > 0;
        }
    }
}
