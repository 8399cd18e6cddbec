/*
 * Plays a particle effect parented to this object whenever the component is enabled, and Awake
 * disables the component so nothing plays until other code enables it. The _effect getter builds
 * the instance from effectPrefab on first use. With onceEffect set, the prefab is dropped on that
 * first access and the instance is destroyed on disable, so the effect plays only once.
 */
using UnityEngine;

public class EffectComponetnt : MonoBehaviour
{
    private GameObject _effectCache = null;
    public GameObject effectPrefab;
    public bool onceEffect = true;

    private GameObject _effect
    {
        get
        {
            if (_effectCache == null && effectPrefab != null)
            {
                _effectCache = GameObject.Instantiate(effectPrefab) as GameObject;
                _effectCache.transform.SetParent(transform);
            }

            if (onceEffect == true)
            {
                effectPrefab = null;
            }
            return _effectCache;
        }
    }

    void Awake()
    {
        enabled = false;
    }

    void OnEnable()
    {
        if (_effect != null)
        {
            // Turning it off and on restarts the effect even when it is already active.
            _effect.SetActive(false);
            _effect.SetActive(true);
            _effect.transform.localPosition = Vector3.zero;
            _effect.transform.rotation = Quaternion.identity;
        }
    }

    void OnDisable()
    {
        if (_effectCache != null)
        {
            if (onceEffect == true)
            {
                Destroy(_effectCache);
                _effectCache = null;
            }
            else
            {
                var childList = _effectCache.GetComponentsInChildren<ParticleSystem>();
                foreach (var child in childList)
                {
                    child.Stop();
                }
            }
        }
    }

    void OnDestroy()
    {
        Destroy(_effectCache);
        _effectCache = null;
        effectPrefab = null;
    }
}
