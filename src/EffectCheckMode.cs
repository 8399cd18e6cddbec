/*
 * Pools effect instances and plays each one after a delay for a set time, driven frame by frame in
 * Update. LoadEfffect clones an effect under a pool object, hides it and appends it to
 * m_EffectList with a matching EffectCheck at the same index, so the two lists must stay in step.
 * PlayEffectAnimation and PlayEffectInOut arm an entry. Update then counts down its delay, shows
 * the object, counts down its play time and hides it again. Attack and Hit entries wait for a
 * matching one-frame trigger, and Update clears both triggers at the end of each frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class EffectCheckMode : MonoBehaviour {

    public GameObject m_EffectPool;
    public List<EffectContain> m_EffectList = new List<EffectContain>();
    private List<EffectCheck> m_EffectCheckList = new List<EffectCheck>();
    /// <summary>
    /// Callers set these for one frame; Update copies them into every playing entry's latched flags
    /// and then clears them.
    /// </summary>
    public bool m_isAtkTrigger;
    public bool m_isHitTrigger;
	/// <summary>
	/// Both counters rise together inside LoadEfffect, so IsLoadComplate is true whenever no load
	/// is in progress.
	/// </summary>
	private int m_LoadCompleteCount;
	private int m_LoadCount;
	/// <summary>
	/// Latches the first hit trigger seen by Update; the code here clears it only in Start.
	/// </summary>
	public bool m_isHitFlag;

	void Start () 
	{
		// LoadEfffect parents its clones under this object, so effects can only be loaded after
		// Start has run.
		m_EffectPool = new GameObject();
        m_EffectPool.name = "Effect Pool";
        m_isAtkTrigger = false;
        m_isHitTrigger = false;
        m_isHitFlag = false;
	}

    void Update()
    {
        if (!m_isHitFlag)
        {
            m_isHitFlag = m_isHitTrigger;
        }
        // Index i addresses both lists, relying on LoadEfffect having added one EffectCheck per
        // EffectContain.
        for (int i = 0; i < m_EffectList.Count; i++)
        {
            EffectContain ec = m_EffectList[i];
            EffectCheck eck = m_EffectCheckList[i];
            if (eck.isPlay)
            {
                {
                    // Flags latch: a trigger pulsed in any frame while the entry is playing stays
                    // set until its delay expires or ResetHitFlag clears it.
                    if (!eck.isAtkFlag)
                    {
                        eck.isAtkFlag = m_isAtkTrigger;
                    }
                    if (!eck.isHitFlag)
                    {
                        eck.isHitFlag = m_isHitTrigger;
                    }
                    if (eck.kind == EffKind.Attack)
                    {
                        // Example: delayTime 0.5 is armed as 0.51; at 60 fps the countdown runs
                        // about 31 frames after the attack flag latches, then the object is shown.
                        if (eck.isAtkFlag && eck.effDelay > 0)
                        {
                            eck.effDelay -= Time.deltaTime;
                            if (eck.effDelay <= 0)
                            {
                                eck.effDelay = 0;
                                ec.effectObj.SetActive(true);
                                eck.isActive = true;
                                eck.isAtkFlag = false;
                            }
                        }
                    }
                    else if (eck.kind == EffKind.Hit)
                    {
                        if (eck.isHitFlag && eck.effDelay > 0)
                        {
                            eck.effDelay -= Time.deltaTime;
                            if (eck.effDelay <= 0)
                            {
                                eck.effDelay = 0;
                                ec.effectObj.SetActive(true);
                                eck.isActive = true;
                                eck.isHitFlag = false;
                            }
                        }
                    }
                    else if( eck.kind == EffKind.Assign)
                    {
                        if (eck.effDelay > 0)
                        {
                            eck.effDelay -= Time.deltaTime;
                            if (eck.effDelay <= 0)
                            {
                                eck.effDelay = 0;
                                ec.effectObj.SetActive(true);
                                eck.isActive = true;
                                eck.isHitFlag = false;
                            }
                        }
                    }
                    // The play timer starts only once the object is active. When it reaches zero
                    // the object is hidden and the entry stops being processed until played again.
                    if (eck.isActive && eck.play > 0)
                    {
                        eck.play -= Time.deltaTime;
                        if (eck.play <= 0)
                        {
                            eck.play = 0;
                            ec.effectObj.SetActive(false);
                            eck.isActive = false;
                            eck.isPlay = false;
                        }
                    }
                }
            }
        }
        // Triggers are cleared only after every entry has had the chance to latch them this frame.
        m_isAtkTrigger = false;
        m_isHitTrigger = false;
    }

    /// <summary>
    /// Clears the latched attack and hit flags on every entry but leaves timers, active state and
    /// m_isHitFlag unchanged.
    /// </summary>
    public void ResetHitFlag()
    {
        for (int i = 0; i < m_EffectList.Count; i++)
        {
            EffectCheck eck = m_EffectCheckList[i];
            if (eck.isAtkFlag)
            {
                eck.isAtkFlag = false;
            }
            if (eck.isHitFlag)
            {
                eck.isHitFlag = false;
            }
        }
    }

	public void LoadEfffect(EffectContain effcontain)
    {
		m_LoadCount++;
        EffectCheck eck = new EffectCheck();
        eck.effDelay = 0;
        eck.play = 0;
        eck.isActive = false;
        eck.kind = EffKind.None;
        // The passed EffectContain now points at the pooled clone, so the caller's object refers
        // to the instance that PlayEffectAnimation will look up.
        effcontain.effectObj = (GameObject)Instantiate(effcontain.effectObj);
        effcontain.effectObj.transform.parent = m_EffectPool.transform;
		effcontain.effectObj.SetActive(false);
        m_EffectList.Add(effcontain);
        m_EffectCheckList.Add(eck);
		m_LoadCompleteCount++;
    }

	public bool IsLoadComplate()
	{
		if(m_LoadCompleteCount == m_LoadCount)
		{
			return true;
		}
		return false;
	}
    /// <summary>
    /// Destroys every clone, empties both lists and resets the counters; index-based playback
    /// through PlayEffectInOut needs the effects reloaded afterwards.
    /// </summary>
    public void ReleaseAllEffecct()
    {
		m_LoadCount			= 0;
		m_LoadCompleteCount = 0;
        foreach (EffectContain eff in m_EffectList)
        {
            GameObject.Destroy(eff.effectObj);
        }
        m_EffectList.Clear();
        m_EffectCheckList.Clear();
    }
    public void PlayEffectInOut(EffKind kind, Vector3 pos)
    {
        // The enum value is used as the list index, so effects HeroIn_Player through MonsterOut
        // must be loaded in enum order, starting at index 0.
        int idx = (int)kind;
        if (kind >= EffKind.HeroIn_Player && kind <= EffKind.MonsterOut)
        {
			// The extra 0.01 keeps both timers above zero even when delayTime or playTime is 0;
			// with exactly 0, the checks in Update would never show the object.
			m_EffectCheckList[idx].effDelay = m_EffectList[idx].delayTime + 0.01f;
			m_EffectCheckList[idx].play		= m_EffectList[idx].playTime + 0.01f;
			// Forcing Assign lets these effects play without waiting for an attack or hit trigger.
			m_EffectCheckList[idx].kind		= EffKind.Assign;
			m_EffectCheckList[idx].isActive = false;
			m_EffectCheckList[idx].isPlay	= true;
			// The final position is pos plus the effect's own offset.
			m_EffectList[idx].effectObj.transform.position = pos;
			m_EffectList[idx].effectObj.transform.position += m_EffectList[idx].position;
        }
    }

    /// <summary>
    /// Looks the effect up by reference, so only an EffectContain passed to LoadEfffect is found;
    /// anything else returns -1 and is ignored.
    /// </summary>
    public void PlayEffectAnimation(EffectContain eff, EffKind kind, Vector3 pos)
    {
        int idx = m_EffectList.IndexOf(eff);
        if (idx > -1)
        {
            m_EffectCheckList[idx].effDelay = eff.delayTime + 0.01f;
            m_EffectCheckList[idx].play = eff.playTime + 0.01f;
            // The kind decides which trigger gates the delay. With any kind other than Attack, Hit
            // or Assign, Update never starts the countdown.
            m_EffectCheckList[idx].kind = kind;
            m_EffectCheckList[idx].isActive = false;
            m_EffectCheckList[idx].isPlay = true;
            eff.effectObj.transform.localScale = eff.scale;
            eff.effectObj.transform.position = pos;
            eff.effectObj.transform.position += eff.position;
        }
    }

   
}
