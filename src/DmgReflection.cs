/*
 * Reflects part of the damage when the other side acts: effect 1 plays on the owner's model, then
 * 1.3 seconds later the attacker loses rate times the damage, keeping at least 1 health, and the
 * battle checks for game over. The rate is the first affect value clamped to 0.1–1, or 1 when none
 * is set.
 */
using UnityEngine;

public class DmgReflection : BuffBase
{
    GameObject _reflectEffectCache;

    GameObject _reflectEffect
    {
        get
        {
            if (_setting == null)
            {
                return null;
            }

            // Placed on _modelCache turned -90 degrees about the up axis, and reused after the
            // first call.
            if (_reflectEffectCache == null && _setting.effects[1] != null)
            {
                _reflectEffectCache = GameObject.Instantiate(_setting.effects[1]);
                _reflectEffectCache.gameObject.transform.SetParent(_modelCache.transform);
                _reflectEffectCache.gameObject.transform.localPosition = Vector3.zero;
                _reflectEffectCache.gameObject.transform.localRotation = Quaternion.AngleAxis(-90, Vector3.up);
            }

            return _reflectEffectCache;
        }
    }

    void OnDestroy()
    {
        base.OnDestroy();

        GameObject.Destroy(_reflectEffectCache);
        _reflectEffectCache = null;
    }

    /// <summary>
    /// Stored for DelayAffect; a second trigger before it runs overwrites both values and queues
    /// another call.
    /// </summary>
    private float _dmg;
    private PlayerCharacter _target;
    void DelayAffect()
    {
         _target.m_CurrentHealthPoint = Mathf.Clamp(_target.m_CurrentHealthPoint - (int)_dmg, 1, int.MaxValue);

        if(_reflectEffectCache != null)
        {
            _reflectEffectCache.SetActive(false);
        }
        if (BattleStage.Instance != null)
        {
            BattleStage.Instance.CheckGameOver();
        }
    }

    protected override void ExecOnce(SkillBase.CheckSkillData data)
    {
        if (_setting == null || data.activePlayer == _owner)
        {
            return;
        }

        var rate = 1.0f;
        if (_setting.affectValues.Count > 0)
        {
            rate = Mathf.Clamp(_setting.affectValues[0], 0.1f, 1.0f);
        }

        _target = data.activePlayer;

        _reflectEffect.SetActive(false);
        _reflectEffect.SetActive(true);

        // 須等動畫結束才可扣血
        _dmg = Mathf.Clamp(rate * data.Damage, 1, float.MaxValue);

        // Example: damage 40 at rate 0.5 deducts 20; damage 1 at rate 0.1 still deducts 1 because
        // _dmg is clamped to at least 1.
        Invoke("DelayAffect", 1.3f);
    }
}
