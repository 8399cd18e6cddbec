/*
 * Marker that shows an effect on its object one second after Setup and removes itself when
 * disabled. Setup stores the prefab, owner and disable callback and restarts the delay. The effect
 * is built lazily, parented and centered on this object. On disable, the effect is destroyed, the
 * callback receives this component, and the component destroys itself.
 */
using System;
using System.Collections;
using UnityEngine;

public class MarkOrbSign : MonoBehaviour
{
    private System.Action<MarkOrbSign> _eventDisable = null;

    private GameObject _effectPrefab = null;
    private GameObject _effectCache = null;
    private PlayerCharacter _actor = null;

    private GameObject _effect
    {
        get
        {
            if (_effectCache != null)
            {
                return _effectCache;
            }

            if (_effectPrefab == null)
            {
                return null;
            }

            _effectCache = GameObject.Instantiate(_effectPrefab) as GameObject;
            _effectCache.transform.SetParent(gameObject.transform);
            _effectCache.transform.localPosition = Vector3.zero;
            _effectCache.transform.rotation = Quaternion.identity;
            return _effectCache;
        }
    }

    void OnDisable()
    {
        if (_effect != null)
        {
            _effect.SetActive(false);
            GameObject.Destroy(_effect);
        }

        if(_eventDisable != null)
        {
            _eventDisable.Invoke(this);
        }

        // Removing the component here means each MarkOrbSign handles a single disable.
        GameObject.Destroy(this);
        _eventDisable = null;
    }
    
    public void Setup(GameObject effectPrefab, PlayerCharacter actor, System.Action<MarkOrbSign> eventDisable)
    {
        _actor = actor;
        _effectPrefab = effectPrefab;
        _eventDisable = eventDisable;

        StopAllCoroutines();
        // Started by name, so the StopAllCoroutines call in a later Setup cancels a pending delay.
        StartCoroutine("DelayStart");
    }

    private IEnumerator DelayStart()
    {
        yield return new WaitForSeconds(1);

        //++표시 머터리얼을 복사여 사용하게되면 이 사이에 이펙트가 종료되면 하얀색으로 표시됨으로 ++
        if (_effect != null)
        {
            _effect.SetActive(true);
        }
    }
}
