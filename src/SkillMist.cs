/*
 * Places one shared Mist on the battle stage at a randomly chosen position from an inspector list,
 * on behalf of the active player. Active sets up the round counters on its trigger timing. Check
 * runs the mist setup once the counters allow a use. RoundEnd advances the counters and keeps the
 * component enabled only while the skill stays applied.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkillMist : SkillBase {
    [SerializeField]
    private List<Vector3> _mistRandomPosArray = new List<Vector3>() { new Vector3(0f, 0f, 0f) };

    [SerializeField]
    private string _objectName = "Mist";
    [SerializeField]
    private GameObject _effectMistPrefab = null;
    [SerializeField]
    private GameObject _effectFadeMistPrefab = null;

    private Mist _mistCache;

    private SkillMist() {
        m_ID = SkillID.Mist;
    }
	
    /// <summary>
    /// Looks up the Mist in three steps: first the cache, then any Mist the stage already holds,
    /// and only if neither exists it builds a new disabled one on a GameObject named _objectName
    /// and registers it with the stage, so later lookups find that instance.
    /// </summary>
    private Mist _mist {
        get {
            if (null != _mistCache) {
                return _mistCache;
            }

            _mistCache = BattleStage.Instance.GetSkill<Mist>();
            if (null == _mistCache) {
                var go = new GameObject(_objectName);
                _mistCache = go.AddComponent(typeof(Mist)) as Mist;
                _mistCache.enabled = false;
                BattleStage.Instance.AddSkill(go);
            }

            return _mistCache;
        }
    }

    void OnDisable() {
        base.OnDisable();

        if (null != _mist) {
            _mist.Close(m_ActivePlayer);
        }
    }

    public override void Active(SkillTriggerTiming timing, CheckSkillData data) {
        if (timing != m_TriggerTiming) {
            return;
        }

        SkillActive(ref m_AvailableRound, ref m_CountInRound, ref m_WaitActiveRound, ref m_ActiveRound, m_isApplied);

        m_isApplied = true;
        base.Active(timing);
    }

    public override void Check(SkillActiveTiming timing) {
        if (timing != m_ActiveTiming) {
            return;
        }

        if (false == CountActiveAndRefreshApplied(timing)) {
            return;
        }

        // Shuffles the list in place and takes element 0, which picks a random position. With the
        // default single-entry list the mist always lands at the origin.
        BattleStage.Shuffle<Vector3>(_mistRandomPosArray);
        _mist.Setup(_effectMistPrefab, _effectFadeMistPrefab, _mistRandomPosArray[0], m_ActivePlayer);

        StageManager.Instance.m_EffectProcess.PlayItemMsgWithTag("SkillSmoke", m_ActivePlayer);
        base.Check(timing);
    }

    public override void RoundEnd() {
		RoundEnd(ref m_ActiveRound, ref m_WaitActiveRound, ref m_AvailableRound, ref m_CountInRound);

        enabled = IsApplied();
    }
}
