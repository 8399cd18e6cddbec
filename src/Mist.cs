/*
 * Mist effect shared by several PlayerCharacters: Setup registers each new actor and Close removes
 * one. While the component is disabled, Setup stores the two prefabs and the local position and
 * enables the component after one second. OnEnable and later Setups call Refresh, which shows the
 * mist when the stage's enemy is among the actors and the fade mist otherwise. Both effects are
 * hidden on disable and destroyed with the mist.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Mist : MonoBehaviour 
{
    private GameObject _effectMistPrefab = null;
    private GameObject _effectMistCache = null;
    private GameObject _effectFadeMistPrefab = null;
    private GameObject _effectFadeMistCache = null;

    /// <summary>
    /// Actors currently using this mist. Setup ignores one that is already listed, and Close
    /// ignores one that is not.
    /// </summary>
    private List<PlayerCharacter> _actors = new List<PlayerCharacter>();

    /// <summary>
    /// The instance is not parented, so it is placed at the mist's world position.
    /// </summary>
    private GameObject _effectMist
    {
        get
        {
            if (_effectMistCache != null)
            {
                return _effectMistCache;
            }

            if (_effectMistPrefab == null)
            {
                return null;
            }

            _effectMistCache = GameObject.Instantiate(_effectMistPrefab) as GameObject;
            _effectMistCache.transform.position = transform.position;
            _effectMistCache.transform.rotation = Quaternion.identity;
            return _effectMistCache;
        }
    }

    private GameObject _effectFadeMist
    {
        get
        {
            if (_effectFadeMistCache != null)
            {
                return _effectFadeMistCache;
            }

            if (_effectFadeMistPrefab == null)
            {
                return null;
            }

            _effectFadeMistCache = GameObject.Instantiate(_effectFadeMistPrefab) as GameObject;
            _effectFadeMistCache.transform.position = transform.position;
            _effectFadeMistCache.transform.rotation = Quaternion.identity;
            return _effectFadeMistCache;
        }
    }

	void Awake () 
    {
        enabled = false;
	}

    void OnEnable()
    {
        Refresh();
    }

	void OnDisable () 
    {
        // Stops a pending DelayStart so it cannot re-enable the mist.
        StopAllCoroutines();

        if(_effectMist != null)
        {
            _effectMist.SetActive(false);
        }

        if(_effectFadeMist != null)
        {
            _effectFadeMist.SetActive(false);
        }
    }

    void OnDestroy()
    {
        if(_effectMistCache != null)
        {
            Destroy(_effectMistCache);
        }
        _effectMistCache = null;

        if(_effectFadeMistCache != null)
        {
            Destroy(_effectFadeMistCache);
        }
        _effectFadeMistCache = null;
    }

    public void Setup(GameObject effectMitsPrefab, GameObject effectFadeMitsPrefab, Vector3 pos, PlayerCharacter actor)
    {
        if(_actors.Contains(actor) == true)
        {
            return;
        }

        _actors.Add(actor);

        // While the component is disabled, including while a delay is still pending, each new
        // actor replaces the prefabs and position and restarts the one-second delay.
        if (enabled == false)
        {
            _effectMistPrefab = effectMitsPrefab;
            _effectFadeMistPrefab = effectFadeMitsPrefab;

            transform.localPosition = pos;

            StopAllCoroutines();
            StartCoroutine("DelayStart");
        }
        else
        {
            Refresh();
        }
    }
    
    private IEnumerator DelayStart()
    {
        yield return new WaitForSeconds(1);
        enabled = true;
    }

    public void Close(PlayerCharacter actor)
    {
        if(_actors.Contains(actor) == false)
        {
            return;
        }

        _actors.Remove(actor);
        // Enabled stays true only while actors remain. Once none are left, OnDisable hides both
        // effects and Refresh returns early.
        enabled = (_actors.Count > 0);

        Refresh();
    }

    private void Refresh()
    {
        if (_actors.Count <= 0) 
        {
            return;
        }

        // Example: actors {player} show the fade mist and hide the mist, while actors {player,
        // enemy} show the mist.
        var isHideMist = _actors.Contains(MonoSingleton<StageManager>.Instance.m_StageData.GetEnemy());

        if (_effectMist != null)
        {
            _effectMist.SetActive(isHideMist);
        }

        if (_effectFadeMist != null)
        {
            _effectFadeMist.SetActive(isHideMist == false);
        }
    }
}
