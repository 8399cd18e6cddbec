/*
 * Keeps the round-based validity and activity flags for a resist-abnormal skill, along with an
 * inspector list of AttributeInfo entries. Active sets up the counters on the trigger timing,
 * Check recomputes validity and the active flag on the active timing, and RoundEnd advances the
 * counters and refreshes validity.
 */
using System.Collections.Generic ;
using UnityEngine;

public class SkillResistAbnormal : SkillBase
{
    [System.Serializable]
    public class AttributeInfo
    {
        public int        value    = 0 ;
        public AttributeType attrType = AttributeType.none;
        public GameObject effect = null ;
        public Vector3    scale    = Vector3.one ;
        public Vector3    roataion = Vector3.forward ;
        public AttributeInfo()
        {
        }
    }
    /// <summary>
    /// Values are powers of two (1, 2), so both kinds can be combined in one bitmask.
    /// </summary>
    public enum AttributeType
    {
        none      = 0,
        patience  = (1 << 0 ),
        avoid     = (1 << 1 ),
    }
    bool _actived = false ;
    [SerializeField]
    string                 _attachBoneRootName   = "Bip001" ;
    [SerializeField]
    List<AttributeInfo>    _listAttribute = new List<AttributeInfo>( ) ;

	public SkillResistAbnormal () {
	} 

    // Use this for initialization
    void Start () {
		m_ActiveRound = 0;
		// Round counters are seeded from inspector values here rather than reset to zero as other
		// skills do: rounds from the valid rounds, uses from the count per round, as SkillActive does.
		m_AvailableRound = (int)m_ValidRound / 2f;
		m_CountInRound = (int)m_ActiveCountInRound;
		m_WaitActiveRound = 0;

        m_isValid = false;
		m_isApplied = false;
		m_isActive = false;
	}
	

    public override void Active(SkillTriggerTiming timing)
    {
        if (timing == m_TriggerTiming)
        {
            SkillActive(ref m_AvailableRound, ref m_CountInRound, ref m_WaitActiveRound, ref m_ActiveRound, m_isApplied);

            m_isApplied = true;


        }
        base.Active(timing);
    }

	public override void Check(SkillActiveTiming timing)  {
        if (timing != m_ActiveTiming) {
			return;
		}
		
		m_isValid = IsValid(m_WaitActiveRound, m_AvailableRound);

		// IsActive takes the per-round counter by reference, so each Check on the active timing
		// can change m_CountInRound whether or not the skill is valid.
		m_isActive = IsActive(ref m_CountInRound);
		
		base.Check(timing);
	}
	
	public override void RoundEnd() {
		RoundEnd(ref m_ActiveRound, ref m_WaitActiveRound, ref m_AvailableRound, ref m_CountInRound);
		
		m_isValid = IsValid(m_WaitActiveRound, m_AvailableRound);
	}
}
