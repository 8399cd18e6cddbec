/*
 * Trap that damages one listed PlayerCharacter and then disarms. Awake disables the component;
 * enabling it shows the mark effect, parented and centered on this object, and disabling it hides
 * the mark and empties the target list. AddTarget registers characters. Trigger hits only while
 * the trap is active and enabled and the target is listed; it then plays the explosion at the
 * trap's position, hides the mark and disables itself.
 */
using UnityEngine;
using System.Collections.Generic;

public class Landmine : MonoBehaviour 
{
    [SerializeField]
    private GameObject _effectMarkPrefab = null;
    private GameObject _effectMarkCache = null;
    [SerializeField]
    private GameObject _effectExplosionPrefab = null;
    private GameObject _effectExplosionCache = null;

    private List<PlayerCharacter> _targetActorList = new List<PlayerCharacter>();

    /// <summary>
    /// Only replaces the prefab; a mark instance built earlier stays in use until the trap is
    /// destroyed.
    /// </summary>
    public GameObject effectMarkPrefab { set { _effectMarkPrefab = value; } }
    private GameObject _effectMark
    {
        get
        {
            if (_effectMarkCache == null && _effectMarkPrefab != null)
            {
                _effectMarkCache = GameObject.Instantiate(_effectMarkPrefab) as GameObject;
                _effectMarkCache.transform.SetParent(transform);
                _effectMarkCache.transform.localPosition = Vector3.zero;
                _effectMarkCache.transform.localRotation = Quaternion.identity;
            }

            return _effectMarkCache;
        }
    }

    private GameObject _effectExplosion
    {
        get
        {
            if (_effectExplosionCache == null && _effectExplosionPrefab != null)
            {
                _effectExplosionCache = GameObject.Instantiate(_effectExplosionPrefab) as GameObject;
                // Not parented. Because the cached instance is reused, it keeps the position it
                // had when it was first built.
                _effectExplosionCache.transform.position = gameObject.transform.position;
                _effectExplosionCache.transform.localRotation = Quaternion.identity;
            }

            return _effectExplosionCache;
        }
    }

    void Awake() 
    {
        enabled = false;
    }

    void OnEnable() 
    {
        if (_effectMark != null)
        {
            _effectMark.SetActive(true);
            _effectMark.transform.rotation = Quaternion.identity;
        }
    }

    void OnDisable()
    {
        if (_effectMarkCache != null)
        {
            _effectMarkCache.SetActive(false);
        }

        _targetActorList.Clear();
    }

    void OnDestroy()
    {
        if (_effectMarkCache != null)
        {
            Destroy(_effectMarkCache);
        }
        _effectMarkCache = null;

        if (_effectExplosionCache != null)
        {
            _effectExplosionCache.SetActive(false);
            Destroy(_effectExplosionCache);
        }
        _effectExplosionCache = null;
    }

    public void AddTarget(PlayerCharacter target)
    {
        if (_targetActorList.Contains(target) == true)
        {
            return;
        }

        _targetActorList.Add(target);
    }

    public void RemoveTarget(PlayerCharacter target)
    {
        _targetActorList.Remove(target);

        // Removing the last target disables the trap, and OnDisable then hides the mark.
        if (_targetActorList.Count <= 0)
        {
            enabled = false;
        }
    }

    public bool IsTarget(PlayerCharacter target)
    {
        return _targetActorList.Contains(target);
    }

    public bool Trigger(PlayerCharacter target, int dmg)
    {
        if (isActiveAndEnabled == false)
        {
            return false;
        }

        if (target == null)
        {
            return false;
        }

        // An unlisted target disarms the trap without taking damage.
        if(_targetActorList.Contains(target) == false)
        {
            enabled = false;
            return false;
        }

        int hp = target.m_CurrentHealthPoint;

        // 데미지 보정
        dmg = target.AdjustDmg(SkillID.Landmine, dmg);

        // HP 조정
        target.m_CurrentHealthPoint -= Mathf.Abs(dmg);
        target.m_CurrentHealthPoint = Mathf.Clamp(target.m_CurrentHealthPoint, 1, hp);

        if(_effectExplosion != null)
        {
            // Turning it off and on restarts the explosion when the instance is reused.
            _effectExplosion.SetActive(false);
            _effectExplosion.SetActive(true);
            _effectExplosion.transform.rotation = Quaternion.identity;
        }

        if(_effectMark != null)
        {
            _effectMark.SetActive(false);
        }

        enabled = false;
        return true;
    }
}
