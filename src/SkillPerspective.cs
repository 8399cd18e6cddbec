/*
 * Makes a number of covered orbs that are not yet transparent visible to the skill's owner for a
 * limited time. Active sets up the round counters on the trigger timing and, on the first
 * application of a round-start skill, runs Check at once. Check picks up to m_Amount random
 * candidates and either turns them transparent for the local player or hands them to the AI
 * process for an enemy owner, recording each one in m_PrespectiveList. Update counts the timer
 * down and undoes the effect when it runs out. RoundEnd also undoes it once the skill stops being
 * valid during its owner's turn.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SkillPerspective : SkillBase
{
    // skill parameter, to be set in prefab inspector
    public int m_Amount;
    /// <summary>
    /// Seconds the chosen orbs stay transparent. With -1, Update never clears them, so they stay
    /// transparent until RoundEnd removes the effect.
    /// </summary>
    public float m_ActiveTime;

    // cache for orbs whose state is Covered
    private List<OrbSE> m_OrbList = new List<OrbSE>();

    // orbs that is transparent
    private List<OrbSE> m_PrespectiveList = new List<OrbSE>();

    // time count for skill effective
    private float m_TimeCount;

    // flag for skill perspective effective
    private bool m_isPerspective;

    private SkillPerspective() {
        m_ID = SkillID.Perspective;
    }

    // Use this for initialization
    private void Start () {
        // owned by character
        m_OwnedCharacter = gameObject.GetComponentInParent<Character>();
        m_ActivePlayer = m_OwnedCharacter.GetComponentInParent<PlayerCharacter>();

        // initialize variable
        m_ActiveRound = 0;
        m_AvailableRound = 0;
        m_CountInRound = 0;
        m_WaitActiveRound = 0;

        // initialize skill active
        m_TimeCount = 0;
        m_isValid = false;
        m_isApplied = false;
        m_isActive = false;
        m_isPerspective = false;
    }
	
	// Update is called once per frame
    private void Update () {
        // ActiveTime -1 means always perspective orbs
        if (m_ActiveTime != -1)
        {
            // check time count
            if (m_TimeCount > 0)
            {
                // The timer counts down only while it is positive. On the first frame after it
                // reaches zero, the recovery branch runs, and it runs just once because it clears
                // m_isPerspective.
                m_TimeCount -= Time.deltaTime;
            }
            else if (m_isPerspective)
            {
                // time count is over, recover prespective orbs to original state
                foreach (OrbSE _perspectiveOrb in m_PrespectiveList)
                {
                    if (_perspectiveOrb && _perspectiveOrb.CurrentState == OrbSE.OrbStateList.Covered)
                    {
                        // Only the local player's view changed the orb's look. For an enemy owner
                        // the orbs went to the AI instead, so the AI's perspective set is cleared,
                        // once for each orb that is still covered.
                        if (m_ActivePlayer == StageManager.Instance.m_StageData.GetPlayer())
                        {
                            _perspectiveOrb.BeUnTransparent();
                        }
                        else if (StageManager.Instance.m_AIProcess)
                        {
                            StageManager.Instance.m_AIProcess.ClearPerspectiveOrb();
                        }
                    }
                }
                m_PrespectiveList.Clear();
                m_isPerspective = false;
            }
        }
    }

    public override void Active(SkillTriggerTiming timing) {


        if (timing == m_TriggerTiming)
        {
            SkillActive(ref m_AvailableRound, ref m_CountInRound, ref m_WaitActiveRound, ref m_ActiveRound, m_isApplied);

            bool isBeginApplyTiming = false;
            // This is decided before m_isApplied is set, so the immediate round-start Check
            // happens only on the first application and not when an already applied skill triggers
            // again.
            if (false == m_isApplied && m_ActiveTiming == SkillActiveTiming.RoundStart)
            {
                isBeginApplyTiming = true;
            }

            m_isApplied = true;

            if (isBeginApplyTiming)
            {
                Check(SkillActiveTiming.RoundStart);
            }
        }

        base.Active(timing);
    }

    public override void Check(SkillActiveTiming timing)
    {
        StartCoroutine(ActiveSkillInSeconds(m_DelayTime));

        m_ActivePlayer = m_OwnedCharacter.GetComponentInParent<PlayerCharacter>();

        if (timing == m_ActiveTiming)
        {
            m_isValid = IsValid(m_WaitActiveRound, m_AvailableRound);

            if (m_isValid)
            {
                m_isActive = IsActive(ref m_CountInRound);

                // For a stackable skill whose uses and waits are spent with half a round left, the
                // applied flag is dropped, so the next Active passes false to SkillActive.
                if (m_SuperpositionKind == SkillSuperpositionKind.Yes && m_CountInRound == 0 && m_WaitActiveRound == 0 && m_AvailableRound == 0.5f)
                {
                    m_isApplied = false;
                }
            }
        }

        // active skill
        if (m_isActive)
        {
            m_isActive = false;

            OrbSE[] _orbAry = StageManager.Instance.m_StageData.GetOrbManager().m_OrbAry;
            // The candidates are rebuilt from the orb manager on every activation, so only orbs
            // that are covered and opaque right now can be chosen.
            m_OrbList.Clear(); // Endow clear former Orbs Data.
     
            if (_orbAry.Length > 0)
            {
                foreach (OrbSE _orb in _orbAry)
                {
                    if (_orb.CurrentState == OrbSE.OrbStateList.Covered && false == _orb.IsTransparent())
                    {
                        m_OrbList.Add(_orb);
                    }
                }
            }

            StageManager.Instance.m_EffectProcess.PlayItemMessage(LanguageParser.GetText("SkillPerspective"), m_ActivePlayer);

            // Play skill FX
            foreach (EffectContain _item in FXPrefab)
            {
                if (_item.effectObj)
                {
                    StageManager.Instance.m_EffectProcess.PlayEffect(_item, m_OwnedCharacter);
                }
            }

            // make orb list random
            int _size = m_Amount;
            
            if(m_OrbList.Count == 0)
            {
                return;
            }
            
            // Clamps the count to the candidates available. For example, m_Amount 3 with 2
            // candidates makes 2 orbs transparent.
            if (m_OrbList.Count < m_Amount)
            {
                _size = m_OrbList.Count;
            }

            // A Fisher–Yates shuffle: position i swaps with a random index in [i, Count), because
            // Random.Range with ints excludes its upper bound. For example, with 4 orbs, i=0 draws
            // from 0..3 and i=3 can only keep its own orb.
            for (int i = 0; i < m_OrbList.Count; i++)
            {
                OrbSE _tmp = m_OrbList[i];
                int _random = Random.Range(i, m_OrbList.Count);
                m_OrbList[i] = m_OrbList[_random];
                m_OrbList[_random] = _tmp;
            }

            // reset skill perspective time count
            m_TimeCount = m_ActiveTime;
            m_isPerspective = true;

            // set the first _size orb transparent
            for (int i = 0; i < _size; i++)
            {
                if (m_ActivePlayer == StageManager.Instance.m_StageData.GetPlayer())
                {
                    m_OrbList[i].BeTransparent();
                }
                else if (StageManager.Instance.m_AIProcess)
                {
                    StageManager.Instance.m_AIProcess.SetPerspectiveOrb(m_OrbList[i]);
                }

                // Both branches record the orb so that Update or RoundEnd can undo the effect
                // later. Orbs from earlier activations stay in the list until one of those clears
                // it.
                m_PrespectiveList.Add(m_OrbList[i]);
            }
        }

        base.Check(timing);
    }

    private IEnumerator ActiveSkillInSeconds(float _DelayTime)
    {
        yield return new WaitForSeconds(_DelayTime);
    }


    public override void RoundEnd()
    {
		RoundEnd(ref m_ActiveRound, ref m_WaitActiveRound, ref m_AvailableRound, ref m_CountInRound);

        // Valid State is End , than ApplyedState Change to false
        if (m_AvailableRound == 0)
        {
            m_isApplied = false;
        }

        // Validity is recomputed after the counters advance. An invalid skill ends the effect even
        // if the timer has not run out, but only during its owner's own turn.
        m_isValid = IsValid(m_WaitActiveRound, m_AvailableRound);

        // check skill effective
        if (false == m_isValid && m_isPerspective)
        {
            if ((m_ActivePlayer == StageManager.Instance.m_StageData.GetPlayer() && StageManager.Instance.m_StageData.IsPlayerTurn()) ||
                (m_ActivePlayer == StageManager.Instance.m_StageData.GetEnemy() && StageManager.Instance.m_StageData.IsEnemyTurn()))
            {
                foreach (OrbSE _perspectiveOrb in m_PrespectiveList)
                {
                    if (_perspectiveOrb && _perspectiveOrb.CurrentState == OrbSE.OrbStateList.Covered)
                    {
                        if (m_ActivePlayer == StageManager.Instance.m_StageData.GetPlayer())
                        {
                            _perspectiveOrb.BeUnTransparent();
                        }
                        else if (StageManager.Instance.m_AIProcess)
                        {
                            StageManager.Instance.m_AIProcess.ClearPerspectiveOrb();
                        }
                    }
                }
                m_PrespectiveList.Clear();
                m_isPerspective = false;
            }
        }
    }

}
