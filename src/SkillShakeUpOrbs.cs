/*
 * Once the owner's check passes, moves a trigger sphere to the owner's model, gathers the orbs
 * inside it and plays a shake animation on each one in turn, skipping orbs in the checked list.
 * The sphere's trigger callbacks keep _orbList matched to the orbs currently inside it. The
 * Trigger coroutine enables the sphere only while it runs. Active sets up the round counters,
 * Check starts the coroutine when the counters allow, and RoundEnd advances them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(SphereCollider))]
public class SkillShakeUpOrbs : SkillBase {
    [SerializeField]
    private float _shakeRadius = 5f;
    [SerializeField]
    private float _shakeUpSpan = 0.05f;
    [SerializeField]
    private string _animation = "OrbShow_SkyRoll";
    
    private SphereCollider _sphereColliderCache;
    private List<OrbSE> _orbList = new List<OrbSE>();

    private SkillShakeUpOrbs() {
        m_ID = SkillID.ShakeUpOrbs;
    }
	
    /// <summary>
    /// On first access, sets up the required collider as a trigger with radius _shakeRadius and
    /// leaves it disabled. Awake reads this property, so the setup happens before the skill is ever
    /// used.
    /// </summary>
    private SphereCollider _sphereCollider {
        get {
            if (null == _sphereColliderCache) {
                _sphereColliderCache = GetComponent<SphereCollider>();
                if (_sphereColliderCache != null) {
                    _sphereColliderCache.isTrigger = true;
                    _sphereColliderCache.radius = _shakeRadius;
                    _sphereColliderCache.enabled = false;
                }
            }
            return _sphereColliderCache;
        }
    }

	// Use this for initialization
	void Awake () {
	    m_ActiveRound = 0;
		m_AvailableRound = 0;
		m_CountInRound = 0;
		m_WaitActiveRound = 0;
		
		m_isValid = false;
		m_isApplied = false;
		m_isActive = false;

        this.enabled = false;

        _sphereCollider.enabled = false;
	}
	
	void OnEnable () {
        base.OnEnable();

        m_isApplied = false;
	}

    void OnDisable () {
        base.OnDisable();
        m_isApplied = false;
    }

    void OnTriggerEnter(Collider collider) {
        OrbSE orb = collider.gameObject.GetComponent<OrbSE>();
        if (orb == null) { return; }

        // Removing the orb first keeps each orb listed only once, even if it enters again.
        _orbList.Remove(orb);
        _orbList.Add(orb);
    }

    void OnTriggerExit(Collider collider) {
        OrbSE orb = collider.gameObject.GetComponent<OrbSE>();
        if (orb == null) { return; }

        _orbList.Remove(orb);
    }

    public override void Active(SkillTriggerTiming timing, CheckSkillData data) {
		if (timing == m_TriggerTiming) {
			SkillActive(ref m_AvailableRound, ref m_CountInRound, ref m_WaitActiveRound, ref m_ActiveRound, m_isApplied);
			
			m_isApplied = true;
		}

        base.Active(timing);
    }

    IEnumerator Trigger(CheckSkillData data) {
        StageManager.Instance.m_EffectProcess.PlayItemMsgWithTag("SkillShakeUpOrbs", m_ActivePlayer);

        _sphereCollider.enabled = true;
        {
            var player = StageManager.Instance.m_StageData.GetPlayer();
            // Looks for the owner on the player side first and falls back to the enemy side when
            // the index is negative. The index then selects the character model to stand on.
            var idx = StageManager.Instance.m_StageData.GetAttackerAndIndex(m_OwnedCharacter, ref player);
            if (idx < 0) {
                player = StageManager.Instance.m_StageData.GetEnemy();
                idx = StageManager.Instance.m_StageData.GetAttackerAndIndex(m_OwnedCharacter, ref player);
            }
            transform.position = ModelManager.Instance.m_CharacterModelList[idx].transform.position;
        }

        yield return null;

        foreach (EffectContain eff in FXPrefab) {
            if (eff.effectObj) {
                StageManager.Instance.m_EffectProcess.PlayEffect(eff, transform.position);
            }
        }

        // Iterates over a copy because the trigger callbacks can change _orbList while the
        // coroutine waits between orbs.
        foreach (OrbSE orb in new List<OrbSE>(_orbList)) {
            if (data.orbList != null && data.orbList.Contains(orb)) {
                continue;
            }

            orb.m_UpDownCaseAnimation.PlayQueued(_animation, QueueMode.CompleteOthers);

            // Each orb starts its animation _shakeUpSpan after the previous one. For example, 10
            // orbs at 0.05 s take about half a second.
            yield return new WaitForSeconds(_shakeUpSpan);
        }

        _orbList.Clear();
        _sphereCollider.enabled = false;
    }

	public override void Check(SkillActiveTiming timing , CheckSkillData data)  {
        if (false == availableForCheck || timing != m_ActiveTiming || data.activePlayer != m_ActivePlayer) {
            return;
        }

        if (false == CountActiveAndRefreshApplied(timing)) {
			return;
		}

        // Stopping the coroutine by name first means a repeated check restarts the sequence
        // instead of running two at once. StopCoroutine needs the string form to find a coroutine
        // that was started by name.
        StopCoroutine("Trigger");
        StartCoroutine("Trigger", data);

		base.Check(timing, data);
	}
	
	public override void RoundEnd() {
		RoundEnd(ref m_ActiveRound, ref m_WaitActiveRound, ref m_AvailableRound, ref m_CountInRound);
		
		m_isValid = IsValid(m_WaitActiveRound, m_AvailableRound);
	}
}
